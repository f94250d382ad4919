/*
 * Runs an action on the UI thread through MVVM Light's DispatcherHelper.
 */
using GalaSoft.MvvmLight.Threading;

namespace Skup.Helpers
{
    public class DispatcherService : IDispatcherService
    {
        public void BeginInvoke(System.Action action)
        {
            // Runs the action at once when already on the UI thread and queues it otherwise.
            DispatcherHelper.CheckBeginInvokeOnUI(action);
        }
    }
}

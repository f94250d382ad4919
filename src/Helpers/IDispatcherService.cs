/*
 * Abstraction for running an action on the UI dispatcher.
 */
using System;

namespace Skup.Helpers
{
    public interface IDispatcherService
    {
        void BeginInvoke(Action action);
    }
}

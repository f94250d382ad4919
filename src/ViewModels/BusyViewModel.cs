/*
 * Holds no state or behavior; its constructor does nothing.
 */
namespace Skup.ViewModels {
    public class BusyViewModel
    {
        public BusyViewModel()
        {
            
        }
    }
}

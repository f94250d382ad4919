/*
 * Raises an EventHandler with empty arguments only when it has subscribers.
 */
using System;

namespace Skup.Helpers
{
    public static class EventHelpers
    {
        public static void SafeExecute(this EventHandler handler, object sender)
        {
            // The handler is a copied parameter, so an unsubscribe after this check cannot null
            // it.
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }
    }
}

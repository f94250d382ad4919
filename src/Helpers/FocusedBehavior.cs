/*
 * An attached behavior that gives keyboard focus to its element whenever that element raises
 * Loaded.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace Skup.Helpers
{
    public class FocusedBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObjectOnLoaded;
        }

        protected override void OnDetaching()
        {
            // Unhooks the handler so that a detached behavior stops focusing the element.
            AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
            base.OnDetaching();
        }

        private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            AssociatedObject.Focus();
        }
    }
}

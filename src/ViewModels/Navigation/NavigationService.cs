/*
 * Keeps a stack of open views. Open pushes the current item, makes the target current and returns
 * a promise. GoBack pops the previous item back into current and settles the closed item's
 * promise: done when result is true, failed otherwise. Every change of current goes through
 * SetCurrent, which raises CurrentChanged.
 */
using System;
using System.Collections.Generic;
using Skup.Helpers;

namespace Skup.ViewModels.Navigation
{
    public class NavigationService : INavigationService
    {
        private class NavigationItem
        {
            public NavigationItem(PromiseSource source, object content)
            {
                this.source = source;
                this.content = content;
            }

            private readonly PromiseSource source;
            public PromiseSource Source
            {
                get { return source; }
            }

            private readonly object content;
            public object Content
            {
                get { return content; }
            }
        }

        public NavigationService()
        {
            internalStack = new Stack<NavigationItem>();
        }

        public event EventHandler CurrentChanged;

        private readonly Stack<NavigationItem> internalStack;
        private NavigationItem current;

        public object Current
        {
            get
            {
                if (current == null)
                    return null;

                return current.Content;
            }
        }

        public void GoBack(bool result = false)
        {
            // The closing item is kept before SetCurrent, so its promise is settled only after
            // listeners have already seen the view it returns to.
            var oldTopOfTheStack = current;
            // With an empty stack the new current is null, and Current then returns null.
            var newTopOfTheStack = internalStack.Count > 0 ? internalStack.Pop() : null;
            SetCurrent(newTopOfTheStack);

            if (result)
                oldTopOfTheStack.Source.Done();
            else
                oldTopOfTheStack.Source.Failed();
        }
        
        public IPromise Open(object target)
        {
            // The first Open finds current null and pushes nothing, so the stack holds only views
            // that are covered by a newer one.
            if (current != null)
                internalStack.Push(current);
            
            var source = new PromiseSource();
            SetCurrent(new NavigationItem(source, target));
            return source.Promise;

        }

        protected virtual void OnCurrentChanged()
        {
            CurrentChanged.SafeExecute(this);
        }

        private void SetCurrent(NavigationItem navigationItem)
        {
            current = navigationItem;
            OnCurrentChanged();
        }
    }
}

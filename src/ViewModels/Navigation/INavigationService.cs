/*
 * Opens a target and returns a promise, goes back with an optional result, and exposes the current
 * target with a change event.
 */
using System;
using Skup.Helpers;

namespace Skup.ViewModels.Navigation
{
    public interface INavigationService
    {
        IPromise Open( object target );

        void GoBack( bool result = false );

        object Current { get; }

        event EventHandler CurrentChanged;
    }
}

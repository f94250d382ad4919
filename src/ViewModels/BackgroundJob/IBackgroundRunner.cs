/*
 * Runs an action or function and returns a promise for its completion or result; it also exposes a
 * busy flag and its change event.
 */
using System;
using Skup.Helpers;

namespace Skup.ViewModels.BackgroundJob
{
    public interface IBackgroundRunner
    {
        event EventHandler BusinessChanged;

        IPromise Run(Action action);

        IPromise<T> Run<T>(Func<T> action);

        bool IsBusy { get; }        
    }
}

/*
 * Registers callbacks for an operation's success, for its failure or for either outcome. Each
 * method returns a promise for chaining.
 */
using System;

namespace Skup.Helpers
{
    public interface IPromise
    {
        IPromise Done( Action action );
        IPromise Failed( Action action );
        IPromise Always( Action action );
    }

    public interface IPromise<out T> : IPromise
    {
        IPromise Done( Action<T> action );
    }
}

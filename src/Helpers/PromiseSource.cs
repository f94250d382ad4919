/*
 * A one-shot promise. The owner settles it with Done or Failed, and consumers that hold only
 * Promise register callbacks. PromiseSource<T> keeps the callback delegates, the result and the
 * flags, and the nested PromiseImplementation reads them. A callback runs at once if its outcome
 * has already happened; otherwise it is queued. The non-generic class wraps a PromiseSource<bool>.
 */
using System;

namespace Skup.Helpers
{
    public class PromiseSource
    {
        private readonly PromiseSource<bool> source;

        public PromiseSource()
        {
            this.source = new PromiseSource<bool>();
            Promise = this.source.Promise;
        }

        public IPromise Promise { get; private set; }

        public void Done()
        {
            source.Done(true);
        }

        public void Failed()
        {
            source.Failed();
        }
    }

    public class PromiseSource<T>
    {
        public PromiseSource()
        {
            Promise = new PromiseImplementation(this);
            // Empty methods let whenDone and whenFailed be invoked even when nobody has
            // registered. Later += calls build a multicast delegate that runs callbacks in
            // registration order.
            whenDone = NotNullAction;
            whenFailed = NotNullAction;
        }

        public IPromise<T> Promise { get; private set; }

        private Action<T> whenDone;
        private Action whenFailed;

        private bool done;
        private T _result;

        private bool failed;

        /// <summary>
        /// Invokes the queued callbacks first, then stores the result and sets done. From then on,
        /// Promise.Done runs new callbacks immediately with the stored result.
        /// </summary>
        public void Done(T result)
        {
            whenDone(result);
            _result = result;
            done = true;
        }

        public void Failed()
        {
            whenFailed();
            failed = true;
        }

        private static void NotNullAction(T result) { }

        private static void NotNullAction() { }

        private class PromiseImplementation : IPromise<T>
        {
            private readonly PromiseSource<T> promiseSource;

            public PromiseImplementation(PromiseSource<T> promiseSource)
            {
                this.promiseSource = promiseSource;
            }

            public IPromise Done(Action<T> action)
            {
                // If the promise has already succeeded, the callback runs now. If it has already
                // failed, the callback is dropped. Otherwise it is queued for Done(T).
                if (promiseSource.done)
                {
                    action(promiseSource._result);
                }
                else if (!promiseSource.failed)
                {
                    promiseSource.whenDone += action;
                }
                return this;
            }

            public IPromise Done(Action action)
            {
                return Done(o =>
                {
                    action();
                });
            }

            public IPromise Failed(Action action)
            {
                if (promiseSource.failed)
                {
                    action();
                }
                else if (!promiseSource.done)
                {
                    promiseSource.whenFailed += action;
                }
                return this;
            }

            /// <summary>
            /// Registers the action on both paths, so it runs on whichever outcome arrives, or at
            /// once if one already has.
            /// </summary>
            public IPromise Always(Action action)
            {
                Done(action);
                Failed(action);
                return this;
            }
        }
    }
}

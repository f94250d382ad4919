/*
 * Runs work items on the thread pool and reports the result through a promise that is settled on
 * the dispatcher. A counter of unfinished jobs drives IsBusy and the BusinessChanged event. The
 * counter goes up in the thread that calls Run and comes down inside the dispatcher callback that
 * settles the promise. So BusinessChanged fires when the first job starts, and again when the last
 * one has finished and been handed back.
 */
using System;
using System.Threading.Tasks;
using Skup.Helpers;

namespace Skup.ViewModels.BackgroundJob
{
    public class BackgroundRunner : IBackgroundRunner
    {
        private readonly IDispatcherService dispatcherService;
        public BackgroundRunner(IDispatcherService dispatcherService)
        {
            this.dispatcherService = dispatcherService;
        }
        /// <summary>
        /// The number of jobs started but not yet settled. It is changed without locking, in Run
        /// and in the dispatcher callback.
        /// </summary>
        private int runningJobs;

        #region Implementation of IBackgroundRunner

        public bool IsBusy
        {
            get { return runningJobs > 0; }
        }

        public event EventHandler BusinessChanged;

        /// <summary>
        /// Wraps the action as a function that returns true, so that untyped jobs go through the
        /// same counting and completion path.
        /// </summary>
        public IPromise Run(Action action)
        {
            return Run<bool>(() =>
            {
                action();
                return true;
            });
        }

        public IPromise<T> Run<T>(Func<T> action)
        {
            runningJobs++;
            // Only the move from zero to one job raises BusinessChanged. Jobs started while others
            // are still running do not raise it again.
            if (runningJobs == 1)
                OnBusinessChanged();
            var promise = new PromiseSource<T>();
            Task.Factory.StartNew(() =>
            {
                // A job that throws still counts down and fails its promise. Its task stays
                // faulted, so the error still reaches UnobservedTaskException.
                var r = default(T);
                // Starts as true, so an exception thrown by action skips the reset below and the
                // promise is failed.
                var failed = true;
                try
                {
                    r = action();
                    failed = false;
                }
                finally
                {
                    // The counter update and the promise completion both run through the
                    // dispatcher, so Done and Failed handlers run there and not on the pool
                    // thread.
                    dispatcherService.BeginInvoke(() =>
                    {
                        runningJobs--;
                        if (runningJobs == 0)
                            OnBusinessChanged();
                        if (failed)
                            promise.Failed();
                        else
                            promise.Done(r);
                    });
                }
            });
            return promise.Promise;
        }
        #endregion

        protected virtual void OnBusinessChanged()
        {
            var handler = BusinessChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}

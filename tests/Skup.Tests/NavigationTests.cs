/*
 * Tests the background runner, promises and the navigation stack without a user interface. The
 * test class acts as the dispatcher: BeginInvoke only queues the action in a blocking collection.
 * A test therefore takes the queued completion and runs it itself, deciding when a job's outcome
 * reaches the callbacks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Skup.Helpers;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Navigation;
using Xunit;

namespace Skup.Tests
{
    public class NavigationTests : IDispatcherService
    {
        readonly BlockingCollection<Action> completions = new BlockingCollection<Action>();

        void IDispatcherService.BeginInvoke(Action action)
        {
            completions.Add(action);
        }

        [Fact]
        public void AFailingBackgroundJobFailsItsPromiseAndEndsTheBusyState()
        {
            var runner = new BackgroundRunner(this);
            var outcomes = new List<string>();
            runner.BusinessChanged += (sender, args) => outcomes.Add("busy " + runner.IsBusy);
            runner.Run(() => { throw new InvalidOperationException(); }).Failed(() => outcomes.Add("failed"));

            Action completion;
            // Waits up to 20 seconds for the worker to queue its completion. Once that completion
            // runs here, busy has been set on start and then cleared before the Failed callback.
            Assert.True(completions.TryTake(out completion, 20000), "The failed job never came back.");
            completion();
            Assert.Equal(new[] { "busy True", "busy False", "failed" }, outcomes);
        }

        [Fact]
        public void APromiseRunsItsCallbacksForItsOutcomeOnlyAndAtOnceWhenAddedLater()
        {
            var calls = new List<string>();
            var source = new PromiseSource<int>();
            source.Promise.Done(r => calls.Add("done " + r)).Failed(() => calls.Add("failed")).Always(() => calls.Add("always"));

            source.Done(7);
            // Callbacks added after completion run at once, but only those matching the outcome,
            // so the late Failed is skipped.
            source.Promise.Done(r => calls.Add("late " + r)).Failed(() => calls.Add("late failed"));

            Assert.Equal(new[] { "done 7", "always", "late 7" }, calls);

            calls.Clear();
            var failing = new PromiseSource();
            failing.Promise.Done(() => calls.Add("done")).Always(() => calls.Add("always"));
            failing.Failed();
            // Failing runs Always but not Done. Afterwards, a late Failed runs at once and a late
            // Done never runs.
            failing.Promise.Failed(() => calls.Add("late failed")).Done(() => calls.Add("late done"));

            Assert.Equal(new[] { "always", "late failed" }, calls);
        }

        [Fact]
        public void GoBackReturnsToTheScreenBeneathAndResolvesTheLeftOne()
        {
            var navigation = new NavigationService();
            int changes = 0;
            navigation.CurrentChanged += (sender, args) => changes++;
            var outcomes = new List<string>();
            navigation.Open("dashboard").Failed(() => outcomes.Add("dashboard failed"));
            navigation.Open("dialog").Done(() => outcomes.Add("dialog done: " + navigation.Current));

            // GoBack(true) resolves the dialog's promise as done, and its callback already sees
            // dashboard as current. The plain GoBack then fails the dashboard's promise. Two opens
            // plus two backs give the four changes.
            navigation.GoBack(true);
            Assert.Equal("dashboard", navigation.Current);
            navigation.GoBack();

            Assert.Null(navigation.Current);
            Assert.Equal(new[] { "dialog done: dashboard", "dashboard failed" }, outcomes);
            Assert.Equal(4, changes);
        }
    }
}

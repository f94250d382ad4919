/*
 * Sets up the WPF application. The constructor routes unhandled AppDomain, dispatcher and
 * unobserved task exceptions to one logger, startup initializes the MvvmLight dispatcher helper,
 * and exit disposes the Locator resource. Each logged exception is appended to a file with a
 * timestamp and its chain of inner exceptions.
 */
using System;
using System.Windows;

namespace Skup {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Allow all controls in current thread (in MVVM more than one)
            // to be properly reachable from ViewModelBase.

            base.OnStartup(e);
            // Runs after base.OnStartup on the UI thread, so the helper captures that thread's
            // dispatcher.
            GalaSoft.MvvmLight.Threading.DispatcherHelper.Initialize();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            var res = this.Resources["Locator"] as IDisposable;
            if (res != null)
            {
                res.Dispose();
            }

            base.OnExit(e);
        }

        private void TaskSchedulerOnUnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            LogException(unobservedTaskExceptionEventArgs.Exception);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LogException((Exception)e.ExceptionObject);
        }
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            LogException(e.Exception);
        }
        private void LogException(Exception ex)
        {
            // FileMode.Append creates log.log if it is missing and writes at its end; the relative
            // path resolves against the current directory.
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(new System.IO.FileStream("log.log", System.IO.FileMode.Append)))
            {
                sw.WriteLine(DateTime.Now);
                // For an exception that wraps one inner exception, this writes the outer message
                // and stack, then Caused by:, then the inner's, and stops when InnerException is
                // null.
                do
                {
                    sw.WriteLine(ex.Message);
                    sw.WriteLine(ex.StackTrace);
                    ex = ex.InnerException;
                    if (ex != null)
                    {
                        sw.WriteLine("Caused by:");
                    }
                } while (ex != null);
            }
        }
    }
}

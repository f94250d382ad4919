/*
 * Mirrors two shared services into bindable properties for the main window: Content follows the
 * navigation service's current screen and IsBusy follows the background runner. The constructor
 * subscribes to both change events and then opens the dashboard as the first screen, and Dispose
 * removes the subscriptions.
 */
using System;
using GalaSoft.MvvmLight;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels {
    public class MainWindowViewModel : ObservableObject, IDisposable {
        private readonly INavigationService navigationService;
        private readonly IBackgroundRunner backgroundRunner;
        private object content;
        private bool isBusy;

        public MainWindowViewModel(INavigationService navigationService, IBackgroundRunner backgroundRunner, DashboardViewModel dashboardViewModel) {
            this.navigationService = navigationService;
            this.backgroundRunner = backgroundRunner;

            // Subscribing before the Open call below lets Content pick up the dashboard if Open
            // raises CurrentChanged.
            navigationService.CurrentChanged += NavigationServiceOnCurrentChanged;
            backgroundRunner.BusinessChanged += BackgroundRunnerOnBusinessChanged;

            navigationService.Open(dashboardViewModel);
        }

        /// <summary>
        /// Set it to null to clear content
        /// </summary>
        public object Content {
            get { return content; }
            set { Set(() => Content, ref content, value); }
        }

        public bool IsBusy {
            get { return isBusy; }
            set { Set(() => IsBusy, ref isBusy, value); }
        }

        private void NavigationServiceOnCurrentChanged(object sender, EventArgs eventArgs) {
            Content = navigationService.Current;
        }

        private void BackgroundRunnerOnBusinessChanged(object sender, EventArgs eventArgs) {
            IsBusy = backgroundRunner.IsBusy;
        }

        public void Dispose() {
            Dispose(true);
        }

        private void Dispose(bool isDisposing) {
            if (isDisposing) {
                // Both services are container singletons that outlive this view model, so
                // unsubscribing releases their references to it.
                navigationService.CurrentChanged -= NavigationServiceOnCurrentChanged;
                backgroundRunner.BusinessChanged -= BackgroundRunnerOnBusinessChanged;
            }
        }
    }
}

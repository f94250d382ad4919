/*
 * Menu of reports. Each command opens a newly built report view model through the navigation
 * service, and GoBack leaves the menu.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Reports
{
    public class ReportsViewModel : ObservableObject
    {
        public ReportsViewModel(
            INavigationService navigationService,
            Func<BoughtProductsViewModel> boughtProductsFactory,
            Func<BoughtProductByClientViewModel> boughtProductsByClientFactory)
        {
            this.navigationService = navigationService;
            this.boughtProductsFactory = boughtProductsFactory;
            this.boughtProductsByClientFactory = boughtProductsByClientFactory;

            BoughtProducts = new RelayCommand(BoughtProductsAction);
            BoughtProductsByClient = new RelayCommand(BoughtProductsByClientAction);
            GoBack = new RelayCommand(GoBackAction);
        }

        private readonly INavigationService navigationService;
        private readonly Func<BoughtProductsViewModel> boughtProductsFactory;
        private readonly Func<BoughtProductByClientViewModel> boughtProductsByClientFactory;

        public ICommand BoughtProducts { get; private set; }
        public ICommand BoughtProductsByClient { get; private set; }
        public ICommand GoBack { get; private set; }

        /// <summary>
        /// The factory runs on every invocation, so each opening gets a fresh report. The returned
        /// promise is ignored, so nothing happens here when the report closes.
        /// </summary>
        private void BoughtProductsAction()
        {
            navigationService.Open(boughtProductsFactory());
        }

        private void BoughtProductsByClientAction()
        {
            navigationService.Open(boughtProductsByClientFactory());
        }

        private void GoBackAction()
        {
            navigationService.GoBack();
        }
    }
}

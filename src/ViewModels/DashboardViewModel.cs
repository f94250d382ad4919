/*
 * Holds the dashboard's four navigation commands. Each command creates a fresh screen view model
 * through its injected factory and opens it with the shared navigation service. Only the
 * contractors screen is disposed here, in a callback registered with Always on the result of Open.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Skup.ViewModels.Contractors;
using Skup.ViewModels.Navigation;
using Skup.ViewModels.Products;

namespace Skup.ViewModels
{
    public class DashboardViewModel
    {
        private readonly INavigationService navigationService;
        /// <summary>
        /// The factories are called once per command run, so each opening gets a new instance
        /// instead of reusing the previous screen.
        /// </summary>
        private readonly System.Func<ProductsViewModel> productsFactory;
        private readonly System.Func<ContractorsViewModel> contractorsFactory;
        private readonly System.Func<Buyer.BuyerViewModel> buyerViewModelFactory;
        private readonly System.Func<Reports.ReportsViewModel> reportsViewModelFactory;

        public DashboardViewModel(INavigationService navigationService, System.Func<ProductsViewModel> productsFactory, System.Func<ContractorsViewModel> contractorsFactory,System.Func<Buyer.BuyerViewModel> buyerViewModelFactory, System.Func<Reports.ReportsViewModel> reportsViewModelFactory)
        {
            this.navigationService = navigationService;
            this.productsFactory = productsFactory;
            this.contractorsFactory = contractorsFactory;
            this.buyerViewModelFactory = buyerViewModelFactory;
            this.reportsViewModelFactory = reportsViewModelFactory;
            
            Products = new RelayCommand(ShowProducts);
            Contractors = new RelayCommand(ShowContractors);
            Seller = new RelayCommand(ShowSeller);
            Reports = new RelayCommand(ShowReports);
        }

        public ICommand Products { get; private set; }

        public ICommand Contractors { get; private set; }

        public ICommand Seller { get; private set; }

        public ICommand Reports { get; private set; }
        
        private void ShowProducts()
        {
            navigationService.Open(productsFactory());
        }

        private void ShowContractors()
        {
            // Kept in a local so the Always callback disposes the exact instance that was opened.
            var contractorsDialog = contractorsFactory();

            navigationService
                .Open(contractorsDialog)
                .Always(() =>
                {
                    contractorsDialog.Dispose();
                });
        }

        private void ShowSeller()
        {
            // The Seller command opens BuyerViewModel, not a seller-named view model.
            navigationService.Open(buyerViewModelFactory());
        }

        private void ShowReports()
        {
            navigationService.Open(reportsViewModelFactory());
        }
    }
}

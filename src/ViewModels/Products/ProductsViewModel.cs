/*
 * Product list screen. The list loads on a background runner, sorted by name and wrapped by the
 * item factory. Add opens an empty product dialog and, on a successful close, inserts it and
 * reloads. EditSelected hands off to the selected row's own edit flow. Back only navigates away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Products
{
    public class ProductsViewModel : ObservableObject
    {
        public ProductsViewModel(
            IProductRepository repository,
            INavigationService navigationService,
            IBackgroundRunner backgroundRunner,
            Func<Product, ProductListItemViewModel> listItemFactory,
            Func<Product, ProductDialogViewModel> dialogFactory)
        {
            Add = new RelayCommand(AddAction);
            Back = new RelayCommand(BackAction);
            EditSelected = new RelayCommand(EditSelectedAction);

            this.repository = repository;
            this.navigationService = navigationService;
            this.backgroundRunner = backgroundRunner;
            this.listItemFactory = listItemFactory;
            this.dialogFactory = dialogFactory;

            // Gives bindings an empty list instead of null while the first load is still running.
            Products = Enumerable.Empty<ProductListItemViewModel>();

            Refresh();
        }

        private readonly IProductRepository repository;
        private readonly INavigationService navigationService;
        private readonly IBackgroundRunner backgroundRunner;
        private readonly Func<Product, ProductListItemViewModel> listItemFactory;
        private readonly Func<Product, ProductDialogViewModel> dialogFactory;

        public ICommand Add { get; private set; }
        public ICommand EditSelected { get; private set; }
        public ICommand Back { get; private set; }
        
        private IEnumerable<ProductListItemViewModel> products;
        public IEnumerable<ProductListItemViewModel> Products
        {
            get { return products; }
            set
            {
                Set(() => Products, ref products, value);
            }
        }

        private ProductListItemViewModel selectedProduct;
        public ProductListItemViewModel SelectedProduct
        {
            get { return selectedProduct; }
            set
            {
                Set(() => SelectedProduct, ref selectedProduct, value);
            }
        }
        
        /// <summary>
        /// The new Product reaches the repository only if the dialog closes through a valid Save.
        /// </summary>
        private void AddAction()
        {
            var product = new Product();
            var productDialog = dialogFactory(product);

            navigationService.Open(productDialog).Done(() => InsertProduct(productDialog));
        }

        private void Refresh()
        {
            // Products is replaced as a whole on completion, which raises one change notification.
            // ToList builds every row once here, instead of running the factory again on each
            // enumeration.
            backgroundRunner.Run(repository.GetAllProducts).Done(ps =>
            {
                Products = ps.OrderBy(product => product.Name).Select(product => listItemFactory(product)).ToList();
            });
        }
        
        /// <summary>
        /// Does nothing when no row is selected.
        /// </summary>
        private void EditSelectedAction()
        {
            if (SelectedProduct != null)
                SelectedProduct.EditAction();
        }

        /// <summary>
        /// Reloads the whole list rather than adding one row, so the new product lands in its
        /// sorted place with a fresh row object.
        /// </summary>
        private void InsertProduct(ProductDialogViewModel viewModel)
        {
            var product = viewModel.GetProduct();
            repository.Insert(product);
            Refresh();
        }

        private void BackAction()
        {
            navigationService.GoBack();
        }
    }
}

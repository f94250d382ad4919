/*
 * One row in the product list. It shows mapped values, with the VAT rate as a percentage and
 * Hidden as the inverse of Visible. Its Edit command reloads the product, opens it in a dialog,
 * and on a successful close saves it and maps the result back onto this row.
 */
using System;
using System.Windows.Input;
using AutoMapper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Products
{
    public class ProductListItemViewModel : ObservableObject
    {
        static ProductListItemViewModel()
        {
            Mapper.CreateMap<Product, ProductListItemViewModel>()
                .AfterMap(CompleteMap);
        }

        public ProductListItemViewModel(
            Product product,
            INavigationService navigationService,
            IProductRepository repository,
            Func<Product, ProductDialogViewModel> dialogFactory)
        {
            this.navigationService = navigationService;
            this.repository = repository;
            this.dialogFactory = dialogFactory;

            Mapper.Map(product, this);
            
            Edit = new RelayCommand(EditAction);
        }

        private readonly INavigationService navigationService;
        private readonly IProductRepository repository;
        private readonly Func<Product, ProductDialogViewModel>  dialogFactory;
        
        private Int64 id;
        public Int64 Id
        {
            get { return id; }
            set
            {
                Set(() => Id, ref id, value);
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                Set(() => Name, ref name, value);
            }
        }

        private string code;
        public string Code
        {
            get { return code; }
            set
            {
                Set(() => Code, ref code, value);
            }
        }

        private decimal price;
        public decimal Price
        {
            get { return price; }
            set
            {
                Set(() => Price, ref price, value);
            }
        }

        private decimal vatRate;
        public decimal VatRate
        {
            get { return vatRate; }
            set
            {
                Set(() => VatRate, ref vatRate, value);
            }
        }

        private bool hidden;
        public bool Hidden
        {
            get { return hidden; }
            set
            {
                Set(() => Hidden, ref hidden, value);
            }
        }

        public ICommand Edit { get; private set; }

        /// <summary>
        /// The product is fetched again by Id, so the dialog starts from the stored record rather
        /// than from the row. If the factory builds the dialog through its constructor, the second
        /// mapping restores the Code that constructor clears. The handler is attached with Done, so
        /// it runs only when the dialog closes with a true result.
        /// </summary>
        public void EditAction()
        {
            var product = repository.Find(Id);
            var viewModel = dialogFactory(product);
            Mapper.Map(product, viewModel);
            navigationService.Open(viewModel).Done(() => ProductCompletionHandler(viewModel));
        }

        /// <summary>
        /// Example: a stored rate of 0.08 shows as 8 in the row.
        /// </summary>
        private static void CompleteMap(Product product, ProductListItemViewModel viewModel)
        {
            viewModel.Price = product.Price;
            viewModel.VatRate = product.VatRate * 100m;
            viewModel.Hidden = !product.Visible;
        }

        /// <summary>
        /// Maps the saved product onto this row, so the list shows the edit without a full reload.
        /// The list order by name can therefore go stale until the next Refresh.
        /// </summary>
        private void ProductCompletionHandler(ProductDialogViewModel viewModel)
        {
            var product = viewModel.GetProduct();
            repository.Update(product);
            Mapper.Map(product, this);
        }
    }
}

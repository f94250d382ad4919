/*
 * Edit form for one product. AutoMapper copies a Product into the form and back, and the AfterMap
 * hooks convert the VAT rate between a fraction and a percentage and flip Visible into Hidden.
 * IDataErrorInfo checks the name, price and rate. Save closes the view with a true result only
 * when all checks pass, and the opener then reads the edited values through GetProduct. Cancel
 * closes it without that result.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using AutoMapper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Products
{
    public class ProductDialogViewModel : ObservableObject, IDataErrorInfo
    {
        /// <summary>
        /// The maps are registered once per type, before any instance or GetProduct uses them.
        /// </summary>
        static ProductDialogViewModel()
        {
            Mapper.CreateMap<Product, ProductDialogViewModel>()
                .AfterMap(CompleteMap);

            Mapper.CreateMap<ProductDialogViewModel, Product>()
                .AfterMap(CompleteMap);
        }

        public ProductDialogViewModel(Product product, INavigationService navigationService)
        {
            this.navigationService = navigationService;

            Mapper.Map(product, this);
            
            Save = new RelayCommand(SaveAction);
            Cancel = new RelayCommand(CancelAction);
            Code = string.Empty;
        }

        private readonly INavigationService navigationService;

        public ICommand Save { get; private set; }
        public ICommand Cancel { get; private set; }

        public Int64 Id { get; set; }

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

        public string Error
        {
            get
            {
                // With all three valid this is "\r\n\r\n", which IsNullOrWhiteSpace counts as no
                // error.
                string[] errors = { this["Name"], this["Price"], this["VatRate"] };
                return string.Join("\r\n", errors);
            }
        }

        /// <summary>
        /// Returns the message for a failing column, and an empty string for a valid value or any
        /// other column name. A price fails only below zero, and a VAT rate fails only outside 0 to
        /// 100 inclusive.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Name":
                        if (string.IsNullOrWhiteSpace(Name))
                            return "Pole jest wymagane.";
                        break;

                    case "Price":
                        if (price < 0m)
                            return "Cena musi być większa od 0";
                        break;

                    case "VatRate":
                        if (VatRate < 0 || VatRate > 100)
                            return "Vat wychodzi po za dozwolony zakres";
                        break;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Product rate 0.23 becomes 23 in the form, and Visible true becomes Hidden false.
        /// </summary>
        private static void CompleteMap(Product product, ProductDialogViewModel pdvm)
        {
            pdvm.VatRate = product.VatRate * 100m;
            pdvm.Hidden = !product.Visible;
        }

        /// <summary>
        /// Form rate 23 becomes 0.23 on the product, the reverse of the conversion above.
        /// </summary>
        private static void CompleteMap(ProductDialogViewModel pdvm, Product product)
        {
            product.VatRate = pdvm.VatRate / 100m;
            product.Visible = !pdvm.Hidden;
        }

        /// <summary>
        /// Always a new Product; Id is carried over by the mapping along with the other properties
        /// of the same name.
        /// </summary>
        public Product GetProduct()
        {
            var product = new Product();
            Mapper.Map(this, product);
            return product;
        }

        /// <summary>
        /// An invalid form stays open, and its promise stays pending.
        /// </summary>
        private void SaveAction()
        {
            if (!string.IsNullOrWhiteSpace(Error))
                return;

            navigationService.GoBack(true);
        }

        private void CancelAction()
        {
            navigationService.GoBack();
        }
    }
}

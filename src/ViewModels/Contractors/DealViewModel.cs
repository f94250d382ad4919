/*
 * Edit models for a deal dialog. Each position works out its net, VAT and gross amounts from
 * price, quantity and VAT rate, and reports per-field errors through IDataErrorInfo. The deal
 * collects its positions' Error strings and lets Save close the dialog with true only when that
 * combined text is blank. A static field carries the last chosen date over to the next deal
 * created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Contractors
{
    public class DealPositionViewModel : ObservableObject, IDataErrorInfo
    {
        private string name;
        private decimal price;
        private decimal amount;
        private decimal nettValue;
        private decimal vatRate;
        private decimal vatValue;
        private decimal grossValue;

        public long ProductId { get; set; }

        public string Name
        {
            get { return name; }
            set { Set(() => Name, ref name, value); }
        }

        public decimal Price
        {
            get { return price; }
            set
            {
                // Only a real change to Price or Amount recalculates the amounts. A change to
                // VatRate only raises VatRateVis, so the VAT and gross values keep their old
                // figures until Price or Amount changes.
                if (!Set(() => Price, ref price, value)) return;
                ComputeValue();
            }
        }

        public decimal Amount
        {
            get { return amount; }
            set
            {
                if (!Set(() => Amount, ref amount, value)) return;
                ComputeValue();
            }
        }

        public decimal NettValue
        {
            get { return nettValue; }
            set { Set(() => NettValue, ref nettValue, value); }
        }
        public decimal VatRate
        {
            get { return vatRate; }
            set
            {
                if (!Set(() => VatRate, ref vatRate, value)) return;
                RaisePropertyChanged(() => VatRateVis);
            }
        }

        /// <summary>
        /// The rate shown as a percentage, for example 0.23 gives 23.
        /// </summary>
        public decimal VatRateVis
        {
            get { return vatRate*100; }
        }


        public decimal VatValue
        {
            get { return vatValue; }
            set { Set(() => VatValue, ref vatValue, value); }
        }

        public decimal GrossValue
        {
            get { return grossValue; }
            set { Set(() => GrossValue, ref grossValue, value); }
        }

        public string Error
        {
            get
            {
                // The two column messages are always joined, so a valid position returns just
                // "\r\n". This is whitespace, and the deal's IsNullOrWhiteSpace check treats it as
                // no error.
                return string.Join("\r\n", new[]
                {
                    this["Price"],
                    this["Amount"]
                });

            }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Price":
                        // Only negative values are reported, so zero passes.
                        if (Price < 0)
                            return "Cena musi być większa od 0";
                        break;
                    case "Amount":
                        if (Amount < 0)
                            return "Ilość musi być większa od 0";
                        break;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Net is left unrounded and only VAT is rounded, to two places using the default to-even
        /// rule. For example, Price 2.50, Amount 3.333 and rate 0.23 give net 8.3325, VAT 1.916475
        /// rounded to 1.92, and gross 10.2525.
        /// </summary>
        private void ComputeValue()
        {
            NettValue = Amount*Price;
            VatValue = Decimal.Round(NettValue*VatRate, 2);
            GrossValue = NettValue + VatValue;
        }
    }

    public class DealViewModel: ObservableObject, IDataErrorInfo
    {
        private readonly INavigationService navigationService;

        public DealViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            Save = new RelayCommand(SaveAction);
            Cancel = new RelayCommand(CancelAction);
            Positions = new List<DealPositionViewModel>();
            // A new deal starts on the date last set by any instance. Before any date is set, this
            // is the day on which the type was first used.
            Date = LastDate;
        }

        public ICommand Save { get; private set; }
        public ICommand Cancel { get; private set; }

        /// <summary>
        /// Static, so it is shared by every DealViewModel. Each real change to Date overwrites it.
        /// </summary>
        private static DateTime LastDate = DateTime.Today;
        private DateTime date;
        public DateTime Date
        {
            get { return date; }
            set {
                if (!Set(() => Date, ref date, value)) return;
                LastDate = value;
            }
        }
        
        public IEnumerable<DealPositionViewModel> Positions { get; set; }

        public string Error { get
        {
            // Enumerates Positions on every read, so it depends on whatever collection has been
            // assigned to Positions.
            return string.Join("\r\n", Positions.Select(o => o.Error));
        }}
        /// <summary>
        /// Always empty. Field errors come only from the positions, through Error.
        /// </summary>
        public string this[string columnName] { get { return string.Empty; }}
        private void SaveAction()
        {
            // Save closes the dialog with true only when the combined error text is blank.
            // Otherwise the dialog stays open.
            if (!string.IsNullOrWhiteSpace(Error)) return;
            navigationService.GoBack(true);
        }

        private void CancelAction()
        {
            navigationService.GoBack(false);
        }
    }
}

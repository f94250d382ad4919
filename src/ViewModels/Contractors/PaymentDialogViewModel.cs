/*
 * Edit model for a payment dialog. It holds the invoice number, date, due date and a set of
 * positions whose amounts are checked against a maximum. The totals are computed from the
 * positions each time they are read. Collection changes and any property change on a position
 * raise notifications for all four totals, so bindings re-read them. Validation checks every
 * position plus the invoice number and due date, and the number check asks the repository whether
 * that number is already used. Save closes the dialog with true only when no error text remains.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Contractors
{
    public class PaymentDialogViewModel : ObservableObject, IDataErrorInfo
    {
        private readonly Models.IPaymentRepository repository;
        private readonly INavigationService navigationService;
        public PaymentDialogViewModel(IPaymentRepository repository, INavigationService navigationService)
        {
            this.repository = repository;
            this.navigationService = navigationService;
            Save = new RelayCommand(SaveAction);
            Cancel = new RelayCommand(CancelAction);
            Positions = new ObservableCollection<PaymentPositionViewModel>();
            // The handler is attached before any item is added, so every position that is later
            // added gets its PropertyChanged subscription.
            Positions.CollectionChanged += Positions_CollectionChanged;
            Date = DateTime.Today;
            Number = string.Empty;
            // The field is assigned directly, bypassing the PayDayDate setter. This keeps Payday
            // as the text "14 dni" instead of replacing it with the formatted date.
            payDayDate = DateTime.Today.AddDays(14);
            Payday = "14 dni";
        }

        public ICommand Save { get; private set; }
        public ICommand Cancel { get; private set; }

        private DateTime date;
        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                Set(() => Date, ref date, value);
            }
        }
        

        private string number;
        public string Number {
            get
            {
                return number;
            }
            set
            {
                Set(() => Number, ref number, value);
            }
        }
        
        private string payday;
        public string Payday
        {
            get { return payday; }
            set { Set(() => Payday, ref payday, value); }
        }

        private DateTime payDayDate;
        public DateTime PayDayDate
        {
            get { return payDayDate; }
            set
            {
                if (!Set(() => PayDayDate, ref payDayDate, value)) return;
                // Any real change to the date replaces the Payday text with that date in
                // yyyy-MM-dd form, overwriting any text typed before.
                Payday = value.ToString("yyyy-MM-dd");
            }
        }

        public decimal NettValue { get { return Positions.Sum(p => p.NettValue); } }
        public decimal GrossValue { get { return Positions.Sum(p => p.GrossValue); }}
        public decimal PromotionFound { get
        {
            // 0.1% of the net total, rounded to a whole amount with halves going away from zero.
            // For example, net 1250 gives 1.25, which rounds to 1, and net 1500 gives 1.5, which
            // rounds to 2.
            return Math.Round(NettValue*0.001M, MidpointRounding.AwayFromZero);
        }}
        /// <summary>
        /// With gross 1845 and net 1500, this gives 1845 - 2 = 1843.
        /// </summary>
        public decimal PaymentValue { get { return GrossValue - PromotionFound; } }

        public ObservableCollection<PaymentPositionViewModel> Positions { get; private set; }

        public string Error { get
        {
            // Unlike the deal dialog, blank entries are filtered out, so the result is empty when
            // everything is valid.
            var allErrors = Positions.Select(o => o.Error).ToList();
            allErrors.Add(this["Number"]);
            allErrors.Add(this["Payday"]);
            return string.Join("\r\n", allErrors.Where(o => !string.IsNullOrWhiteSpace(o)));
        }}
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Number":
                        if (string.IsNullOrWhiteSpace(Number))
                            return "Podaj numer faktury.";
                        // This queries the repository each time the Number column is validated,
                        // for example on every read of Error.
                        if (repository.ExistsWithNumber(Number))
                            return "Faktura o wskazanym numerze już istnieje.";
                        break;
                    case "Payday":
                        if (string.IsNullOrWhiteSpace(Payday))
                            return "Podaj Termin płatności";
                        break;
                }
                return string.Empty;
            }
        }
        private void SaveAction()
        {
            if (!string.IsNullOrWhiteSpace(Error)) return;
            navigationService.GoBack(true);
        }

        private void CancelAction()
        {
            navigationService.GoBack(false);
        }

        private void Positions_CollectionChanged(
            object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Detaches handlers from removed positions and attaches them to added ones. This
            // relies on the event arguments listing those items.
            if (e.OldItems != null)
                foreach (PaymentPositionViewModel o in e.OldItems) o.PropertyChanged -= PositionPropertyChanged;
            if (e.NewItems != null)
                foreach (PaymentPositionViewModel i in e.NewItems) i.PropertyChanged += PositionPropertyChanged;
            // The totals are computed properties, so any change in membership needs all four
            // re-announced explicitly.
            RaisePropertyChanged(() => NettValue);
            RaisePropertyChanged(() => GrossValue);
            RaisePropertyChanged(() => PromotionFound);
            RaisePropertyChanged(() => PaymentValue);
        }

        /// <summary>
        /// Any property change on any position, including ones that do not affect the totals,
        /// re-raises all four totals.
        /// </summary>
        private void PositionPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => NettValue);
            RaisePropertyChanged(() => GrossValue);
            RaisePropertyChanged(() => PromotionFound);
            RaisePropertyChanged(() => PaymentValue);
        }
    }

    /// <summary>
    /// One line of a payment. Only a change to Amount recalculates the line. Price and VatRate are
    /// plain properties, so setting them after Amount leaves the line's amounts unchanged.
    /// </summary>
    public class PaymentPositionViewModel: ObservableObject, IDataErrorInfo
    {
        public long DealPositionId { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        private decimal grossvalue;

        public decimal GrossValue
        {
            get { return grossvalue; }
            set { Set(() => GrossValue, ref grossvalue, value); }
        }

        /// <summary>
        /// The upper bound for Amount. It defaults to zero, so any positive Amount is an error
        /// until this is set.
        /// </summary>
        public decimal MaxAmount { get; set; }

        public decimal VatRate { get; set; }

        public decimal VatRateVis
        {
            get { return VatRate*100; }
        }

        private decimal vatValue;

        public decimal VatValue
        {
            get { return vatValue; }
            set { Set(() => VatValue, ref vatValue, value); }
        }

        private decimal nettValue;

        public decimal NettValue
        {
            get { return nettValue; }
            set { Set(() => NettValue, ref nettValue, value); }
        }

        public decimal Price { get; set; }

        private decimal amount;
        public decimal Amount
        {
            get
            {
                return amount;
            }
            set
            {
                if (!Set(() => Amount, ref amount, value)) return;
                Compute();
            }
        }

        public string Error
        {
            get {
                return this["Amount"];
            }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "Amount")
                {
                    if (Amount < 0)
                        return "Ilość musi być większa od 0";
                    // An Amount equal to MaxAmount passes. Only a larger one is reported.
                    if (Amount > MaxAmount)
                        return "Nie można wypłacić więcej niż wynosi należność";
                }
                return string.Empty;
            }
        }

        private void Compute()
        {
            // Unlike a deal position, net is rounded here too. For example, Amount 3 and Price
            // 2.345 give 7.035, which rounds to 7.04. At a rate of 0.08 the VAT is 0.5632, rounded
            // to 0.56, and the gross is 7.60.
            NettValue = Decimal.Round(Amount*Price, 2);
            VatValue = Decimal.Round(NettValue*VatRate, 2);
            GrossValue = NettValue + VatValue;
        }
    }
}

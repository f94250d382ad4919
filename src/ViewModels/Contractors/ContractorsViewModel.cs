/*
 * Backs the contractor list screen. It loads clients through the background runner, turns each one
 * into a list item, and exposes a filtered view of them. FilterText changes only re-filter the
 * cached list. A change to ShowDeleted, a saved new contractor, or a ContractorDeletedMessage from
 * the messenger triggers a full reload. The Add command opens a dialog and inserts the client when
 * the dialog's promise completes. Dispose must be called to remove the messenger registration made
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Skup.Models;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Contractors
{
    /// <summary>
    /// A plain data row with no change notification and no logic between its amounts.
    /// </summary>
    public class DealListItem
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public DateTime Date { get; set; }

        public decimal Price { get; set; }

        public decimal Amount { get; set; }

        public decimal NettValue { get; set; }

        public decimal VatRate { get; set; }

        public decimal VatValue { get; set; }

        public decimal GrossValue { get; set; }
    }

    public class ContractorsViewModel: ObservableObject, IDisposable
    {
        private readonly INavigationService navigationService;

        private readonly Func<Client, ContractorListItem> listItemFactory;
        private readonly Func<Client,ContractorDialogViewModel> dialogFactory;
        private readonly IClientRepository clientRepository;
        private readonly IBackgroundRunner backgroundRunner;
        private readonly IMessenger messenger;

        private string filterText;
        private IEnumerable<ContractorListItem> contractors;
        /// <summary>
        /// Stays null until the first load completes. RefreshFiltered checks this field to decide
        /// whether there is anything to filter.
        /// </summary>
        private IEnumerable<ContractorListItem> allContractors;
        private bool showDeleted;
        private ContractorListItem selectedContractor;
        /// <summary>
        /// A sequence number that Refresh increments for each load it starts. A load's result is
        /// used only if its number is still the latest.
        /// </summary>
        private int loads;

        public ContractorsViewModel(INavigationService navigationService, Func<Client, ContractorListItem> listItemFactory, 
            Func<Client, ContractorDialogViewModel> dialogFactory, IClientRepository clientRepository, 
            IBackgroundRunner backgroundRunner, IMessenger messenger)
        {
            
            this.navigationService = navigationService;
            this.listItemFactory = listItemFactory;
            this.dialogFactory = dialogFactory;
            this.clientRepository = clientRepository;
            this.backgroundRunner = backgroundRunner;
            this.messenger = messenger;
            Add = new RelayCommand(AddAction);
            Back = new RelayCommand(BackAction);
            DetailSelected = new RelayCommand(DetailSelectedAction);
            // Registers this instance with the messenger. The matching Unregister call is in
            // Dispose.
            messenger.Register<ContractorDeletedMessage>(this, OnContractorDeleted);
            // The first load runs in the background. Until it completes, RefreshFiltered does nothing,
            // and the load then filters by what was typed.
            Refresh();
        }

        public RelayCommand Add { get; private set; }
        public RelayCommand Back { get; private set; }
        public RelayCommand DetailSelected { get; private set; }

        public string FilterText
        {
            get { return filterText; }
            set
            {
                // Set returns false when the value is unchanged, so re-filtering happens only on a
                // real change.
                if (!Set(() => FilterText, ref filterText, value)) return;
                RefreshFiltered();
            }
        }

        public bool ShowDeleted
        {
            get { return showDeleted; }
            set
            {
                if (!Set(() => ShowDeleted, ref showDeleted, value)) return;
                // showDeleted is passed to GetAll, so a change here needs a new fetch rather than
                // a re-filter.
                Refresh();
            }
        }

        public IEnumerable<ContractorListItem> Contractors
        {
            get { return contractors; }
            set { Set(() => Contractors, ref contractors, value); }
        }

        public ContractorListItem SelectedContractor
        {
            get { return selectedContractor; }
            set { Set(() => SelectedContractor, ref selectedContractor, value); }
        }

        private void AddAction()
        {
            // The dialog gets a fresh Client. It is inserted only from the Done callback of the
            // promise returned by Open.
            var contractor = dialogFactory(new Client());
            navigationService.Open(contractor)
                .Done(() => ContractorSaving(contractor));
        }

        private void OnContractorDeleted(ContractorDeletedMessage message)
        {
            Refresh();
        }

        private void ContractorSaving(ContractorDialogViewModel contractor)
        {
            // The insert runs in the calling thread. The reload that follows goes through the
            // background runner.
            clientRepository.Insert(contractor.GetClient());
            Refresh();
        }

        private void Refresh()
        {
            // With BackgroundRunner, the fetch runs on a pool thread and Done runs through the
            // dispatcher. The list fields are therefore set on the UI side, by the newest load
            // only, so an older one that finishes later does not overwrite it.
            var load = ++loads;
            backgroundRunner.Run(() => clientRepository.GetAll(showDeleted))
                .Done(clients =>
                {
                    if (load != loads) return;
                    // ToList builds the list items once per load, so the factory is not called
                    // again each time the list is enumerated.
                    allContractors = clients.Select(c => listItemFactory(c)).ToList();
                    RefreshFiltered();
                });
        }

        private void RefreshFiltered()
        {
            if (allContractors == null) return;
            var filter = FilterText ?? string.Empty;
            // Contractors is a lazy query, so it is evaluated again on every enumeration. An item
            // matches when some space-separated word of Name contains the filter, ignoring case,
            // or when VatId contains it with case-sensitive matching. For example, the filter
            // "kow" matches the Name "Jan Kowalski" through the word "Kowalski". The filter "Jan
            // Kow" matches no single word, so it can only match through VatId. An empty filter
            // matches every item.
            Contractors = allContractors.Select(c => new {c, cd = c.Preview})
                .Where(c => c.cd.Name.Split(' ').Any(s => s.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0) ||
                            c.cd.VatId.Contains(filter))
                .Select(c => c.c);
        }

        private void DetailSelectedAction()
        {
            // Does nothing when no contractor is selected. Otherwise it hands off to the selected
            // item's DetailsAction.
            if (SelectedContractor != null) SelectedContractor.DetailsAction();
        }

        private void BackAction()
        {
            // Passes false, the same value that the dialog Cancel commands pass, which marks this
            // as a return without a result.
            navigationService.GoBack(false);
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool isDisposing)
        {
            // After this call, ContractorDeletedMessage no longer reaches OnContractorDeleted, so
            // the instance stops reloading itself.
            messenger.Unregister<ContractorDeletedMessage>(this);
        }
        #endregion
    }
}

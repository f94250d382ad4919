/*
 * Represents one contractor row in a list, holding the client's id and a preview of its data.
 * Details re-reads the client and opens its details screen through the injected factory. Always
 * reloads the preview from the repository however that screen closes, so edits made there show in
 * the row.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Contractors
{
    public class ContractorListItem : ObservableObject
    {
        private readonly IClientRepository clientRepository;
        private readonly INavigationService navigationService;
        private readonly Func<Client, ContractorDetailsViewModel> contractorDetailsFactory;
        private readonly long id;

        public ContractorListItem(
            Client client,
            IClientRepository clientRepository,
            INavigationService navigationService,
            Func<Client, ContractorDetailsViewModel> contractorDetailsFactory)
        {
            this.clientRepository = clientRepository;
            this.navigationService = navigationService;
            this.contractorDetailsFactory = contractorDetailsFactory;

            id = client.Id;

            Details = new RelayCommand(DetailsAction);
            Preview = new ContractorPreviewViewModel();
            Preview.Reload(client);
        }

        public ContractorPreviewViewModel Preview { get; private set; }

        public System.Windows.Input.ICommand Details { get; private set; }

        public void DetailsAction()
        {
            // Re-reads the client so the details screen starts from stored data, not from the
            // row's construction-time copy.
            var client = clientRepository.Find(id);
            var contractor = contractorDetailsFactory(client);

            navigationService
                .Open(contractor)
                .Always(DetailsClosed);
        }

        private void DetailsClosed()
        {
            var client = clientRepository.Find(id);
            Preview.Reload(client);
        }
    }
}

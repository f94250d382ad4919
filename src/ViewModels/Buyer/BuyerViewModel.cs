/*
 * Loads the one seller record from the repository into four bindable text properties and writes
 * them back as a new Seller when the Save command runs. The Back command only navigates away and
 * does not save, so edits made since the last Save are dropped.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Buyer
{
    public class BuyerViewModel : ObservableObject
    {
        public BuyerViewModel(ISellerRepository sellerRepository, INavigationService navigationService)
        {
            this.sellerRepository = sellerRepository;
            this.navigationService = navigationService;

            // Values are copied once, here; the properties do not follow later changes in the
            // repository until a new instance is built.
            var seller = sellerRepository.Get();

            Name = seller.Name;
            Address = seller.Address;
            VatId = seller.VatId;
            AccountNumber = seller.AccountNo;

            Save = new RelayCommand(SaveAction);
            Back = new RelayCommand(BackAction);
        }

        private readonly ISellerRepository sellerRepository;
        private readonly INavigationService navigationService;

        public ICommand Save { get; private set; }
        public ICommand Back { get; private set; }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                Set(() => Name, ref name, value);
            }
        }

        private string address;
        public string Address
        {
            get { return address; }
            set
            {
                Set(() => Address, ref address, value);
            }
        }

        private string vatId;
        public string VatId
        {
            get { return vatId; }
            set
            {
                Set(() => VatId, ref vatId, value);
            }
        }

        private string accountNumber;
        public string AccountNumber
        {
            get { return accountNumber; }
            set
            {
                Set(() => AccountNumber, ref accountNumber, value);
            }
        }

        /// <summary>
        /// Builds a fresh Seller from the current property values instead of changing the loaded
        /// one, so all four fields go to the repository's Set, whether they were edited or not.
        /// </summary>
        private void SaveAction()
        {
            var seller = new Seller
            {
                Name = Name,
                Address = Address,
                VatId = VatId,
                AccountNo = AccountNumber
            };

            sellerRepository.Set(seller);
        }

        private void BackAction()
        {
            navigationService.GoBack();
        }
    }
}

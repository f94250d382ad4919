/*
 * Edits a client in a dialog. AutoMapper copies a Client into the bindable properties at
 * construction, and GetClient copies them back into a new Client. Validation goes through
 * IDataErrorInfo and checks only that Name is not blank. Save stays on the dialog while Error is
 * non-empty and otherwise closes with GoBack(true); Cancel closes with GoBack(false).
 */
using System;
using System.ComponentModel;
using AutoMapper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Contractors
{
	public class ContractorDialogViewModel : ObservableObject, IDataErrorInfo
	{
        private readonly INavigationService navigationService;
        private string name;
        private string vatId;
        private string regNumber;
        private string identityCardNo;
        private string address;
        private string accountNo;

	    static ContractorDialogViewModel()
	    {
            Mapper.CreateMap<Client, ContractorDialogViewModel>();
            Mapper.CreateMap<ContractorDialogViewModel, Client>();
	    }

		public ContractorDialogViewModel(Client client, INavigationService navigationService)
		{
		    this.navigationService = navigationService;

			// Maps onto this existing instance, so each setter raises its change notification. Id
			// is copied too, so GetClient keeps the client's identity.
			Mapper.Map(client, this);

			Save = new RelayCommand(SaveAction);
			Cancel = new RelayCommand(CancelAction);
		}

		public System.Windows.Input.ICommand Save { get; private set; }

		public System.Windows.Input.ICommand Cancel { get; private set; }

		#region Properties

		public long Id { get; set; }

		public string Name
		{
			get { return name; }
			set { Set(() => Name, ref name, value); }
		}

		public string VatId
		{
			get { return vatId; }
			set { Set(() => VatId, ref vatId, value); }
		}

		public string RegNumber
		{
			get { return regNumber; }
			set { Set(() => RegNumber, ref regNumber, value); }
		}

		public string IdentityCardNo
		{
			get { return identityCardNo; }
			set { Set(() => IdentityCardNo, ref identityCardNo, value); }
		}

		public string Address
		{
			get { return address; }
			set { Set(() => Address, ref address, value); }
		}

		public string AccountNo
		{
		    get { return accountNo; }
			set { Set(() => AccountNo, ref accountNo, value); }
		}

		#endregion

	    public string Error
	    {
	        get
	        {
	            // Only Name is checked, so an empty result means the dialog is valid.
	            return string.Join(Environment.NewLine, new[] { this["Name"] });
	        }
	    }

	    public string this[string columnName]
	    {
	        get
	        {
	            // A blank or whitespace-only Name yields the message. Every other column returns
	            // an empty string, which WPF treats as no error.
	            if (columnName == "Name" && string.IsNullOrWhiteSpace(Name))
	            {
	                return "Pole jest wymagane.";
	            }

	            return string.Empty;
	        }
	    }

	    public Client GetClient()
	    {
	        var result = new Client();
	        Mapper.Map(this, result);
	        return result;
	    }

	    private void SaveAction()
		{
		    // While Name is blank the dialog simply stays open.
		    if (!string.IsNullOrWhiteSpace(Error))
		    {
		        return;
		    }
            
            navigationService.GoBack(true);
		}

		private void CancelAction()
		{
            navigationService.GoBack(false);
		}
	}
}

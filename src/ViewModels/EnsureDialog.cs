/*
 * A yes/no confirmation view model. Each command closes the dialog by calling GoBack on the
 * navigation service, with true for yes and false for no, and Message is exposed for the view to
 * bind.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels {
    public class EnsureDialog : ObservableObject {
        private readonly INavigationService navigationService;

        public EnsureDialog(INavigationService navigationService) {
            this.navigationService = navigationService;

            YesCommand = new RelayCommand(YesCommandAction);
            NoCommand = new RelayCommand(NoCommandAction);
        }

        public string Message { get; private set; }

        public ICommand YesCommand { get; private set; }

        public ICommand NoCommand { get; private set; }

        private void YesCommandAction() {
            navigationService.GoBack(true);
        }

        private void NoCommandAction() {
            navigationService.GoBack(false);
        }
    }
}

/*
 * Drives the report of all bought products over a date range, with no client filter. Refresh
 * builds the report model in the background from the two dates, Print hands the current report to
 * the injected printer, and Back leaves through the navigation service. The dates follow the same
 * shifting rule as the per-client report: moving the start moves the end by the same amount.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Models;
using Skup.Prints;
using Skup.Prints.BoughtProducts;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Contractors;
using Skup.ViewModels.Navigation;
using System;
using System.Windows.Input;

namespace Skup.ViewModels.Reports {

    public class BoughtProductsViewModel : ObservableObject {
        private readonly IBoughtProductsRepository boughtProductsRepository;
        private readonly IClientRepository clientRepository;
        private readonly INavigationService navigationService;
        private readonly IBackgroundRunner backgroundRunner;
        private readonly IReportSource reportSource;
        private readonly IPrinter<ReportModel> printer;
        private readonly Func<ContractorPreviewViewModel> contractorFactory;

        private ReportModel report;
        private DateTime dateFrom;
        private DateTime dateTo;

        public BoughtProductsViewModel(IBoughtProductsRepository boughtProductsRepository, IClientRepository clientRepository, INavigationService navigationService, 
            IBackgroundRunner backgroundRunner, IReportSource reportSource, IPrinter<ReportModel> printer, Func<ContractorPreviewViewModel> contractorFactory) {
            this.boughtProductsRepository = boughtProductsRepository;
            this.clientRepository = clientRepository;
            this.navigationService = navigationService;
            this.backgroundRunner = backgroundRunner;
            this.reportSource = reportSource;
            this.printer = printer;
            this.contractorFactory = contractorFactory;

            // With dateTo still default, the DateFrom setter sees a zero span and copies the start
            // into DateTo, so the next line sets the real end and gives a seven-day range.
            DateFrom = DateTime.Today.AddDays(-7);
            DateTo = DateTime.Today;
            Refresh = new RelayCommand(RefreshAction);
            Print = new RelayCommand(PrintAction);
            Back = new RelayCommand(BackAction);
        }

        public DateTime DateFrom
        {
            get { return dateFrom; }
            set
            {
                // The range is measured before Set: if the start moves from the 10th to the 12th
                // with the end on the 17th, the end moves to the 19th. An unchanged value leaves
                // DateTo as it is.
                var rangeValue = DateTo - DateFrom;
                if (Set(() => DateFrom, ref dateFrom, value))
                {
                    DateTo = DateFrom + rangeValue;
                }
            }
        }

        public DateTime DateTo
        {
            get { return dateTo; }
            set
            {
                Set(() => DateTo, ref dateTo, value);
            }
        }

        public ReportModel Report {
            get { return report; }
            private set
            {
                Set(() => Report, ref report, value);
            }
        }
        
        public ICommand Refresh { get; private set; }

        public ICommand Back { get; private set; }

        public ICommand Print { get; private set; }

        private void RefreshAction()
        {
            // The backing fields are read when the job runs, and Report changes only once the job
            // is done.
            backgroundRunner.Run(() => reportSource.PrepareReportModel(dateFrom, dateTo)).Done(o =>
            {
                Report = o;
            });
        }

        private ContractorPreviewViewModel CreatePreview(Client client) {
            // Uses the injected factory, so the container builds the preview before Reload fills
            // it from the client.
            var vm = contractorFactory();
            vm.Reload(client);
            return vm;
        }

        private void PrintAction()
        {
            if (Report == null) return;
            printer.Print(Report);
        }

        private void BackAction()
        {
            navigationService.GoBack(false);
        }
    }
}

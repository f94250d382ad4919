/*
 * Drives the report of products bought by one client over a date range. The constructor loads all
 * clients in the background and turns them into preview view models for selection. Refresh builds
 * a report model for the selected client and dates in the background, Print sends the current
 * report to the injected printer, and Back leaves the screen through the navigation service.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Skup.Prints;
using Skup.Prints.ProductsBoughtByClient;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Contractors;
using Skup.ViewModels.Navigation;
using System.Collections.Generic;
using Skup.Models;

namespace Skup.ViewModels.Reports
{
    public class BoughtProductByClientViewModel : ObservableObject
    {
        private readonly IBoughtProductsRepository boughtProductsRepository;
        private readonly INavigationService navigationService;
        private readonly IReportSource reportSource;
        private readonly IPrinter<ReportModel> reportPrinter;
        private readonly IBackgroundRunner backgroundRunner;

        private ContractorPreviewViewModel selectedContractor;
        private DateTime dateFrom;
        private DateTime dateTo;
        private ReportModel report;
        private IEnumerable<ContractorPreviewViewModel> contractors;

        public BoughtProductByClientViewModel(IBoughtProductsRepository boughtProductsRepository, IClientRepository clientRepository, 
            INavigationService navigationService, IReportSource reportSource, IPrinter<ReportModel> reportPrinter, IBackgroundRunner backgroundRunner)
        {
            this.boughtProductsRepository = boughtProductsRepository;
            this.navigationService = navigationService;
            this.reportSource = reportSource;
            this.reportPrinter = reportPrinter;
            this.backgroundRunner = backgroundRunner;

            // DateFrom is set first while dateTo is still default, so its setter sees a zero range
            // and sets DateTo to the same day; the next line then widens the range to seven days.
            DateFrom = DateTime.Today.AddDays(-7);
            DateTo = DateTime.Today;

            Refresh = new RelayCommand(RefreshAction);
            Print = new RelayCommand(PrintAction);
            Back = new RelayCommand(BackAction);

            // Starts as an empty sequence so bindings have a non-null list until the background
            // load replaces it.
            this.Contractors = Enumerable.Empty<ContractorPreviewViewModel>();

            // Fetch contractors
            backgroundRunner
                .Run(() => clientRepository.GetAll(false))
                .Done(o =>
                {
                    // Map from Client to ContractorPreview, once, so the preselected contractor is
                    // one of the items the view shows.
                    this.Contractors = o.Select(MapContractor).ToList();
                    // With no clients this is null, and RefreshAction then does nothing.
                    SelectedContractor = this.Contractors.FirstOrDefault();
                });
        }

        public ReportModel Report
        {
            get { return report; }
            private set
            {
                Set(() => Report, ref report, value);
            }
        }

        public DateTime DateFrom
        {
            get { return dateFrom; }
            set
            {
                // The old range is taken before the assignment so that moving the start keeps the
                // span: with the 1st to the 8th selected, setting DateFrom to the 3rd moves DateTo
                // to the 10th. Set returns false for an unchanged value, which leaves DateTo
                // alone.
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
                // Changing DateTo does not move DateFrom, so only this setter changes the length
                // of the range.
                Set(() => DateTo, ref dateTo, value);
            }
        }

        public IEnumerable<ContractorPreviewViewModel> Contractors
        {
            get { return contractors; }
            private set
            {
                Set(() => Contractors, ref contractors, value);
            }
        }

        public ContractorPreviewViewModel SelectedContractor
        {
            get { return selectedContractor; }
            set
            {
                Set(() => SelectedContractor, ref selectedContractor, value);
            }
        }

        public ICommand Refresh { get; private set; }

        public ICommand Print { get; private set; }

        public ICommand Back { get; private set; }

        private void RefreshAction()
        {
            if (SelectedContractor == null) return;

            // Report is assigned only after the background job completes; until then it keeps the
            // previous result.
            backgroundRunner.Run(() => reportSource.PrepareReportModel(SelectedContractor.Id, DateFrom, DateTo)).Done(o =>
            {
                Report = o;
            });
        }

        private void PrintAction()
        {
            // Printing does nothing until a refresh has produced a report.
            if (Report == null) return;
            reportPrinter.Print(Report);
        }

        private void BackAction()
        {
            navigationService.GoBack(false);
        }

        private ContractorPreviewViewModel MapContractor(Client client)
        {
            var vm = new ContractorPreviewViewModel();
            vm.Reload(client);
            return vm;
        }
    }
}

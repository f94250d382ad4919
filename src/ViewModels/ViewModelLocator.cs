/*
 * Builds the Autofac container that wires repositories, view models, printers and services, and
 * exposes the main window's view model for binding. Resolving MainWindowViewModel in the
 * constructor pulls in the dashboard and its dependencies, so the first screen opens as soon as
 * the locator exists. Repositories, the data gateway, the messenger, the background runner and the
 * navigation service are single instances shared by every resolved view model, while the other
 * registrations give a new instance per resolution. Disposing the locator disposes the container
 * and, with it, the disposable instances it created.
 */
using System;
using Autofac;
using GalaSoft.MvvmLight.Messaging;
using Skup.Helpers;
using Skup.Models;
using Skup.Models.Settings;
using Skup.Models.Spelling;
using Skup.Prints;
using Skup.Prints.Common;
using Skup.Prints.Payment;
using Skup.Prints.Transfer;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Navigation;
using Skup.ViewModels.Reports;

namespace Skup.ViewModels {
    /// <summary>
    /// This class configures the container with all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator : IDisposable {
        private readonly IContainer container;

        /// <summary>
        /// The parameterless constructor, used when the locator is created without arguments,
        /// supplies a new DispatcherService.
        /// </summary>
        public ViewModelLocator() : this(new DispatcherService()) {
        }

        /// <summary>
        /// Tests hand in a dispatcher of their own, since the WPF dispatcher does not run there.
        /// </summary>
        internal ViewModelLocator(IDispatcherService dispatcherService) {
            container = ConfigureIoC(dispatcherService);
            // Resolved once and kept, so the window binds to one view model for the locator's
            // lifetime.
            MainWindow = container.Resolve<MainWindowViewModel>();
        }

        public MainWindowViewModel MainWindow { get; private set; }

        private static IContainer ConfigureIoC(IDispatcherService dispatcherService) {
            var builder = new ContainerBuilder();
            RegisterRepositories(builder);
            RegisterViewModels(builder);
            RegisterPrints(builder);
            builder.RegisterType<Messenger>().As<IMessenger>().SingleInstance();
            builder.RegisterType<ContractorModelSource>().As<IContractorModelSource>();
            builder.RegisterType<SettingsManager>().As<ISettingsManager>();
            builder.RegisterType<PaymentToTransfer>().As<IPaymentToTransfer>();
            builder.RegisterType<PaymentToPaymentModel>().As<IPaymentToPaymentModel>();
            // The two IReportSource interfaces sit in different namespaces and are registered by
            // full name, one for each report view model.
            builder.RegisterType<Skup.Prints.ProductsBoughtByClient.ReportSource>().As<Skup.Prints.ProductsBoughtByClient.IReportSource>();
            builder.RegisterType<Skup.Prints.BoughtProducts.ReportSource>().As<Skup.Prints.BoughtProducts.IReportSource>();
            builder.RegisterType<Speller>().As<ISpeller>();

            // Registered as an instance, so every component that asks for IDispatcherService gets
            // the one passed to the constructor.
            builder.RegisterInstance(dispatcherService).As<IDispatcherService>();
            // Single instances matter here: MainWindowViewModel listens to these two objects, so
            // screens that navigate or run jobs must reach the same ones for Content and IsBusy to
            // follow.
            builder.RegisterType<BackgroundRunner>().As<IBackgroundRunner>().SingleInstance();
            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();

            return builder.Build();
        }

        private static void RegisterRepositories(ContainerBuilder builder) {
            builder.RegisterType<Datagateway>().SingleInstance();
            builder.RegisterType<ProductRepository>().As<IProductRepository>().SingleInstance();
            builder.RegisterType<ClientRepository>().As<IClientRepository>().SingleInstance();
            builder.RegisterType<LiabilityRepository>().As<ILiabilityRepository>().SingleInstance();
            builder.RegisterType<DealRepository>().As<IDealRepository>().SingleInstance();
            builder.RegisterType<PaymentRepository>().As<IPaymentRepository>().SingleInstance();
            builder.RegisterType<SellerRepository>().As<ISellerRepository>().SingleInstance();
            builder.RegisterType<BoughtProductsRepository>().As<IBoughtProductsRepository>().SingleInstance();
        }

        private static void RegisterViewModels(ContainerBuilder builder) {
            // No lifetime is given, so each of these view models is created anew for every
            // resolution or factory call.
            builder.RegisterType<MainWindowViewModel>();
            builder.RegisterType<BoughtProductsViewModel>();
            builder.RegisterType<BoughtProductByClientViewModel>();
            builder.RegisterType<ReportsViewModel>();
            builder.RegisterType<Buyer.BuyerViewModel>();
            builder.RegisterType<Products.ProductListItemViewModel>();
            builder.RegisterType<Products.ProductDialogViewModel>();
            builder.RegisterType<Products.ProductsViewModel>();
            builder.RegisterType<Contractors.ContractorListItem>();
            builder.RegisterType<Contractors.ContractorPreviewViewModel>();
            builder.RegisterType<Contractors.ContractorDetailsViewModel>();
            builder.RegisterType<Contractors.ContractorDialogViewModel>();
            builder.RegisterType<Contractors.ContractorsViewModel>();

            builder.RegisterType<DashboardViewModel>();
        }

        private static void RegisterPrints(ContainerBuilder builder) {
            // The PositionalParameter fills the first Printer constructor argument with the given
            // string, and the container resolves any remaining arguments; each model type gets its
            // own printer registration.
            builder
                .RegisterType<Printer<TransferModel>>()
                .WithParameter(new PositionalParameter(0, "transfer"))
                .As<IPrinter<TransferModel>>();

            builder
                .RegisterType<Printer<Skup.Prints.Payment.PaymentModel>>()
                .WithParameter(new PositionalParameter(0, "RRInvoice"))
                .As<IPrinter<Skup.Prints.Payment.PaymentModel>>();

            builder
                .RegisterType<Printer<Skup.Prints.ProductsBoughtByClient.ReportModel>>()
                .WithParameter(new PositionalParameter(0, "bought-products-by-client"))
                .As<IPrinter<Skup.Prints.ProductsBoughtByClient.ReportModel>>();

            builder
            .RegisterType<Printer<Skup.Prints.BoughtProducts.ReportModel>>()
            .WithParameter(new PositionalParameter(0, "bought-products"))
            .As<IPrinter<Skup.Prints.BoughtProducts.ReportModel>>();
        }

        public void Dispose() {
            Dispose(true);
        }

        private void Dispose(bool isDisposing) {
            if (isDisposing) {
                // Autofac disposes the disposable components it created, including singletons,
                // when the container is disposed.
                container.Dispose();
            }
        }
    }
}

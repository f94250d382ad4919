/*
 * Shows one contractor's details screen: a preview of the client, a flat list of deal positions
 * and a list of payments, with commands to edit or delete the client, record purchases and
 * payments, delete them, and print payments or transfers. Each action opens a dialog through the
 * navigation service and does its saving or deleting in the dialog's Done callback. After a
 * change, RefreshDeals or RefreshPayments reloads the matching list on the background runner. Only
 * the client's id is kept, so each action re-reads what it needs from the repositories. Selecting
 * an item re-evaluates the commands that depend on a selection, and each refresh selects the
 * newest item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Skup.Models;
using Skup.Prints;
using Skup.Prints.Payment;
using Skup.Prints.Transfer;
using Skup.ViewModels.BackgroundJob;
using Skup.ViewModels.Navigation;

namespace Skup.ViewModels.Contractors
{
    public class ContractorDetailsViewModel : ObservableObject
    {
        private readonly IClientRepository clientRepository;
        private readonly INavigationService navigationService;
        private readonly IProductRepository productRepository;
        private readonly IDealRepository dealRepository;
        private readonly IPaymentRepository paymentRepository;
        private readonly ILiabilityRepository liabilityRepository;
        private readonly IPrinter<PaymentModel> paymentPrinter;
        private readonly IPrinter<TransferModel> transferPrinter;
        private readonly IPaymentToPaymentModel paymentToPaymentModel;
        private readonly IPaymentToTransfer paymentToTransfer;
        private readonly IBackgroundRunner backgroundRunner;
        private readonly Func<Client, ContractorDialogViewModel> dialogFactory;
        private readonly IMessenger messenger;
        /// <summary>
        /// Taken from the client at construction. Every repository call, and the ClientId stamped
        /// on new deals and payments, uses this value.
        /// </summary>
        private readonly long id;

        private IEnumerable<DealListItem> deals;
        private DealListItem selectedDeal;
        private IEnumerable<PaymentListItem> payments;
        private PaymentListItem selectedPayment;

        /// <summary>
        /// Mapper.CreateMap is AutoMapper's static API, so these maps are global and are registered
        /// once, before the type is first used.
        /// </summary>
        static ContractorDetailsViewModel()
        {
            Mapper.CreateMap<DealPosition, DealListItem>()
                .AfterMap(CompleteMap);

            // Positions with Amount 0 or less are dropped, so only products actually bought become
            // deal positions. For example, amounts 2, 0 and 1 give a deal with two positions.
            Mapper.CreateMap<DealViewModel, Deal>()
                .ForMember(dvm => dvm.Positions, conf =>
                    conf.MapFrom(dvm => dvm.Positions.Where(p => p.Amount > 0)));
            Mapper.CreateMap<DealPositionViewModel, DealPosition>();

            // Same filter for payments: only positions with a positive GrossValue are stored.
            Mapper.CreateMap<PaymentDialogViewModel, Payment>()
                .ForMember(pdvm => pdvm.Positions, conf =>
                    conf.MapFrom(pdvm => pdvm.Positions.Where(p => p.GrossValue > 0)));
            Mapper.CreateMap<PaymentPositionViewModel, PaymentPosition>();

            // CompleteMap runs after the member mapping, so Positions are already mapped list
            // items when the totals are summed.
            Mapper.CreateMap<Payment, PaymentListItem>()
                .AfterMap(CompleteMap);

            Mapper.CreateMap<PaymentPosition, PaymentPositionListItem>()
                .AfterMap(CompleteMap);
        }

        public ContractorDetailsViewModel(
            Client client,
            IClientRepository clientRepository,
            INavigationService navigationService,
            IProductRepository productRepository,
            IDealRepository dealRepository,
            IPaymentRepository paymentRepository,
            ILiabilityRepository liabilityRepository,
            IPrinter<PaymentModel> paymentPrinter,
            IPrinter<TransferModel> transferPrinter,
            IPaymentToPaymentModel paymentToPaymentModel,
            IPaymentToTransfer paymentToTransfer,
            IBackgroundRunner backgroundRunner,
            // In that way we are injecting a function which we can call with 1 argument.
            Func<Client, ContractorDialogViewModel> dialogFactory,
            IMessenger messenger)
        {
            this.clientRepository = clientRepository;
            this.navigationService = navigationService;
            this.productRepository = productRepository;
            this.dealRepository = dealRepository;
            this.paymentRepository = paymentRepository;
            this.liabilityRepository = liabilityRepository;
            this.paymentPrinter = paymentPrinter;
            this.transferPrinter = transferPrinter;
            this.paymentToPaymentModel = paymentToPaymentModel;
            this.paymentToTransfer = paymentToTransfer;
            this.backgroundRunner = backgroundRunner;
            this.dialogFactory = dialogFactory;
            this.messenger = messenger;

            // Commands built with a second argument are enabled only while something is selected.
            // The SelectedDeal and SelectedPayment setters raise CanExecuteChanged so the UI
            // re-queries them.
            Edit = new RelayCommand(EditAction);
            Purchase = new RelayCommand(PurchaseAction);
            Delete = new RelayCommand(DeleteAction);
            DeleteDeal = new RelayCommand(DeleteDealAction, IsDealSelected);
            NewPayment = new RelayCommand(NewPaymentAction);
            DeletePayment = new RelayCommand(DeletePaymentAction, IsPaymentSelected);
            PrintPaymentOriginal = new RelayCommand(PrintPaymentOriginalAction, IsPaymentSelected);
            PrintPaymentCopy = new RelayCommand(PrintPaymentCopyAction, IsPaymentSelected);
            PrintTransfer = new RelayCommand(PrintTransferAction, IsPaymentSelected);
            Back = new RelayCommand(BackAction);

            id = client.Id;
            // The preview is filled at once from the passed client. Deals and Payments stay null
            // until the background loads started below complete.
            Preview = new ContractorPreviewViewModel();
            Preview.Reload(client);

            RefreshDeals();
            RefreshPayments();
        }

        public ContractorPreviewViewModel Preview { get; private set; }

        public IEnumerable<DealListItem> Deals
        {
            get { return deals; }
            private set { Set(() => Deals, ref deals, value); }
        }

        public DealListItem SelectedDeal
        {
            get { return selectedDeal; }
            set
            {
                // Set returns true only when the value really changed, so the command is
                // re-queried only then.
                if (Set(() => SelectedDeal, ref selectedDeal, value))
                    DeleteDeal.RaiseCanExecuteChanged();
            }
        }

        public IEnumerable<PaymentListItem> Payments
        {
            get { return payments; }
            private set { Set(() => Payments, ref payments, value); }
        }

        public PaymentListItem SelectedPayment
        {
            get { return selectedPayment; }
            set
            {
                // One payment selection drives four commands, so all four are notified together.
                if (Set(() => SelectedPayment, ref selectedPayment, value))
                {
                    DeletePayment.RaiseCanExecuteChanged();
                    PrintPaymentOriginal.RaiseCanExecuteChanged();
                    PrintPaymentCopy.RaiseCanExecuteChanged();
                    PrintTransfer.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Builds one list item per deal position. Id is the deal's id, so positions of the same
        /// deal share an Id, and deleting any of them removes the whole deal.
        /// </summary>
        private static DealListItem GenerateListItem(Deal deal, DealPosition dp)
        {
            var dealLi = Mapper.Map<DealListItem>(dp);
            dealLi.Id = deal.Id;
            dealLi.Date = deal.Date;
            return dealLi;
        }

        public System.Windows.Input.ICommand Back { get; private set; }
        public System.Windows.Input.ICommand Edit { get; private set; }
        public System.Windows.Input.ICommand Purchase { get; private set; }
        public RelayCommand DeleteDeal { get; private set; }
        public System.Windows.Input.ICommand NewPayment { get; private set; }
        public System.Windows.Input.ICommand Delete { get; private set; }
        public RelayCommand DeletePayment { get; private set; }
        public RelayCommand PrintPaymentOriginal { get; private set; }
        public RelayCommand PrintPaymentCopy { get; private set; }
        public RelayCommand PrintTransfer { get; private set; }

        private static void CompleteMap(DealPosition dealPosition, DealListItem dealLi)
        {
            // Scales the rate by 100 for display, so 0.23 becomes 23. Name comes from the product
            // behind the position.
            dealLi.VatRate = dealLi.VatRate * 100;
            dealLi.Name = dealPosition.Product.Name;
        }

        private static void CompleteMap(Payment payment, PaymentListItem paymentLi)
        {
            // Totals are sums over the mapped positions, so a payment with no positions shows zero
            // for all three.
            paymentLi.GrossValue = paymentLi.Positions.Sum(p => p.GrossValue);
            paymentLi.VatValue = paymentLi.Positions.Sum(p => p.VatValue);
            paymentLi.NettValue = paymentLi.Positions.Sum(p => p.NettValue);
        }

        private static void CompleteMap(PaymentPosition position, PaymentPositionListItem listItem)
        {
            listItem.VatRate = position.VatRate * 100;
            // Name, date and price are reached through the paid deal position, its product and its
            // deal.
            listItem.Name = position.DealPosition.Product.Name;
            listItem.Date = position.DealPosition.Deal.Date;
            listItem.Price = position.DealPosition.Price;
        }

        private void BackAction()
        {
            navigationService.GoBack(false);
        }

        private void EditAction()
        {
            // Re-reads the client by id instead of reusing the construction-time object, so the
            // dialog starts from stored data. ContractorDialogViewModel's Save closes with
            // GoBack(true), and ContractorSaving is attached to Done.
            var client = clientRepository.Find(id);
            var contractor = dialogFactory(client);

            navigationService
                .Open(contractor)
                .Done(() =>
                      ContractorSaving(contractor));
        }

        private void ContractorSaving(ContractorDialogViewModel contractor)
        {
            // GetClient builds a new Client with the mapped Id, so Update targets the same record.
            // Reloading Preview makes the edit visible on this screen.
            var client = contractor.GetClient();
            clientRepository.Update(client);
            Preview.Reload(client);
        }

        private void DeleteAction()
        {
            // Deletion happens only in Done, after the confirmation dialog.
            navigationService
                .Open(new EnsureDialog(navigationService))
                .Done(DeleteCompletion);
        }

        private void DeleteCompletion()
        {
            clientRepository.Delete(id);
            // Notifies any view model registered on the messenger, then leaves this screen because
            // its client is gone.
            messenger.Send(new ContractorDeletedMessage());
            navigationService.GoBack(false);
        }

        private void PurchaseAction()
        {
            var dealViewModel = new DealViewModel(navigationService);
            // Offers one position per visible product, prefilled with its current price and VAT
            // rate. Any position left at zero amount is filtered out by the Deal mapping.
            dealViewModel.Positions = productRepository.GetVisibleProducts()
                .Select(p =>  new DealPositionViewModel
                              {
                                  ProductId = p.Id,
                                  Name = p.Name,
                                  VatRate = p.VatRate,
                                  Price = p.Price
                              })
                .ToList();

            navigationService
                .Open(dealViewModel)
                .Done(() =>
                      DealSaving(dealViewModel));
        }

        private void DealSaving(DealViewModel dealViewModel)
        {
            // Keyed over all products, not only visible ones, so the lookup covers every product.
            // A ProductId missing from the repository would throw KeyNotFoundException. Prices are
            // written for every position, including zero-amount ones the mapping drops.
            var products = productRepository.GetAllProducts().ToDictionary(p => p.Id, p => p);
            foreach (var p in dealViewModel.Positions)
                // Setting new price for a product
                // so when new deal will be entered it will be pre-filled with it.
                products[p.ProductId].Price = p.Price;

            var deal = Mapper.Map<Deal>(dealViewModel);
            // The deal mapping does not supply the owner, so it is set here before inserting.
            deal.ClientId = id;

            dealRepository.Insert(deal);
            RefreshDeals();
        }

        private void DeleteDealAction()
        {
            navigationService
                .Open(new EnsureDialog(navigationService))
                .Done(DeleteDealCallback);
        }

        private void DeleteDealCallback()
        {
            // SelectedDeal is read when the confirmation completes. The whole deal owning the
            // selected position is deleted.
            var deal = dealRepository.Find(SelectedDeal.Id);
            dealRepository.Delete(deal);
            RefreshDeals();
        }

        private bool IsDealSelected()
        {
            return SelectedDeal != null;
        }

        private void NewPaymentAction()
        {
            // Each outstanding liability becomes one payment position. Its amount is prefilled
            // with the full outstanding value, which is also its MaxAmount. Deal position details
            // are fetched once per liability.
            var liabilities = liabilityRepository.GetForClient(id);
            var payment = new PaymentDialogViewModel(paymentRepository, navigationService);

            foreach (var liability in liabilities)
            {
                var dealPosition = dealRepository.FindPosition(liability.DealPositionId);
                var listItem = new PaymentPositionViewModel
                               {
                                   DealPositionId = liability.DealPositionId,
                                   Name = dealPosition.Product.Name,
                                   Date = dealPosition.Deal.Date,
                                   Price = dealPosition.Price,
                                   VatRate = dealPosition.VatRate,
                                   Amount = liability.Value,
                                   MaxAmount = liability.Value
                               };
                payment.Positions.Add(listItem);
            }

            navigationService
                .Open(payment)
                .Done(() =>
                      PaymentSaving(payment));
        }

        private void PaymentSaving(PaymentDialogViewModel paymentVm)
        {
            // Positions with a zero GrossValue are dropped by the mapping, and the client id is
            // set afterwards.
            var payment = Mapper.Map<Payment>(paymentVm);
            payment.ClientId = id;
            paymentRepository.Insert(payment);
            RefreshPayments();
        }

        private void DeletePaymentAction()
        {
            navigationService
                .Open(new EnsureDialog(navigationService))
                .Done(DeletePaymentCallback);
        }

        private void DeletePaymentCallback()
        {
            var payment = paymentRepository.Find(SelectedPayment.Id);
            paymentRepository.Delete(payment);
            RefreshPayments();
        }

        private void PrintPaymentOriginalAction()
        {
            // Original and Copy build different models from the same payment id; both go to the
            // same printer.
            var model = paymentToPaymentModel.Original(SelectedPayment.Id);
            paymentPrinter.Print(model);
        }

        private void PrintPaymentCopyAction()
        {
            var model = paymentToPaymentModel.Copy(SelectedPayment.Id);
            paymentPrinter.Print(model);
        }

        private void PrintTransferAction()
        {
            var model = paymentToTransfer.Convert(SelectedPayment.Id);
            transferPrinter.Print(model);
        }

        private bool IsPaymentSelected()
        {
            return SelectedPayment != null;
        }

        private void RefreshDeals()
        {
            // Loads the client's deals off the UI path and applies the result in Done. Each deal
            // expands into its positions, ordered by deal date, newest first. OrderByDescending is
            // stable, so positions of one deal keep their order. For example, an older deal A with
            // two positions and a newer deal B with one give B1, A1, A2.
            backgroundRunner
                .Run(() => dealRepository.GetClientDeals(id))
                .Done(ds =>
                      {
                          Deals = ds
                              .SelectMany(d => d.Positions, (d, dp) => new { d, dp })
                              .OrderByDescending(c => c.d.Date)
                              .Select(c => GenerateListItem(c.d, c.dp))
                              .ToList();
                          // Picks the first row, or null when the list is empty, which disables
                          // DeleteDeal.
                          SelectedDeal = Deals.FirstOrDefault();
                      });
        }

        private void RefreshPayments()
        {
            backgroundRunner
                .Run(() => paymentRepository.GetClientPayments(id))
                .Done(ps =>
                      {
                          // Newest payment first; each payment is mapped with its totals filled in
                          // by CompleteMap.
                          Payments = ps
                              .OrderByDescending(p => p.Date)
                              .Select(p => Mapper.Map<PaymentListItem>(p))
                              .ToList();
                          SelectedPayment = Payments.FirstOrDefault();
                      });
        }
    }
}

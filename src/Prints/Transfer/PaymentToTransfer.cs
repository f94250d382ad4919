/*
 * Turns one stored payment into a bank transfer order. The company details from the seller
 * repository become the payer, and the contractor of the payment's client becomes the payee. The
 * payment value is given both as formatted digits and spelled out in words, and the payment number
 * is the transfer title.
 */
using Skup.Models;
using Skup.Models.Spelling;
using Skup.Prints.Common;

namespace Skup.Prints.Transfer
{
    /// <summary>
    /// Builds the transfer order of one stored payment: the amount is its stored payment value.
    /// </summary>
    public class PaymentToTransfer : IPaymentToTransfer
    {
        readonly IPaymentRepository paymentRepository;
        readonly ISellerRepository sellerRepository;
        readonly IContractorModelSource contractorModelSource;
        readonly ISpeller speller;

        public PaymentToTransfer(IPaymentRepository paymentRepository, ISellerRepository sellerRepository,
            IContractorModelSource contractorModelSource, ISpeller speller)
        {
            this.paymentRepository = paymentRepository;
            this.sellerRepository = sellerRepository;
            this.contractorModelSource = contractorModelSource;
            this.speller = speller;
        }

        public TransferModel Convert(long paymentId)
        {
            Models.Payment payment = paymentRepository.Find(paymentId);
            Models.Seller seller = sellerRepository.Get();
            return new TransferModel
            {
                Payer = new Payment.Seller
                {
                    Name = seller.Name,
                    Address = seller.Address,
                    VatId = seller.VatId,
                    AccountNo = seller.AccountNo,
                },
                Payee = contractorModelSource.Find(payment.ClientId),
                Amount = payment.PaymentValue.ToString("#,##0.00"),
                AmountSaid = speller.SpellAmount(payment.PaymentValue),
                Title = payment.Number
            };
        }
    }
}

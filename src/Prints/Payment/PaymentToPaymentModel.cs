/*
 * Builds the printable model of a stored payment document from the payment, its positions with
 * their deal products, the seller record and the client's contractor details. Original and Copy
 * share PrintPayment and differ only in the print-mode label. Every amount is turned into a
 * formatted string here, using the current culture's separators. The final payment value is also
 * spelled out in words by the speller.
 */
using System.Collections.Generic;
using System.Linq;
using Skup.Models;
using Skup.Models.Spelling;
using Skup.Prints.Common;

namespace Skup.Prints.Payment
{
    public class PaymentToPaymentModel : IPaymentToPaymentModel
    {
        readonly IPaymentRepository paymentRepository;
        readonly ISellerRepository sellerRepository;
        readonly IContractorModelSource contractorModelSource;
        readonly ISpeller speller;

        public PaymentToPaymentModel(IPaymentRepository paymentRepository, ISellerRepository sellerRepository,
            IContractorModelSource contractorModelSource, ISpeller speller)
        {
            this.paymentRepository = paymentRepository;
            this.sellerRepository = sellerRepository;
            this.contractorModelSource = contractorModelSource;
            this.speller = speller;
        }

        public PaymentModel Original(long paymentId)
        {
            return PrintPayment("Oryginał Samofakturowanie", paymentId);
        }

        public PaymentModel Copy(long paymentId)
        {
            return PrintPayment("Kopia", paymentId);
        }

        /// <summary>
        /// Net, VAT and gross totals are summed from the payment's positions. The Payment and
        /// spelled amounts come from the stored PaymentValue, which already has the promotion
        /// deducted.
        /// </summary>
        PaymentModel PrintPayment(string printMode, long paymentId)
        {
            Models.Payment payment = paymentRepository.Find(paymentId);

            decimal grossTotal = payment.Positions.Sum(p => p.GrossValue);
            decimal nettTotal = payment.Positions.Sum(p => p.NettValue);
            decimal vatTotal = payment.Positions.Sum(p => p.VatValue);
            // Formats follow the printed columns: amounts get three decimals, so 1234.5 becomes
            // 1,234.500 with comma grouping; money gets two decimals. The VAT rate is shown as a
            // percent, where the % format multiplies by 100, so 0.23 becomes 23%.
            IEnumerable<Position> positions = payment.Positions.Select(pos => new Position
            {
                Name = pos.DealPosition.Product.Name,
                Code = pos.DealPosition.Product.Code,
                Amount = pos.Amount.ToString("#,##0.000"),
                Price = pos.DealPosition.Price.ToString("#,##0.00"),
                GrossValue = pos.GrossValue.ToString("#,##0.00"),
                VatRate = pos.VatRate.ToString("#0%"),
                VatValue = pos.VatValue.ToString("#,##0.00"),
                NettValue = pos.NettValue.ToString("#,##0.00"),
            });

            // One totals row is produced for each of the five listed VAT rates, even when no
            // position has that rate, giving sums of 0.00. Positions with any other rate count in
            // the overall totals but in no per-rate row.
            IEnumerable<PaymentTotal> totals = new[] { 0.0m, 0.05m, 0.07m, 0.08m, 0.23m }
            .Select(rate => new
            {
                rate,
                positions = payment.Positions.Where(p => p.VatRate == rate)
            })
            .Select(c => new PaymentTotal
            {
                Rate = c.rate.ToString("#0%"),
                Gross = c.positions.Sum(p => p.GrossValue).ToString("#,##0.00"),
                Vat = c.positions.Sum(p => p.VatValue).ToString("#,##0.00"),
                Nett = c.positions.Sum(p => p.NettValue).ToString("#,##0.00"),
            });

            Models.Seller seller = sellerRepository.Get();
            return new PaymentModel
            {
                Contractor = contractorModelSource.Find(payment.ClientId),
                Seller = new Seller
                {
                    Name = seller.Name,
                    Address = seller.Address,
                    VatId = seller.VatId,
                    AccountNo = seller.AccountNo,
                },
                Number = payment.Number,
                PrintMode = printMode,
                Date = payment.Date,
                PayMode = "przelewem",
                Positions = positions.ToList(),
                Totals = totals.ToList(),
                NettTotal = nettTotal.ToString("#,##0.00"),
                VatTotal = vatTotal.ToString("#,##0.00"),
                GrossTotal = grossTotal.ToString("#,##0.00"),
                PromotionFound = payment.PromotionFound.ToString("#,##0.00"),
                Payment = payment.PaymentValue.ToString("#,##0.00"),
                Payday = payment.Payday,
                PaymentSaid = speller.SpellAmount(payment.PaymentValue),
            };
        }
    }

    /// <summary>
    /// One VAT-rate row of the payment's totals table, with values already formatted as text.
    /// </summary>
    public class PaymentTotal
    {
        public string Rate { get; set; }
        public string Nett { get; set; }
        public string Vat { get; set; }
        public string Gross { get; set; }
    }

    /// <summary>
    /// One printed line of the payment, with product name and code taken from the deal position's
    /// product and every number pre-formatted.
    /// </summary>
    public class Position
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public string Amount { get; set; }
        public string Price { get; set; }
        public string GrossValue { get; set; }
        public string VatRate { get; set; }
        public string VatValue { get; set; }
        public string NettValue { get; set; }
    }
}

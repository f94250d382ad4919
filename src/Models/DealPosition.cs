/*
 * One product line of a deal, holding price, amount and the stored net, VAT and gross values.
 */
namespace Skup.Models
{
    public class DealPosition
    {
        public long Id { get; set; }

        public long DealId { get; set; }

        /// <summary>
        /// Virtual navigations to the owning deal and to the product, matched by DealId and
        /// ProductId.
        /// </summary>
        public virtual Deal Deal { get; set; }

        public long ProductId { get; set; }

        public virtual Product Product { get; set; }

        public decimal Price { get; set; }

        public decimal Amount { get; set; }

        public decimal NettValue { get; set; }

        public decimal VatRate { get; set; }

        public decimal VatValue { get; set; }

        public decimal GrossValue { get; set; }
    }
}

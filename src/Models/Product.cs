/*
 * A sellable product with name, code, price and VAT rate; Visible decides whether
 * GetVisibleProducts lists it.
 */
namespace Skup.Models
{
    public class Product
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public decimal Price { get; set; }

        public decimal VatRate { get; set; }

        public bool Visible { get; set; }
    }
}

/*
 * The seller's own details, which SellerRepository keeps in application settings rather than in
 * the database.
 */
namespace Skup.Models
{
    public class Seller
    {
        public string Name { get; set; }

        public string VatId { get; set; }

        public string Address { get; set; }

        public string AccountNo { get; set; }

        public override string ToString()
        {
            // Doubled braces print as literal braces around the four fields.
            return string.Format("Seller {{ Name: [{0}] VatId: [{1}] Address:[{2}] AccountNo:[{3}] }}",
                        Name,
                        VatId,
                        Address,
                        AccountNo);
        }
    }
}

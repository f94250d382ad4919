/*
 * Keeps the seller's details in the application settings. Get copies four settings into a new
 * Seller, and Set writes them back and saves.
 */
namespace Skup.Models
{
    internal class SellerRepository : ISellerRepository
    {
        public Seller Get()
        {
            Properties.Settings settings = Properties.Settings.Default;

            // A new object is built on each call, so edits to it stay local until it is passed to
            // Set.
            return new Seller
            {
                Name = settings.SellerName,
                Address = settings.SellerAddress,
                VatId = settings.SellerVatId,
                AccountNo = settings.SellerAccount
            };
        }

        public void Set(Seller seller)
        {
            Properties.Settings settings = Properties.Settings.Default;

            settings.SellerName = seller.Name;
            settings.SellerAddress = seller.Address;
            settings.SellerVatId = seller.VatId;
            settings.SellerAccount = seller.AccountNo;

            // Without Save, the values would change only in memory for this run.
            settings.Save();
        }
    }
}

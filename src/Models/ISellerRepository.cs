/*
 * Reads and replaces the single set of seller details.
 */
namespace Skup.Models
{
    public interface ISellerRepository
    {
        Seller Get();

        void Set(Seller seller);
    }
}

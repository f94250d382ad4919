/*
 * Holds one row of the per-client purchase query: a client's id, a product name and the amount
 * summed over the period.
 */
namespace Skup.Models
{
    public class BoughtProductByClient
    {
        public long ClientId
        {
            get;
            set;
        }
        public string ProductName
        {
            get;
            set;
        }
        public decimal Amount
        {
            get;
            set;
        }
    }
}

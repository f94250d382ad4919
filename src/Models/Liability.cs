/*
 * A deal position's amount not yet covered by payment positions.
 */
namespace Skup.Models
{
    public class Liability
    {
        public long DealPositionId
        {
            get; set;
        }
        public decimal Value
        {
            get; set;
        }
    }
}

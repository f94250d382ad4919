/*
 * One product's summed bought amount, used for report summary rows and per-client detail rows.
 */
namespace Skup.Models
{
    public class BoughtProductReportItem
    {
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

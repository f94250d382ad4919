/*
 * One client's section of the bought-products report: print details plus each product's summed
 * amount.
 */
using System.Collections.Generic;
using Skup.Models;
using Skup.Prints.Common;

namespace Skup.Prints.BoughtProducts
{
    public class ReportItem
    {
        public Contractor Contractor
        {
            get;
            set;
        }

        public List<BoughtProductReportItem> Details
        {
            get;
            set;
        }
    }
}

using System;
using System.Collections.Generic;
using Skup.Models;
using Skup.Prints.Common;

namespace Skup.Prints.ProductsBoughtByClient
{
    /// <summary>
    /// Products bought from one contractor over a date range, one row per deal position.
    /// </summary>
    public class ReportModel
    {
        public Contractor Contractor { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public List<BoughtProductByDate> Items { get; set; }
    }
}

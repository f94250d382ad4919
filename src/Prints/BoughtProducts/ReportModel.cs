/*
 * Everything the bought-products report prints for a period: inclusive date bounds, per-client
 * sections and per-product totals over all clients.
 */
using System;
using System.Collections.Generic;
using Skup.Models;
using Skup.Prints.Common;

namespace Skup.Prints.BoughtProducts
{
    public class ReportModel
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public List<ReportItem> Items { get; set; }
        public List<BoughtProductReportItem> Summary { get; set; }
    }
}

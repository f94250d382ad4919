/*
 * Report queries over a date range: products bought overall, products by client, and products by
 * date for one client.
 */
using System;
using System.Collections.Generic;

namespace Skup.Models
{
    public interface IBoughtProductsRepository
    {
        IEnumerable<BoughtProductReportItem> ProductsBoughtInPeriodOfTime(DateTime dateFrom, DateTime dateTo);

        IEnumerable<BoughtProductByClient> ProductBoughtByClient(DateTime dateFrom, DateTime dateTo);

        /// <summary>
        /// Only this query is narrowed to a single client.
        /// </summary>
        IEnumerable<BoughtProductByDate> ProductBoughtByDates(DateTime dateFrom, DateTime dateTo, long clientId);
    }
}

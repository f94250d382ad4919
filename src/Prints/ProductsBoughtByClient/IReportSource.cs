/*
 * Builds a report model of one client's purchases in a date range.
 */
using System;

namespace Skup.Prints.ProductsBoughtByClient
{
    public interface IReportSource
    {
        ReportModel PrepareReportModel(long clientId, DateTime dateFrom, DateTime dateTo);
    }
}

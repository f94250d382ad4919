/*
 * Builds the bought-products report model for a date range.
 */
using System;

namespace Skup.Prints.BoughtProducts
{
    public interface IReportSource
    {
        ReportModel PrepareReportModel(DateTime dateFrom, DateTime dateTo);
    }
}

/*
 * Gathers the data for the products-bought-by-client report. It looks the contractor up by id and
 * passes the requested date range through unchanged. It fetches that client's bought products
 * between the two dates and turns them into a list, so the model holds finished rows once the
 * repository call returns.
 */
using System;
using System.Linq;
using Skup.Models;
using Skup.Prints.Common;

namespace Skup.Prints.ProductsBoughtByClient
{
    public class ReportSource : IReportSource
    {
        readonly IBoughtProductsRepository boughtProductsRepository;
        readonly IContractorModelSource contractorsSource;

        public ReportSource(IBoughtProductsRepository boughtProductsRepository,
            IContractorModelSource contractorsSource)
        {
            this.boughtProductsRepository = boughtProductsRepository;
            this.contractorsSource = contractorsSource;
        }

        /// <summary>
        /// Both bounds are inclusive, because the query uses BETWEEN.
        /// </summary>
        public ReportModel PrepareReportModel(long clientId, DateTime dateFrom, DateTime dateTo)
        {
            // The repository takes the two dates before the client id, which is the reverse of
            // this method's own parameter order.
            return new ReportModel()
            {
                Contractor = contractorsSource.Find(clientId),
                DateFrom = dateFrom,
                DateTo = dateTo,
                Items = boughtProductsRepository.ProductBoughtByDates(dateFrom, dateTo, clientId).ToList()
            };
        }
    }
}

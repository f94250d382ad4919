/*
 * Assembles the bought-products report for an inclusive date range from two repository queries
 * plus the contractor details of every client.
 */
using System.Linq;
using Skup.Models;
using System;
using Skup.Prints.Common;

namespace Skup.Prints.BoughtProducts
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
        /// Contractors are loaded with deleted clients included, so every client id from the
        /// per-client query, which joins on Clients, has a dictionary entry. GroupBy keeps the
        /// order in which client ids first appear, and those rows come sorted by client name, so
        /// report sections follow that order. The summary list comes from the separate all-clients
        /// query.
        /// </summary>
        public ReportModel PrepareReportModel(DateTime dateFrom, DateTime dateTo)
        {
            var contractorsDictionary = contractorsSource.GetAll();
            var boughtByClient = boughtProductsRepository.ProductBoughtByClient(dateFrom, dateTo);
            var productsFromPeriodOfTime = boughtProductsRepository.ProductsBoughtInPeriodOfTime(dateFrom, dateTo);
            var lines = from bc in boughtByClient
                group bc by bc.ClientId
                into clientGroup
                select new ReportItem()
                {
                    Contractor = contractorsDictionary[clientGroup.Key],
                    Details = (from i in clientGroup
                        select new BoughtProductReportItem()
                        {
                            ProductName = i.ProductName,
                            Amount = i.Amount
                        }).ToList()
                };
            return new ReportModel()
            {
                DateFrom = dateFrom,
                DateTo = dateTo,
                Items = lines.ToList(),
                Summary = productsFromPeriodOfTime.ToList()
            };
        }
    }
}

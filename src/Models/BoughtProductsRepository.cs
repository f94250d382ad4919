/*
 * Runs read-only SQLite report queries over deals and their positions for a date range and turns
 * each result row into a model object. Every public method opens its own connection through
 * CreateConnection and binds its parameters with the AddParameter extension. It then reads all
 * rows into a list and disposes the reader, command and connection before returning, so callers
 * can enumerate results after the connection is gone. Range filters use SQL BETWEEN, so both
 * dateFrom and dateTo are inclusive.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;

namespace Skup.Models
{
    public class BoughtProductsRepository : IBoughtProductsRepository
    {
        /// <summary>
        /// Sums positions per product over all clients. For example, two positions of one product
        /// with amounts 2 and 3 in the range give a single row with 5. The inner join drops
        /// products with nothing bought in the range, and there is no ORDER BY, so row order is
        /// whatever SQLite returns.
        /// </summary>
        public IEnumerable<BoughtProductReportItem> ProductsBoughtInPeriodOfTime(DateTime dateFrom, DateTime dateTo)
        {
            string cmdText = @"select p.Name, sq.Amount
FROM
  Products p
  INNER JOIN (
    SELECT
      dp.ProductId,
      sum(dp.Amount) AS Amount
    FROM Deals d
      INNER JOIN DealPositions dp ON d.Id = dp.DealId
    WHERE d.Date between @dateFrom and @dateTo
    GROUP BY dp.ProductId
  ) as sq on sq.ProductId = p.Id ";

            var result = new List<BoughtProductReportItem>();
            using (IDbConnection connection = CreateConnection())
            {
                using (IDbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = cmdText;
                    // Dates are bound as named parameters, not formatted into the SQL text; the
                    // chained call works because AddParameter returns the command.
                    cmd.AddParameter("@dateFrom", DbType.Date, dateFrom)
                        .AddParameter("@dateTo", DbType.Date, dateTo);

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var value = new BoughtProductReportItem()
                            {
                                ProductName = reader.GetString(0),
                                Amount = reader.GetDecimal(1)
                            };
                            result.Add(value);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like the period query but grouped by client and product, giving one row per pair. The
        /// join to Clients only serves the ordering by client name, so all rows of a client come
        /// together, and ReportSource's grouping keeps that order. Positions whose client id has no
        /// Clients row are dropped.
        /// </summary>
        public IEnumerable<BoughtProductByClient> ProductBoughtByClient(DateTime dateFrom, DateTime dateTo)
        {
            string cmdText = @"select sq.ClientId, p.Name, sq.Amount
from (
    select d.ClientId, dp.ProductId, sum(dp.Amount) AS Amount
    from Deals d inner 
    join DealPositions dp ON d.Id = dp.DealId
    WHERE d.Date between @dateFrom and @dateTo
    GROUP BY d.ClientId, dp.ProductId) as sq
inner join Products p on sq.ProductId = p.Id
inner join Clients c on sq.ClientId = c.Id
order by c.Name";

            var result = new List<BoughtProductByClient>();
            using (IDbConnection connection = CreateConnection())
            {
                using (IDbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = cmdText;
                    cmd.AddParameter("@dateFrom", DbType.Date, dateFrom)
                        .AddParameter("@dateTo", DbType.Date, dateTo);

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var value = new BoughtProductByClient()
                            {
                                ClientId = reader.GetInt64(0),
                                ProductName = reader.GetString(1),
                                Amount = reader.GetDecimal(2)
                            };
                            result.Add(value);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns one unaggregated row per deal position of a single client in the range, oldest
        /// deal first, with the stored price and value columns copied as they are.
        /// </summary>
        public IEnumerable<BoughtProductByDate> ProductBoughtByDates(DateTime dateFrom, DateTime dateTo, long clientId)
        {
            string cmdText =
                @"select p.Name, d.Date, dp.Amount, dp.Price, dp.NettValue, dp.VatValue, dp.GrossValue
FROM
  Products p  
  INNER JOIN DealPositions dp on dp.ProductId = p.Id 
  INNER JOIN Deals d ON d.Id = dp.DealId
WHERE d.Date between @dateFrom and @dateTo and d.ClientId = @clientId
ORDER by d.Date";

            var rows = new List<BoughtProductByDate>();
            using (var connection = CreateConnection())
            {
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = cmdText;
                    cmd.AddParameter("@dateFrom", DbType.Date, dateFrom)
                        .AddParameter("@dateTo", DbType.Date, dateTo)
                        .AddParameter("@clientId", DbType.Int64, clientId);

                    using (IDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The ordinals below must match the order of the select list above.
                            BoughtProductByDate row = new BoughtProductByDate
                            {
                                ProductName = reader.GetString(0),
                                Date = reader.GetDateTime(1),
                                Amount = reader.GetDecimal(2),
                                Price = reader.GetDecimal(3),
                                NettValue = reader.GetDecimal(4),
                                VatValue = reader.GetDecimal(5),
                                GrossValue = reader.GetDecimal(6)
                            };
                            rows.Add(row);
                        }
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Reads the Datagateway connection string on each call and returns the connection already
        /// open; the caller owns it and must dispose it, which the using blocks above do.
        /// </summary>
        IDbConnection CreateConnection()
        {
            string connectionString = ConfigurationManager.ConnectionStrings["Datagateway"].ConnectionString;
            var connection = new SQLiteConnection(connectionString);
            connection.Open();
            return connection;
        }
    }
}

/*
 * Computes, for one client, how much of each deal position's amount is still unpaid, using a raw
 * SQLite query on the Datagateway connection string.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;

namespace Skup.Models
{
    public class LiabilityRepository : ILiabilityRepository
    {
        public IEnumerable<Liability> GetForClient(long clientId)
        {
            var list = new List<Liability>();
            string connectionString = ConfigurationManager.ConnectionStrings["Datagateway"].ConnectionString;
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    // The subquery totals paid amounts per deal position over the client's
                    // payments. The outer query subtracts that total from each position's amount,
                    // with ifnull treating unpaid positions as 0 paid; an amount of 10 with
                    // payments of 4 and 3 gives Value 3. Only rows whose remainder is exactly 0
                    // are dropped, so an overpaid position appears with a negative value. Results
                    // come oldest deal first.
                    cmd.CommandText = @"select dp.Id, dp.Amount - ifnull(q.Sum, 0) as Value
from DealPositions dp
  inner join Deals d on d.Id = dp.DealId
  left outer join  
  (
    select DealPositionId, Sum(Amount) as Sum
    from PaymentPositions pp
    inner join Payments p on p.Id = pp.PaymentId
    where ClientId = @clientId
    group by pp.DealPositionId
    ) as q on q.DealPositionId = dp.Id
  where ClientId = @clientId and dp.Amount <> ifnull(q.Sum, 0)
  order by d.Date";
                    // One parameter serves both ClientId filters: the one on Payments in the
                    // subquery and the one on Deals in the outer query.
                    cmd.Parameters.Add("@clientId", System.Data.DbType.Int64).Value = clientId;
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var liability = new Liability
                            {
                                DealPositionId = reader.GetInt64(0),
                                Value = reader.GetDecimal(1)
                            };
                            list.Add(liability);
                        }
                    }
                }
            }
            return list;
        }
    }
}

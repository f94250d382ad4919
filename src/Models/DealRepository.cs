/*
 * Accesses deal data through the Entity Framework gateway; Insert and Delete save immediately,
 * while GetClientDeals returns an unexecuted query.
 */
using System.Collections.Generic;
using System.Linq;

namespace Skup.Models
{
    class DealRepository : IDealRepository
    {
        readonly Datagateway gateway;

        public DealRepository(Datagateway gateway)
        {
            this.gateway = gateway;
        }

        public DealPosition FindPosition(long id)
        {
            return gateway.DealPositions.Find(id);
        }

        public void Insert(Deal deal)
        {
            gateway.Deals.Add(deal);
            gateway.SaveChanges();
        }

        public IEnumerable<Deal> GetClientDeals(long clientId)
        {
            return gateway.Deals.Where(deal => deal.ClientId == clientId);
        }

        public Deal Find(long id)
        {
            return gateway.Deals.Find(id);
        }

        /// <summary>
        /// The deal should be an entity tracked by this gateway, such as one returned by Find,
        /// since Remove works on tracked entities.
        /// </summary>
        public void Delete(Deal deal)
        {
            gateway.Deals.Remove(deal);
            gateway.SaveChanges();
        }
    }
}

/*
 * Deal storage: a client's deals, lookup of a deal or a single position by id, insert and delete.
 */
using System.Collections.Generic;

namespace Skup.Models
{
    public interface IDealRepository
    {
        IEnumerable<Deal> GetClientDeals(long clientId);

        DealPosition FindPosition(long id);

        Deal Find(long id);

        void Insert(Deal deal);

        void Delete(Deal deal);

    }
}

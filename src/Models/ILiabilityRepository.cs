/*
 * Read access to the liabilities of one client.
 */
using System.Collections.Generic;

namespace Skup.Models
{

    public interface ILiabilityRepository
    {
        IEnumerable<Liability> GetForClient(long clientId);
    }
}

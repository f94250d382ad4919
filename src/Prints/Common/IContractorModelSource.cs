/*
 * Gives contractor print models by id, or all of them keyed by id.
 */
using System.Collections.Generic;

namespace Skup.Prints.Common
{
    public interface IContractorModelSource
    {
        Contractor Find(long id);

        Dictionary<long, Contractor> GetAll();
    }
}

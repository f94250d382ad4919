/*
 * Turns stored clients into Contractor print details, either one at a time by id or all at once
 * keyed by id.
 */
using System.Collections.Generic;
using System.Linq;
using Skup.Models;

namespace Skup.Prints.Common
{
    public class ContractorModelSource : IContractorModelSource
    {
        readonly IClientRepository clientRepository;

        public ContractorModelSource(IClientRepository clientRepository)
        {
            this.clientRepository = clientRepository;
        }

        public Contractor Find(long id)
        {
            return Map(clientRepository.Find(id));
        }

        /// <summary>
        /// Includes soft-deleted clients, so documents and reports about them still find their
        /// details; ids are primary keys, so ToDictionary gets no duplicates.
        /// </summary>
        public Dictionary<long, Contractor> GetAll()
        {
            return clientRepository
                .GetAll(true)
                .ToDictionary(o => o.Id, Map);
        }

        /// <summary>
        /// Copies the fields one to one, with RegNumber becoming RegistrationNo.
        /// </summary>
        static Contractor Map(Client client)
        {
            return new Contractor()
            {
                Name = client.Name,
                VatId = client.VatId,
                RegistrationNo = client.RegNumber,
                IdentityCardNo = client.IdentityCardNo,
                Address = client.Address,
                AccountNo = client.AccountNo
            };
        }
    }
}

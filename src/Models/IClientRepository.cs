/*
 * Client storage; GetAll takes a showDeleted flag, and Delete works by id.
 */
using System.Collections.Generic;

namespace Skup.Models
{
    public interface IClientRepository
    {
        IEnumerable<Client> GetAll(bool showDeleted);

        Client Find(long id);

        void Insert(Client client);

        void Update(Client client);

        void Delete(long id);
    }
}

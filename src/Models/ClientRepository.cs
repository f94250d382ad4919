/*
 * Accesses client data through the Entity Framework gateway, using soft deletion: Delete only sets
 * IsDeleted, and GetAll hides such clients unless asked. Writes save immediately.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace Skup.Models
{
	class ClientRepository : IClientRepository
	{
		readonly Datagateway gateway;

		/// <summary>
		/// Registers a Client-to-Client map once, so Update can copy incoming values onto the
		/// tracked entity.
		/// </summary>
		static ClientRepository()
		{
			Mapper.CreateMap<Client, Client>();
		}

		public ClientRepository(Datagateway gateway)
		{
			this.gateway = gateway;
		}

        /// <summary>
        /// Returns an unexecuted query sorted by name; the deleted filter is added only when
        /// showDeleted is false, and nothing runs until enumeration.
        /// </summary>
        public IEnumerable<Client> GetAll(bool showDeleted)
        {
            IQueryable<Client> orderedClients = gateway.Clients.OrderBy(client => client.Name);
            if (!showDeleted)
            {
                orderedClients = orderedClients.Where(o => !o.IsDeleted);
            }
            return orderedClients;
        }

		public Client Find(long id)
		{
			return gateway.Clients.Find(id);
		}

		public void Insert(Client client)
		{
			gateway.Clients.Add(client);
			gateway.SaveChanges();
		}

		public void Update(Client client)
		{
			Client clientInDb = gateway.Clients.FirstOrDefault(c => c.Id == client.Id);
			Mapper.Map(client, clientInDb);
			gateway.SaveChanges();
		}


        public void Delete(long id)
        {
            var client = gateway.Clients.FirstOrDefault(c => c.Id == id);
			client.IsDeleted = true;
            gateway.SaveChanges();
        }
	}
}

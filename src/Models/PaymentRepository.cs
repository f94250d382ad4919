/*
 * Payment storage on a Datagateway context. Queries are deferred, and Insert and Delete save at
 * once.
 */
using System.Collections.Generic;
using System.Linq;

namespace Skup.Models
{
    internal class PaymentRepository : IPaymentRepository
    {
        private Datagateway gateway;

        public PaymentRepository(Datagateway gateway)
        {
            this.gateway = gateway;
        }

        public IEnumerable<Payment> GetClientPayments(long clientId)
        {
            // A deferred query that runs against the database only when enumerated, so the context
            // must not be disposed before then.
            return gateway.Payments.Where(pay => pay.ClientId == clientId);
        }

        public Payment Find(long id)
        {
            // DbSet.Find checks the entities the context already tracks before querying, and
            // returns null when no payment has this key.
            return gateway.Payments.Find(id);
        }

        public void Insert(Payment payment)
        {
            gateway.Payments.Add(payment);

            gateway.SaveChanges();
        }
        
        public void Delete(Payment payment)
        {
            // Remove works on an entity this context tracks, such as one returned by Find.
            gateway.Payments.Remove(payment);

            gateway.SaveChanges();
        }

        public bool ExistsWithNumber(string number)
        {
            return gateway.Payments.Any(p => p.Number == number);
        }
    }
}

/*
 * Payment storage per client, with a check for whether a payment number is already used.
 */
using System.Collections.Generic;

namespace Skup.Models
{
    public interface IPaymentRepository
    {
        IEnumerable<Payment> GetClientPayments(long clientId);

        Payment Find(long id);

        void Insert(Payment payment);

        void Delete(Payment payment);

        bool ExistsWithNumber(string number);
    }
}

/*
 * One line of a payment. It points at a deal position and carries its own amount and net, VAT and
 * gross values.
 */
using System;

namespace Skup.Models
{
    public class PaymentPosition
    {
        public long Id { get; set; }

        public long PaymentId { get; set; }

        public long DealPositionId { get; set; }

        public virtual DealPosition DealPosition { get; set; }

        public decimal NettValue { get; set; }

        public decimal VatRate { get; set; }

        public decimal VatValue { get; set; }

        public decimal GrossValue { get; set; }

        public decimal Amount { get; set; }

        public override string ToString()
        {
            // Prints only Amount, NettValue and GrossValue; the doubled braces print as literal
            // braces.
            return String.Format("Payment Position {{ Amount: [{0}] NettValue: [{1}] GrossValue: [{2}] }}", Amount, NettValue, GrossValue);
        }
    }
}

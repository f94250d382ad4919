/*
 * A report row for one product bought on a date, with price, amount and net, VAT and gross values,
 * as returned by ProductBoughtByDates.
 */
using System;

namespace Skup.Models
{
    public class BoughtProductByDate
    {
        public string ProductName { get; set; }

        public DateTime Date { get; set; }

        public decimal Price { get; set; }

        public decimal Amount { get; set; }

        public decimal NettValue { get; set; }

        public decimal VatValue { get; set; }

        public decimal GrossValue { get; set; }       
    }
}

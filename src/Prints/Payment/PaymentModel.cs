using System;
using System.Collections.Generic;
using Skup.Prints.Common;

namespace Skup.Prints.Payment
{
    /// <summary>
    /// The printable VAT RR invoice of one payment. PaymentToPaymentModel formats every number to
    /// text, so the template only lays the values out.
    /// </summary>
    public class PaymentModel
    {
        public Contractor Contractor { get; set; }
        public Seller Seller { get; set; }
        public string Number { get; set; }
        public string PrintMode { get; set; }
        public DateTime Date { get; set; }
        public string PayMode { get; set; }
        public List<Position> Positions { get; set; }
        public List<PaymentTotal> Totals { get; set; }
        public string NettTotal { get; set; }
        public string VatTotal { get; set; }
        public string GrossTotal { get; set; }
        public string PromotionFound { get; set; }
        public string Payment { get; set; }
        public string Payday { get; set; }
        public string PaymentSaid { get; set; }
    }
}

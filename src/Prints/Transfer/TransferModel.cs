using Skup.Prints.Common;
using Skup.Prints.Payment;

namespace Skup.Prints.Transfer
{
    /// <summary>
    /// The bank transfer order of one payment: the company pays the contractor.
    /// </summary>
    public class TransferModel
    {
        public Seller Payer { get; set; }
        public Contractor Payee { get; set; }
        public string Amount { get; set; }
        public string AmountSaid { get; set; }
        public string Title { get; set; }
    }
}

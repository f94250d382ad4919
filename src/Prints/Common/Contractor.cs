/*
 * Party details of a client as printed on documents, filled from a Client by
 * ContractorModelSource.
 */
namespace Skup.Prints.Common
{
    public class Contractor
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string VatId { get; set; }
        public string RegistrationNo { get; set; }
        public string IdentityCardNo { get; set; }
        public string AccountNo { get; set; }
    }
}

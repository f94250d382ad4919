/*
 * A client record stored through Datagateway.
 */
namespace Skup.Models
{
    public class Client
    {
        public Client()
        {
            // Chained assignment sets every string property to empty, so a new client has no null
            // text; Id stays 0 and IsDeleted stays false.
            Address = 
            AccountNo = string.Empty;
            IdentityCardNo = 
            RegNumber = 
            VatId = 
            Name = string.Empty;
        }
        public long Id { get; set; }

        public string Name { get; set; }

        public string VatId { get; set; }

        public string RegNumber { get; set; }

        public string IdentityCardNo { get; set; }

        public string Address { get; set; }

        public string AccountNo { get; set; }

        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            // Doubled braces are literal braces in string.Format. The output leaves out Id,
            // RegNumber, IdentityCardNo and IsDeleted.
            return string.Format("Client {{ Name: [{0}] Address:[{1}] VatId:[{2}] AccountNo:[{3}]}}", Name, Address, VatId, AccountNo);
        }
    }
}

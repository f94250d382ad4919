/*
 * Holds the seller details for the payment print, mapped to JSON under the lower camel-case
 * property names set by its JsonProperty attributes.
 */
using Newtonsoft.Json;

namespace Skup.Prints.Payment
{
    [JsonObject]
    public class Seller
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("vatId")]
        public string VatId { get; set; }
        [JsonProperty("address")]
        public string Address { get; set; }
        [JsonProperty("accountNo")]
        public string AccountNo { get; set; }
    }
}

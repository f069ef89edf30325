/*
 * JSON body asking whether a member may buy points in a given currency, naming the purchaser's
 * email. Token stays out of the serialized JSON.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class VerifyPointPurchaseRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("purchaserEmail")]
        public string PurchaserEmail { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

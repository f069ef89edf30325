/*
 * Body of a points-package query. Token is JsonIgnore, so it is kept on the object but never
 * written into the JSON.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class GetPointPurchaseRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

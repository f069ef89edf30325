/*
 * Request for a range of the member's purchased-points history in a currency, answered by
 * PurchasePointDetailResponse.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class PurchasePointDetailRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("startNumber")]
        public int StartNumber { get; set; }

        [JsonProperty("endNumber")]
        public int EndNumber { get; set; }

        /// <summary>
        /// JsonIgnore keeps the token out of the serialized JSON.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }
    }
}

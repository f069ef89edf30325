/*
 * Wraps one cart operation with a message id and a member id; DeleteAll is a separate flag sent
 * alongside it.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class CartRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberID { get; set; }

        [JsonProperty("deleteAll")]
        public bool DeleteAll { get; set; }

        [JsonProperty("operation")]
        public CartOperation Operation { get; set; }
    }
}

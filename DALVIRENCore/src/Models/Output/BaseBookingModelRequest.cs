using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Fields every native booking request carries. The token signs the request and is not part
    /// of the body.
    /// </summary>
    public class BaseBookingModelRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

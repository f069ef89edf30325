/*
 * Request asking whether a code of the given type is valid, answered by
 * NativeBookingCheckCodePrefixResponse.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingCheckCodePrefixRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("codeType")]
        public string CodeType { get; set; }

        [JsonProperty("codeValue")]
        public string CodeValue { get; set; }

        /// <summary>
        /// JsonIgnore keeps the token out of the serialized request body.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }
    }
}

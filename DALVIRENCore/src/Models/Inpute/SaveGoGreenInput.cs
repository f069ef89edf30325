/*
 * Request for switching Go Green on or off for a member's stay at a property.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class SaveGoGreenInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// The value is a non-nullable bool, so a missing value deserializes as false, which means
        /// disabled.
        /// </summary>
        [JsonProperty("goGreenEnabled")]
        public bool GoGreenEnabled { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }
    }
}

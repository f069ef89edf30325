/*
 * Request for reading Go Green settings for a property and PMS record on behalf of a member.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class GetGoGreenInput
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }
    }
}

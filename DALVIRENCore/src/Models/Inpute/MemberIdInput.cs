/*
 * Minimal request carrying just a message id and a member id.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class MemberIdInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }
    }
}

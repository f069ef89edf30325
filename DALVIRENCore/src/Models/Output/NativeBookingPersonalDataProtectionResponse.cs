/*
 * Personal data protection content nested under content, holding two terms texts: one for members
 * and others, one for join-and-book.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingPersonalDataProtectionResponse
    {
        [JsonProperty("content")]
        public PersonalDataProtectionContent Content { get; set; }
    }

    public class PersonalDataProtectionContent
    {
        [JsonProperty("membersOthersTc")]
        public string MembersOthersTc { get; set; }

        [JsonProperty("joinAndBookTc")]
        public string JoinAndBookTc { get; set; }
    }
}

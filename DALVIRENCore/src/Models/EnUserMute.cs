/*
 * Holds the member id of one mute entry; IsMutedByCurrentUser compares it with the current member.
 */
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnUserMute
    {
        [DataMember(Name = "memberId", EmitDefaultValue = false)]
        public string MemberId { get; set; }
    }
}

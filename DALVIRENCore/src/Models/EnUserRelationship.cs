/*
 * Holds one member's read state and relationship for an item, read by DataContract names.
 */
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnUserRelationship
    {
        [DataMember(Name = "memberId", EmitDefaultValue = false)]
        public string MemberId { get; set; }

        [DataMember(Name = "isRead", EmitDefaultValue = false)]
        public bool IsRead { get; set; }

        /// <summary>
        /// The last read date stays a string, and nothing in this class parses it.
        /// </summary>
        [DataMember(Name = "lastReadDate", EmitDefaultValue = false)]
        public string LastReadDate { get; set; }

        [DataMember(Name = "relationship", EmitDefaultValue = false)]
        public UserRelationship Relationship { get; set; }
    }
}

/*
 * Describes one member's relation to a post, read by DataContract names: its counts, join and mute
 * flags, and whether it is public. Zero and false values are left out when written, because
 * EmitDefaultValue is false.
 */
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnUserPost
    {
        public EnUserPost()
        {

        }

        [DataMember(Name = "id", EmitDefaultValue = false)]
        public string Id { get; set; }

        [DataMember(Name = "commentNumber", EmitDefaultValue = false)]
        public int CommentNumber { get; set; }

        [DataMember(Name = "mentionedNumber", EmitDefaultValue = false)]
        public int MentionedNumber { get; set; }


        /// <summary>
        /// PostId is a long here, whereas EnMessageItem keeps its PostId as a string.
        /// </summary>
        [DataMember(Name = "postId", EmitDefaultValue = false)]
        public long PostId { get; set; }

        [DataMember(Name = "memberId", EmitDefaultValue = false)]
        public string MemberId { get; set; }

        [DataMember(Name = "join", EmitDefaultValue = false)]
        public bool Join { get; set; }

        [DataMember(Name = "mute", EmitDefaultValue = false)]
        public bool Mute { get; set; }

        /// <summary>
        /// The JSON key is "public", which is a C# keyword, so the property is named IsPublic.
        /// </summary>
        [DataMember(Name = "public", EmitDefaultValue = false)]
        public bool IsPublic { get; set; }
    }
}

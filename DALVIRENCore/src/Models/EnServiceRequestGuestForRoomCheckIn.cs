/*
 * Carries a guest's display name and member id for a room check-in, with value equality over both
 * fields.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    public class EnServiceRequestGuestForRoomCheckIn : IEquatable<EnServiceRequestGuestForRoomCheckIn>
    {
        public EnServiceRequestGuestForRoomCheckIn()
        {
        }

        [DataMember(Name = "displayName", EmitDefaultValue = false)]
        public string displayName { get; set; }

        [DataMember(Name = "memberId", EmitDefaultValue = false)]
        public string memberId { get; set; }

        /// <summary>
        /// All parameters are optional, yet a call with no arguments binds to the parameterless
        /// constructor, which C# prefers over one needing defaults.
        /// </summary>
        public EnServiceRequestGuestForRoomCheckIn(string displayName = null, string memberId = null)
        {
            this.displayName = displayName;
            this.memberId = memberId;
        }

        /// <summary>
        /// Builds a multi-line text of both fields; a null field appends nothing.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("Claass RoomCheckInDto {\n");
            sb.Append("displayName: ").Append(displayName).Append("\n");
            sb.Append("memberId: ").Append(memberId).Append("\n}");
            return sb.ToString();
        }
        public override bool Equals(object input)
        {
            return Equals(input as EnServiceRequestGuestForRoomCheckIn);
        }
        /// <summary>
        /// Null input is unequal. The == test lets two null fields match, and otherwise the strings
        /// are compared ordinally, so ("A", null) equals ("A", null) but not ("a", null).
        /// </summary>
        public bool Equals(EnServiceRequestGuestForRoomCheckIn input)
        {
            if (input == null)
            {
                return false;
            }
            return
                (
                    displayName == input.displayName ||
                    (displayName != null && displayName.Equals(input.displayName))
                )&&
                (
                    memberId == input.memberId ||
                    (memberId != null && memberId.Equals(input.memberId))
                );
        }
    }
}

/*
 * Holds one report entry. IsReportedByCurrentUser matches on MemberId only.
 */
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnUserReport
    {
        [DataMember(Name = "memberId", EmitDefaultValue = false)]
        public string MemberId { get; set; }

        /// <summary>
        /// The reason id is a string here, while EnMessageItem keeps its ReasonId as an int.
        /// </summary>
        [DataMember(Name = "reasonId", EmitDefaultValue = false)]
        public string ReasonId { get; set; }

        [DataMember(Name = "reportedDate", EmitDefaultValue = false)]
        public string ReportedDate { get; set; }
    }
}

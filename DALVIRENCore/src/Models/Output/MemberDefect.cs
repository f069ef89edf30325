/*
 * Defect report record stored on the device; besides its plain fields it derives a day-month-year
 * display date from RequestedDate through CommonUtility.
 */
using System.Collections.Generic;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A defect the member reported during a stay, kept on the device per member, room and stay.
    /// </summary>
    public class MemberDefect
    {
        /// <summary>
        /// These properties carry no JsonProperty attributes, so Newtonsoft writes them under their
        /// C# names.
        /// </summary>
        public string RegisteredRequestId { get; set; }

        public string MemberId { get; set; }

        public string PropertyCode { get; set; }

        public string RoomNumber { get; set; }

        public string ConfirmationNumber { get; set; }

        public string CategoryId { get; set; }

        public string RequestName { get; set; }

        public string Description { get; set; }

        public string RequestStatus { get; set; }

        public string RequestedDate { get; set; }

        public string AmountDue { get; set; }

        public bool IsNonKnowCrossRequest { get; set; }

        public List<DefectImage> DefectImages { get; set; }

        /// <summary>
        /// An empty RequestedDate yields an empty string without calling the formatter; the value
        /// is computed on every get and JsonIgnore excludes it from JSON.
        /// </summary>
        [JsonIgnore]
        public string RequestedDisplayDate => string.IsNullOrEmpty(RequestedDate) ? "" : CommonUtility.GetFormattedDateWithTime(RequestedDate, "dd MMM yyyy");
    }
}

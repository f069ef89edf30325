/*
 * Service request record kept on the device, with two computed display dates derived from the raw
 * requested and ETA date strings through CommonUtility.
 */
using System.Collections.Generic;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Inpute;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A service request the member made during a stay, kept on the device per member and room.
    /// </summary>
    public class MemberServiceRequest
    {
        /// <summary>
        /// No property has a JsonProperty attribute, so serialization uses the C# names as keys.
        /// </summary>
        public string RequestId { get; set; }

        public string MemberId { get; set; }

        public string PropertyCode { get; set; }

        public string RoomNumber { get; set; }

        public string ConfirmationNumber { get; set; }

        public string CategoryId { get; set; }

        public string RequestName { get; set; }

        public string RequestNotes { get; set; }

        public string RequestStatus { get; set; }

        public string RequestedDate { get; set; }

        public string RequestedEtaDate { get; set; }

        public string AmountDue { get; set; }

        /// <summary>
        /// Stored separately from AmountDue; this type does not derive one from the other.
        /// </summary>
        public string AmountDueDisplay { get; set; }

        public string PreferedCurrency { get; set; }

        public bool IsNonKnowCrossRequest { get; set; }

        public List<RequestSubCategory> SubCategories { get; set; }

        /// <summary>
        /// Null or empty input skips the formatter and gives an empty string; computed on each get
        /// and kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public string RequestedDisplayDate => string.IsNullOrEmpty(RequestedDate) ? "" : CommonUtility.GetFormattedDateWithTime(RequestedDate, "dd MMM yyyy");

        /// <summary>
        /// Follows the same rule for RequestedEtaDate: empty input gives an empty string, and
        /// JsonIgnore keeps the value out of JSON.
        /// </summary>
        [JsonIgnore]
        public string RequestedEtaDisplayDate => string.IsNullOrEmpty(RequestedEtaDate) ? "" : CommonUtility.GetFormattedDateWithTime(RequestedEtaDate, "dd MMM yyyy");
    }
}

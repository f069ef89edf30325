/*
 * Identifies one reservation within a request list by confirmationNumber and pmsId, plus a
 * retrieved flag, a pmsMemberID and a property code.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class ReservationId
    {
        [Newtonsoft.Json.JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("pmsId")]
        public string PmsId { set; get; }

        [Newtonsoft.Json.JsonProperty("isRetrievedReservation")]
        public bool IsRetrivedReservation { get; set; }

        [Newtonsoft.Json.JsonProperty("pmsMemberID")]
        public string PmsMemberID { get; set; }

        /// <summary>
        /// Only code in this assembly can assign it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string PropertyCode { internal set; get; }
    }
}

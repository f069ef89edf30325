/*
 * Check-in status save request and response. The request lists reservations by PMS id and
 * confirmation number, each with its checked-in flag, under one member and property code. The
 * response returns the message id and a status string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class SaveCheckedInStatusRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// Each entry carries its own flag, so one request can mark some reservations checked in
        /// and others not.
        /// </summary>
        [JsonProperty("reservationIDs")]
        public List<CheckedInStatusReservationIDs> ReservationIDs { get; set; }
    }

    public class CheckedInStatusReservationIDs
    {
        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("checkedinStatus")]
        public bool CheckedinStatus { get; set; }
    }

    public class SaveCheckedInStatusResponse
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }
    }
}

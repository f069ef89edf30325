/*
 * Request body for a member's reservation charges, carrying a list of ReservationId entries under
 * the ReservationIDs key.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class ReservationChargesInput
    {
        public ReservationChargesInput()
        {
            // Starts with an empty list so entries can be added right away and an untouched
            // instance sends an empty array, not null.
            ReservationIDs = new List<ReservationId>();
        }
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }
        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }
        [Newtonsoft.Json.JsonProperty("language")]
        public string Language { set; get; }
        [Newtonsoft.Json.JsonProperty("currency")]
        public string Currency { set; get; }
        [Newtonsoft.Json.JsonProperty("ReservationIDs")]
        public List<ReservationId> ReservationIDs { set; get; }

        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string PropertyCode { internal set; get; }

    }
}

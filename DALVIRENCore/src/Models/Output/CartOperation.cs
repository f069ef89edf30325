/*
 * Describes one cart change under Newtonsoft.Json names: an action string, the property, rate plan
 * and room, stay dates as strings, an adjust flag and a reservation id. Action is free text, so
 * the model checks none of its values.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class CartOperation
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("ratePlanCode")]
        public string RatePlanCode { get; set; }

        [JsonProperty("roomNo")]
        public string RoomNo { get; set; }

        [JsonProperty("checkinDate")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public string CheckoutDate { get; set; }

        [JsonProperty("adjustRequest")]
        public bool AdjustRequest { get; set; }

        [JsonProperty("reservationId")]
        public string ReservationId { get; set; }
    }
}

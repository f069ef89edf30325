using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The room and rate plan a reservation in a booking request is for.
    /// </summary>
    public class BaseNativeBookingReservation
    {
        [JsonProperty("roomTypeCode")]
        public string RoomTypeCode { get; set; }

        [JsonProperty("ratePlanCode")]
        public string RatePlanCode { get; set; }

        [JsonProperty("ratePlanPaymentType")]
        public string RatePlanPaymentType { get; set; }

        [JsonProperty("ratePlanIdentifier")]
        public string RatePlanIdentifier { get; set; }

        [JsonProperty("ratePlanChannel")]
        public string RatePlanChannel { get; set; }
    }
}

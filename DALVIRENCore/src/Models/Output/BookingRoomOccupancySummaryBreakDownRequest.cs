/*
 * Adds hotel code, check-in, check-out and room count to the base booking fields, all as strings.
 * These are the same four keys as BookingAddOnQualifierPriceRequest, without currency or rate.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingRoomOccupancySummaryBreakDownRequest : BaseBookingModelRequest
    {
        [JsonProperty("hotelCode")]
        public string HotelCode { get; set; }

        [JsonProperty("checkIn")]
        public string CheckIn { get; set; }

        [JsonProperty("checkOut")]
        public string CheckOut { get; set; }

        [JsonProperty("noOfRooms")]
        public string NoOfRooms { get; set; }
    }
}

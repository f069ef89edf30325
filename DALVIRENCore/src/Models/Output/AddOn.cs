/*
 * Json.NET maps each property to the key named in its attribute. NativeBookingInitiateReservation
 * sends a list of these under addOns.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// An add-on booked with a room; amounts are sent as invariant-culture strings.
    /// </summary>
    public class AddOn
    {
        [JsonProperty("addOnName")]
        public string AddOnName { get; set; }

        [JsonProperty("serviceInventoryCode")]
        public string ServiceInventoryCode { get; set; }

        /// <summary>
        /// The guest counts are strings too, so they pass through as text just like the amounts.
        /// </summary>
        [JsonProperty("noOfAdults")]
        public string NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public string NoOfChildren { get; set; }

        [JsonProperty("addOnAmountAfterTax")]
        public string AddOnAmountAfterTax { get; set; }

        [JsonProperty("addOnAmountBeforeTax")]
        public string AddOnAmountBeforeTax { get; set; }

        [JsonProperty("addOnTax")]
        public string AddOnTax { get; set; }

        /// <summary>
        /// FlightNumber and ArrivalTime are free text; this class checks no format.
        /// </summary>
        [JsonProperty("flightNumber")]
        public string FlightNumber { get; set; }

        [JsonProperty("arrivalTime")]
        public string ArrivalTime { get; set; }
    }
}

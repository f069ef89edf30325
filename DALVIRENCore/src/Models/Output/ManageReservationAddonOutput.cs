/*
 * One add-on line on a managed reservation as the JSON reply carries it; each property maps to the
 * camel-case key in its JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ManageReservationAddonOutput
    {
        [JsonProperty("addOnName")]
        public string AddOnName { get; set; }

        [JsonProperty("serviceInventoryCode")]
        public string ServiceInventoryCode { get; set; }

        /// <summary>
        /// The only numeric field here, so a missing key leaves it at 0 rather than null.
        /// </summary>
        [JsonProperty("addOnAmountAfterTax")]
        public double AddOnAmountAfterTax { get; set; }

        /// <summary>
        /// Adult, child and quantity counts arrive as text and are not parsed here, so callers
        /// convert them before any arithmetic.
        /// </summary>
        [JsonProperty("noOfAdults")]
        public string NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public string NoOfChildren { get; set; }

        [JsonProperty("quantity")]
        public string Quantity { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("lSPrice")]
        public string LSPrice { get; set; }

        [JsonProperty("dailyPrice")]
        public string DailyPrice { get; set; }

        [JsonProperty("totalCount")]
        public string TotalCount { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("displayText")]
        public string DisplayText { get; set; }

        [JsonProperty("addOnDescription")]
        public string AddOnDescription { get; set; }

        [JsonProperty("airportTransferGroupingKey")]
        public string AirportTransferGroupingKey { get; set; }

        /// <summary>
        /// Flight number and arrival time are plain strings; no format is enforced by this type.
        /// </summary>
        [JsonProperty("flightNumber")]
        public string FlightNumber { get; set; }

        [JsonProperty("arrivalTime")]
        public string ArrivalTime { get; set; }
    }
}

/*
 * One travel address in the health form, with street, unit, city, state, postcode, country and a
 * date range.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class LocationVisited
    {
        [JsonProperty("streetName")]
        public string StreetName { get; set; }

        [JsonProperty("unit")]
        public string Unit { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// FromDate and ToDate are strings mapped to travelFrom and travelTo, so the date format is
        /// set by whoever fills them.
        /// </summary>
        [JsonProperty("travelFrom")]
        public string FromDate { get; set; }

        [JsonProperty("travelTo")]
        public string ToDate { get; set; }

        [JsonProperty("state")]
        public string State { get; set; }

        [JsonProperty("postalCode")]
        public string Postcode { get; set; }

        /// <summary>
        /// Not serialized; it keeps the address validation result in memory only.
        /// </summary>
        [JsonIgnore]
        public bool IsAddressValid { get; set; }
    }
}

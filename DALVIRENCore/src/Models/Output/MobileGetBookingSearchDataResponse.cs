/*
 * Reply carrying booking search lookup data: a status flag plus separate country, property and
 * city lists, each null when its key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class MobileGetBookingSearchDataResponse
    {
        /// <summary>
        /// Kept as text; this type does not interpret the flag.
        /// </summary>
        [JsonProperty("resultStatusFlag")]
        public string ResultStatusFlag { get; set; }

        [JsonProperty("bookingSearchCountryList")]
        public List<BookingSearchCountryList> BookingSearchCountryList { get; set; }

        [JsonProperty("bookingSearchPropertyList")]
        public List<BookingSearchPropertyList> BookingSearchPropertyList { get; set; }

        [JsonProperty("bookingSearchCityList")]
        public List<BookingSearchCityList> BookingSearchCityList { get; set; }
    }
}

/*
 * Holds one country entry of the booking search list: its code, local and English names, and a
 * child age kept as text, so callers must parse it before comparing.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingSearchCountryList
    {
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("countryName")]
        public string CountryName { get; set; }

        [JsonProperty("countryNameEn")]
        public string CountryNameEn { get; set; }

        [JsonProperty("childAge")]
        public string ChildAge { get; set; }
    }
}

/*
 * Holds one city entry of the booking search list as Newtonsoft.Json reads it, with local and
 * English names and a child age kept as text.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingSearchCityList
    {
        [JsonProperty("cityName")]
        public string CityName { get; set; }

        [JsonProperty("cityNameEn")]
        public string CityNameEn { get; set; }

        [JsonProperty("childAge")]
        public string ChildAge { get; set; }
    }
}

/*
 * Base booking request plus a city, written under the JSON key "city".
 */
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class BookingFilterCityRequest : BaseBookingModelRequest
    {
        [JsonProperty("city")]
        public string City { get; set; }
    }
}

/*
 * Base booking request plus a country code, written under the JSON key "countryCode".
 */
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class BookingFilterCountryRequest : BaseBookingModelRequest
    {
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }
    }
}

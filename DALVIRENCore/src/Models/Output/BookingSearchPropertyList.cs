/*
 * Holds one bookable property from the search list: its names, with minimum stay and child age as
 * strings, and an external-booking flag with a URL that the model does not require to be set
 * together.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingSearchPropertyList
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }

        [JsonProperty("propertyNameEn")]
        public string PropertyNameEn { get; set; }

        /// <summary>
        /// This flag and ExternalBookingURL are independent members, so a true flag can still come
        /// with a null URL.
        /// </summary>
        [JsonProperty("externalBooking")]
        public bool ExternalBooking { get; set; }

        [JsonProperty("minLengthOfStay")]
        public string MinLengthOfStay { get; set; }

        [JsonProperty("childAge")]
        public string ChildAge { get; set; }

        [JsonProperty("externalBookingURL")]
        public string ExternalBookingURL { get; set; }
    }
}

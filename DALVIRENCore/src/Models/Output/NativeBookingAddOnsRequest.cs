/*
 * Request for the add-ons available to a stay, extending BaseBookingModelRequest with property,
 * dates, guest counts and the rate plan codes to query.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingAddOnsRequest : BaseBookingModelRequest
    {
        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("checkinDate")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public string CheckoutDate { get; set; }

        /// <summary>
        /// The C# name's casing differs, but the JSON key is still noOfAdults; counts here are
        /// ints, unlike the string counts in the replies.
        /// </summary>
        [JsonProperty("noOfAdults")]
        public int NoOfadults { get; set; }

        [JsonProperty("noOfChildren")]
        public int NoOfChildren { get; set; }

        [JsonProperty("ratePlanCodes")]
        public List<string> RatePlanCodes { get; set; }
    }
}

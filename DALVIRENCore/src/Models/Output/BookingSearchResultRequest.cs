/*
 * Builds the body of a booking search. Newtonsoft.Json writes the currency, stay dates, room and
 * guest counts, promotion, corporate and voucher codes, the chosen property codes and channel
 * filters, next to whatever the base request adds. Dates are plain strings, so their format is the
 * caller's job, and counts default to 0 if never set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingSearchResultRequest : BaseBookingModelRequest
    {
        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }

        [JsonProperty("checkinDate")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public string CheckoutDate { get; set; }

        [JsonProperty("propertyListing")]
        public bool PropertyListing { get; set; }

        [JsonProperty("noOfRooms")]
        public int NoOfRooms { get; set; }

        [JsonProperty("noOfAdults")]
        public int NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public int NoOfChildren { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        /// <summary>
        /// This is a list even for one property; if it is left null, Newtonsoft.Json writes null by
        /// default rather than an empty array.
        /// </summary>
        [JsonProperty("propertyCode")]
        public List<string> PropertyCode { get; set; }

        [JsonProperty("offerBooking")]
        public bool OfferBooking { get; set; }

        [JsonProperty("displayToChannel")]
        public List<string> DisplayToChannel { get; set; }

        [JsonProperty("isModifyJourney")]
        public bool IsModifyJourney { get; set; }
    }
}

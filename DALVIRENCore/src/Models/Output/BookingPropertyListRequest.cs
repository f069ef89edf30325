/*
 * Adds country code, city and the optional promotion, corporate and voucher codes to the base
 * booking fields. The same three codes also appear in NativeBookingBookingCartRequest.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingPropertyListRequest : BaseBookingModelRequest
    {
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }
    }
}

/*
 * Booking cart as returned by the service: the cart id, the search criteria it was built from and
 * its items as CartItemsResponse entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingBookingCartResponse
    {
        [JsonProperty("cartId")]
        public string CartId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("checkinDate")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public string CheckoutDate { get; set; }

        /// <summary>
        /// Parsed as an int, while the adult and child counts below stay strings, so the two need
        /// different handling when compared.
        /// </summary>
        [JsonProperty("searchCriteriaNumberOfApartment")]
        public int SearchCriteriaNumberOfApartment { get; set; }

        [JsonProperty("noOfAdults")]
        public string NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public string NoOfChildren { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        /// <summary>
        /// Promotion, corporate and voucher codes are separate optional strings, each null when its
        /// key is absent.
        /// </summary>
        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("cartItems")]
        public List<CartItemsResponse> CartItems { get; set; }
    }
}

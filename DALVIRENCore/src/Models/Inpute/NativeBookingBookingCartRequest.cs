/*
 * Defines the JSON body for a booking-cart call. It extends BaseBookingModelRequest, so the
 * message id, member id and language go out with these fields, and Token stays off the wire. Dates
 * and codes are plain strings that the caller formats.
 */
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class NativeBookingBookingCartRequest : BaseBookingModelRequest
    {
        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("cartId")]
        public string CartId { get; set; }

        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("checkinDate")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public string CheckoutDate { get; set; }

        /// <summary>
        /// The counts are ints, so a request built without setting them sends 0. NumberOfApartment
        /// and SearchCriteriaNumberOfApartment go under separate keys and are set independently.
        /// </summary>
        [JsonProperty("noOfAdults")]
        public int NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public int NoOfChildren { get; set; }

        [JsonProperty("searchCriteriaNumberOfApartment")]
        public int SearchCriteriaNumberOfApartment { get; set; }

        [JsonProperty("numberOfApartment")]
        public int NumberOfApartment { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("cartItems")]
        public List<CartItemsRequest> CartItems { get; set; }

        /// <summary>
        /// Despite the singular name, this is a list of line item ids.
        /// </summary>
        [JsonProperty("shoppingCartLineItemId")]
        public List<string> ShoppingCartLineItemId { get; set; }
    }
}

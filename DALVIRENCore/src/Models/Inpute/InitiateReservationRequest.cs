/*
 * Request body that adds stay, guest, card, payment, voucher and point-redemption fields to
 * BaseBookingModelRequest, plus the counts from the search. Dates, room count and most amounts are
 * strings, while VoucherMinSpend, the conversion rate and DollarPerPoint are doubles. Under
 * default Newtonsoft settings, unset value fields are written as 0 or false and unset strings and
 * lists as null.
 */
using System.Collections.Generic;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class InitiateReservationRequest : BaseBookingModelRequest
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// The format of the check-in and check-out dates is not checked here;
        /// CommonHelpers.ISODateConvertion produces the yyyy-MM-dd form the booking services take.
        /// </summary>
        [JsonProperty("checkinDate")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public string CheckoutDate { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        /// <summary>
        /// NoOfRooms is a string, separate from the integer SearchCriteriaNumberOfApartment below;
        /// nothing here keeps the two in step.
        /// </summary>
        [JsonProperty("noOfRooms")]
        public string NoOfRooms { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("guestInformation")]
        public List<GuestInformation> GuestInformation { get; set; }

        /// <summary>
        /// CardInformation is an object and CardDetails is a string; both are written, and neither
        /// is derived from the other here.
        /// </summary>
        [JsonProperty("cardInformation")]
        public CardInformation CardInformation { get; set; }

        [JsonProperty("cardDetails")]
        public string CardDetails { get; set; }

        /// <summary>
        /// JoinAndBook is a plain flag; RegistrationData is sent as a single string whatever its
        /// content.
        /// </summary>
        [JsonProperty("joinAndBook")]
        public bool JoinAndBook { get; set; }

        [JsonProperty("registrationData")]
        public string RegistrationData { get; set; }

        [JsonProperty("reservations")]
        public List<NativeBookingInitiateReservation> Reservations { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("cartId")]
        public string CartId { get; set; }

        [JsonProperty("paymentChannel")]
        public string PaymentChannel { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("payerId")]
        public string PayerId { get; set; }

        [JsonProperty("payerEmail")]
        public string PayerEmail { get; set; }

        /// <summary>
        /// The redeemed points and amount are strings, while DollarPerPoint and the conversion rate
        /// below are doubles; this type does no conversion between them.
        /// </summary>
        [JsonProperty("totalPointsRedeemed")]
        public string TotalPointsRedeemed { get; set; }

        [JsonProperty("totalAmountRedeemed")]
        public string TotalAmountRedeemed { get; set; }

        [JsonProperty("voucherAmount")]
        public string VoucherAmount { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("voucherType")]
        public string VoucherType { get; set; }

        [JsonProperty("voucherTitle")]
        public string VoucherTitle { get; set; }

        [JsonProperty("voucherProgrammeCode")]
        public string VoucherProgrammeCode { get; set; }

        /// <summary>
        /// A double, so an unset minimum spend is written as 0.
        /// </summary>
        [JsonProperty("voucherMinSpend")]
        public double VoucherMinSpend { get; set; }

        [JsonProperty("redeemCurrencyConversionRate")]
        public double RedeemCurrencyConversionRate { get; set; }

        [JsonProperty("dollarPerPoint")]
        public double DollarPerPoint { get; set; }

        /// <summary>
        /// Search counts are ints and are written as 0 when not set.
        /// </summary>
        [JsonProperty("searchCriteriaNumberOfApartment")]
        public int SearchCriteriaNumberOfApartment { get; set; }

        [JsonProperty("searchCriteriaNumberOfAdults")]
        public int SearchCriteriaNumberOfAdults { get; set; }

        [JsonProperty("searchCriteriaNumberOfChildren")]
        public int SearchCriteriaNumberOfChildren { get; set; }
    }
}

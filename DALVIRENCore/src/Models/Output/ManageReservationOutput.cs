/*
 * Details of an existing reservation: guest, stay dates, rates, redemption amounts, add-ons and
 * card information, mapped from camel-case JSON keys. Money values mix types, some doubles and
 * some strings, and counts and dates arrive as text, so callers parse before comparing or summing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ManageReservationOutput
    {
        [JsonProperty("confirmationNo")]
        public string ConfirmationNo { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("bookingJourney")]
        public string BookingJourney { get; set; }

        [JsonProperty("promoCode")]
        public string PromoCode { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("ratePlanChannel")]
        public string RatePlanChannel { get; set; }

        [JsonProperty("resGuestId")]
        public string ResGuestId { get; set; }

        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("specialRequest")]
        public string SpecialRequest { get; set; }

        [JsonProperty("noOfAdults")]
        public string NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public string NoOfChildren { get; set; }

        /// <summary>
        /// Redemption and minimum amounts are doubles, so a missing key reads as 0 rather than
        /// null.
        /// </summary>
        [JsonProperty("voucherRedemptionAmount")]
        public double VoucherRedemptionAmount { get; set; }

        [JsonProperty("minSpendAmount")]
        public double MinSpendAmount { get; set; }

        [JsonProperty("minPaymentAmount")]
        public double MinPaymentAmount { get; set; }

        [JsonProperty("pointsRedeemed")]
        public double PointsRedeemed { get; set; }

        /// <summary>
        /// Uses the voucher-tagged type from the Inpute namespace, not
        /// NBVoucherTaggedReservationDetails, which holds its amounts as strings.
        /// </summary>
        [JsonProperty("voucherTaggedReservationList")]
        public List<DALVIREN.Core.Models.Inpute.VoucherTaggedReservationDetails> VoucherTaggedReservationList { get; set; }

        /// <summary>
        /// Two lists of the same add-on type under different keys; nothing in this type relates one
        /// to the other.
        /// </summary>
        [JsonProperty("displayAddOnOutputList")]
        public List<ManageReservationAddonOutput> DisplayAddOnOutputList { get; set; }

        [JsonProperty("addonOutputList")]
        public List<ManageReservationAddonOutput> AddonOutputList { get; set; }

        [JsonProperty("ratePlanName")]
        public string RatePlanName { get; set; }

        [JsonProperty("roomNumber")]
        public string RoomNumber { get; set; }

        [JsonProperty("maxOccupancy")]
        public string MaxOccupancy { get; set; }

        /// <summary>
        /// Dates stay as strings in whatever form the service sends; no parsing happens here.
        /// </summary>
        [JsonProperty("checkInDate")]
        public string CheckInDate { get; set; }

        [JsonProperty("checkOutDate")]
        public string CheckOutDate { get; set; }

        /// <summary>
        /// Stay rate and tax are strings while AddOnAmount below is a double, so combining them
        /// needs a conversion first.
        /// </summary>
        [JsonProperty("totalStayRate")]
        public string TotalStayRate { get; set; }

        [JsonProperty("totalTax")]
        public string TotalTax { get; set; }

        [JsonProperty("addOnAmount")]
        public double AddOnAmount { get; set; }

        [JsonProperty("amountRedeemed")]
        public double AmountRedeemed { get; set; }

        /// <summary>
        /// The outstanding amount comes both in its base form and in a separate PrefCurr form.
        /// </summary>
        [JsonProperty("outstandingAmount")]
        public double OutstandingAmount { get; set; }

        [JsonProperty("outstandingAmountPrefCurr")]
        public double OutstandingAmountPrefCurr { get; set; }

        /// <summary>
        /// Both flags default to false when their keys are absent.
        /// </summary>
        [JsonProperty("isCancellable")]
        public bool IsCancellable { get; set; }

        [JsonProperty("isModifiable")]
        public bool IsModifiable { get; set; }

        [JsonProperty("displayCancellationPolicy")]
        public string DisplayCancellationPolicy { get; set; }

        [JsonProperty("reservationType")]
        public string ReservationType { get; set; }

        /// <summary>
        /// Earned and bonus figures are strings, unlike PointsRedeemed and AmountRedeemed above,
        /// which are doubles.
        /// </summary>
        [JsonProperty("earnedPoints")]
        public string EarnedPoints { get; set; }

        [JsonProperty("bonusPointsRedeemed")]
        public string BonusPointsRedeemed { get; set; }

        [JsonProperty("bonusAmountRedeemed")]
        public string BonusAmountRedeemed { get; set; }

        [JsonProperty("voucherTitle")]
        public string VoucherTitle { get; set; }

        [JsonProperty("voucherCategory")]
        public string VoucherCategory { get; set; }

        /// <summary>
        /// Defaults to false when the key is missing.
        /// </summary>
        [JsonProperty("isVoucherExpired")]
        public bool IsVoucherExpired { get; set; }

        /// <summary>
        /// Null when cardInformation is absent from the reply.
        /// </summary>
        [JsonProperty("cardInformation")]
        public CardInformation CardInformation { get; set; }
    }
}

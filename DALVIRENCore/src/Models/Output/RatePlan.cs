/*
 * One bookable rate plan for a room type, holding rates, taxes, nightly prices and flags read from
 * JSON, plus properties without JsonProperty that hold selection state, display text and per-room
 * totals. Amounts arrive as strings, many in a base form and a PrefCurr form, so any arithmetic
 * needs parsing first. The nested Taxes type lists tax lines, and NightlyRate entries give the
 * per-night breakdown.
 */
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class RatePlan
    {
        [JsonProperty("ratePlanCode")]
        public string RatePlanCode { get; set; }

        [JsonProperty("ratePlanName")]
        public string RatePlanName { get; set; }

        [JsonProperty("ratePlanDescription")]
        public string RatePlanDescription { get; set; }

        [JsonProperty("ratePlanChannel")]
        public string RatePlanChannel { get; set; }

        [JsonProperty("ratePlanIdentifier")]
        public string RatePlanIdentifier { get; set; }

        [JsonProperty("ratePlanTemplate")]
        public string RatePlanTemplate { get; set; }

        [JsonProperty("ratePlanPaymentType")]
        public string RatePlanPaymentType { get; set; }

        [JsonProperty("corporateOptionalPayment")]
        public CorporateOptionalPayment CorporateOptionalPayment { get; set; }

        [JsonProperty("roomTypeCode")]
        public string RoomTypeCode { get; set; }

        /// <summary>
        /// Each rate comes twice, as a plain value and a PrefCurr counterpart; both are strings and
        /// nothing in this type keeps them in step.
        /// </summary>
        [JsonProperty("perNightRate")]
        public string PerNightRate { get; set; }

        [JsonProperty("perNightRatePrefCurr")]
        public string PerNightRatePrefCurr { get; set; }

        [JsonProperty("totalStayRate")]
        public string TotalStayRate { get; set; }

        [JsonProperty("totalStayRatePrefCurr")]
        public string TotalStayRatePrefCurr { get; set; }

        [JsonProperty("totalTax")]
        public string TotalTax { get; set; }

        [JsonProperty("totalTaxPrefCurrency")]
        public string TotalTaxPrefCurrency { get; set; }

        [JsonProperty("amountAfterTax")]
        public string AmountAfterTax { get; set; }

        [JsonProperty("strikethroughRate")]
        public string StrikethroughRate { get; set; }

        [JsonProperty("strikethroughRatePrefCurr")]
        public string StrikethroughRatePrefCurr { get; set; }

        [JsonProperty("savePercentage")]
        public string SavePercentage { get; set; }

        /// <summary>
        /// Values after a voucher is applied sit beside the base ones rather than replacing them,
        /// so both stay readable.
        /// </summary>
        [JsonProperty("totalStayRateAfterVoucherApplied")]
        public string TotalStayRateAfterVoucherApplied { get; set; }

        [JsonProperty("totalTaxAfterVoucherApplied")]
        public string TotalTaxAfterVoucherApplied { get; set; }

        [JsonProperty("calculatedTotalStayRate")]
        public string CalculatedTotalStayRate { get; set; }

        [JsonProperty("calculateTotalTaxValuePropertyCurrency")]
        public string CalculateTotalTaxValuePropertyCurrency { get; set; }

        /// <summary>
        /// Points to redeem and earn are also strings; the JSON keys keep the ASRpoints spelling as
        /// written.
        /// </summary>
        [JsonProperty("redeemASRpoints")]
        public string RedeemASRpoints { get; set; }

        [JsonProperty("earnASRpoints")]
        public string EarnASRpoints { get; set; }

        [JsonProperty("redeemASRpointsAfterVoucherApplied")]
        public string RedeemASRpointsAfterVoucherApplied { get; set; }

        /// <summary>
        /// These flags default to false when their keys are missing from the reply.
        /// </summary>
        [JsonProperty("nonRefundable")]
        public bool NonRefundable { get; set; }

        [JsonProperty("isMobileExclusive")]
        public bool IsMobileExclusive { get; set; }

        [JsonProperty("isAppExclusive")]
        public bool IsAppExclusive { get; set; }

        [JsonProperty("isCorporateRate")]
        public bool IsCorporateRate { get; set; }

        [JsonProperty("ccOptionalReservationMessage")]
        public string CcOptionalReservationMessage { get; set; }

        [JsonProperty("ccOptionalSummaryMessage")]
        public string CcOptionalSummaryMessage { get; set; }

        [JsonProperty("shoppingCartLineItemId")]
        public string ShoppingCartLineItemId { get; set; }

        [JsonProperty("taxes")]
        public List<Taxes> Taxes { get; set; }

        [JsonProperty("nightlyRate")]
        public List<NightlyRate> NightlyRate { get; set; }

        /// <summary>
        /// A single add-on object, not a list, unlike AddOnList and SelectedAddOnList below.
        /// </summary>
        [JsonProperty("manageReservationAddonOutput")]
        public ManageReservationAddonOutput ManageReservationAddonOutput { get; set; }

        /// <summary>
        /// From here to RoomErrorType no property has a JsonProperty attribute; Newtonsoft still
        /// reads and writes them under their C# names, so they round-trip if the object is
        /// serialized.
        /// </summary>
        public string SelectedRoomsCount { get; set; }

        /// <summary>
        /// An int index, while SelectedRoomsCount and SelectedRoomNumber are strings.
        /// </summary>
        public int SelectedRoomIndex { get; set; }

        public string SelectedRoomNumber { get; set; }

        /// <summary>
        /// Two separate lists of the same AddOnList type; SelectedAddOnsCount is an int that this
        /// type does not tie to either list's Count.
        /// </summary>
        public List<AddOnList> AddOnList { get; set; }

        public List<AddOnList> SelectedAddOnList { get; set; }

        public int SelectedAddOnsCount { get; set; }

        /// <summary>
        /// Display fields are plain strings set from outside; this type never derives them from the
        /// raw rates above.
        /// </summary>
        public string DisplayPerNightRate { get; set; }

        public string DisplayTotalStayRate { get; set; }

        public string DisplayPerNightRatePrefCurr { get; set; }

        public string DisplayTotalStayRatePrefCurr { get; set; }

        public string DisplayStrikethroughRate { get; set; }

        public string DisplayStrikethroughRatePrefCurr { get; set; }

        public string DisplaySavePercentage { get; set; }

        public string NotInclusiveTaxesAndFeesMsg { get; set; }

        public List<string> DisplayRateTags { get; set; }

        public string DisplayEarnUptoPoints { get; set; }

        public string DisplayTaxIncludeExcludeMsg { get; set; }

        public string RoomAmountNotAvailableErrMsg { get; set; }

        public string DisplayBonusPointsRedeemed { get; set; }

        public string DisplayBonusAmountRedeemed { get; set; }

        public string BonusAmountRedeemed { get; set; }

        public string CampaignName { get; set; }

        public string DisplayAmountRedeemed { get; set; }

        public string DisplayPointsRedeemed { get; set; }

        /// <summary>
        /// Room-wise totals are strings named for the property currency; this type does not compute
        /// them.
        /// </summary>
        public string TotalRedeemDALVIRENPointsChargesRoomWisePropertyCurrency { get; set; }

        public string TotalPointsRedeemedRoomWise { get; set; }

        public string TotalVoucherRedeemedRoomWisePropertyCurrency { get; set; }

        public string TotalChargesRoomWisePropertyCurrency { get; set; }

        public string TotalAddOnsChargesRoomWisePropertyCurrency { get; set; }

        public string TotalPayableNowRoomWisePropertyCurrency { get; set; }

        public string TotalPayableLaterRoomWisePropertyCurrency { get; set; }

        /// <summary>
        /// Left unset, it holds the NativeBookingRoomErrorType member with value 0, the enum's
        /// default.
        /// </summary>
        public NativeBookingRoomErrorType RoomErrorType { get; set; }

        public string BookingCancellationRoomErrorMsg { get; set; }

        /// <summary>
        /// JSON-mapped fields resume here after the unmapped block.
        /// </summary>
        [JsonProperty("ratePlanTemplateName")]
        public string RatePlanTemplateName { get; set; }

        [JsonProperty("guaranteeDescription")]
        public string GuaranteeDescription { get; set; }

        [JsonProperty("cancellationDescription")]
        public string CancellationDescription { get; set; }

        /// <summary>
        /// Not mapped by JsonProperty, unlike the template and description fields above it.
        /// </summary>
        public string ConfirmationNumber { get; set; }

        /// <summary>
        /// Starts true, so a rate plan counts as available in the cart until something sets it
        /// false; a JSON reply without the key keeps it true.
        /// </summary>
        public bool IsCartRoomAvailable { get; set; } = true;

        public string DisplayTotalRoomAmount { get; set; }
    }

    /// <summary>
    /// One tax line of a rate plan; TaxAmount comes from JSON, while CalculatedTaxAmount has no
    /// mapping and is filled separately.
    /// </summary>
    public class Taxes
    {
        [JsonProperty("taxName")]
        public string TaxName { get; set; }

        [JsonProperty("taxAmount")]
        public string TaxAmount { get; set; }

        public string CalculatedTaxAmount { get; set; }

        [JsonProperty("taxDescription")]
        public string TaxDescription { get; set; }
    }
}

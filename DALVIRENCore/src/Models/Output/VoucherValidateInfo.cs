/*
 * Defines the request and response shapes for validating, linking and listing redeemable vouchers.
 * The three request types inherit everything from BaseRedeemVoucherRequest and add no members. The
 * responses share message id, member id and error fields through BaseRedeemVoucherResponse.
 * RedeemVoucher also derives from that base, so each voucher can carry its own error code and
 * message. It combines JSON-mapped terms with JsonIgnore display state and computed flags derived
 * from IsEligible and Status.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{

    /// <summary>
    /// Adds no members; its JSON shape is the base request's.
    /// </summary>
    public class ValidateVoucherRequest : BaseRedeemVoucherRequest
    {
        public ValidateVoucherRequest()
        {
        }
    }

    public class LinkVoucherRequest : BaseRedeemVoucherRequest
    {
        public LinkVoucherRequest()
        {
        }
    }

    public class ListRedeemableVoucherRequest : BaseRedeemVoucherRequest
    {
        public ListRedeemableVoucherRequest()
        {
        }
    }

    /// <summary>
    /// Error code and message arrive as strings beside the message and member ids.
    /// </summary>
    public class BaseRedeemVoucherResponse
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }

    public class LinkVoucherResponse : BaseRedeemVoucherResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }


        /// <summary>
        /// A link response reports an overall status string plus the affected vouchers under the
        /// "voucher" key.
        /// </summary>
        [JsonProperty("voucher")]
        public List<RedeemVoucher> Vouchers { get; set; }
    }

    public class ListRedeemableVoucherResponse : BaseRedeemVoucherResponse
    {

        /// <summary>
        /// Uses the same "voucher" key as the link response but carries no status.
        /// </summary>
        [JsonProperty("voucher")]
        public List<RedeemVoucher> Vouchers { get; set; }
    }

    /// <summary>
    /// Date and window fields such as stay, book and expiry dates are kept as strings, while
    /// amounts and percentages are doubles.
    /// </summary>
    public class RedeemVoucher : BaseRedeemVoucherResponse
    {
        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("promoCode")]
        public string PromoCode { get; set; }

        [JsonProperty("rateCode")]
        public string RateCode { get; set; }

        [JsonProperty("issuedDate")]
        public string IssuedDate { get; set; }

        [JsonProperty("expiryDate")]
        public string ExpiryDate { get; set; }

        [JsonProperty("redemptionDate")]
        public string RedemptionDate { get; set; }

        [JsonProperty("voucherTitle")]
        public string VoucherTitle { get; set; }

        [JsonProperty("tncURL")]
        public string TncURL { get; set; }

        [JsonProperty("voucherType")]
        public string VoucherType { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// One voucher can list several property codes.
        /// </summary>
        [JsonProperty("propertyCode")]
        public List<string> PropertyCode { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("voucherProgrammeCode")]
        public string VoucherProgrammeCode { get; set; }

        [JsonProperty("transferable")]
        public string Transferable { get; set; }

        [JsonProperty("minNight")]
        public int MinNight { get; set; }

        [JsonProperty("stayFrom")]
        public string StayFrom { get; set; }

        [JsonProperty("stayTo")]
        public string StayTo { get; set; }

        [JsonProperty("bookFrom")]
        public string BookFrom { get; set; }

        [JsonProperty("bookTo")]
        public string BookTo { get; set; }

        [JsonProperty("voucherAmount")]
        public double VoucherAmount { get; set; }

        [JsonProperty("discountPercentage")]
        public double DiscountPercentage { get; set; }

        [JsonProperty("maxDiscountedAmount")]
        public double MaxDiscountedAmount { get; set; }

        [JsonProperty("minSpent")]
        public double MinSpent { get; set; }

        /// <summary>
        /// FreeNight is a string, while FixedNight and MinNight are integers.
        /// </summary>
        [JsonProperty("freeNight")]
        public string FreeNight { get; set; }

        [JsonProperty("fixedNight")]
        public int FixedNight { get; set; }

        [JsonProperty("voucherEnTitle")]
        public string VoucherEnTitle { get; set; }

        [JsonProperty("noOfPax")]
        public int NoOfPax { get; set; }

        [JsonProperty("totalRedeemablePoints")]
        public int TotalRedeemablePoints { get; set; }

        [JsonProperty("displayVoucher")]
        public bool DisplayVoucher { get; set; }

        [JsonProperty("amountAfterVoucherApplied")]
        public double AmountAfterVoucherApplied { get; set; }

        [JsonProperty("minimumPaymentAmount")]
        public string MinimumPaymentAmount { get; set; }

        /// <summary>
        /// Selection state is kept only in memory, never read from or written to JSON.
        /// </summary>
        [JsonIgnore]
        public bool IsVoucherSelected { get; set; }

        /// <summary>
        /// Has no JsonProperty attribute, so Newtonsoft.Json maps it under its C# name.
        /// </summary>
        public bool IsEligible { get; set; }

        /// <summary>
        /// The inverse of IsEligible: an ineligible voucher shows an error.
        /// </summary>
        public bool IsDisplayError => !IsEligible;

        /// <summary>
        /// Gives a sort or filter key: an eligible voucher yields 0, an ineligible one yields 1.
        /// </summary>
        public int FilterVouchers => !IsEligible ? 1 : 0;

        /// <summary>
        /// 1 when the status is anything but "active" (any case) or the voucher is ineligible;
        /// a null Status counts as not active.
        /// </summary>
        public int StatusFilter => Status?.ToLower() != "active" || !IsEligible ? 1 : 0;

        [JsonProperty("voucherPromoCode")]
        public string VoucherPromoCode { get; set; }

        [JsonProperty("voucherCategory")]
        public string VoucherCategory { get; set; }

        /// <summary>
        /// SubTitle and the two display dates are JsonIgnore, so they are filled in code, not from
        /// the payload.
        /// </summary>
        [JsonIgnore]
        public string SubTitle { get; set; }

        [JsonIgnore]
        public string DisplayDate { get; set; }


        [JsonIgnore]
        public string DisplayIssueDate { get; set; }


        /// <summary>
        /// The setter is internal, so only this assembly can write it; the JsonProperty attribute
        /// lets Newtonsoft.Json still set it during deserialization.
        /// </summary>
        [JsonProperty("discountedAmount")]
        public double DiscountedAmount { get; internal set; }


        /// <summary>
        /// A second post-voucher amount that sits beside AmountAfterVoucherApplied.
        /// </summary>
        [JsonProperty("amountAfterVoucherAppliedPrefCurrency")]
        public double AmountAfterVoucherAppliedPrefCurrency { get; set; }

        /// <summary>
        /// Like DiscountedAmount, it can only be written inside this assembly or by
        /// deserialization.
        /// </summary>
        [JsonProperty("exchangeRate")]
        public double ExchangeRate { get; internal set; }

        /// <summary>
        /// The error text and flag live only in memory; the JSON error fields inherited from the
        /// base stay separate from them.
        /// </summary>
        [JsonIgnore]
        public string VocherErrorMsg { get; set; }

        [JsonIgnore]
        public bool IsVocherError { get; set; }

        /// <summary>
        /// Binds one card type and code object, not a collection.
        /// </summary>
        [JsonProperty("ccbinsupportedCard")]
        public CcbinsupportedCard CCbinsupportedCardList { get; set; }
    }

    /// <summary>
    /// Pairs a card type with its card code as given by the JSON.
    /// </summary>
    public class CcbinsupportedCard
    {
        [JsonProperty("cardType")]
        public string CardType { get; set; }
        [JsonProperty("cardCode")]
        public string CardCode { get; set; }
    }
}

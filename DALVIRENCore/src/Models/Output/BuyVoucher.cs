using System;
using System.Collections.Generic;
using System.Globalization;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A voucher on sale. Prices are in SGD; the PreferredCurrency prices in the member's
    /// currency. A promo price of 0 means no promotion.
    /// </summary>
    public class BuyVoucher
    {
        [JsonProperty("voucherProgrammeCode")]
        public string VoucherProgrammeCode { get; set; }

        [JsonProperty("voucherTitle")]
        public string VoucherTitle { get; set; }

        [JsonProperty("voucherUrl")]
        public string VoucherUrl { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("imageThumbnail")]
        public string ImageThumbnail { get; set; }

        [JsonProperty("expiryDate")]
        public string ExpiryDate { get; set; }

        [JsonProperty("purchaseStartDate")]
        public string PurchaeStartDate { get; set; }

        [JsonProperty("purchaseEndDate")]
        public string PurchaseEndDate { get; set; }

        [JsonProperty("featured")]
        public bool Featured { get; set; }

        [JsonProperty("private")]
        public bool Private { get; set; }

        [JsonProperty("sequence")]
        public int Sequence { get; set; }

        [JsonProperty("inventory")]
        public int Inventory { get; set; }

        [JsonProperty("voucherCap")]
        public int VoucherCap { get; set; }

        [JsonProperty("urgencyTrigger")]
        public string UrgencyTrigger { get; set; }

        [JsonProperty("applicableLevel")]
        public string ApplicableLevel { get; set; }

        [JsonProperty("countryCode")]
        public List<VoucherCountry> CountryCode { get; set; }

        [JsonProperty("propertyCode")]
        public List<string> PropertyCode { get; set; }

        [JsonProperty("userCountryCode")]
        public string UserCountryCode { get; set; }

        [JsonProperty("basePrice")]
        public double BasePrice { get; set; }

        [JsonProperty("promoPrice")]
        public double PromoPrice { get; set; }

        [JsonProperty("preferredCurrencyBasePrice")]
        public double PreferredCurrencyBasePrice { get; set; }

        [JsonProperty("preferredCurrencyPromoPrice")]
        public double PreferredCurrencyPromoPrice { get; set; }

        /// <summary>
        /// The price paid in SGD: the promo price when there is one.
        /// </summary>
        [JsonIgnore]
        public double CalculatedPrice => PromoPrice > 0 ? PromoPrice : BasePrice;

        /// <summary>
        /// The price paid in the member's currency: the promo price when there is one.
        /// </summary>
        [JsonIgnore]
        public double CalculatedPreferredPrice => PreferredCurrencyPromoPrice > 0 ? PreferredCurrencyPromoPrice : PreferredCurrencyBasePrice;

        /// <summary>
        /// A voucher with no stock left is sold out and cannot be selected.
        /// </summary>
        [JsonIgnore]
        public bool IsSelectVoucherEnabled => Inventory > 0;

        /// <summary>
        /// The price paid in the member's currency with its code, e.g. "CNY235.00".
        /// </summary>
        public string GetCalculatedPreferredPrice(string currency)
        {
            return CommonUtility.GetAmountStringWithCurrency(CalculatedPreferredPrice.ToString(CultureInfo.InvariantCulture), currency);
        }

        /// <summary>
        /// The base price in the member's currency with its code (the struck-out price of a promotion).
        /// </summary>
        public string GetCalculatedPreferredBasePrice(string currency)
        {
            return CommonUtility.GetAmountStringWithCurrency(PreferredCurrencyBasePrice.ToString(CultureInfo.InvariantCulture), currency);
        }

        /// <summary>
        /// Whether the low-stock line shows (stock left but no more than one purchase can take) and its text.
        /// </summary>
        public Tuple<bool, string> GetRemainingCount(string onlyLeftText)
        {
            bool show = Inventory > 0 && Inventory <= VoucherCap;
            return Tuple.Create(show, show ? $"{onlyLeftText} {Inventory}" : string.Empty);
        }
    }
}

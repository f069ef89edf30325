/*
 * Describes one add-on offer read from JSON, with its pricing, nested airport-transfer groups,
 * price lists and adult and child totals. All amounts and counts from the JSON are strings. The
 * unattributed properties at the end hold selection state and display text alongside the parsed
 * data.
 */
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class AddOnList
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("serviceInventoryCode")]
        public string ServiceInventoryCode { get; set; }

        /// <summary>
        /// AddOnsPricingType comes from DALVIREN.Core.Configurations; Json.NET converts the
        /// pricingType value into it when deserializing.
        /// </summary>
        [JsonProperty("pricingType")]
        public AddOnsPricingType PricingType { get; set; }

        [JsonProperty("ratePlanCode")]
        public string RatePlanCode { get; set; }

        [JsonProperty("ratePlanType")]
        public string RatePlanType { get; set; }

        [JsonProperty("order")]
        public int Order { get; set; }

        [JsonProperty("airportTransferGroupingKey")]
        public string AirportTransferGroupingKey { get; set; }

        /// <summary>
        /// This is a nested list of GroupedAddOnList under airportTransfer. It is null when the key
        /// is absent.
        /// </summary>
        [JsonProperty("airportTransfer")]
        public List<GroupedAddOnList> AirportTransfer { get; set; }

        /// <summary>
        /// Each AddOnPrice pairs a base price with any additional-guest amounts.
        /// </summary>
        [JsonProperty("addOnPrice")]
        public List<AddOnPrice> AddOnPrice { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }

        [JsonProperty("quantity")]
        public string Quantity { get; set; }

        [JsonProperty("totalCount")]
        public string TotalCount { get; set; }

        /// <summary>
        /// Every adult total has a child counterpart, for the after-tax, before-tax, tax and
        /// PrefCurr figures. Each pair is set separately, so updating one does not touch the other.
        /// </summary>
        [JsonProperty("totalPrice")]
        public string TotalPrice { get; set; }

        [JsonProperty("totalChildPrice")]
        public string TotalChildPrice { get; set; }

        [JsonProperty("totalPriceBeforeTax")]
        public string TotalPriceBeforeTax { get; set; }

        [JsonProperty("totalChildPriceBeforeTax")]
        public string TotalChildPriceBeforeTax { get; set; }

        [JsonProperty("totalTaxAmount")]
        public string TotalTaxAmount { get; set; }

        [JsonProperty("totalChildTaxAmount")]
        public string TotalChildTaxAmount { get; set; }

        [JsonProperty("totalPricePrefCurr")]
        public string TotalPricePrefCurr { get; set; }

        [JsonProperty("totalChildPricePrefCurr")]
        public string TotalChildPricePrefCurr { get; set; }

        /// <summary>
        /// Point values are strings as well. The child redemption is a separate key from the adult
        /// one.
        /// </summary>
        [JsonProperty("redeemASRpoints")]
        public string RedeemASRpoints { get; set; }

        [JsonProperty("redeemASRpointsChild")]
        public string RedeemASRpointsChild { get; set; }

        [JsonProperty("totalRedeemDALVIRENPoints")]
        public string TotalRedeemDALVIRENPoints { get; set; }

        /// <summary>
        /// The lS-prefixed keys form their own count, total and daily-price set, independent of
        /// TotalCount and TotalPrice.
        /// </summary>
        [JsonProperty("lSTotalCount")]
        public string LSTotalCount { get; set; }

        [JsonProperty("lSTotalPrice")]
        public string LSTotalPrice { get; set; }

        [JsonProperty("lSDailyPrice")]
        public string LSDailyPrice { get; set; }

        [JsonProperty("displayText")]
        public string DisplayText { get; set; }

        /// <summary>
        /// The key spelling must match the JSON exactly. The C# name copies it.
        /// </summary>
        [JsonProperty("displayAirportTansferListItemTitle")]
        public string DisplayAirportTansferListItemTitle { get; set; }

        /// <summary>
        /// From here on, properties without JsonProperty are still read and written by Json.NET
        /// under their C# names. The exception is Image, which maps to image.
        /// </summary>
        public int MaxOccupancyInRoom { get; set; }

        public string SelectedApartmentName { get; set; }

        public bool IsAddOnSelected { get; set; }

        public bool IsAirportTranferSelected { get; set; }

        public int SelectedAdultsCount { get; set; }

        public int SelectedChildsCount { get; set; }

        /// <summary>
        /// There are two line item amounts, one unqualified and one in property currency, each with
        /// its own display string further down.
        /// </summary>
        public string AddOnLineItemAmount { get; set; }

        public string AddOnLineItemAmountPropertyCurrency { get; set; }

        public string AddOnNotAvailableErrMsg { get; set; }

        public string DisplayTitle { get; set; }

        public string DisplayDescription { get; set; }

        public string DisplaySelectedAddOnDescription { get; set; }

        public string DisplayTotalAddOnsAmount { get; set; }

        public string DisplayTotalPricePrefCurr { get; set; }

        public string DisplayChildTotalPricePrefCurr { get; set; }

        public string DisplayAddOnLineItemAmountPropertyCurrency { get; set; }

        [JsonProperty("image")]
        public string Image { get; set; }

        public string DisplayAirportTansferListItemSubTitle { get; set; }
    }
}

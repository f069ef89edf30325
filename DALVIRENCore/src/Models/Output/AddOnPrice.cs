/*
 * Models add-on pricing as a base price plus a list of additional-guest amounts. Both use
 * AddOnPriceAmount, which holds after-tax and before-tax strings in two currencies plus Display
 * copies.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class AddOnPrice
    {
        [JsonProperty("basePrice")]
        public AddOnPriceAmount BasePrice { get; set; }

        [JsonProperty("additionalGuestAmountList")]
        public List<AdditionalGuestAmountItem> AdditionalGuestAmountList { get; set; }
    }

    /// <summary>
    /// Holds the amount strings from JSON. The four Display properties carry no key attribute and
    /// are set independently of the values they sit beside.
    /// </summary>
    public class AddOnPriceAmount
    {
        [JsonProperty("amountAfterTax")]
        public string AmountAfterTax { get; set; }

        [JsonProperty("amountBeforeTax")]
        public string AmountBeforeTax { get; set; }

        [JsonProperty("amountAfterTaxPrefCurr")]
        public string AmountAfterTaxPrefCurr { get; set; }

        [JsonProperty("amountBeforeTaxPrefCurr")]
        public string AmountBeforeTaxPrefCurr { get; set; }

        public string DisplayAmountAfterTax { get; set; }

        public string DisplayAmountBeforeTax { get; set; }

        public string DisplayAmountAfterTaxPrefCurr { get; set; }

        public string DisplayAmountBeforeTaxPrefCurr { get; set; }
    }

    /// <summary>
    /// Wraps one AddOnPriceAmount under additionalGuestAmount, giving each list entry the same
    /// shape as the base price.
    /// </summary>
    public class AdditionalGuestAmountItem
    {
        [JsonProperty("additionalGuestAmount")]
        public AddOnPriceAmount AdditionalGuestAmount { get; set; }
    }
}

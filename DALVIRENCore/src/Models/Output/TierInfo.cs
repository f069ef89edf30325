/*
 * Holds one membership tier offer as read from the service, together with the values the upgrade
 * screen shows for it. The service fields and the display fields are set apart by JsonIgnore.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// One tier offer: Amount is in SGD, AmountPrefCurrency in the member's currency. The
    /// JsonIgnore fields are filled by MaintainUpgradeTierViewModel.ProcessTierData and the view.
    /// </summary>
    public class TierInfo
    {
        [JsonProperty("tierCode")]
        public string TierCode { get; set; }

        [JsonProperty("isCurrentTier")]
        public bool IsCurrentTier { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("amountPrefCurrency")]
        public double AmountPrefCurrency { get; set; }

        [JsonProperty("pointsToPurchase")]
        public double PointsToPurchase { get; set; }

        [JsonProperty("bonus")]
        public double Bonus { get; set; }

        /// <summary>
        /// TierBenefit is the list as received. DisplayBenefits is a separate property outside
        /// JSON, so setting one does not set the other.
        /// </summary>
        [JsonProperty("tierBenefit")]
        public List<string> TierBenefit { get; set; }

        [JsonIgnore]
        public string DisplayTitle { get; set; }

        [JsonIgnore]
        public string DisplayAmount { get; set; }

        [JsonIgnore]
        public string DisplayDefaultCurrencyAmount { get; set; }

        [JsonIgnore]
        public string DisplayPoints { get; set; }

        [JsonIgnore]
        public string DisplayPointstoPurchase { get; set; }

        [JsonIgnore]
        public bool IsPreferredCurrencyVisible { get; set; }

        [JsonIgnore]
        public List<string> DisplayBenefits { get; set; }

        /// <summary>
        /// IsCurrentTier comes from the service, while TierSelected is local state that is never
        /// read from or written to JSON.
        /// </summary>
        [JsonIgnore]
        public bool TierSelected { get; set; }
    }
}

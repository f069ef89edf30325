/*
 * Adds stay totals, guest counts, rate template, campaign, bonus redemption and a list of AddOn
 * entries to the room type and rate plan fields inherited from BaseNativeBookingReservation. Every
 * value added here is a string or a list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class NativeBookingInitiateReservation : DALVIREN.Core.Models.Output.BaseNativeBookingReservation
    {
        [JsonProperty("totalStayRateBeforeTax")]
        public string TotalStayRateBeforeTax { get; set; }

        [JsonProperty("totalTaxes")]
        public string TotalTaxes { get; set; }

        /// <summary>
        /// The guest counts are strings here, unlike the int counts in
        /// NativeBookingBookingCartRequest, so callers convert them when copying between the two.
        /// </summary>
        [JsonProperty("noOfAdults")]
        public string NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public string NoOfChildren { get; set; }

        [JsonProperty("ratePlanTemplate")]
        public string RatePlanTemplate { get; set; }

        [JsonProperty("campaignName")]
        public string CampaignName { get; set; }

        [JsonProperty("bonusPointsRedeemed")]
        public string BonusPointsRedeemed { get; set; }

        [JsonProperty("bonusAmountRedeemed")]
        public string BonusAmountRedeemed { get; set; }

        [JsonProperty("addOns")]
        public List<DALVIREN.Core.Models.Output.AddOn> AddOns { get; set; }
    }
}

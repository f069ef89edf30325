/*
 * Reads a stay's charges through Newtonsoft.Json. Each charge kind comes as an amount with its
 * tax, all as strings, along with the reservation ids, the rate plan, the redemptions and the
 * campaign name. Nothing here parses or totals the amounts, so callers must convert them and
 * handle null or non-numeric text.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class Folio
    {
        /// <summary>
        /// Each charge field is followed by its matching tax field, so a new charge kind should add
        /// both to keep the pairs lined up.
        /// </summary>
        [JsonProperty("accomm")]
        public string Accomm { get; set; }

        [JsonProperty("accommTax")]
        public string AccommTax { get; set; }

        [JsonProperty("extras")]
        public string Extras { get; set; }

        [JsonProperty("extrasTax")]
        public string ExtrasTax { get; set; }

        [JsonProperty("gas")]
        public string Gas { get; set; }

        [JsonProperty("gasTax")]
        public string GasTax { get; set; }

        [JsonProperty("pabx")]
        public string Pabx { get; set; }

        [JsonProperty("pabxTax")]
        public string PabxTax { get; set; }

        [JsonProperty("electricity")]
        public string Electricity { get; set; }

        [JsonProperty("electricityTax")]
        public string ElectricityTax { get; set; }

        [JsonProperty("water")]
        public string Water { get; set; }

        [JsonProperty("waterTax")]
        public string WaterTax { get; set; }

        [JsonProperty("addons")]
        public string Addons { get; set; }

        [JsonProperty("addonsTax")]
        public string AddonsTax { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("ratePlanIdentifier")]
        public string RatePlanIdentifier { get; set; }

        [JsonProperty("ratePlanTemplate")]
        public string RatePlanTemplate { get; set; }

        /// <summary>
        /// Redemptions come as amount and points pairs for normal and bonus redemptions, with
        /// VoucherRedeemed as one more string.
        /// </summary>
        [JsonProperty("amountRedeemed")]
        public string AmountRedeemed { get; set; }

        [JsonProperty("pointsRedeemed")]
        public string PointsRedeemed { get; set; }

        [JsonProperty("bonusAmountRedeemed")]
        public string BonusAmountRedeemed { get; set; }

        [JsonProperty("bonusPointsRedeemed")]
        public string BonusPointsRedeemed { get; set; }

        [JsonProperty("voucherRedeemed")]
        public string VoucherRedeemed { get; set; }

        [JsonProperty("campaignName")]
        public string CampaignName { get; set; }
    }
}

/*
 * Charge breakdown models. TotalCharges groups accommodation, other charges and tax, each an
 * amount with a charge-to value, plus total, paid and due figures. Those figures are repeated in
 * PrefCurrency fields.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class TotalCharges
    {
        [JsonProperty("accomm")] 
        public Accomm Accomm { get; set; }

        [JsonProperty("otherCharges")] 
        public OtherCharges OtherCharges { get; set; }

        [JsonProperty("tax")] 
        public Tax Tax { get; set; }

        /// <summary>
        /// Amounts here are strings as received, so any arithmetic needs the caller to parse them
        /// first.
        /// </summary>
        [JsonProperty("total")] 
        public string Total { get; set; }

        [JsonProperty("amountPaid")] 
        public string AmountPaid { get; set; }

        [JsonProperty("amountDue")] 
        public string AmountDue { get; set; }

        [JsonProperty("totalAmountPrefCurrency")]
        public string TotalAmountPrefCurrency { get; set; }

        [JsonProperty("amountPaidPrefCurrency")]
        public string AmountPaidPrefCurrency { get; set; }

        [JsonProperty("amountDuePrefCurrency")]
        public string AmountDuePrefCurrency { get; set; }
    }

    public class Accomm
    {
        [JsonProperty("accommAmount")] 
        public string AccommAmount { get; set; }

        [JsonProperty("accommChargeTo")] 
        public string AccommChargeTo { get; set; }
    }

    public class OtherCharges
    {
        [JsonProperty("otherChargesAmount")] 
        public string OtherChargesAmount { get; set; }

        [JsonProperty("otherChargesChargeTo")] 
        public string OtherChargesChargeTo { get; set; }
    }

    public class Tax
    {
        [JsonProperty("taxAmount")] 
        public string TaxAmount { get; set; }

        [JsonProperty("taxChargeTo")] 
        public string TaxChargeTo { get; set; }
    }
}

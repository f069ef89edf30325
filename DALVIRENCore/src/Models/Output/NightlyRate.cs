/*
 * One night's price in a rate plan; DisplayDate and DisplayPriceWithTaxAndFee lack JsonProperty
 * attributes, so they serialize under their C# names.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NightlyRate
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("priceWithTaxAndFee")]
        public string PriceWithTaxAndFee { get; set; }

        public string DisplayDate { get; set; }

        public string DisplayPriceWithTaxAndFee { get; set; }

        [JsonProperty("price")]
        public string Price { get; set; }
    }
}

/*
 * Pairs a currency code with its exchange rate as a double, which is 0 when the key is absent.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingCurrency
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("currentExchangeRate")]
        public double CurrentExchangeRate { get; set; }
    }
}

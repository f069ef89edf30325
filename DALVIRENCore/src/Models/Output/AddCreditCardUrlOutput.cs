using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The payment page where the member enters a new card.
    /// </summary>
    public class AddCreditCardUrlOutput
    {
        [JsonProperty("payment_url")]
        public string PaymentUrl { get; set; }
    }
}

using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The payment page for a points or tier purchase order.
    /// </summary>
    public class PurchasePointsResponse
    {
        [JsonProperty("paymentUrl")]
        public string PaymentUrl { get; set; }
    }
}

using System.Globalization;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Whether the purchaser may buy points, and how much (in SGD) is still available to them.
    /// ErrorCode "326" means the limit is reached.
    /// </summary>
    public class VerifyPointPurchaseResponse
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("canGoToForm")]
        public bool CanGoToForm { get; set; }

        [JsonProperty("availablePurchaseAmountSGD")]
        public string AvailablePurchaseAmountSGD { get; set; }

        /// <summary>
        /// True when the SGD amount, invariant-culture text, is within the available amount.
        /// </summary>
        public bool CanBuyPoints(string localAmount)
        {
            double.TryParse(AvailablePurchaseAmountSGD, NumberStyles.Any, CultureInfo.InvariantCulture, out double available);
            double.TryParse(localAmount, NumberStyles.Any, CultureInfo.InvariantCulture, out double amount);
            return amount <= available;
        }
    }
}

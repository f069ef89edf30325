using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// One purchased-points history entry. PointsType and TierName feed
    /// PurchasedDalvirenPointViewModel.GetPointsDescription; Points and LocalAmount its display
    /// helpers.
    /// </summary>
    public class BPTransactionDetails
    {
        [JsonProperty("pointsType")]
        public string PointsType { get; set; }

        [JsonProperty("tierName")]
        public string TierName { get; set; }

        [JsonProperty("points")]
        public double Points { get; set; }

        [JsonProperty("localAmount")]
        public double LocalAmount { get; set; }

        [JsonProperty("transactionDate")]
        public string TransactionDate { get; set; }

        [JsonProperty("expiryDate")]
        public string ExpiryDate { get; set; }
    }
}

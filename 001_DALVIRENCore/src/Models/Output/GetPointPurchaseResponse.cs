using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The points packages the member can buy.
    /// </summary>
    public class GetPointPurchaseResponse
    {
        [JsonProperty("pointsPurchase")]
        public List<PointDetails> Pointspurchase { get; set; }
    }
}

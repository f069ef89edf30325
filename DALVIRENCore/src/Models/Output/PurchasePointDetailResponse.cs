using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// One page of the member's purchased-points history and the purchased balance.
    /// </summary>
    public class PurchasePointDetailResponse
    {
        [JsonProperty("pointsPurchaseBalance")]
        public string PointsPurchaseBalance { get; set; }

        [JsonProperty("transactionDetails")]
        public List<BPTransactionDetails> LstTransactionDetails { get; set; }
    }
}

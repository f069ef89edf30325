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

        /// <summary>
        /// The programme the packages are sold under, when the answer names one for all of them.
        /// </summary>
        [JsonProperty("programmeCode")]
        public string ProgrammeCode { get; set; }
    }
}

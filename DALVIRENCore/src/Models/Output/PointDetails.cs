using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// One points package on sale. Amounts and points arrive as invariant-culture text; Amount is
    /// in the member's currency, LocalAmount in SGD.
    /// </summary>
    public class PointDetails
    {
        [JsonProperty("sequence")]
        public int Sequence { get; set; }

        [JsonProperty("programmeCode")]
        public string ProgrammeCode { get; set; }

        [JsonProperty("points")]
        public string Points { get; set; }

        [JsonProperty("bonus")]
        public string Bonus { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("localAmount")]
        public string LocalAmount { get; set; }
    }
}

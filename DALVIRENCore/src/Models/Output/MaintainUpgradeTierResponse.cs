using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The tiers the member can maintain or upgrade to by buying points. ErrorCode is null on
    /// success.
    /// </summary>
    public class MaintainUpgradeTierResponse
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("programmeCode")]
        public string ProgrammeCode { get; set; }

        [JsonProperty("upgradeTierInfo")]
        public List<TierInfo> UpgradeTierInfo { get; set; }
    }
}

/*
 * Price distribution result: the returned folio list plus the original bonus redeem amount as
 * text.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingPriceDistributionResponse
    {
        [JsonProperty("folio")]
        public List<Folio> Folio { get; set; }

        [JsonProperty("originalBonusRedeemAmount")]
        public string OriginalBonusRedeemAmount { get; set; }
    }
}

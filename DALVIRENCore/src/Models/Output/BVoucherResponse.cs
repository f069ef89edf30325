using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A page of featured vouchers. ErrorCode is null on success.
    /// </summary>
    public class BVoucherResponse
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("totalNumber")]
        public int? TotalNumber { get; set; }

        [JsonProperty("vouchers")]
        public List<BuyVoucher> LstVoucher { get; set; }
    }
}

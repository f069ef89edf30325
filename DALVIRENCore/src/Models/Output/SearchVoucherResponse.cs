using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A page of voucher search results. ErrorCode is null on success.
    /// </summary>
    public class SearchVoucherResponse
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("totalNumber")]
        public int? TotalNumber { get; set; }

        [JsonProperty("vouchers")]
        public List<BuyVoucher> LstVoucher { get; set; }
    }
}

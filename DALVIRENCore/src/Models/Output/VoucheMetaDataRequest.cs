/*
 * JSON body asking for voucher search metadata for a member, narrowed to a list of programme
 * codes. Token stays out of the serialized JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class VoucheMetaDataRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("voucherProgrammeCode")]
        public List<string> VoucherProgrammeCode { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

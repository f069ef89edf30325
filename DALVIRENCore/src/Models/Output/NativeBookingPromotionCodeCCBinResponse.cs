/*
 * Validity answer for a promotion code checked against a card BIN, with error code and description
 * fields.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingPromotionCodeCCBinResponse
    {
        [JsonProperty("isValid")]
        public bool IsValid { get; set; }

        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("errorDescription")]
        public string ErrorDescription { get; set; }
    }
}

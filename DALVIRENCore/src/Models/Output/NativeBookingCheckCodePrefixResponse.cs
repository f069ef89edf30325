/*
 * Validity answer for a checked code; reads as false if isValid is missing.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingCheckCodePrefixResponse
    {
        [JsonProperty("isValid")]
        public bool IsValid { get; set; }
    }
}

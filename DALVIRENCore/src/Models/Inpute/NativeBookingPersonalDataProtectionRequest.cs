/*
 * Adds a single flag, isChinaProperty, to the base booking fields; it is sent as false when never
 * set.
 */
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class NativeBookingPersonalDataProtectionRequest : BaseBookingModelRequest
    {
        [JsonProperty("isChinaProperty")]
        public bool IsChinaProperty { get; set; }
    }
}

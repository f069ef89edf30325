/*
 * Base booking request plus a property code, written under the JSON key "propertyCode".
 */
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class BookingFilterPropertyRequest : BaseBookingModelRequest
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
    }
}

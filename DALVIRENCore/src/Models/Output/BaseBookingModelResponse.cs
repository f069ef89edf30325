/*
 * Defines a response base that carries just a messageId key.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BaseBookingModelResponse
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }
    }
}

/*
 * Carries an error reply as four string fields that Newtonsoft.Json maps to camelCase keys. It
 * holds no logic of its own.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class DalvirenErrorMessage
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }
        
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; } 
        
        [JsonProperty("errorDescription")]
        public string ErrorDescription { get; set; }

        [JsonProperty("errorDetail")]
        public string ErrorDetail { get; set; }
    }
}

/*
 * Reads an error answer as a code and a message, both strings.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ErrorOutput
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }
}

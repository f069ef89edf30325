/*
 * Error-body shapes: ApiErrorResponse binds four camelCase keys through JsonProperty, while
 * DALVIRENErrorResponse binds through its lowercase property names.
 */
using Newtonsoft.Json;
using SocketIOClient;

namespace DALVIREN.Core.Models
{
    public class ApiErrorResponse
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }

    public class DALVIRENErrorResponse
    {
        public string message { get; set; }
        public string errorCode { get; set; }
    }

}

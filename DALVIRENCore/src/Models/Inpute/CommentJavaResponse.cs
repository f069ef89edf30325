/*
 * Response envelope whose JSON message, errorCode and content keys fill a loosely typed status and
 * one EnUserPost.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class CommentJavaResponse
    {
        [JsonProperty("message")]
        public object Message { get; set; }

        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }

        [JsonProperty("content")]
        public EnUserPost Content { get; set; }
    }
}

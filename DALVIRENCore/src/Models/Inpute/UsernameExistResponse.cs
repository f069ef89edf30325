/*
 * Response envelope whose content is an untyped dictionary; Json.NET fills nested objects there as
 * JObject values, not typed models.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace DALVIREN.Core.Models.Inpute
{
    public class UsernameExistResponse
    {
        [JsonProperty("message")]
        public object Message { get; set; }

        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }

        [JsonProperty("content")]
        public Dictionary<string, object> Content { get; set; }
    }
}

/*
 * Envelope for a category-list reply: message and errorCode are untyped objects, and content holds
 * the categories.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class EnServiceRequestCategoryResponse
    {
        [JsonProperty("message")]
        public object Message { get; set; }
        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }
        [JsonProperty("content")]
        public List<EnServiceRequestCategory> Content { get; set; }
    }
}

/*
 * Wraps a single id value, read from and written to the JSON key id.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class MemberModel
    {
        [JsonProperty("id")]
        public string id { get; set; }
    }
}

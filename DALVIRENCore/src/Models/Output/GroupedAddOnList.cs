/*
 * Reads one group of add-ons as a key with its list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class GroupedAddOnList
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public List<AddOnList> Value { get; set; }
    }
}

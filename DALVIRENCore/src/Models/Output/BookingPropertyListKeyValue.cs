/*
 * Pairs a string key with a list of BookingPropertyList entries, under the keys key and value.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingPropertyListKeyValue
    {
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("value")]
        public List<BookingPropertyList> Value { get; set; }
    }
}

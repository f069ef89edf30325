/*
 * Reply listing the add-ons offered; AddOnList is null when the addOnList key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingAddOnsResponse
    {
        [JsonProperty("addOnList")]
        public List<AddOnList> AddOnList { get; set; }
    }
}

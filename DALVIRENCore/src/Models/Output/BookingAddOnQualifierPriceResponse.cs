/*
 * Wraps the addOnList array; the list is null when the key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingAddOnQualifierPriceResponse
    {
        [JsonProperty("addOnList")]
        public List<AddOnList> AddOnList { get; set; }
    }
}

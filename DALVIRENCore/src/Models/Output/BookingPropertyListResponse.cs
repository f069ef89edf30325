/*
 * Wraps the propertyList array of BookingPropertyList; the list is null when the key is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingPropertyListResponse
    {
        [JsonProperty("propertyList")]
        public List<BookingPropertyList> PropertyList { get; set; }
    }
}

/*
 * Reads a search result: the matching properties, together with an error code and message held as
 * nullable strings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingSearchResultResponse
    {
        [JsonProperty("propertyList")]
        public List<BookingPropertyList> PropertyList { get; set; }

        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }
    }
}

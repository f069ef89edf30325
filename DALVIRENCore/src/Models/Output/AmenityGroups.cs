/*
 * Groups a list of Amenities under a refAmenityGroup value. Apartments holds a list of these
 * groups, and DisplayAmenityTitle has no JSON key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class AmenityGroups
    {
        [JsonProperty("refAmenityGroup")]
        public string RefAmenityGroup { get; set; }

        [JsonProperty("amenities")]
        public List<Amenities> Amenities { get; set; }

        public string DisplayAmenityTitle { get; set; }
    }
}

/*
 * Holds one amenity: a name, an icon and a featuredAmenities string, which is text rather than a
 * bool. DisplayAmenityName has no JSON key.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class Amenities
    {
        [JsonProperty("featuredAmenities")]
        public string FeaturedAmenities { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("facilityIcon")]
        public string FacilityIcon { get; set; }

        public string DisplayAmenityName { get; set; }
    }
}

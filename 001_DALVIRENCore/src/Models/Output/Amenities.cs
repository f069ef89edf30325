using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class Amenities
    {
        [JsonProperty("featuredAmenities")]
        public string FeaturedAmenities { get; set; }
    }
}

/*
 * Reads one gallery image with its path and a separate display path.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class GalleryDetails
    {
        [JsonProperty("path")]
        public string Path { get; set; }

        [JsonProperty("displayPath")]
        public string DisplayPath { get; set; }
    }
}

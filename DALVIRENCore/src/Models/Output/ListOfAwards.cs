/*
 * Reads an award's title, summary and image; DisplaySupportedCards has no attribute, so JSON maps
 * it by its property name.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ListOfAwards
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("summary")]
        public string Summary { get; set; }

        [JsonProperty("imagePath")]
        public string ImagePath { get; set; }

        public string DisplaySupportedCards { get; set; }
    }
}

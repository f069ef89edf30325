using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Image attached to a reported defect; ImageId is also the key of the stored image.
    /// </summary>
    public class DefectImage
    {
        [JsonProperty("imageId")]
        public string ImageId { get; set; }
    }
}

using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    /// <summary>
    /// A topic a guest can open an enquiry ticket under.
    /// </summary>
    public class EnServiceRequestCategory
    {
        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }
    }
}

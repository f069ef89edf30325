using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Add or remove guest response; Status is "Success" when the change was made, and an added
    /// guest gets its RmsMemberId here.
    /// </summary>
    public class EditGuestResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("rmsMemberId")]
        public string RmsMemberId { get; set; }
    }
}

using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Revoke mobile key response; a status of "error" means the key was not revoked.
    /// </summary>
    public class RevokeMobileKeyOutput
    {
        [JsonProperty("status")]
        public string Status { get; set; }
    }
}

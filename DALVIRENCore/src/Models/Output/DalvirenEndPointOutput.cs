using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Result of creating a mobile-key endpoint. IsFromCache marks one read from the device
    /// instead of the API; IsUserBlocked an error answer.
    /// </summary>
    public class DalvirenEndPointOutput
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("credentialResponse")]
        public CredentialResponse CredentialResponse { get; set; }

        [JsonIgnore]
        public bool IsFromCache { get; set; }

        [JsonIgnore]
        public bool IsUserBlocked { get; set; }
    }
}

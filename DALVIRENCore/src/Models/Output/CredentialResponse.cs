using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The device's mobile-key endpoint and the invitation code the key SDK sets it up with.
    /// </summary>
    public class CredentialResponse
    {
        [JsonProperty("endpointId")]
        public string EndpointId { get; set; }

        [JsonProperty("invitationCode")]
        public string InvitationCode { get; set; }
    }
}

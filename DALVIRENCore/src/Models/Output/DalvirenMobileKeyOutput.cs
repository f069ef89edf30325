using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Issue mobile key response. CameFromCache is set by the app when the key comes from the
    /// stored key status instead of the service.
    /// </summary>
    public class DalvirenMobileKeyOutput
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("credentialResponse")]
        public CredentialResponse CredentialResponse { get; set; }

        [JsonProperty("visionlineCredentialId")]
        public string VisionlineCredentialId { get; set; }

        [JsonProperty("mobileKeyCredentialId")]
        public List<int> MobileKeyCredentialId { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonIgnore]
        public bool CameFromCache { get; set; }
    }
}

/*
 * Reply listing the member's service requests; the list stays null when memberServiceRequests is
 * absent from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class MemberServiceRequestsOutput
    {
        [JsonProperty("memberServiceRequests")]
        public List<MemberServiceRequest> MemberServiceRequests { get; set; }
    }
}

/*
 * Body for a notification request naming recipient users, a property, a ticket, the on-app text, a
 * member id and a type. ServiceReqeustId is sent as "ticketId" and Content as "onAppNotiContent".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class EnSendNotificationRequest
    {
        [JsonProperty("userIds")]
        public List<string> UserIds { get; set; }
        [JsonProperty("propertyId")]
        public string PropertyId { get; set; }
        [JsonProperty("ticketId")]
        public string ServiceReqeustId { get; set; }
        [JsonProperty("onAppNotiContent")]
        public string Content { get; set; }
        [JsonProperty("memberId")]
        public string MemberId { get; set; }
        [JsonProperty("type")]
        public string UserType { get; set; }
    }
}

/*
 * Maps the reply to an unread-message check: one flag for whether anything is unread and, per
 * ticket, an unread count. The Json.NET and data-contract attributes give the same wire names.
 * With EmitDefaultValue false, a false flag is omitted on write, and so is a zero count on a
 * data-contract ticket.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class ApiCheckNewMessageResponse
    {
        [JsonProperty(PropertyName = "hasMessageUnread")]
        [DataMember(EmitDefaultValue = false, Name = "hasMessageUnread")]
        public bool hasMessageUnread { get; set; }

        [JsonProperty(PropertyName = "tickets")]
        [DataMember(EmitDefaultValue = false, Name = "tickets")]
        public List<NewMessageTicket> ListNewMessageTickets { get; set; }
        
        public class NewMessageTicket
        {
            [JsonProperty(PropertyName = "ticketId")]
            [DataMember(EmitDefaultValue = false, Name = "ticketId")]
            public string TicketId { get; set; }

            [JsonProperty(PropertyName = "messageUnread")]
            [DataMember(EmitDefaultValue = false, Name = "messageUnread")]
            public int MessageUnread { get; set; }
        }
    }
}

/*
 * Defines service-request API replies and the body for a new ticket. Most replies share an
 * envelope of untyped message and errorCode plus a typed content: a boolean for the max-count
 * check, a list of tickets, or the one ticket just added. UnReadMessageResponse reads the same
 * keys as ApiCheckNewMessageResponse.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class MaxServiceRequestCountResponse
    {
        [JsonProperty("message")]
        public object Message { get; set; }
        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }
        [JsonProperty("content")]
        public bool Content { get; set; }
    }

    public class UnReadMessageResponse
    {
        [JsonProperty("hasMessageUnread")]
        public bool HasUnReadMessages { get; set; }

        [JsonProperty("tickets")]
        public List<TicketMessageCount> Tickets { get; set; }
    }

    public class TicketMessageCount  
    {
        [JsonProperty("ticketId")] public string TicketId { get; set; }
        /// <summary>
        /// Unread count per ticket id; a missing field reads as 0.
        /// </summary>
        [JsonProperty("messageUnread")] public int MessageCount { get; set; }
    }

    public class EnServiceRequestResponse
    {
        [JsonProperty("message")]
        public object Message { get; set; }
        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }
        [JsonProperty("content")]
        public List<EnServiceRequest> Content { get; set; }
    }
    
    public class AddServiceRequestResponse
    {
        [JsonProperty("message")]
        public object Message { get; set; }
        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }
        [JsonProperty("content")]
        public EnServiceRequest  Content { get; set; }
    }

    /// <summary>
    /// Body for opening a ticket in a category, with a description, language code, property,
    /// reservation and room.
    /// </summary>
    public class EnNewTicketRequest
    {
        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("langCode")]
        public string LanuageCode { get; set; }

        [JsonProperty("propertyId")]
        public string ProeprtyId { get; set; }

        /// <summary>
        /// resId is a 64-bit integer, written as a JSON number rather than a string.
        /// </summary>
        [JsonProperty("resId")]
        public long ReservationId { get; set; }

        [JsonProperty("roomNumber")]
        public string RoomNumber { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }
}

/*
 * Request body naming one member, channel, room, reservation and property along with an operation
 * and the ids of already registered requests, all as strings except the id list.
 */
using System.Collections.Generic;

namespace DALVIREN.Core.Models.Inpute
{
    public class RequestStatusInput
    {
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }

        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }

        [Newtonsoft.Json.JsonProperty("channel")]
        public string Channel { set; get; }
        [Newtonsoft.Json.JsonProperty("roomNumber")]
        public string RoomNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { set; get; }

        [Newtonsoft.Json.JsonProperty("pmsId")]
        public string PmsId { set; get; }

        [Newtonsoft.Json.JsonProperty("operation")]
        public string Operation { set; get; }

        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string PropertyCode { set; get; }

        /// <summary>
        /// Left null unless set, and with Json.NET's default settings a null list is written as a
        /// JSON null rather than an empty array.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("registeredRequestIds")]
        public List<string> RegisteredRequestIds { set; get; }

        [Newtonsoft.Json.JsonProperty("currency")]
        public string Currency { set; get; }
    }
}

/*
 * Describes one service-request ticket as received: id, property, guest, title, category, room,
 * dates, status, message counters and tagged guards. As a data contract it serialises only members
 * marked DataMember, under their given names. So Id travels as "ticketId", MsgCount as "count" and
 * ListGuardsAssign as "ticketMembers".
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DALVIREN.Core.Models.MessageObmenex;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnServiceRequest
    {
        [DataMember(EmitDefaultValue = false, Name = "ticketId")]
        public string Id { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "count")]
        public int MsgCount { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "ticketName")]
        public string ticketName { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "guest")]
        public EnProfile Guest { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "propertyId")]
        public string PropertyId { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "title")]
        public string Title { get; set; }
        
        [DataMember(EmitDefaultValue = false, Name = "conversationInited")]
        public bool ConversationInited { get; set; }
        /// <summary>
        /// Because EmitDefaultValue is false, a false flag, a zero count or a null date is left out
        /// on write, and a missing one reads back as that default.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "haveNewMessage")]
        public bool HaveNewMessage { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "categoryName")]
        public string CategoryName { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "createDate")]
        public DateTime? CreateDate { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "description")]
        public string Description { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "guestName")]
        public string GuestName { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "resolvedDate")]
        public DateTime? ResolvedDate { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "roomNumber")]
        public string RoomNumber { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "checkOut")]
        public bool CheckOut { get; set; }
        [DataMember(Name = "status", EmitDefaultValue = false)]
        public ServiceRequestStatus Status { get; set; }
        /// <summary>
        /// Has no DataMember and is JSON-ignored, so it is never sent or read through
        /// serialisation; it holds only a value set in code.
        /// </summary>
        [JsonIgnore]
        public int UnReadMessageCount { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "ticketMembers")]
        public List<EnGuardAssign> ListGuardsAssign { get; set; }
    }

}

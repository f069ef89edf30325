/*
 * Describes one guard tagged to a ticket: identity, ticket, guard type and tagging time. As a data
 * contract, only DataMember properties are serialised, under their given names, so userName
 * travels as "taggedId".
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnGuardAssign
    {
        public EnGuardAssign()
        {
        }

        [DataMember(Name = "taggedId", EmitDefaultValue = false)]
        public string userName { get; set; }
        [DataMember(Name = "displayName", EmitDefaultValue = false)]
        public string DisplayName { get; set; }
        [DataMember(Name = "ticketId", EmitDefaultValue = false)]
        public string TicketId { get; set; }
        [DataMember(Name = "ticketGuardType", EmitDefaultValue = false)]
        public GuardType GuardType { get; set; }
        [DataMember(Name = "taggedTime", EmitDefaultValue = false)]
        public DateTime? TaggedTime { get; set; }
    }    
}

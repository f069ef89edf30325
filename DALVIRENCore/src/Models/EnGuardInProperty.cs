/*
 * Splits a property's guards into off-shift and on-shift lists of EnGuardAssign. A null list is
 * omitted on write, and a missing one reads back as null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnGuardInProperty
    {
        [DataMember( EmitDefaultValue = false, Name = "offShiftGuard")]
        public List<EnGuardAssign> OffShiftGuard { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "onShiftGuard")]
        public List<EnGuardAssign> OnShiftGuard { get; set; }

        public EnGuardInProperty()
        {
        }
    }
}

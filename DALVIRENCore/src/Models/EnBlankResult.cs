/*
 * Data contract with no members, so an instance carries no fields.
 */
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnBlankResult
    {
        public EnBlankResult()
        {
        }
    }
}

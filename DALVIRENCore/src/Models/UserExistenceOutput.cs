/*
 * Four values bound from JSON by their own lowercase names, since no attributes rename them.
 */
namespace DALVIREN.Core.Models
{
    public class UserExistenceOutput
    {
        public int tierCode { get; set; }
 
        public bool activated { get; set; }
 
        public string memberId { get; set; }
 
        public bool exist { get; set; }
    }
}

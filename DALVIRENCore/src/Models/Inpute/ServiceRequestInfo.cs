/*
 * Unannotated body whose keys are its property names, including propertycode with a lowercase c.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class ServiceRequestInfo
    {
        public string messageId { set; get; }
        public string memberId { set; get; }
        public string propertycode { set; get; }
        public string language { set; get; }

       
    }
}

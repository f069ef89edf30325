/*
 * Holds the message id, member id, currency and language strings.
 */
namespace DALVIREN.Core.Models
{
    public class MemeberDashboardInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string currency { get; set; }
        public string language { get; set; }
    }
}

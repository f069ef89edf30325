/*
 * Holds a message id, a member id and a URL.
 */
namespace DALVIREN.Core.Models
{
    public class VoucherInfoInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string url { get; set; }
    }
}

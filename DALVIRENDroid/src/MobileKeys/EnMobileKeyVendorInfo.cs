/*
 * A container for a vendor endpoint ID and an invitation code.
 */
namespace DALVIREN.Droid.MobileKeys
{
    public class EnMobileKeyVendorInfo
    {
        public EnMobileKeyVendorInfo()
        {
        }

        public string EndpointId { get; set; }
        public string InvitationCode { get; set; }
    }
}

/*
 * Holds settings passed to MobileKeyVendorFactory.CreateVendor when a vendor service is built.
 */
namespace DALVIREN.Droid.MobileKeys
{
    public class EnMobileKeyVendorConfig
    {
        public EnMobileKeyVendorConfig()
        {
        }

        public VendorType VendorType
        {
            get => VendorCode == "ASSA_ABLOY" ? VendorType.AssaAbloy : VendorType.Unknown;
            set { }
        }

        public string ApplicationId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// These ints default to 0, which CreateVendor treats as unset and replaces.
        /// </summary>
        public int LockServiceCodeAAMK { get; set; }
        public int LockServiceCodeHID { get; set; }
        public string VendorCode { get; set; }
        public string VendorName { get; set; }
    }
}

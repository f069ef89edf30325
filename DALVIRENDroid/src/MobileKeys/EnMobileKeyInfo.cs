/*
 * Holds mobile key data returned for a member, including the vendor endpoint info.
 */
using System;
using Newtonsoft.Json;

namespace DALVIREN.Droid.MobileKeys
{
    public class EnMobileKeyInfo
    {
        [JsonConstructor]
        public EnMobileKeyInfo()
        { }

        /// <summary>
        /// The setter discards any value, so VendorType always follows VendorCode. "ASSA_ABLOY"
        /// gives AssaAbloy, while anything else, including null or "assa_abloy", gives Unknown.
        /// </summary>
        public VendorType VendorType
        {
            get => VendorCode == "ASSA_ABLOY" ? VendorType.AssaAbloy : VendorType.Unknown;
            set { }
        }

        public string MemberId { get; set; }
        public int[] AccessIds { get; set; }
        public EnMobileKeyVendorInfo CredentialResponse { get; set; }
        public string ServiceCode { get; set; }
        public string VendorCode { get; set; }
        public string[] VisionlineCredentialId { get; set; }
        public Int64? VisionlineId { get; set; }

    }

}

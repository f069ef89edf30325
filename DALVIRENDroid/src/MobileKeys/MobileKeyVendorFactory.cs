/*
 * Keeps a static registry of creation functions per VendorType and builds vendor services from it.
 * SetupVendor must register a type before CreateVendor is called for it. CreateVendor fills empty
 * or zero fields of the supplied config with the default constants, modifying the caller's object
 * in place. Only then does it invoke the registered function.
 */
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.MobileKeys
{
    public class MobileKeyVendorFactory
    {
        public const string APPLICATION_ID = "EXAMPLE";
        public const string DESCRIPTION = "ASSA ABLOY Mobile Keys Example Implementation";
        public const int LOCK_SERVICE_CODE_AAMK = 1;
        public const int LOCK_SERVICE_CODE_HID = 323;

        /// <summary>
        /// This is shared by every caller for the life of the process. It holds at most one
        /// function per vendor type.
        /// </summary>
        static readonly Dictionary<VendorType, Func<EnMobileKeyVendorConfig, IMobileKeyVendorService>> createtor = new Dictionary<VendorType, Func<EnMobileKeyVendorConfig, IMobileKeyVendorService>>();

        public static void SetupVendor(VendorType vendorType, Func<EnMobileKeyVendorConfig, IMobileKeyVendorService> creation)
        {
            // The indexer overwrites any earlier registration for the same type instead of
            // throwing.
            createtor[vendorType] = creation;
        }

        public static IMobileKeyVendorService CreateVendor(VendorType vendorType, EnMobileKeyVendorConfig vendorConfig)
        {
            if (createtor.ContainsKey(vendorType))
            {
                // A null config throws here for a registered type. For an unregistered type the
                // config is never touched and KeyNotFoundException is thrown.
                if (string.IsNullOrEmpty(vendorConfig.ApplicationId))
                {
                    vendorConfig.ApplicationId = APPLICATION_ID;
                }

                if (string.IsNullOrEmpty(vendorConfig.Description))
                {
                    vendorConfig.Description = DESCRIPTION;
                }

                // Zero counts as unset, so a config with HID 0 and AAMK 5 leaves with HID 323 and
                // AAMK 5. An explicit 0 cannot be passed through.
                if (vendorConfig.LockServiceCodeHID == 0)
                {
                    vendorConfig.LockServiceCodeHID = LOCK_SERVICE_CODE_HID;
                }

                if (vendorConfig.LockServiceCodeAAMK == 0)
                {
                    vendorConfig.LockServiceCodeAAMK = LOCK_SERVICE_CODE_AAMK;
                }

                return createtor[vendorType](vendorConfig);
            }
            throw new KeyNotFoundException("Does not support vendor " + vendorType);
        }
    }
}

/*
 * Holds static hooks for the current Activity and Application, plus one shared mobile key service
 * field. The setup method registers a callback with MobileKeyVendorFactory that builds the service
 * from a vendor config. GetMobileKeyService builds one directly. Both overwrite the shared field
 * with the newest instance.
 */
using System;
using Android.App;
using DALVIREN.Droid.MobileKeys.AssaAbloy;

namespace DALVIREN.Droid.MobileKeys
{
    public class MobileKeysConfig
    {
        public static Func<Activity> GetActivity;
        public static Func<Application> GetApplication;

        public static IMobileKeyVendorService assaMobiKeyService;

        public static void SetupAssaAbloyMobileKey()
        {
            MobileKeyVendorFactory.SetupVendor(VendorType.AssaAbloy, vendorConfig =>
            {
                assaMobiKeyService = new AssaMobikeyService(vendorConfig);
                return assaMobiKeyService;
            });
        }

        public static IMobileKeyVendorService GetMobileKeyService(EnMobileKeyVendorConfig vendorConfig)
        {
            assaMobiKeyService = new AssaMobikeyService(vendorConfig);
            return assaMobiKeyService;
        }


    }
}

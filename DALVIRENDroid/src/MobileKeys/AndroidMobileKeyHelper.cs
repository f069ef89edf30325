using DALVIREN.Droid.MobileKeys.AssaAbloy;

namespace DALVIREN.Droid.MobileKeys
{
    /// <summary>
    /// Holds the app's mobile key vendor service (ASSA ABLOY): the one MobileKeysConfig made, or
    /// one made here with the app's vendor configuration the first time it is needed.
    /// </summary>
    public class AndroidMobileKeyHelper
    {
        static AndroidMobileKeyHelper instance;

        public static AndroidMobileKeyHelper Instance => instance ?? (instance = new AndroidMobileKeyHelper());

        public IMobileKeyVendorService _mobileKeyService;

        AndroidMobileKeyHelper()
        {
            _mobileKeyService = MobileKeysConfig.assaMobiKeyService ?? AssaMobikeyService.InitVendorConfig();
        }
    }
}

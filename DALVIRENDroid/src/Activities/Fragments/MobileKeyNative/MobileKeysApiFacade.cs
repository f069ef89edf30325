/*
 * Splits mobile keys access into a factory and a facade. The factory hands out the SDK's
 * IMobileKeys, reader connection controller and scan configuration. The facade adds start-up and
 * endpoint set-up notifications, so implementing the facade also requires the three factory
 * getters.
 */
using Android.Content;
using Android.OS;
using Android.Util;
using Com.Assaabloy.Mobilekeys.Api;
using Com.Assaabloy.Mobilekeys.Api.Ble;
using Java.Util;

namespace DALVIREN.Droid.Activities.Fragments.MobileKeyNative
{
    public interface MobileKeysApiFacade : MobileKeysApiFactory
    {
        void onStartUpComplete();
        void onEndpointSetUpComplete();
        void endpointNotPersonalized();
        bool isEndpointSetUpComplete();
    }

    public interface MobileKeysApiFactory
    {
        IMobileKeys getMobileKeys();
        IReaderConnectionController getReaderConnectionController();
        ScanConfiguration getScanConfiguration();
    }
}

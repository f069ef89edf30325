/*
 * Two-way link between a key manager and the Assa Abloy mobile keys API wrapper.
 * InitializeMobileKeysApi receives the Application and the IAssaMobiKey manager, whose SetupApi
 * accepts the API object. The SDK objects are exposed as properties.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Com.Assaabloy.Mobilekeys.Api;
using Com.Assaabloy.Mobilekeys.Api.Ble;
using DALVIREN.Droid.Activities.Fragments.MobileKeyNative;
using Java.Util;
using Android.Util;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using Org.Json;
using Xamarin.Essentials;

namespace DALVIREN.Droid.MobileKeys.AssaAbloy
{
    public interface IAssaMobiKey
    {
        void SetupApi(IAssaMobiKeyApi api);
    }

    public interface IAssaMobiKeyApi
    {
        bool InitializeMobileKeysApi(Android.App.Application application, IAssaMobiKey keyManager);

        /// <summary>
        /// A reader connection observer is installed here and removed by DestroyConnectionObserver,
        /// so the two calls are meant to be paired.
        /// </summary>
        void InitConnectionObserver(AssaReaderConnectionObserver readerObserver);

        void DestroyConnectionObserver();

        IMobileKeys MobileKeys { get; }

        IReaderConnectionController ReaderConnectionController { get; }

        ScanConfiguration ScanConfiguration { get; }
    }
}

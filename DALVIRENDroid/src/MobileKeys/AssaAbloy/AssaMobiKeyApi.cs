/*
 * Wraps the process-wide mobile-keys SDK instance for one vendor configuration.
 * InitializeMobileKeysApi must run first: it stores the Android application, builds a BLE scan
 * configuration (tap trigger, the vendor's lock service code) and an API configuration,
 * initializes the SDK if needed, enables HCE and finally hands itself to the key manager.
 * InitConnectionObserver relies on the stored application, and the pass-through properties read
 * from the stored SDK instance.
 */
using System;
using Android.App;
using Com.Assaabloy.Mobilekeys.Api;
using Com.Assaabloy.Mobilekeys.Api.Ble;
using Com.Assaabloy.Mobilekeys.Api.Hce;

namespace DALVIREN.Droid.MobileKeys.AssaAbloy
{
    public class AssaMobiKeyApi : IAssaMobiKeyApi
    {
        EnMobileKeyVendorConfig vendorInfo;
        ReaderConnectionCallback readerConnectionCallback;

        Application droidApplication;

        MobileKeysApi mobileKeysFactory;


        public AssaMobiKeyApi(EnMobileKeyVendorConfig vendorInfo)
        {
            this.vendorInfo = vendorInfo;
        }

        public bool InitializeMobileKeysApi(Application application, IAssaMobiKey keyManager)
        {
            droidApplication = application;

            // Setup runs once per wrapper; later calls skip straight to reporting the SDK's
            // initialized state, so SetupApi is not called again.
            if (mobileKeysFactory == null)
            {
                var scanConfiguration = new Com.Assaabloy.Mobilekeys.Api.Ble.ScanConfiguration.Builder( new OpeningTrigger[]{
                        new TapOpeningTrigger(application)
                    }, new Java.Lang.Integer[]{
                        (Java.Lang.Integer)(Java.Lang.Object)vendorInfo.LockServiceCodeAAMK
                    })
                    .SetScanMode(ScanMode.OptimizePerformance)
                    .SetBluetoothModeIfSupported(BluetoothMode.Dual)
                    .SetAllowBackgroundScanning(true)
                    .Build();
                scanConfiguration.SetRssiSensitivity(RssiSensitivity.High);

                var config = new ApiConfiguration.Builder()
                    .SetApplicationId(this.vendorInfo.ApplicationId)
                    .SetApplicationDescription(this.vendorInfo.Description)
                    .SetNfcParameters(new Com.Assaabloy.Mobilekeys.Api.Hce.NfcConfiguration.Builder()
                        .Unsafe_setAttemptNfcWithScreenOff(false)
                        .Build())
                    .Build();

                mobileKeysFactory = Com.Assaabloy.Mobilekeys.Api.MobileKeysApi.Instance;
                // The SDK instance is static, so it may already be initialized; Initialize is only
                // called when it is not.
                if (!mobileKeysFactory.IsInitialized)
                {
                    mobileKeysFactory.Initialize(application, config, scanConfiguration);
                }

                Com.Assaabloy.Mobilekeys.Api.MobileKeysApi.Instance.ReaderConnectionController.EnableHce();

                // Called last so the key manager gets a fully configured SDK when it registers its
                // reader observer and loads keys.
                keyManager.SetupApi(this);
            }

            return (mobileKeysFactory?.IsInitialized ?? false);
        }

        public void InitConnectionObserver(AssaReaderConnectionObserver readerObserver)
        {
            // Requires InitializeMobileKeysApi to have stored the application first.
            if (droidApplication == null) throw new Java.Lang.IllegalStateException();

            // Any earlier registration is removed before registering again, so a second call
            // replaces the observer instead of adding another receiver; the callback object is
            // created once and reused.
            readerConnectionCallback?.UnregisterReceiver();

            if (readerConnectionCallback == null)
            {
                readerConnectionCallback = new ReaderConnectionCallback(droidApplication);
            }

            readerConnectionCallback.RegisterReceiver(readerObserver);
        }

        public void DestroyConnectionObserver()
        {
            readerConnectionCallback?.UnregisterReceiver();
        }

        /// <summary>
        /// MobileKeys and ReaderConnectionController dereference the SDK instance directly and
        /// throw before initialization, whereas ScanConfiguration yields null.
        /// </summary>
        public IMobileKeys MobileKeys => mobileKeysFactory.MobileKeys;
        public IReaderConnectionController ReaderConnectionController => mobileKeysFactory.ReaderConnectionController;
        public Com.Assaabloy.Mobilekeys.Api.Ble.ScanConfiguration ScanConfiguration => mobileKeysFactory?.ReaderConnectionController?.ScanConfiguration;
    }
}

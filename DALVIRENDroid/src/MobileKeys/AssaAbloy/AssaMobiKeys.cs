/*
 * Manages mobile keys on top of an IAssaMobiKeyApi and also serves as the SDK's transaction
 * callback. SetupApi, called by the API wrapper after SDK initialization, stores the API,
 * registers the single reader-connection observer and caches the key list if the endpoint is
 * already set up. The cached Keys list is refreshed after each completed transaction and by
 * ReloadKeys, and gates StartScanning, while the card-number and label helpers query the SDK
 * afresh. Results surface through OnError, OnUpdateKeySuccess and OnUpdateKeyFailed, which
 * ResetCallback clears.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Com.Assaabloy.Mobilekeys.Api;
using static Com.Assaabloy.Mobilekeys.Api.EndpointInfo;

namespace DALVIREN.Droid.MobileKeys.AssaAbloy
{
    public class AssaMobiKeys : Java.Lang.Object, IAssaMobiKey, IMobileKeysCallback
    {
        private IAssaMobiKeyApi apiManager;

        public Action OnUpdateKeySuccess { get; set; }
        public Action<MobileKeysException> OnUpdateKeyFailed { get; set; }

        public Action<MobileKeysException> OnError { get; set; }

        public AssaReaderConnectionObserver ReaderConnectionObserver => assaReaderConnectionObserver;

        /// <summary>
        /// Created with the instance so SetupApi can register it and callers can attach handlers
        /// before or after registration.
        /// </summary>
        AssaReaderConnectionObserver assaReaderConnectionObserver = new AssaReaderConnectionObserver();

        public AssaMobiKeys()
        {

        }

        public void ResetCallback()
        {
            OnUpdateKeyFailed = null;
            OnUpdateKeySuccess = null;
            OnError = null;
        }

        /// <summary>
        /// Runs when a transaction started with this object as callback (such as UpdateEndpoint)
        /// finishes; keys are reloaded before OnUpdateKeySuccess fires so the handler sees them,
        /// and a failed reload raises OnError yet success is still reported.
        /// </summary>
        public void HandleMobileKeysTransactionCompleted()
        {
            LoadKeys();
            OnUpdateKeySuccess?.Invoke();
        }

        public void HandleMobileKeysTransactionFailed(MobileKeysException p0)
        {
            OnUpdateKeyFailed?.Invoke(p0);
        }

        public void SetupApi(IAssaMobiKeyApi api)
        {
            apiManager = api;
            apiManager.InitConnectionObserver(assaReaderConnectionObserver);

            // IsEndpointSetup yields false and raises OnError if the SDK throws, so keys are not
            // loaded then.
            if (IsEndpointSetup)
            {
                LoadKeys();
            }
        }

        public IList<MobileKey> Keys { get; private set; }

        /// <summary>
        /// False both when keys were never loaded (null) and when the list is empty.
        /// </summary>
        public bool HasKeys => Keys != null && Keys.Count > 0;
        
        public bool DeviceIsOK()
        {
            // Ensure the device has Bluetooth and it's enabled
            return BluetoothAdapter.DefaultAdapter?.IsEnabled ?? false;
        }

        /// <summary>
        /// Only MobileKeysException is caught; on failure the previous Keys value stays and OnError
        /// fires.
        /// </summary>
        private bool LoadKeys()
        {
            try
            {
                Keys = apiManager.MobileKeys.ListMobileKeys();
            }
            catch (MobileKeysException ex)
            {
                OnError?.Invoke(ex);
                return false;
            }

            return true;
        }

        string GetKeyInfoStringFromKey(MobileKey key)
        {
            // Builds one block per key with each field on its own line; the dates print their Time
            // value and the credential type is fixed text.
            string info = string.Empty;
            info += $"keyId: {key.Identifier.Value()} \n";
            info += $"IsActive: {key.IsActivated} \n";
            info += $"externalId: {key.ExternalId} \n";
            info += $"label: {key.Label} \n";
            info += $"keyType: {key.Type} \n";
            info += $"CredentialType: {"not has on android"} \n";
            info += $"Issuer: {key.Issuer} \n";
            info += $"CardNumber: {key.CardNumber} \n";
            info += $"BeginDate: {key.BeginDate.Time} \n";
            info += $"EndDate: {key.EndDate.Time} \n";
            info += $"ConfigUrl: {key.ConfigurationURL} \n";
            info += $"ReadbackUrl: {key.ReadbackURL} \n";

            return info;
        }

        string GetCardNumberInfoStringFromKey(MobileKey key)
        {
            // Takes the third colon-separated part of the label: for "a:b:1234" the parts are a,
            // b, 1234 and the result is "1234"; with fewer than three parts the result is empty.
            var labelParts = key.Label.Split(new char[] { ':' });
            if (labelParts != null && labelParts.Length > 2)
            {
                return labelParts[2] ?? "";
            }
            return "";
        }

        public string KeysInfoString()
        {
            // Concatenates the per-key blocks of the cached list; empty when nothing is cached.
            if (Keys == null || Keys.Count == 0) return "";

            string info = string.Empty;
            foreach (var key in Keys)
            {
                info += GetKeyInfoStringFromKey(key);
            }

            return info;
        }

        public List<string> GetKeyCardNumbersList()
        {
          var cardNumbers = new List<string>();
            try
            {
                // Lists keys from the SDK rather than using Keys, so no prior load is needed; any
                // exception is logged and the numbers gathered so far are returned.
                var keys = apiManager.MobileKeys.ListMobileKeys();
                if (keys != null)
                {
                    foreach (var key in keys)
                    {
                        cardNumbers.Add(GetCardNumberInfoStringFromKey(key));
                    }
                }
                return cardNumbers;
            }
            catch (Exception ex)
            {
                DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine(ex.Message);
                return cardNumbers;
            }
        }

        public List<string> GetKeyLables()
        {
            var lables = new List<string>();
            try
            {
                // Same pattern as GetKeyCardNumbersList, returning full labels.
                var keys = apiManager.MobileKeys.ListMobileKeys();
                if (keys != null)
                {
                    foreach (var key in keys)
                    {
                        lables.Add(key.Label);
                    }
                }
                return lables;
            }
            catch (Exception ex)
            {
                DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine(ex.Message);
                return lables;
            }
        }

        public string EndPointInfoString()
        {
            try
            {
                // Returns the field list when endpoint info exists, the exception message if
                // reading throws, and the text "null" when the API, MobileKeys or the info is
                // missing.
                var endpointInfo = this.apiManager?.MobileKeys?.EndpointInfo;

                if (endpointInfo != null)
                {
                    string info = string.Empty;
                    info += $"SeosId: {endpointInfo.SeosId}\n";
                    info += $"Server: {endpointInfo.Server}\n";
                    info += $"MobileKeysAPIVersion: {endpointInfo.MobileKeysAPIVersion}\n";
                    info += $"EndpointAppVersion: {endpointInfo.EndpointAppVersion}\n";
                    info += $"LastServerSyncDate: {endpointInfo.LastServerSyncDate?.ToString() ?? "null"}\n";
                    info += $"IsPersonalized: {endpointInfo.IsPersonalized}\n";
                    return info;
                }
            } 
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "null";
        }

        /// <summary>
        /// True if either coarse or fine location is granted; an exception from the check counts as
        /// not granted.
        /// </summary>
        bool hasLocationPermissions(Activity activity) {
            try{
            return
                ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted ||
                ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted;
            }
            catch(Exception)
            {
                return false;
            }
        }

        bool hasRequiredPermissions(Activity activity)
        {
            bool isOk = true;
            // Android S or later requires the Bluetooth Scan and Advertise permissions to use Bluetooth.
            // Prior to Android S, fine location is still required to enable Bluetooth in Bluetooth Low Energy mode.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.S)
            {
                // From API level S on, all three Bluetooth runtime permissions must be granted and
                // location is not checked.
                isOk &=
                    ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.BluetoothScan) == Android.Content.PM.Permission.Granted &&
                    ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.BluetoothAdvertise) == Android.Content.PM.Permission.Granted &&
                    ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.BluetoothConnect) == Android.Content.PM.Permission.Granted;
                return isOk;
            }
            // Below S: at least one location permission plus the legacy Bluetooth permission.
            isOk &=
                (ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.AccessCoarseLocation) == Android.Content.PM.Permission.Granted ||
                ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted) &&
                ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.Bluetooth) == Android.Content.PM.Permission.Granted;

            // From Q up to S, coarse location alone is not enough: fine location is also required.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                isOk &= ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted;
            }
            return isOk;
        }

        public bool StartScanning(Activity activity)
        {
            // Without cached keys or permissions this returns false before touching the
            // controller; it also returns false, after logging, when enabling HCE or starting
            // scanning throws.
            if (Keys != null && Keys.Count > 0)
            {
                if (!hasRequiredPermissions(activity))
                {
                    return false;
                }
                var rConnectCtr = apiManager.ReaderConnectionController;
                try
                {
                    rConnectCtr.EnableHce();
                    // Foreground scanning takes a notification, here created for the activity by
                    // UnlockNotification.Create.
                    rConnectCtr.StartForegroundScanning(UnlockNotification.Create(activity));
                    return true;
                }
                catch (Exception e)
                {
                    Core.Helpers.DALVIRENLoger.WriteLine(e.Message ?? "");
                }
            }
            return false;
        }

        public void StopScanning()
        {
            // Tolerates a missing API; stops only when the controller reports it is scanning, and
            // any exception is logged and swallowed.
            var rconnCtr = apiManager?.ReaderConnectionController;
            try
            {
                if (rconnCtr != null && rconnCtr.IsScanning)
                {
                    rconnCtr?.StopScanning();
                    Core.Helpers.DALVIRENLoger.WriteLine("********** Stop scanning success ");
                }
            }
            catch
            {
                Core.Helpers.DALVIRENLoger.WriteLine("********** Stop scanning catch block ");
            }
        }



        public void UpdateEndpoint()
        {
            // Passes this object as callback, so completion reaches
            // HandleMobileKeysTransactionCompleted and refreshes Keys.
            apiManager.MobileKeys.EndpointUpdate(this);
        }

        public bool IsEndpointSetup
        {
            get
            {
                try
                {
                    // False when the API or MobileKeys is missing; an SDK exception is reported
                    // through OnError and also gives false.
                    return this.apiManager?.MobileKeys?.IsEndpointSetupComplete ?? false;
                }
                catch (MobileKeysException ex)
                {
                    this.OnError?.Invoke(ex);
                    return false;
                }
            }
        }

        public void UnRegisterEnpoint(IMobileKeysCallback callback)
        {
            apiManager.MobileKeys.UnregisterEndpoint(callback);
        }

        public void SetupEndpoint(string inviteCode, Action onSuccess, Action<MobileKeysException> onFailed)
        {
            // A fresh observer carries this call's handlers, so the result goes to onSuccess and
            // onFailed rather than the shared OnUpdateKey callbacks; the invite code is sent with
            // a default setup configuration.
            apiManager.MobileKeys.EndpointSetup(new AssaMobiKeysObserver()
            {
                OnSuccess = onSuccess,
                OnFailed = onFailed
            }, inviteCode,
            new Com.Assaabloy.Mobilekeys.Api.EndpointSetupConfiguration.Builder()
            .Build());
        }

        public void Start(Action<bool, string> onFinish)
        {
            // Runs SDK startup with no application properties and maps the result to onFinish:
            // (true, null) on success, (false, cause message) on failure.
            apiManager.MobileKeys.ApplicationStartup(new AssaMobiKeysObserver()
            {
                OnSuccess = () =>
                {
                    onFinish?.Invoke(true, null);
                },
                OnFailed = (ex) =>
                {
                    onFinish?.Invoke(false, ex?.CauseMessage);
                }
            }, Array.Empty<Com.Assaabloy.Mobilekeys.Api.ApplicationProperty>());
        }

        public void Stop()
        {
            // Only unregisters the reader-connection receiver; scanning is not stopped here.
            apiManager.DestroyConnectionObserver();
        }

        /// <summary>
        /// Like LoadKeys but without a result value.
        /// </summary>
        public void ReloadKeys()
        {
            try
            {
                Keys = apiManager.MobileKeys.ListMobileKeys();
            }
            catch (MobileKeysException ex)
            {
                OnError?.Invoke(ex);
            }
        }
    }
}

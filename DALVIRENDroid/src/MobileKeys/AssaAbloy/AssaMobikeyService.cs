/*
 * Adapts the ASSA ABLOY mobile keys SDK to the app's IMobileKeyVendorService interface. A single
 * AssaMobiKeys object carries all SDK state; it is created together with an AssaMobiKeyApi, and
 * both are published on DALVIRENApplication.Current. InitVendor starts the SDK and records success
 * in isInit. RegisterVendor sets up the endpoint from an invitation code, ReloadKeys refreshes the
 * keys, and StartUnLock and StopUnLock drive BLE scanning toward a reader. Each operation gets its
 * outcome back through callback properties set on AssaMobiKeys, and the unlock result is decoded
 * from the reader's status payload and written to the mobile key log.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using Com.Assaabloy.Mobilekeys.Api;
using Com.Assaabloy.Mobilekeys.Api.Ble;
using DroidLibMobileKey.Additions;
using Java.Lang;
using static DALVIREN.Droid.MobileKeys.AssaAbloy.AssaMobiKeys;
using static DALVIREN.Droid.MobileKeys.AssaAbloy.AssaMobikeyService;

namespace DALVIREN.Droid.MobileKeys.AssaAbloy
{
public class AssaMobikeyService: IMobileKeyVendorService
{
        /// <summary>
        /// Held as given and exposed unchanged through VendorConfig; it is also passed to
        /// AssaMobiKeyApi when the keys object is first created.
        /// </summary>
        EnMobileKeyVendorConfig vendorConfig;
        /// <summary>
        /// Set by the constructor, so it is non-null for the lifetime of the service; the members
        /// that call it directly rely on that.
        /// </summary>
        public AssaMobiKeys assaMobiKeys;
        /// <summary>
        /// Becomes true only when the Start callback reports success, and is never reset in this
        /// class.
        /// </summary>
        bool isInit;
        public AssaMobikeyService(EnMobileKeyVendorConfig vendorConfig)
        {
            this.vendorConfig = vendorConfig;
            // Creating the SDK objects here means every member can reach assaMobiKeys straight
            // after construction, before InitVendor runs.
            createAssaMobiKey();
        }
        private void createAssaMobiKey()
        {
            // The first call builds the API, publishes both objects app-wide and initialises the
            // SDK with the application. Later calls only re-publish this instance's keys object,
            // so the app-wide reference points back at this service after another instance has
            // replaced it.
            if (assaMobiKeys == null)
            {
                AssaMobiKeyApi assaMobiKeyApi = new AssaMobiKeyApi(vendorConfig);
                assaMobiKeys = new AssaMobiKeys();
                DALVIRENApplication.Current.assaMobiKeys = this.assaMobiKeys;
                DALVIRENApplication.Current.assaMobiKeyApi = assaMobiKeyApi;
                assaMobiKeyApi.InitializeMobileKeysApi(DALVIRENApplication.Current, assaMobiKeys);

            }
            else
            {
                DALVIRENApplication.Current.assaMobiKeys = this.assaMobiKeys;
            }

        }
    public VendorType VendorType => VendorType.AssaAbloy;
    public EnMobileKeyVendorConfig VendorConfig => vendorConfig;
    /// <summary>
    /// The three status properties go through null-conditional access and fall back to false, so
    /// they never throw on a missing keys object.
    /// </summary>
    public bool IsVendorRegisted => assaMobiKeys?.IsEndpointSetup ?? false;
    public bool IsVendorReady => assaMobiKeys?.HasKeys ?? false;
    public bool IsDeviceReady => assaMobiKeys?.DeviceIsOK() ?? false;
    public string DebugString
    {
        get
        {
            // Returns a fixed text until a successful Start. After that it joins the endpoint and
            // key descriptions from AssaMobiKeys, separated by a newline.
            if (!isInit)
            {
                return "is not Init vendor";
            }
            return "endpoint: " + assaMobiKeys?.EndPointInfoString() +  "\nKeys: " + assaMobiKeys?.KeysInfoString();
        }
    }

    public void DestroyVendor(Action onSuccess = null, Action<int, string> onFailure = null)
    {
    }

    private int getErrorCode(MobileKeysException exception)
    {

        // Returns the error code's ordinal position within its Java enum, or -1 when either the
        // exception or its code is null.
        return exception?.ErrorCode?.Ordinal() ?? -1;
    }

    public void InitVendor(Action<bool, string> onSuccess)
    {
        createAssaMobiKey();
        // Once initialised, the caller is answered at once with (true, null) and Start is not
        // called again. A failed start leaves isInit false, so the next call tries again.
        if (isInit)
        {
            onSuccess?.Invoke(true, null);
            return;
        }
        assaMobiKeys.Start((success, message) =>
            {
                assaMobiKeys.ResetCallback();
                isInit = success;
                onSuccess?.Invoke(success, message);
            }
        );
    }

    public void RegisterVendor(Dictionary<string, object> param, Action onSuccess, Action<int, string> onFailure)
    {
        // The dictionary must hold an "invitationCode" entry; the indexer throws
        // KeyNotFoundException otherwise.
        var invitationCode = param["invitationCode"].ToString();

        assaMobiKeys.SetupEndpoint(invitationCode,
            () =>
            {
                assaMobiKeys.ResetCallback();
                onSuccess?.Invoke();
            },
            ex =>
            {
                assaMobiKeys.ResetCallback();
                onFailure?.Invoke(getErrorCode(ex), ex?.CauseMessage);
            });
    }

    public void ReloadKeys(Action onSuccess, Action<int, string> onFailure)
    {
        // Any OnError handler left from an earlier call is invoked with null before it is
        // replaced. If this method set that handler, it reports code -1 with a null message.
        assaMobiKeys.OnError?.Invoke(null);
        assaMobiKeys.OnError = ex =>
        {
            assaMobiKeys.ResetCallback();
            onFailure?.Invoke(getErrorCode(ex), ex?.CauseMessage);
        };

        // Without a configured endpoint the method fails at once with -1000 and never calls
        // UpdateEndpoint.
        if (!assaMobiKeys.IsEndpointSetup)
        {
            assaMobiKeys.ResetCallback();
            onFailure?.Invoke(-1000, "endpoint is not configured!");
            return;
        }

        // Both hooks are assigned before UpdateEndpoint so they are already in place when the
        // update completes.
        assaMobiKeys.OnUpdateKeySuccess = () =>
        {
            assaMobiKeys.ResetCallback();
            onSuccess?.Invoke();
        };
        assaMobiKeys.OnUpdateKeyFailed = (ex) =>
        {
            assaMobiKeys.ResetCallback();
            onFailure?.Invoke(getErrorCode(ex), ex?.CauseMessage);
        };
        assaMobiKeys.UpdateEndpoint();
    }

    public void StartUnLock(System.Action onOpened, System.Action<int, string> onFailure)
    {
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.InitOpenCommand, assaMobiKeys.GetKeyLables(), null, nameof(VendorType.AssaAbloy));
                // Handlers are attached only when keys exist and scanning actually starts;
                // otherwise the caller gets code 2222 straight away.
                if (assaMobiKeys.HasKeys && assaMobiKeys.StartScanning(MobileKeysConfig.GetActivity()))
                {
                    // A failed reader connection is only logged here; the caller is not notified
                    // from this handler.
                    assaMobiKeys.ReaderConnectionObserver.OnFailed = (reader, openingType, openingstatus) =>
                    {

                        DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.InitOpenCommandCallFailed, assaMobiKeys.GetKeyLables(), openingstatus?.ToString(), nameof(VendorType.AssaAbloy));
                    };
                    assaMobiKeys.ReaderConnectionObserver.OnClosed = (reader, openingResult) =>
                    {
                        // Clears itself first, so a later close event raised for this observer
                        // does not repeat the callbacks of this request.
                        assaMobiKeys.ReaderConnectionObserver.OnClosed = null;

                        var payload = openingResult?.GetStatusPayload();

                        // A Success status with a payload is settled by DidUnlock. A Success
                        // status without payload data counts as opened. Any other status fails
                        // with -1000 and the status text.
                        if (openingResult?.OpeningStatus == OpeningStatus.Success)
                        {
                                if (payload.ContainsData())
                                {
                                        if (payload.DidUnlock())
                                        {
                                            onOpened?.Invoke();

                                            var unlockReasonLog = $"Unlock Reason: \n{payload.UnlockReason()} \n Detailed Unlock Reason:\n{payload.DetailedUnlockReason()}";
                                            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RespondOpenCommandCallOpenSuccess, assaMobiKeys.GetKeyLables(), unlockReasonLog, nameof(VendorType.AssaAbloy));
                                        }
                                        else
                                        {
                                            // If reading the not-unlocked reason or logging it
                                            // throws, the caller receives -1000 with the text
                                            // "error".
                                            try
                                            {
                                                var failedLog = payload.DetailedDidNotUnlockReason();
                                            onFailure?.Invoke(-1000, failedLog.ToString());
                                                var unlockFailedReasonLog = $"Unlock Failed Reason: \n{failedLog.ToString()}";

                                                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RespondOpenCommandCallFailed, failedLog, unlockFailedReasonLog, nameof(VendorType.AssaAbloy));


                                            }
                                            catch
                                            {
                                                onFailure?.Invoke(-1000, "error");
                                            }
                                        }
                                }
                                else
                                {
                                    onOpened?.Invoke();// Door open on succes also for lift when payload is null
                                    DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RespondOpenCommandCallOpenSuccess, assaMobiKeys.GetKeyLables(), "Lift case: Payload data is always null or empty. So opening Door.", nameof(VendorType.AssaAbloy));

                                }
                        }
                        else
                        {
                            onFailure?.Invoke(-1000, openingResult?.OpeningStatus?.ToString());

                            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RespondOpenCommandCallFailed, assaMobiKeys.GetKeyLables(), openingResult?.OpeningStatus?.ToString(), nameof(VendorType.AssaAbloy));
                        }


                        // Runs after every close event, whatever the outcome, so the decoded
                        // payload is always logged.
                        LogUnlockingPayload(payload, openingResult);

                    };
                }
                else
                {
                    onFailure?.Invoke(2222, "cannot open the door");
                    var failedReason = $"Code: {2222} Message: cannot open the door";
                    DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RespondOpenCommandCallFailed, assaMobiKeys.GetKeyLables(), failedReason, nameof(VendorType.AssaAbloy));

                }
    }

    public void StopUnLock()
    {
        assaMobiKeys?.StopScanning();
    }

    public void UnRegisterVendor(Action onSuccess = null, Action<int, string> onFailure = null)
    {
        // With an endpoint set up, success comes straight from the SDK observer and failures are
        // mapped through getErrorCode. Without one, the method succeeds at once.
        if (assaMobiKeys.IsEndpointSetup)
        {
            var observer = new AssaMobiKeysObserver
            {
                OnSuccess = onSuccess,
                OnFailed = ex =>
                {
                    onFailure?.Invoke(getErrorCode(ex), ex?.CauseMessage);
                }
            };
            assaMobiKeys.UnRegisterEnpoint(observer);
        }
        else
        {
            assaMobiKeys.ResetCallback();
            onSuccess?.Invoke();
        }

    }
/// <summary>
/// Builds a fixed configuration and returns a new service. Because each new instance starts with no
/// keys object, this creates a fresh AssaMobiKeyApi and replaces the app-wide references.
/// </summary>
internal static AssaMobikeyService InitVendorConfig()
{
        EnMobileKeyVendorConfig vendorConfig = new EnMobileKeyVendorConfig();
        vendorConfig.ApplicationId = "Example";
        vendorConfig.Description = "ASSA ABLOY Mobile Keys Example Implementation";
        vendorConfig.LockServiceCodeHID = 1;
        vendorConfig.LockServiceCodeAAMK = 323;
        vendorConfig.VendorCode = "ASSA_ABLOY";
        vendorConfig.VendorType = VendorType.AssaAbloy;
        return new AssaMobikeyService(vendorConfig);
    }

        /// <summary>
        /// Appends one line per payload field. If any decoding call throws, the exception message
        /// and stack trace are appended and the error is reported, but the lines built before the
        /// failure are kept.
        /// </summary>
        private void LogUnlockingPayload(byte[] payload, OpeningResult openingResult)
        {
            string unlockInfo = "Unlocking Payload Result:";
            try
            {

               unlockInfo += "\n ----------------------------------";
                unlockInfo += "\n UnlockReason: " + payload.UnlockReason().ToString();
                unlockInfo += "\n DetailedUnlockReason: " + payload.DetailedUnlockReason().ToString();
                unlockInfo += "\n DidNotUnlockReason: " + payload.DetailedDidNotUnlockReason().ToString();
                unlockInfo += "\n DetailedDidNotUnlockReason: " + payload.DetailedDidNotUnlockReason().ToString();
                unlockInfo += "\n DidUnlock: " + payload.DidUnlock().ToString();
                unlockInfo += "\n Door Id: " + payload.DoorId();
                unlockInfo += "\n RFU: " + payload.RFU();
                unlockInfo += "\n BatteryStatus: " + payload.ReaderBatteryStatus().ToString();
                unlockInfo += "\n AccessControlSystem: " + payload.AccessControlSystem().ToString();


                unlockInfo += "\n ----------------------------------";
                unlockInfo += "\n Status: " + openingResult?.OpeningStatus.ToString();


            }
            catch(System.Exception e)
            {
                unlockInfo += "\n Exception: ";
                unlockInfo += "\n Message: " + e.Message;
                unlockInfo += "\n Stacktrace: " + e.StackTrace;
                CommonUtility.ReportLog(e, "LogUnlockingPayload");
            }
            finally
            {
                        // Runs in finally, so the collected text is logged whether or not decoding
                        // succeeded.
                        DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RespondOpenCommandPayload, assaMobiKeys.GetKeyLables(), unlockInfo, nameof(VendorType.AssaAbloy));
            }
        }

}
	
}

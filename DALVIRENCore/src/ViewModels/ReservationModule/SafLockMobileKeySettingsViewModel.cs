/*
 * Drives the Saflok mobile key screen with the same flow as the ASSA ABLOY settings, but keeps its
 * endpoint under a separate Saflok preference key. Key files on the device are matched to stored
 * key statuses through MatchSafflokKey rather than by equal key numbers. When a status is found,
 * its stored key number replaces the label as the key's code. GetEndPoint and IssueMobilekey both
 * answer from storage first and call the service only when nothing is stored. Removal revokes the
 * key with the service and clears the stay's stored status, without asking the SDK to update the
 * endpoint.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// Mobile key screen and settings for Saflok locks: the device's endpoint and key files, and
    /// requesting and removing a key for a stay.
    /// </summary>
    public class SafLockMobileKeySettingsViewModel : BaseViewModel<LangMobileKey>
    {
        /// <summary>
        /// LEGIC mobile app id used in the device registration; the source carries no value for it
        /// (the app's SafflokSettings.mobileAppId holds the same 0).
        /// </summary>
        public static long MobileAppId = 0L;

        /// <summary>
        /// Every use is null-conditional, so a null interaction yields no labels, an inactive
        /// endpoint and no removal notice.
        /// </summary>
        private ISafLockMobileKeyInteraction MobileKeyInteraction;
        private string DeviceName;
        private List<string> _lstKeyCodes;

        public DeviceMobileKeyInfo DeviceMobileKeyInfo { get; set; }
        /// <summary>
        /// Read from the SDK each time. HandleMobilekeyClick and each log call trigger a fresh
        /// read.
        /// </summary>
        public List<string> LstLabels => MobileKeyInteraction?.GetKeyLables();

        /// <summary>
        /// Labels of the key files on the device; setting them rebuilds DeviceMobileKeyInfo.
        /// </summary>
        public List<string> LstKeyCodes
        {
            get => _lstKeyCodes;
            set
            {
                // The constructor sets the backing field directly, so no key list exists until
                // this setter runs.
                _lstKeyCodes = value;
                LoadDeviceMobileKeyInfo();
            }
        }

        public SafLockMobileKeySettingsViewModel(string deviceName, List<string> lstKeyCodes, ISafLockMobileKeyInteraction mobileKeyInteraction)
        {
            MobileKeyInteraction = mobileKeyInteraction;
            DeviceName = deviceName;
            _lstKeyCodes = lstKeyCodes;
            // The endpoint comes from the Saflok-specific store. ActiveKeyConnection is not set
            // until LoadDeviceMobileKeyInfo runs.
            DeviceMobileKeyInfo = new DeviceMobileKeyInfo { DeviceName = deviceName, Endpoint = GetPreviousEndpointInfo()?.EndpointId };
        }

        /// <summary>
        /// Each key file is shown with the stored key status whose room and PMS reservation it
        /// names, when there is one.
        /// </summary>
        void LoadDeviceMobileKeyInfo()
        {
            // A new object replaces the old one, so references to the previous DeviceMobileKeyInfo
            // are not updated.
            DeviceMobileKeyInfo = new DeviceMobileKeyInfo
            {
                DeviceName = DeviceName,
                Endpoint = GetPreviousEndpointInfo()?.EndpointId,
                ActiveKeyConnection = MobileKeyInteraction?.IsEndPointActive() ?? false
            };
            // Narrowed to the signed-in member once, before the loop, rather than in each match.
            var mobileKeyStatuses = ReservationManager.GetInstance().GetAllMobileKeyStatuses()?.FindAll(x => x.MemberId == User?.profile?.memberId);
            foreach (var keyLabel in LstKeyCodes ?? new List<string>())
            {
                // The first of the member's statuses that matches the label is used. A throw
                // inside the match counts as no match.
                var mobileKeyStatus = mobileKeyStatuses?.Find(x => MatchSafflokKey(x, keyLabel));
                DeviceMobileKeyInfo.LstMobileKeys.Add(new MobileKeyInfo
                {
                    MobileKeyCode = mobileKeyStatus?.MobileKeyNo ?? keyLabel,
                    Endpoint = mobileKeyStatus?.EndPoint ?? DeviceMobileKeyInfo.Endpoint,
                    Reservation = mobileKeyStatus == null ? null : ReservationManager.GetInstance().GetReservation(mobileKeyStatus.ConfirmationNumber, ReservationType.Current)?.ConvertToCurrentReservation()
                });
            }
        }

        /// <summary>
        /// The key is ready when the device is registered and one of its key files is for the
        /// stay's room and PMS reservation; otherwise no key is available yet.
        /// </summary>
        public MobileKeyStatus HandleMobilekeyClick(CurrentReservation reservation)
        {
            // Whether found or new, the status starts as UnAvailable and is not saved here.
            var mobileKeyStatus = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(reservation?.ConfirmationNumber) ?? NewMobileKeyStatus(reservation);
            mobileKeyStatus.CurrentKeyStatus = MobileKeyStatusType.UnAvailable;
            try
            {
                // Both conditions must hold. Exists stops at the first matching label, and a null
                // label list counts as no match. An exception is logged and leaves the status
                // UnAvailable.
                if (MobileKeyInteraction?.IsEndPointActive() == true && (LstLabels?.Exists(label => MatchSafflokKey(mobileKeyStatus, label)) ?? false))
                {
                    mobileKeyStatus.CurrentKeyStatus = MobileKeyStatusType.KeyCreatedSuccessfully;
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(HandleMobilekeyClick));
            }
            return mobileKeyStatus;
        }

        /// <summary>
        /// Same waiting and caching as the reservation list's Saflok endpoint: a stored endpoint is
        /// returned as it is; otherwise one is created and stored.
        /// </summary>
        public async Task<DalvirenEndPointOutput> GetEndPoint(CurrentReservation reservation, string deviceId)
        {
            // Waits for an automatic key run to finish. It waits at least one second, and once
            // retryCount passes 20 the flag is cleared, ending the wait after about 22 seconds.
            int retryCount = 0;
            do
            {
                if (retryCount > 20)
                {
                    DalvirenConfig.AutoMobileKeyInProgress = false;
                }
                retryCount++;
                await Task.Delay(1000);
            }
            while (DalvirenConfig.AutoMobileKeyInProgress);
            try
            {
                var cachedEndPoint = GetPreviousEndpointInfo();
                // Unlike the ASSA ABLOY flow, a stored endpoint is returned without checking
                // IsEndPointActive. It keeps being reused until the stored value is replaced.
                if (cachedEndPoint != null)
                {
                    DeviceMobileKeyInfo.Endpoint = cachedEndPoint.EndpointId;
                    return new DalvirenEndPointOutput
                    {
                        CredentialResponse = new CredentialResponse { EndpointId = cachedEndPoint.EndpointId, InvitationCode = cachedEndPoint.InvitationCode },
                        IsFromCache = true,
                        Status = "success"
                    };
                }
                // deviceId has no default here. It is passed unchanged, along with the SDK's
                // device name and type.
                var response = await ReservationManager.GetInstance().CreateEndPoint(deviceId,
                                 MobileKeyInteraction?.DeviceInformation()?.DeviceName,
                                 MobileKeyInteraction?.DeviceInformation()?.DeviceType,
                                 reservation, LstLabels);
                // The response is logged before it is checked, so failed or null creations are
                // logged too.
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.GetEndPoint, LstLabels, response, MobileKeyVenderType.Saflok.ToString());
                // Only a response with credentials is stored. Anything else is returned as it is,
                // and the next call tries to create an endpoint again.
                if (response?.CredentialResponse != null)
                {
                    PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetSaflokEndPointKey(User?.profile?.memberId), JsonConvert.SerializeObject(response.CredentialResponse));
                    DeviceMobileKeyInfo.Endpoint = response.CredentialResponse.EndpointId;
                }
                return response;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetEndPoint));
                return null;
            }
        }

        /// <summary>
        /// Reads the Saflok key that GetEndPoint writes. Deserialization errors are routed to
        /// HandleDeserializationError.
        /// </summary>
        public CredentialResponse GetPreviousEndpointInfo()
        {
            return JsonConvert.DeserializeObject<CredentialResponse>(PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetSaflokEndPointKey(User?.profile?.memberId)), new JsonSerializerSettings
            {
                Error = HandleDeserializationError
            });
        }

        /// <summary>
        /// A key already stored for the stay is returned as a cached success; otherwise the key is
        /// issued for the stay's room and its status stored. Null means the call failed.
        /// </summary>
        public async Task<DalvirenMobileKeyOutput> IssueMobilekey(CurrentReservation reservation, string endpoint)
        {
            try
            {
                // Looked up before the service call, so a key already stored for the stay is
                // returned without issuing it again.
                var mobileKeyStatus = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(reservation.ConfirmationNumber);
                if (!string.IsNullOrEmpty(mobileKeyStatus?.MobileKeyNo))
                {
                    // The cached reply is shaped like a service reply: stored endpoint, invitation
                    // code, PMS id, property and key number, with CameFromCache set.
                    return new DalvirenMobileKeyOutput
                    {
                        CameFromCache = true,
                        CredentialResponse = new CredentialResponse { EndpointId = mobileKeyStatus.EndPoint, InvitationCode = mobileKeyStatus.InvitationCode },
                        PmsId = mobileKeyStatus.PmsResId,
                        PropertyCode = mobileKeyStatus.PropertyCode,
                        Status = "success",
                        VisionlineCredentialId = mobileKeyStatus.MobileKeyNo
                    };
                }
                // Unlike the ASSA ABLOY call, this passes "saflok" as a third argument. The result
                // is logged before it is checked.
                var result = await ReservationManager.GetInstance().IssueMobileKey(reservation, endpoint, "saflok");
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.IssueMobileKey, LstLabels, result, MobileKeyVenderType.Saflok.ToString());
                // Returns null for a failed call or an empty body. A parsed reply without a
                // credential id is returned but not stored.
                if (result?.IsSuccess == true && !string.IsNullOrEmpty(result.ResponseMessage))
                {
                    var response = JsonConvert.DeserializeObject<DalvirenMobileKeyOutput>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (!string.IsNullOrEmpty(response?.VisionlineCredentialId))
                    {
                        mobileKeyStatus = mobileKeyStatus ?? NewMobileKeyStatus(reservation);
                        // Prefers the endpoint in the reply and falls back to the one passed in.
                        // IsMobileKeyIssued is set here, which the ASSA ABLOY issue does not do.
                        mobileKeyStatus.EndPoint = response.CredentialResponse?.EndpointId ?? endpoint;
                        mobileKeyStatus.InvitationCode = response.CredentialResponse?.InvitationCode;
                        mobileKeyStatus.MobileKeyNo = response.VisionlineCredentialId;
                        mobileKeyStatus.MobileKeyCredentialId = response.MobileKeyCredentialId;
                        mobileKeyStatus.IsMobileKeyIssued = true;
                        ReservationManager.GetInstance().SaveOrUpdateMobileKeystatus(mobileKeyStatus);
                    }
                    return response;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(IssueMobilekey));
                return null;
            }
        }

        /// <summary>
        /// Revokes the key with the service and drops its stored status; the screen then syncs the
        /// device's key files itself. completionHandler gets false when the revoke fails.
        /// </summary>
        public async void HandleRemoveKeyClick(MobileKeyInfo mobileKeyInfo, Action<bool> completionHandler)
        {
            try
            {
                RevokeMobileKeyOutput output = null;
                // A key without a reservation is not revoked. Output stays null and the handler
                // gets false.
                if (mobileKeyInfo?.Reservation != null)
                {
                    output = await ReservationManager.GetInstance().RevokeMobileKey(mobileKeyInfo.Reservation, mobileKeyInfo.MobileKeyCode, endpointId: mobileKeyInfo.Endpoint);
                }
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RemoveMobileKeyAPI, LstLabels, output, MobileKeyVenderType.Saflok.ToString());
                if (output == null)
                {
                    completionHandler?.Invoke(false);
                    return;
                }
                // Reaching this line means the revoke ran, which requires a reservation, so
                // Reservation is not null here. The status is dropped by confirmation number, not
                // by key number.
                ReservationManager.GetInstance().RemoveMobileKeyStatusFromCacheForSaflok(mobileKeyInfo.Reservation.ConfirmationNumber);
                DeviceMobileKeyInfo.LstMobileKeys.Remove(mobileKeyInfo);
                // No endpoint update or key list reload happens here. DeviceMobileKeyInfo only
                // loses this one entry.
                MobileKeyInteraction?.RemoveKeySuccess();
                completionHandler?.Invoke(true);
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(HandleRemoveKeyClick));
                completionHandler?.Invoke(false);
            }
        }

        /// <summary>
        /// Any exception from the status's own matcher counts as no match. A status that throws
        /// therefore does not stop the scans in LoadDeviceMobileKeyInfo or HandleMobilekeyClick.
        /// </summary>
        bool MatchSafflokKey(MobileKeyStatus mobileKeyStatus, string keyLabel)
        {
            try
            {
                return mobileKeyStatus.MatchSafflokKey(keyLabel);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unsaved status for the stay and the signed-in member. A null reservation leaves its stay
        /// fields null.
        /// </summary>
        MobileKeyStatus NewMobileKeyStatus(CurrentReservation reservation)
        {
            return new MobileKeyStatus
            {
                ConfirmationNumber = reservation?.ConfirmationNumber,
                PropertyCode = reservation?.PropertyCode,
                RoomNo = reservation?.MobileKeyRoomNumber,
                PmsResId = reservation?.PmsResId,
                MemberId = User?.profile?.memberId
            };
        }
    }
}

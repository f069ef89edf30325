/*
 * Drives the ASSA ABLOY mobile key screen by combining three sources: the lock SDK reached through
 * IMobileKeyInteraction, the endpoint saved in preferences for the signed-in member, and the key
 * statuses kept by ReservationManager. Assigning LstKeyCodes rebuilds DeviceMobileKeyInfo, pairing
 * each key on the device with its stored status and current reservation. GetEndPoint yields the
 * endpoint id that IssueMobilekey takes, either from storage or from a newly created endpoint.
 * HandleMobilekeyClick only compares the device's labels with the stay to pick a status. Removal
 * revokes the key with the service, then asks the SDK to update the endpoint and reloads the key
 * list.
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
    /// Mobile key screen and settings for ASSA ABLOY locks: the device's endpoint and keys, and
    /// requesting and removing a key for a stay.
    /// </summary>
    public class MobileKeySettingsViewModel : BaseViewModel<LangMobileKey>
    {
        /// <summary>
        /// SDK bridge for the device. Every use is null-conditional, so a null interaction yields
        /// no labels, an inactive endpoint and no device refresh.
        /// </summary>
        private IMobileKeyInteraction MobileKeyInteraction;
        private string DeviceName;
        private List<string> _lstKeyCodes;

        public DeviceMobileKeyInfo DeviceMobileKeyInfo { get; set; }
        /// <summary>
        /// Queried from the SDK on each read and not cached, so each use within a method reads the
        /// list again.
        /// </summary>
        public List<string> LstLabels => MobileKeyInteraction?.GetKeyLables();

        /// <summary>
        /// Card numbers of the keys on the device; setting them rebuilds DeviceMobileKeyInfo.
        /// </summary>
        public List<string> LstKeyCodes
        {
            get => _lstKeyCodes;
            set
            {
                // The constructor writes the backing field directly. DeviceMobileKeyInfo therefore
                // gains its key list only once this setter runs, for example on the reload after a
                // removal.
                _lstKeyCodes = value;
                LoadDeviceMobileKeyInfo();
            }
        }

        public MobileKeySettingsViewModel(string deviceName, List<string> lstKeyCodes, IMobileKeyInteraction mobileKeyInteraction)
        {
            MobileKeyInteraction = mobileKeyInteraction;
            DeviceName = deviceName;
            _lstKeyCodes = lstKeyCodes;
            // Starts with the stored endpoint id only. ActiveKeyConnection and the key list are
            // filled in by LoadDeviceMobileKeyInfo when LstKeyCodes is assigned.
            DeviceMobileKeyInfo = new DeviceMobileKeyInfo { DeviceName = deviceName, Endpoint = GetPreviousEndpoint()?.EndpointId };
        }

        /// <summary>
        /// Each key on the device is shown with the stay its stored key status belongs to, when
        /// there is one.
        /// </summary>
        void LoadDeviceMobileKeyInfo()
        {
            // Replaces the whole object rather than clearing it, so anything still holding the
            // previous DeviceMobileKeyInfo keeps the old list.
            DeviceMobileKeyInfo = new DeviceMobileKeyInfo
            {
                DeviceName = DeviceName,
                Endpoint = GetPreviousEndpoint()?.EndpointId,
                ActiveKeyConnection = MobileKeyInteraction?.IsEndPointActive() ?? false
            };
            var mobileKeyStatuses = ReservationManager.GetInstance().GetAllMobileKeyStatuses();
            foreach (var keyCode in LstKeyCodes ?? new List<string>())
            {
                // A key belongs to a stay only when its stored MobileKeyNo equals the device's
                // card number and the status was stored for the signed-in member. Find takes the
                // first such status.
                var mobileKeyStatus = mobileKeyStatuses?.Find(x => x.MobileKeyNo == keyCode && x.MemberId == User?.profile?.memberId);
                // A key without a stored status is still listed, with the device endpoint and no
                // reservation. A status whose stay is no longer among the current reservations
                // also gets no reservation.
                DeviceMobileKeyInfo.LstMobileKeys.Add(new MobileKeyInfo
                {
                    MobileKeyCode = keyCode,
                    Endpoint = mobileKeyStatus?.EndPoint ?? DeviceMobileKeyInfo.Endpoint,
                    Reservation = mobileKeyStatus == null ? null : ReservationManager.GetInstance().GetReservation(mobileKeyStatus.ConfirmationNumber, ReservationType.Current)?.ConvertToCurrentReservation()
                });
            }
        }

        /// <summary>
        /// The stay can unlock when the endpoint is set up and a key on the device is for its room
        /// and property; otherwise a key has to be requested.
        /// </summary>
        public MobileKeyStatus HandleMobilekeyClick(CurrentReservation reservation)
        {
            // Uses the stored status for the stay, or a fresh unsaved one. It assumes a key must
            // be requested until a device label matches.
            var mobileKeyStatus = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(reservation?.ConfirmationNumber) ?? NewMobileKeyStatus(reservation);
            mobileKeyStatus.CurrentKeyStatus = MobileKeyStatusType.RequestMobileKey;
            try
            {
                // Labels are checked only while the SDK reports the endpoint as set up. An
                // exception is logged and leaves whatever status was reached so far.
                if (MobileKeyInteraction?.IsEndPointActive() == true)
                {
                    foreach (var label in LstLabels ?? new List<string>())
                    {
                        // The loop does not stop at the first match. Each matching label
                        // overwrites the key number, so the last match in LstLabels is the one
                        // kept.
                        if (mobileKeyStatus.MatchKey(label))
                        {
                            mobileKeyStatus.UpdateMobiKeyNoFromComponent(label);
                            mobileKeyStatus.CurrentKeyStatus = MobileKeyStatusType.Unlocking;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(HandleMobilekeyClick));
            }
            // No save call is made here; the caller gets the status object to act on.
            return mobileKeyStatus;
        }

        public void UpdatetMobilekeyStatus(CurrentReservation reservation, bool KeyIssued)
        {
            // Example: KeyIssued true sets IsMobileKeyIssued and Unlocking, while false sets
            // RequestMobileKey. In both cases the found or new status is saved.
            var mobileKeyStatus = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(reservation?.ConfirmationNumber) ?? NewMobileKeyStatus(reservation);
            mobileKeyStatus.IsMobileKeyIssued = KeyIssued;
            mobileKeyStatus.CurrentKeyStatus = KeyIssued ? MobileKeyStatusType.Unlocking : MobileKeyStatusType.RequestMobileKey;
            ReservationManager.GetInstance().SaveOrUpdateMobileKeystatus(mobileKeyStatus);
        }

        /// <summary>
        /// Waits for an automatic key run to finish, as the reservation list does. The stored
        /// endpoint is reused while the SDK still has it set up; otherwise a new one is created and
        /// stored.
        /// </summary>
        public async Task<DalvirenEndPointOutput> GetEndPoint(CurrentReservation reservation, string deviceId = "")
        {
            // Polls once a second while an automatic key run holds the flag. The do-while always
            // waits at least one second. Once retryCount passes 20, on the 22nd pass, the flag is
            // cleared, so the wait ends after about 22 seconds at most.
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
                var cachedEndPoint = GetPreviousEndpoint();
                // The stored endpoint is reused only while the SDK says it is active. Otherwise a
                // new endpoint is created even though one is stored.
                if (cachedEndPoint != null && MobileKeyInteraction?.IsEndPointActive() == true)
                {
                    DeviceMobileKeyInfo.Endpoint = cachedEndPoint.EndpointId;
                    // Cached results carry IsFromCache, which tells them apart from a service
                    // response.
                    return new DalvirenEndPointOutput
                    {
                        CredentialResponse = new CredentialResponse { EndpointId = cachedEndPoint.EndpointId, InvitationCode = cachedEndPoint.InvitationCode },
                        IsFromCache = true,
                        Status = "success"
                    };
                }
                // LstLabels is sent with the device name and type from the SDK. When the caller
                // gives no deviceId, an empty string is passed.
                var response = await ReservationManager.GetInstance().CreateEndPoint(deviceId,
                                 MobileKeyInteraction?.DeviceInformation()?.DeviceName,
                                 MobileKeyInteraction?.DeviceInformation()?.DeviceType,
                                 reservation, LstLabels);
                // A response without CredentialResponse is still returned, but it is neither
                // stored nor set on DeviceMobileKeyInfo, so the next call creates an endpoint
                // again.
                if (response?.CredentialResponse != null)
                {
                    SaveEndPointInfo(response.CredentialResponse);
                    DeviceMobileKeyInfo.Endpoint = response.CredentialResponse.EndpointId;
                }
                return response;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetEndPoint));
                // Exceptions, including those thrown by CreateEndPoint, become null.
                return null;
            }
        }

        /// <summary>
        /// Issues the key for the stay's room (and the property's other cached rooms) and stores
        /// its key status. Null means the call failed.
        /// </summary>
        public async Task<DalvirenMobileKeyOutput> IssueMobilekey(CurrentReservation reservation, string endpoint)
        {
            try
            {
                // The service result is logged before it is checked, whether it succeeded or not.
                var result = await ReservationManager.GetInstance().IssueMobileKey(reservation, endpoint);
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.IssueMobileKey, LstLabels, result, MobileKeyVenderType.AssaAbloy.ToString());
                // Returns null when the call failed or came back with an empty body. A parsed
                // response is returned even without a credential id, but it is stored only when it
                // has one.
                if (result?.IsSuccess == true && !string.IsNullOrEmpty(result.ResponseMessage))
                {
                    var response = JsonConvert.DeserializeObject<DalvirenMobileKeyOutput>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (!string.IsNullOrEmpty(response?.VisionlineCredentialId))
                    {
                        // The status records the endpoint passed in, not any endpoint in the
                        // response. An existing status for the stay is updated and saved again;
                        // otherwise a new one is created for the member.
                        var mobileKeyStatus = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(reservation.ConfirmationNumber) ?? NewMobileKeyStatus(reservation);
                        mobileKeyStatus.EndPoint = endpoint;
                        mobileKeyStatus.InvitationCode = response.CredentialResponse?.InvitationCode;
                        mobileKeyStatus.MobileKeyNo = response.VisionlineCredentialId;
                        mobileKeyStatus.MobileKeyCredentialId = response.MobileKeyCredentialId;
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
        /// Revokes the key with the service, drops its stored status and reloads the device's
        /// keys; completionHandler gets false when the revoke fails.
        /// </summary>
        public async void HandleRemoveKeyClick(MobileKeyInfo mobileKeyInfo, Action<bool> completionHandler)
        {
            try
            {
                // The stored status is looked up before the revoke. It is matched the same way
                // LoadDeviceMobileKeyInfo pairs keys with statuses: by key number and member id.
                var mobileKeyStatus = ReservationManager.GetInstance().GetAllMobileKeyStatuses()?.Find(x => x.MobileKeyNo == mobileKeyInfo?.MobileKeyCode && x.MemberId == User?.profile?.memberId);
                RevokeMobileKeyOutput output = null;
                // A key with no reservation is never revoked, so output stays null and the handler
                // gets false.
                if (mobileKeyInfo?.Reservation != null)
                {
                    output = await ReservationManager.GetInstance().RevokeMobileKey(mobileKeyInfo.Reservation, mobileKeyInfo.MobileKeyCode, endpointId: mobileKeyInfo.Endpoint);
                }
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RemoveMobileKeyAPI, LstLabels, output, MobileKeyVenderType.AssaAbloy.ToString());
                if (output == null)
                {
                    completionHandler?.Invoke(false);
                    return;
                }
                // A key with no stored status still counts as removed once the revoke has
                // succeeded.
                if (mobileKeyStatus != null)
                {
                    ReservationManager.GetInstance().RemoveMobileKey(mobileKeyStatus);
                    DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.RemoveMobileKeyCache, LstLabels, mobileKeyStatus, MobileKeyVenderType.AssaAbloy.ToString());
                }
                // Removed from the current list at once. The reload below replaces
                // DeviceMobileKeyInfo with a rebuilt object when the SDK answers.
                DeviceMobileKeyInfo.LstMobileKeys.Remove(mobileKeyInfo);
                // The callback's isSuccess flag is not read. After the SDK update, the key list is
                // reloaded from the device, the SDK is told of the removal, and the handler gets
                // true.
                MobileKeyInteraction?.UpDateEndPoint(isSuccess =>
                {
                    LstKeyCodes = MobileKeyInteraction?.ListMobileKeys();
                    MobileKeyInteraction?.RemoveKeySuccess();
                    completionHandler?.Invoke(true);
                });
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(HandleRemoveKeyClick));
                completionHandler?.Invoke(false);
            }
        }

        /// <summary>
        /// Unsaved status tied to the stay and the signed-in member. With a null reservation, all
        /// the stay fields are null.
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

        /// <summary>
        /// Stored as JSON under a key built from the member id, the same key that
        /// GetPreviousEndpoint reads.
        /// </summary>
        private void SaveEndPointInfo(CredentialResponse credentialResponse)
        {
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetEndPointKey(User?.profile?.memberId), JsonConvert.SerializeObject(credentialResponse));
        }

        private CredentialResponse GetPreviousEndpoint()
        {
            // Deserialization errors are routed to HandleDeserializationError.
            return JsonConvert.DeserializeObject<CredentialResponse>(PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetEndPointKey(User?.profile?.memberId)), new JsonSerializerSettings
            {
                Error = HandleDeserializationError
            });
        }
    }
}

/*
 * Issues mobile keys automatically for the signed-in member's reservations at properties that have
 * mobile keys enabled. ProcessMobileKeys drops reservations that are not eligible or whose keys
 * were removed, and it continues only when some reservation has no stored key status. GetEndPoint
 * then reuses the endpoint cached in preferences if the SDK reports it active, or creates a new
 * one through the API and initializes it with the SDK. ProcessKeys groups the reservations by
 * property, and IssueMobilekey requests one key per group and records a status for each
 * reservation. The static DalvirenConfig.AutoMobileKeyInProgress flag is raised before the
 * endpoint step and lowered when key processing ends or a step fails.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// This class is used as common class for auto issuing of mobile keys
    /// </summary>
    public class AutoMobileKeyManager
    {
        /// <summary>
        /// The single shared instance, created on the first GetInstance call.
        /// </summary>
        private static AutoMobileKeyManager instance;

        /// <summary>
        /// Static platform hook used for the device ID, device information and SDK endpoint calls;
        /// it is set only when the first instance is created.
        /// </summary>
        private static IActiveReservationInteraction _reservationInteraction;

        private List<CurrentReservation> _currentReservations;

        /// <summary>
        /// Read from the app-wide singleton on every access, so it reflects whichever member is
        /// signed in when the call runs.
        /// </summary>
        public UserInfo User
        {
            get
            {
                return AppSingletonHelper.Current.User;
            }
        }
        /// <summary>
        /// Private so that callers go through GetInstance.
        /// </summary>
        private AutoMobileKeyManager()
        {
        }

        /// <summary>
        /// Will return instance of AutoMobileKeyManager
        /// </summary>
        /// <param name="reservationInteraction">IActiveReservationInteraction</param>
        /// <returns></returns>
        public static AutoMobileKeyManager GetInstance(IActiveReservationInteraction reservationInteraction)
        {
            // Only the first call stores the interaction; later calls return the existing instance
            // and ignore their argument.
            if (instance == null)
            {
                instance = new AutoMobileKeyManager();
                _reservationInteraction = reservationInteraction;
            }
            return instance;
        }

        /// <summary>
        /// If there are reservations those does not have mobile keys then this method will call get endpoint and 
        /// after receiving endpoint it will call IssueMobileKeyAsync and initialize the endpoint with Visionline sdk 
        /// </summary>
        public async Task ProcessMobileKeys(List<CurrentReservation> currentReservations)
        {
            // Any exception from filtering or the endpoint step is logged and reported to
            // analytics rather than rethrown, and the in-progress flag is lowered.
            try
            {
                /// This flag is used to call API inside Process keys function
                bool ApiCallRequired = false;

                //Remove all reservations without MOP
                currentReservations.RemoveAll(x => x.PropertyDetails?.IsMobileKeyEnabled != true);

                // Keys the member has removed are stored as JSON under a member-specific
                // preference key. Any reservation whose confirmation number appears there is
                // dropped so its key is not issued again. These RemoveAll calls change the
                // caller's list in place, including the earlier one that keeps only reservations
                // whose property has IsMobileKeyEnabled set to true.
                string deletedKeys = PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetRemovedKeysCachekey(User.profile.memberId));
                List<MobileKeyStatus> lstMobileKeyStatuses = JsonConvert.DeserializeObject<List<MobileKeyStatus>>
                                                                                                   (deletedKeys,
                                                                                                     new JsonSerializerSettings()
                                                                                                     {
                                                                                                         Error = HandleDeserializationError
                                                                                                     });
                if (lstMobileKeyStatuses != null && lstMobileKeyStatuses.Count > 0)
                {
                    currentReservations?.RemoveAll(a => lstMobileKeyStatuses.Exists(w => w.ConfirmationNumber == a.ConfirmationNumber));
                }
                if (currentReservations.Count > 0)
                {
                    // Statuses are matched on PmsResId. One reservation without a stored status is
                    // enough to trigger the endpoint step for the whole list, and the loop stops
                    // at the first such reservation; with no stored statuses the step always runs.
                    // Example: stored {A, B} and reservations {A, C} give C with no match, so
                    // ApiCallRequired becomes true.
                    List<MobileKeyStatus> lstMobileKeyStatus = ReservationManager.GetInstance().GetAllMobileKeyStatuses();
                    if (lstMobileKeyStatus != null && lstMobileKeyStatus.Count > 0)
                    {
                        foreach (CurrentReservation item in currentReservations)
                        {
                            if (lstMobileKeyStatus.Find(x => x.PmsResId == item.PmsResId) == null)
                            {
                                ApiCallRequired = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        ApiCallRequired = true;
                    }
                    if (ApiCallRequired)
                    {
                        // Raised before the endpoint call; GetEndPoint, ProcessKeys, the SDK
                        // callbacks and the failure path of IssueMobileKeyAsync lower it again.
                        DalvirenConfig.AutoMobileKeyInProgress = true;
                        System.Console.WriteLine("***Auto-EndPoint Called");
                        // The whole filtered list is passed, including reservations that already
                        // have a status; IssueMobilekey later skips creating statuses for those.
                        // The returned output is discarded.
                        _ = await GetEndPoint(_reservationInteraction?.DeviceId(), currentReservations).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                DalvirenConfig.AutoMobileKeyInProgress = false;
                //Analytics - Crash 
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string>() { { "AutoMobilekey-", "ProcessMobileKeys" } });
                System.Console.WriteLine("***Auto-Exception" + ex.Message);
            }
        }

        /// <summary>
        /// This method will call get issue mobile key for each reservation and initialize endpoint at any time
        /// </summary>
        /// <param name="currentReservations">selected reservations</param>
        /// <param name="res">credential response from API</param>
        /// <returns></returns>
        private async Task ProcessKeys(List<CurrentReservation> currentReservations, CredentialResponse res)
        {
            // Failures are swallowed here, and the flag is lowered either way.
            try
            {
                // Grouping by property code gives one IssueMobilekey call per property, because a
                // key request carries a single PropertyCode. For example, reservations at P1, P1
                // and P2 produce two calls, and each call is awaited before the next one starts.
                var groups = currentReservations?.GroupBy(reservation => new { reservation.PropertyCode }
                                                         ).ToList(); ;
                if (groups != null)
                {
                    foreach (var grp in groups)
                    {
                        _ = await IssueMobilekey(grp.ToList(), res.EndpointId);

                    }
                }
                // Lowered only after every group has been awaited.
                DalvirenConfig.AutoMobileKeyInProgress = false;
            }
            catch (Exception)
            {
                DalvirenConfig.AutoMobileKeyInProgress = false;
            }
        }

        /// <summary>
        /// This method will call Get EndPoint Api with list of reservations and then will initialize that end point
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <param name="currentReservations">List</param>
        /// <returns></returns>
        public async Task<DalvirenEndPointOutput> GetEndPoint(string deviceId, List<CurrentReservation> currentReservations)
        {
            // Any exception lowers the flag and returns null. This includes an empty list reaching
            // selReservations[0] and a failure while reading the cached endpoint.
            try
            {
                // Works on a copy of the list, so the callbacks below still see the same
                // reservations if the caller's list changes later.
                List<CurrentReservation> selReservations = new List<CurrentReservation>(currentReservations);
                CredentialResponse lastEndPointResponse = GetPreviousEndpoint();
                
                bool IsActive = _reservationInteraction?.IsEndPointActive() ?? false;
                // The cached endpoint is reused only when the SDK also reports an active endpoint;
                // otherwise a new one is created even if a cache entry exists. On reuse, keys are
                // processed before the method returns and the result is marked IsFromCache.
                if (lastEndPointResponse != null && IsActive)
                {
                    System.Console.WriteLine("***Auto-EndPoint came from  cache" + lastEndPointResponse.EndpointId);
                    await ProcessKeys(selReservations, lastEndPointResponse);
                    return new DalvirenEndPointOutput() { CredentialResponse = new CredentialResponse() { EndpointId = lastEndPointResponse.EndpointId, InvitationCode = lastEndPointResponse.InvitationCode }, IsFromCache = true, Status = "success" };
                }
                else
                {
                    // Only the first reservation is sent to the endpoint API.
                    DalvirenEndPointOutput response = await ReservationManager.GetInstance().CreateEndPoint(deviceId,
                      _reservationInteraction?.DeviceInformation().DeviceName,
                      _reservationInteraction?.DeviceInformation().DeviceType,
                      selReservations[0], null);
                    // A missing response or credential lowers the flag, and the response is
                    // returned as is, possibly null.
                    if (response != null && response.CredentialResponse != null)
                    {
                        System.Console.WriteLine("***Auto-EndPoint API respose" + response.CredentialResponse.EndpointId);
                        // The response is returned right after this call. Keys are issued only
                        // from the success callback, once SDK initialization reports back.
                        _reservationInteraction?.InitializeEndPoint(response.CredentialResponse.InvitationCode, async () =>
                        {
                            System.Console.WriteLine("***Auto-EndPoint InitializeEndPoint Success" + response.CredentialResponse.EndpointId);
                            // The endpoint is cached before the active check, so it is stored even
                            // when the SDK then reports it inactive; reusing it later still
                            // requires IsEndPointActive.
                            SaveEndPointInfo(response.CredentialResponse);
                            if (_reservationInteraction?.IsEndPointActive() ?? false)
                            {
                                await ProcessKeys(selReservations, response.CredentialResponse);
                            }
                            else
                            {
                                System.Console.WriteLine("***Auto-EndPoint InitializeEndPoint Failed" + response.CredentialResponse.EndpointId);
                                DalvirenConfig.AutoMobileKeyInProgress = false;
                            }

                        }, (code, message) =>
                        {
                            System.Console.WriteLine("***Auto-EndPoint InitializeEndPoint Failed from sdk" + response.CredentialResponse.EndpointId);
                            // Marks as failed the same response object that this method returns.
                            response.Status = "fail";
                            // The in-progress flag is cleared whether or not the SDK supplies an
                            // error message.
                            DalvirenConfig.AutoMobileKeyInProgress=false;
                        });
                    }
                    else
                    {
                        DalvirenConfig.AutoMobileKeyInProgress = false;
                    }
                    return response;
                } 
            }
            catch (Exception)
            {
                DalvirenConfig.AutoMobileKeyInProgress = false;
                return null;
            }
        }

        /// <summary>
        /// Save end point
        /// </summary>
        /// <param name="credentialResponse">CredentialResponse</param>
        private void SaveEndPointInfo(CredentialResponse credentialResponse)
        {
            // Stored under a key derived from the member ID, so each member has a separate cached
            // endpoint, which GetPreviousEndpoint reads back.
            string jsonString = JsonConvert.SerializeObject(credentialResponse);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetEndPointKey(User?.profile?.memberId), jsonString);
        }

        /// <summary>
        /// Return the last endpoint
        /// </summary>
        /// <returns></returns>
        private CredentialResponse GetPreviousEndpoint()
        {
            // Deserialization errors go to HandleDeserializationError instead of being thrown.
            string statusCache = PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetEndPointKey(User?.profile?.memberId));
            return JsonConvert.DeserializeObject<CredentialResponse>(statusCache,
                                                                                               new JsonSerializerSettings()
                                                                                               {
                                                                                                   Error = HandleDeserializationError
                                                                                               });
        }

        /// <summary>
        /// This method will call Issue mobile key for list of reservations of same property
        /// </summary>
        /// <param name="reservations">List</param>
        /// <param name="endpoint">Endpoint</param>
        /// <returns></returns>
        public async Task<DalvirenMobileKeyOutput> IssueMobilekey(List<CurrentReservation> reservations, string endpoint)
        {
            // Success here means a non-empty VisionlineCredentialId. Otherwise nothing is stored
            // and the endpoint is not updated, but the output is still returned.
            DalvirenMobileKeyOutput issueMobileKey = await IssueMobileKeyAsync(reservations, endpoint);
            if (issueMobileKey != null && !string.IsNullOrEmpty(issueMobileKey.VisionlineCredentialId))
            {
                // Every stored status at this group's property gets the new credential ID,
                // including statuses of reservations that are not in this call. Callers pass one
                // property per list, so reservations[0] stands for the whole group.
                List<MobileKeyStatus> lstStatus = ReservationManager.GetInstance().GetAllMobileKeyStatuses();
                if(lstStatus != null && lstStatus.Count > 0)
                {
                    foreach (MobileKeyStatus item in lstStatus)
                    {
                        if(item.PropertyCode == reservations[0].PropertyCode)
                        {
                            item.MobileKeyNo = issueMobileKey.VisionlineCredentialId;
                        }
                    }
                    ReservationManager.GetInstance().SaveMobileKeys(lstStatus);
                }

                foreach (CurrentReservation item in reservations)
                {
                    // Only reservations without a status under their confirmation number get a new
                    // one; existing statuses were updated only through the property loop above.
                    if (ReservationManager.GetInstance().GetMobileKeyStatusByReservation(item.ConfirmationNumber) == null)
                    {
                        MobileKeyStatus statusObj = new MobileKeyStatus
                        {
                            EndPoint = issueMobileKey.CredentialResponse.EndpointId,
                            InvitationCode = issueMobileKey.CredentialResponse.InvitationCode,
                            ConfirmationNumber = item.ConfirmationNumber,
                            PropertyCode = item.PropertyCode,
                            CurrentKeyStatus = MobileKeyStatusType.RequestForKey,
                            MobileKeyNo = issueMobileKey.VisionlineCredentialId,
                            PmsResId = item.PmsResId,
                            RoomNo = item.MobileKeyRoomNumber,
                            MemberId = User?.profile?.memberId,
                            IsMobileKeyIssued = true
                        };

                        ReservationManager.GetInstance().SaveOrUpdateMobileKeystatus(statusObj);
                    }
                }
                // Runs after the statuses are saved; the callback only logs.
                _reservationInteraction?.UpDateEndPoint(()=> {
                    System.Console.WriteLine("***Auto-Update Endpoint Success");
                });
            }
            return issueMobileKey;
        }

        /// <summary>
        /// Call IssueMobileKey api
        /// </summary>
        /// <param name="reservations">List</param>
        /// <param name="endPoint">Endpoint</param>
        /// <returns>Task</returns>
        public async Task<DalvirenMobileKeyOutput> IssueMobileKeyAsync(List<CurrentReservation> reservations, string endPoint)
        {
            // Exceptions are reported to analytics, lower the in-progress flag and return null,
            // which IssueMobilekey treats as no key.
            try
            {
                IssueMobileKeyInput inputToIssueKey = new IssueMobileKeyInput();
                inputToIssueKey.MemberId = User.profile.memberId;
                inputToIssueKey.Doors = PrepareDoors(reservations);
                // Callers pass reservations from one property, so the first reservation supplies
                // the property code; an empty list throws and lands in the catch.
                inputToIssueKey.PropertyCode = reservations[0].PropertyCode;
                inputToIssueKey.MemberId = User.profile.memberId;
                inputToIssueKey.EndpointId = endPoint;
                DalvirenResult res = await APIHelper.GetInstance().RestService.IssueMobileKey(inputToIssueKey, User.token, 0);
                // Only a successful result with a message body is parsed; otherwise the error is
                // logged and null is returned.
                if (res != null && res.IsSuccess && res.ResponseMessage != null)
                {
                    DalvirenMobileKeyOutput mobileKeyOutput = JsonConvert.DeserializeObject<DalvirenMobileKeyOutput>(res.ResponseMessage,
                             new JsonSerializerSettings()
                             {
                                 Error = HandleDeserializationError
                             });

                    // Deserialization errors are swallowed, so mobileKeyOutput may be only partly
                    // filled.
                    if (mobileKeyOutput.CredentialResponse != null)
                    {
                        System.Console.WriteLine("***Auto-EndPoint Issue Mobile Key:" + mobileKeyOutput.VisionlineCredentialId);
                    }
                    else
                    {
                        System.Console.WriteLine("***Auto-EndPoint Issue Mobile Key Failed:" + mobileKeyOutput?.ErrorMessage);
                    }
                    // Returned even when CredentialResponse is missing; the caller judges success
                    // by VisionlineCredentialId.
                    return mobileKeyOutput;
                }
                else
                {
                    System.Console.WriteLine("***Auto-EndPoint Issue Mobile Key Failed:" + res?.ErrorMessage);
                }
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string>() { { "Method Name", "IssueMobileKeyAsync" } });
                DalvirenConfig.AutoMobileKeyInProgress = false;
                return null;
            }
        }

        /// <summary>
        /// This methos will prepare door list from input reservations
        /// </summary>
        /// <param name="reservations">List</param>
        /// <returns></returns>
        private List<Door> PrepareDoors(List<CurrentReservation> reservations)
        {
            // One door is built per reservation from its mobile key room number and PmsResId.
            List<Door> doors = new List<Door>();
            foreach (CurrentReservation item in reservations)
            {
                System.Console.WriteLine("***Auto-EndPoint Issue Mobile Key For :"+item.MobileKeyRoomNumber+"-"+item.PmsResId+"-"+item.PropertyCode);
                doors.Add(new Door { DoorNo = item.MobileKeyRoomNumber, PmsId = item.PmsResId });
            }
            // Doors with a duplicate PmsId are dropped and the first is kept. For example, (101,
            // A), (102, A) and (201, B) give the doors 101/A and 201/B.
            return doors?.GroupBy(x => x.PmsId).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// Handle json serialization error
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="errorArgs">ErrorEventArgs</param>
        public void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
        {
            // Logs the error and marks it handled so Json.NET continues instead of throwing; the
            // affected value is left unset, so results may be only partly filled.
            DALVIRENLoger.Write(errorArgs.ErrorContext.Error.Message, false);
            errorArgs.ErrorContext.Handled = true;
        }
    }
}

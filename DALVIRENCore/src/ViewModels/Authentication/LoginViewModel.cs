/*
 * Signs a member in and caches what later screens read. `PerformLoginAsync` sends the credentials
 * and stores the returned user info. It then calls `FetchMemberDashboardDataAsync`, which saves
 * the profile picture, the dashboard JSON and the account preference to local storage and applies
 * language and culture settings. Currency and language for that dashboard call come from a
 * preference saved by an earlier fetch. `LoginProcess` is set only by the interaction constructor
 * and decides whether a dashboard failure shows an error and clears the stored user info.
 * `GetEndPoint` waits for an automatic mobile key run to finish, then returns the Saflok endpoint
 * cached for the member, or creates one through `ReservationManager` and caches it.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Helper;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.Authentication
{
    public class LoginViewModel : BaseViewModel<LangLoginModel>
    {
        private ILoginViewInteraction ViewInteraction;
        /// <summary>
        /// True only when a view interaction was supplied. Dashboard failures are then shown to the
        /// user and undo the stored login; without it they are only logged.
        /// </summary>
        private bool LoginProcess;

        public DeviceMobileKeyInfo DeviceMobileKeyInfo { get; set; }

        public LoginViewModel()
        {
            LoginProcess = false;
        }

        public LoginViewModel(ILoginViewInteraction interaction)
        {
            ViewInteraction = interaction;
            LoginProcess = true;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        public async Task PerformLoginAsync(string username, string password)
        {
            // Reservation data is cleared before the network check, so it is gone even when the
            // device is offline and no login is attempted.
            PreferenceDataHelper.Instance.ClearReservationData();

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return;
            }

            try
            {
                IsBusy = true;
                var loginDetailResult = await APIHelper.GetInstance().RestService.DoLogin(username, password);

                if (loginDetailResult is null)
                {
                    return;
                }

                if (loginDetailResult.IsSuccess)
                {
                    // Deserialization errors go to `HandleDeserializationError`, so a malformed
                    // body can yield null here. In that case nothing is stored, and no success or
                    // failure is reported to the view.
                    var userInfo = JsonConvert.DeserializeObject<UserInfo>(loginDetailResult.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });

                    if (userInfo != null)
                    {
                        AppCenter.SetUserId(userInfo.profile.memberId);
                        // The login is recorded in App Center's error tracking, tagged with the
                        // member id, alongside setting that id as the App Center user.
                        Crashes.TrackError(new DalvirenApiLogger.LoginInfo(), new Dictionary<string, string>() {
                            { "MemberId", userInfo.profile.memberId }
                        });
                        // User info is stored and refreshed in the singleton before the dashboard
                        // fetch, which is passed the same object for its token and member id.
                        await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", userInfo.ToJson());
                        AppSingletonHelper.Current.RefreshObjectV1(userInfo, "userInfo");
                        await FetchMemberDashboardDataAsync(userInfo, 0);

                        // The password is stored only after the dashboard call returns. If that
                        // call throws inside its own catch, the login still continues to this
                        // step.
                        await PreferenceDataHelper.Instance.SetSensitiveInfo("password", password);
                        await AppConfigHelper.Current?.GetMarketingConsent();

                    }
                }
                else
                {
                    CommonUtility.ReportAPIFailureLog(loginDetailResult.ErrorMessage, "PerformLoginAsync");
                    // The failure body is read as a Dalviren error response, whose error code
                    // selects the popup text.
                    var errorresponse = JsonConvert.DeserializeObject<DALVIRENErrorResponse>(loginDetailResult.ErrorMessage);
                    ShowErrorMessage(errorresponse);
                }
                IsBusy = false;
            }
            catch (ArgumentNullException exceptionObj)
            {
                ViewInteraction?.UnexpectedErrorPopupForAndroid();
                ShowUnexpectedError();
                CommonUtility.ReportLog(exceptionObj, "PerformLoginAsync");
            }
            catch (Exception exceptionObj)
            {
                ViewInteraction?.UnexpectedErrorPopupForAndroid();
                ShowUnexpectedError();
                CommonUtility.ReportLog(exceptionObj, "PerformLoginAsync");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ShowErrorMessage(DALVIRENErrorResponse errorresponse)
        {
            var message = string.Empty;
            // A null error code falls through to the unexpected-error text. For example, "1505"
            // shows the account-locked message.
            switch (errorresponse.errorCode ?? string.Empty)
            {
                case "1504":
                    message = Language.Login_falied_please_activate_account;
                    break;
                case "1505":
                    message = Language.Login_accout_locked;
                    break;
                case "1506":
                    message = Language.Login_accout_deactivated;
                    break;
                case "1500":
                    message = Language.PopupLoginFailedMessageText;
                    break;
                case "1502":
                    message = Language.Login_failed_invalid_token;
                    break;
                default:
                    message = Language.Unexpected_error_popup_message;
                    break;
            }

            ViewInteraction?.DidReceiveFailure(Language.PopupLoginFailedTitleText, message);
            // The failure is sent both to the view callback and to the shared one-button popup.
            ShowMessageWithOneHandler(Language.PopupLoginFailedTitleText, message, Language.Go_green_ok, null);
        }

        /// <summary>
        /// `retry` is passed through to the dashboard API unchanged; login calls this with 0.
        /// Success reaches the view only when the response has a non-null dashboard.
        /// </summary>
        public async Task FetchMemberDashboardDataAsync(UserInfo userInfo, int retry = 0)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return;
            }

            try
            {
                var memberDashboardResult = await APIHelper.GetInstance().RestService.GetMemberDashBoardInfo(userInfo.token,
                                                userInfo.profile.memberId, GetCurrency(), GetLanguage(), retry);
                if (memberDashboardResult.IsSuccess)
                {
                    var memberDashBoardData = JsonConvert.DeserializeObject<MemberDashboardOutput>(memberDashboardResult.ResponseMessage);
                    DALVIRENLoger.WriteLine(memberDashboardResult.ResponseMessage, false);

                    if (memberDashBoardData != null)
                    {
                        if (memberDashBoardData.memberDashboard != null)
                        {
                            // The picture is saved under its own key and blanked in the object
                            // before it is re-serialized, so the cached dashboard JSON does not
                            // carry the picture.
                            var picture = memberDashBoardData.memberDashboard.ProfilePicture;
                            PreferenceDataHelper.Instance.SetStringFor("profilePicture", picture);
                            picture = null;
                            memberDashBoardData.memberDashboard.ProfilePicture = string.Empty;

                            // preference may be null or empty. In that case there is no first item
                            // and the language default below is skipped.
                            var preference = memberDashBoardData.memberDashboard?.preference.GetFirstItem();
                            // Notifications are off whenever there is no first preference item or
                            // its flag is null.
                            DalvirenConfig.NotificationEnabled = preference?.AppNotification ?? false;
                            if (preference != null && string.IsNullOrEmpty(preference.language))
                                memberDashBoardData.memberDashboard.preference[0].language = "ZH";

                            // The response is re-serialized after the picture is removed and the
                            // language is defaulted, so the stored dashboard profile holds these
                            // edited values.
                            memberDashboardResult.ResponseMessage = JsonConvert.SerializeObject(memberDashBoardData);
                            PreferenceDataHelper.Instance.SetStringFor("MemberDashboardProfile", memberDashboardResult.ResponseMessage);

                            AccountPreference accountPref = new AccountPreference();
                            accountPref.preference = memberDashBoardData.memberDashboard.preference;

                            // The same preference is stored under two keys. `GetCurrency` and
                            // `GetLanguage` read "accountPreference" for the next dashboard call.
                            PreferenceDataHelper.Instance.SetObjectKey("accountPreference", accountPref);
                            PreferenceDataHelper.Instance.SetObjectKey("AccountPreferenceProfile", accountPref);
                            AppConfigHelper.Current.SetLanguageBundlePriority();
                            CommonUtility.SetCultureInfo();
                            // The voucher cart is emptied only on instances built with a view
                            // interaction.
                            if (ViewInteraction != null)
                            {
                                PreferenceDataHelper.Instance.SetStringFor("BuyVoucherCartItems", string.Empty);
                            }
                            ViewInteraction?.DidReceiveSuccess();
                        }
                    }
                }
                else
                {
                    CommonUtility.ReportAPIFailureLog(memberDashboardResult.ErrorMessage, "FetchMemberDashboardDataAsync");
                    
                    // The stored user info is blanked only during login, so a background refresh
                    // failure keeps the member signed in.
                    if (LoginProcess)
                    {
                        ViewInteraction?.UnexpectedErrorPopupForAndroid();
                        ShowUnexpectedError();

                        await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", string.Empty);
                    }
                }
            }
            catch (Exception exceptionObj)
            {
                CommonUtility.ReportLog(exceptionObj, "FetchMemberDashboardDataAsync");

                if (LoginProcess)
                {
                    ViewInteraction?.UnexpectedErrorPopupForAndroid();
                    ShowUnexpectedError();

                    await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", string.Empty);
                }
            }
        }

        /// <summary>
        /// Falls back to "CNY" when no preference has been saved yet, as on a first login, or when
        /// the first item or its currency is null.
        /// </summary>
        private string GetCurrency()
        {
            var accPref = PreferenceDataHelper.Instance.GetObjectFromKey<AccountPreference>("accountPreference");
            if (accPref != null)
            {
                var preference = accPref.preference.GetFirstItem();
                return preference?.currency ?? "CNY";
            }

            return "CNY";
        }

        /// <summary>
        /// Follows the same fallback as `GetCurrency`, returning "ZH" when no saved preference or
        /// language is found.
        /// </summary>
        private string GetLanguage()
        {
            var accPref = PreferenceDataHelper.Instance.GetObjectFromKey<AccountPreference>("accountPreference");
            if (accPref != null)
            {
                var preference = accPref.preference.GetFirstItem();
                return preference?.language ?? "ZH";
            }

            return "ZH";
        }

        /// <summary>
        /// Method to get EndPoint Id
        /// </summary>
        /// <param name="reservation"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public async Task<DalvirenEndPointOutput> GetEndPoint(Reservation reservation, string deviceId)
        {
            var retryCount = 0;

            // This polls once a second while an automatic mobile key run is in progress, and it
            // always waits at least one second. Tracing `retryCount`: the 22nd pass sees 21,
            // forces the shared flag to false and exits after its delay, so the wait is at most
            // about 22 seconds.
            do
            {
                if (retryCount > 20) DalvirenConfig.AutoMobileKeyInProgress = false;
                retryCount++;
                await Task.Delay(1000);
            } while (DalvirenConfig.AutoMobileKeyInProgress);

            // A fresh info object is created on each call, so its endpoint is set only by this
            // call's cache or API result.
            DeviceMobileKeyInfo = new DeviceMobileKeyInfo();

            var getEndPointStatus = "Loggging EndPoint Status: ";
            var epInfo = GetPreviousEndpoint();
            // ViewInteraction is null on an instance built with the parameterless constructor,
            // so the call is skipped there.
            ViewInteraction?.IsSaflokEndPointActive();

            getEndPointStatus += "\nOur Cache EndPoint Data: ";
            if (epInfo is null)
                getEndPointStatus += "Empty";
            else
                getEndPointStatus += "\n " + epInfo.ToJson();

            // The API is called only when no endpoint is cached for the current member id.
            if (epInfo is null)
            {


                // Device name and type come from the view interaction. On an instance without one,
                // both are sent as null.
                var response = await ReservationManager.GetInstance().CreateEndPoint(deviceId, ViewInteraction?.DeviceInformation()?.DeviceName, ViewInteraction?.DeviceInformation()?.DeviceType, reservation?.ConvertToCurrentReservation());
                await Task.Delay(2000);
                getEndPointStatus += "\nTook From API \n " + response?.ToJson();

                if (response != null && response.CredentialResponse != null)
                {
                    SaveEndPointInfo(response.CredentialResponse);
                    DeviceMobileKeyInfo.Endpoint = response.CredentialResponse.EndpointId;

                }
                // The API result is returned even when it is null or has no credential response.
                // In those cases nothing is cached and no endpoint is recorded.
                return response;
            }
            else
            {
                DeviceMobileKeyInfo.Endpoint = epInfo.EndpointId;
                getEndPointStatus += "\nTook From Cache \n " + epInfo.ToJson();
                // The cached id and invitation code are wrapped as a successful response, with
                // `IsFromCache` set so callers can tell it apart from a newly created endpoint.
                return new DalvirenEndPointOutput
                {
                    CredentialResponse = new CredentialResponse()
                    {
                        EndpointId = epInfo.EndpointId,
                        InvitationCode = epInfo.InvitationCode
                    },
                    IsFromCache = true,
                    Status = "success"
                };

            }
        }

        /// <summary>
        /// Save Saflok endpoint info
        /// </summary>
        /// <param name="credentialResponse"></param>
        private void SaveEndPointInfo(CredentialResponse credentialResponse)
        {
            var saflokEndpointJson = Newtonsoft.Json.JsonConvert.SerializeObject(credentialResponse);
            // The storage key is built from the current user's member id, so each member has a
            // separate cached endpoint that `GetPreviousEndpoint` reads back with the same key.
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetSaflokEndPointKey(User?.profile?.memberId), saflokEndpointJson);
        }

        /// <summary>
        /// Get previous endpoint
        /// </summary>
        /// <returns></returns>
        private CredentialResponse GetPreviousEndpoint()
        {
            // Returns whatever the stored JSON holds for this member's key. Deserialization errors
            // are handled by `HandleDeserializationError` rather than thrown here.
            return JsonConvert.DeserializeObject<CredentialResponse>(
                PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetSaflokEndPointKey(User?.profile?.memberId)), new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                });
        }
    }
}

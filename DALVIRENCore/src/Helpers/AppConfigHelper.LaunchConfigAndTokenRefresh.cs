/*
 * Handles app start-up configuration and session token renewal. On first install it seeds a
 * default launch config under the preference key "appConfig". It picks the language bundle, sends
 * the stored config to the server, and saves the merged reply. It then shows a force-update or
 * terms prompt and applies the RWD failover switch. Token renewal refreshes the stored user tokens
 * and then reloads the dashboard and profile, or logs the user out. The two async flows are each
 * serialized by their own static semaphore, and GetLatestAppConfigAsync uses GetLocalAppConfig's
 * result directly, so it expects "appConfig" to have been seeded first.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Helper;
using DALVIREN.Core.Models.CopyWriteModels;
using static DALVIREN.Core.Services.DalvirenApiLogger;
using Newtonsoft.Json;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Core.ViewModels.ReservationModule;

namespace DALVIREN.Core.Helpers
{
    public partial class AppConfigHelper
    {
        /// <summary>
        /// Gate for GetLatestRefreshTokenAsync with one slot: one caller runs at a time and the
        /// rest wait in WaitAsync. Some paths give it back early, before the dashboard and profile
        /// reloads, so the next waiter can start while those calls are still running.
        /// </summary>
        private static SemaphoreSlim refreshTokenSem = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Gate for GetLatestAppConfigAsync with one slot, so two launch-config requests never run,
        /// save "appConfig" or show prompts at the same time.
        /// </summary>
        private static SemaphoreSlim LaunchConfigSem = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static counter, raised once for each renewal attempt made while the network is
        /// available, across all calls. It is only written into the success log line and is not
        /// reset in this code.
        /// </summary>
        private static int refreshTry = 0;
        /// <summary>
        /// When no "appConfig" key exists, it stores the defaults from GetInitialAppConfigData and
        /// marks the terms as not accepted, so VerifyVersion will show them later. On later runs
        /// only the force-update flag is cleared. htmlData is emptied only after the seeding, so
        /// the seeded appTncContent keeps whatever htmlData held before this call.
        /// </summary>
        void CheckNewInstalledAppVersion()
        {
            if (!PreferenceDataHelper.Instance.IsKeyExist("appConfig"))
            {
                var initialAppConfig = GetInitialAppConfigData();
                PreferenceDataHelper.Instance.SetObjectKey("appConfig", initialAppConfig);
                TermsAndConditionsAccepted = false;
                ApplicationForceUpdateStatus = false;
            }
            else
            {
                ApplicationForceUpdateStatus = false;
            }
            htmlData = string.Empty;
        }

        public void SetLanguageBundlePriority(bool initialSetup = false)
        {
            try
            {
                var isAppBundleSuccess = false;
                // Captured before any bundle change so the check at the end can tell whether the
                // language really switched. A missing helper counts as an empty string.
                var oldLanguage = CopyWriteHelper.Instance()?.CurrentLanguage ?? string.Empty;
                // The saved dashboard profile holds the server's language bundle. When none is
                // stored, the server bundle step is skipped.
                var userDasboardData = PreferenceDataHelper.Instance.GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile");

                if (userDasboardData != null)
                {
                    //Language bundle with server response bundle is having higher priority
                    isAppBundleSuccess = CopyWriteHelper.Instance().UpdateAppBundleWithSuccess(userDasboardData.memberDashboard);

                }

                // Both operands are bools, so the single & gives the same result as &&. The device
                // language is applied only when the server bundle did not apply and the caller
                // asked for initial setup. Otherwise the current language stays as it is.
                if (!isAppBundleSuccess & initialSetup)
                {
                    //No Language preference available, bundle will be set by device default language
                    SetDeviceLanguageToApp();
                }

                //Refresh only if there is a change
                if (oldLanguage != CopyWriteHelper.Instance().CurrentLanguage)
                {
                    // The two messages are posted to the main thread only on a real change, for
                    // example "EN" to "ZH". A call that leaves the language unchanged publishes
                    // nothing.
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        DALVIRENMessenger.GetInstance()?.Publish<LangModel>();
                        DALVIRENMessenger.GetInstance()?.Publish<OfferRefreshMessage>();
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and not rethrown, so GetLatestAppConfigAsync carries on
                // after this call even if it throws.
                CommonUtility.ReportLog(ex, "SetLanguageBundlePriority");
            }
        }

        void SetDeviceLanguageToApp()
        {
            // Falls back to "ZH" when there is no native interaction or it returns null. The code
            // is uppercased before the bundle setup, so "en" becomes "EN".
            var deviceLanguage = NativeInteraction?.LocalDeviceLanguage() ?? "ZH";
            CopyWriteHelper.Instance().SetUpLanguageBundle(deviceLanguage.ToUpper());
        }
        /// <summary>
        /// Both strings are parsed as doubles. Example: current "2.1" and new "2.3" gives
        /// VersionGreater, and "2.1" against "2.1" gives VersionSame. A lower new version, an empty
        /// string, or text that does not parse gives None. Because the values are compared as
        /// numbers, "2.10" counts as equal to "2.1".
        /// </summary>
        public AppVersionStatus GetAppVersionStatus(string newVersionString)
        {
            if (!string.IsNullOrEmpty(newVersionString))
            {
                double currentVersion = 1;
                double latestVersion = 1;
                if (double.TryParse(ApplicationVersion, out currentVersion) && double.TryParse(newVersionString, out latestVersion))
                {
                    if (latestVersion > currentVersion)
                        return AppVersionStatus.VersionGreater;

                    if (latestVersion == currentVersion)
                        return AppVersionStatus.VersionSame;
                }
            }
            return AppVersionStatus.None;
        }
        /// <summary>
        /// Returns true only when both strings are present, both parse, and the new value is
        /// strictly larger. For example "1.0" to "1.1" is true. An equal, lower, empty or
        /// unparsable version gives false, so a missing version alone never triggers the terms
        /// prompt.
        /// </summary>
        public bool IsAppTnCVersionUpdated(string currentTnCVersionString, string newTnCVersionString)
        {
            if (!string.IsNullOrEmpty(newTnCVersionString) && !string.IsNullOrEmpty(currentTnCVersionString))
            {
                double currentTnCVersion = 1;
                double latestTnCVersion = 1;
                if (double.TryParse(currentTnCVersionString, out currentTnCVersion) && double.TryParse(newTnCVersionString, out latestTnCVersion))
                {
                    if (latestTnCVersion > currentTnCVersion)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// These defaults seed the store on first run and are the fallback source in
        /// CompareValuesAndUpdate. Language is read from the helper when called, so it matches
        /// whichever bundle is active at that moment.
        /// </summary>
        AppConfigOutput GetInitialAppConfigData()
        {
            return new AppConfigOutput
            {
                appTncVersion = "1.0",
                appVersion = ApplicationVersion,
                appOS = OS,
                tncURL = "https://www.staysrewards.example/en/privacy-policy.html",
                tncVersion = "1.0",
                appTncContent = htmlData,
                forceUpdateApp = false,
                Language = CopyWriteHelper.Instance().CurrentLanguage
            };
        }

        public AppConfigOutput GetLocalAppConfig()
        {
            // Deserializes the raw JSON string stored under "appConfig". Callers treat the result
            // differently: CompareValuesAndUpdate and IsBuyVoucherEnable fall back with ??, while
            // GetLatestAppConfigAsync uses it directly.
            return JsonConvert.DeserializeObject<AppConfigOutput>(PreferenceDataHelper.Instance.GetStringFor("appConfig"));
        }

        /// <summary>
        /// A server forceUpdateApp of true wins: only the update screen is queued and the terms
        /// check is skipped. Otherwise the terms are shown when their version went up or they have
        /// not yet been accepted. The flag is then set to false, so the next check shows them again
        /// unless it is set to true in between.
        /// </summary>
        void VerifyVersion(AppConfigOutput currentAppConfig, AppConfigOutput latestAppConfig)
        {
            if (latestAppConfig?.forceUpdateApp == true)
            {
                ApplicationForceUpdateStatus = true;
                // The flag is set at once, while the native update screen is only queued to the
                // main thread.
                MainThread.BeginInvokeOnMainThread(() => NativeInteraction?.ShowForceApplicationUpdate());
            }
            else
            {
                if (IsAppTnCVersionUpdated(currentAppConfig?.appTncVersion, latestAppConfig?.appTncVersion) || !TermsAndConditionsAccepted)
                {
                    MainThread.BeginInvokeOnMainThread(() => NativeInteraction?.ShowUpdatedTermsAndConditions());
                    TermsAndConditionsAccepted = false;
                }
            }
        }

        void SaveAppLaunchConfig(AppConfigOutput appConfig)
        {
            // The reply is merged before it is saved, so fields the server left null keep their
            // earlier stored values.
            appConfig = CompareValuesAndUpdate(appConfig);
            var newappLaunchConfigString = JsonConvert.SerializeObject(appConfig);
            DALVIRENLoger.WriteLine("==============================================");
            DALVIRENLoger.WriteLine("Saving latest AppConfig JSON: \n " + newappLaunchConfigString);
            PreferenceDataHelper.Instance.SetStringFor("appConfig", newappLaunchConfigString);
        }

        /// <summary>
        /// For each of the seven listed fields, a null from the server keeps the stored value, or
        /// the default when nothing is stored. For example, a reply without tncURL keeps the
        /// previous URL. Fields not listed here, such as forceUpdateApp, are saved exactly as
        /// received. Language and Location are always replaced with the current app language and
        /// device location, whatever the reply held.
        /// </summary>
        AppConfigOutput CompareValuesAndUpdate(AppConfigOutput updatedConfig)
        {
            var oldAppConfig = GetLocalAppConfig() ?? GetInitialAppConfigData();
            updatedConfig.appOS = updatedConfig.appOS ?? oldAppConfig.appOS;
            updatedConfig.appTncContent = updatedConfig.appTncContent ?? oldAppConfig.appTncContent;
            updatedConfig.appTncVersion = updatedConfig.appTncVersion ?? oldAppConfig.appTncVersion;
            updatedConfig.appVersion = updatedConfig.appVersion ?? oldAppConfig.appVersion;
            updatedConfig.messageId = updatedConfig.messageId ?? oldAppConfig.messageId;
            updatedConfig.tncURL = updatedConfig.tncURL ?? oldAppConfig.tncURL;
            updatedConfig.tncVersion = updatedConfig.tncVersion ?? oldAppConfig.tncVersion;

            updatedConfig.Language = CopyWriteHelper.Instance()?.CurrentLanguage ?? NativeInteraction?.LocalDeviceLanguage();
            // When the native side gives no location, this falls back to the two-letter ISO
            // language code of the current UI culture, for example "en".
            updatedConfig.Location = NativeInteraction?.LocalDeviceLocation() ?? System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return updatedConfig;
        }
        /// <summary>
        /// Holds LaunchConfigSem for the whole run. It checks for a jailbreak and for a network,
        /// sets the language, and sends the stored config as the request. It then saves the merged
        /// reply, checks the version and terms, and applies the RWD switch. Every exit inside the
        /// try releases the gate exactly once, through either an early release or the finally
        /// block.
        /// </summary>
        public async Task GetLatestAppConfigAsync()
        {
               await LaunchConfigSem.WaitAsync();
               DALVIRENLoger.WriteLine("GetLatestAppConfigAsync ", true);
               // A device reported as jailbroken gets the popup, and no config request is sent.
               if (CheckDeviceJailBroken()) return;
               var released = false;
               try
                {
                    //Dont make any requests if network is not available
                    if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                    {
                      // Released before each early return and at the end; the flag keeps the
                      // finally block below from releasing again and letting a second waiter in
                      // beside the one now holding it.
                      LaunchConfigSem.Release();
                      released = true;
                      return;
                    }

                    // Runs with initialSetup true before the stored config is read, so the
                    // Language sent in the request reflects the bundle just chosen.
                    SetLanguageBundlePriority(true);
                    var currentAppConfigData = GetLocalAppConfig();

                    // These changes apply to the request copy only. The terms content is emptied
                    // and appVersion is set to the running build before the object goes to
                    // GetAppLaunchConfig. The same object is later passed to VerifyVersion as the
                    // current config, so its appTncVersion is still the stored value.
                    currentAppConfigData.appTncContent = string.Empty;
                    currentAppConfigData.appVersion = ApplicationVersion;
                    currentAppConfigData.Language = CopyWriteHelper.Instance().CurrentLanguage?? NativeInteraction?.LocalDeviceLanguage();
                    // Unlike CompareValuesAndUpdate, this falls back to the fixed string "LR"
                    // rather than a culture code.
                    currentAppConfigData.Location = NativeInteraction?.LocalDeviceLocation() ?? "LR";

                    var latestAppConfigResponse = await APIHelper.GetInstance().RestService.GetAppLaunchConfig(currentAppConfigData);

                    if (!latestAppConfigResponse.IsSuccess)
                    {
                        DALVIRENLoger.WriteLine("GetLatestAppConfigAsync IsSuccess", true);
                        DALVIRENLoger.WriteLine("=============== App Config failed ===============");
                        LaunchConfigSem.Release();
                        released = true;
                        return;
                    }

                    // The reply body is a full config. It is saved before VerifyVersion runs, but
                    // the comparison uses currentAppConfigData, which was read before the request,
                    // so the terms version rise is still detected.
                    var latestAppConfig = JsonConvert.DeserializeObject<AppConfigOutput>(latestAppConfigResponse.ResponseMessage);
                    SaveAppLaunchConfig(latestAppConfig);

                    VerifyVersion(currentAppConfigData, latestAppConfig);

                    // Written through the property into preferences. A null config or a missing
                    // flag stores false, and VerifyAndNavigateToRwd is called only after the new
                    // value is stored.
                    FailoverSwitchForRWDNavigation = latestAppConfig?.IsRWDEnabled ?? false;
                    VerifyAndNavigateToRwd();
                    LaunchConfigSem.Release();
                    released = true;
                }
                catch (Exception ex)
                {
                    // Exceptions are reported and swallowed. The finally block then releases the
                    // gate because released is still false.
                    CommonUtility.ReportLog(ex, "GetLatestAppConfigAsync");
                }
                finally {
                // Only a path that has not released yet (an exception) releases here.
                try
                {
                    // Releasing a full SemaphoreSlim throws SemaphoreFullException. This catch
                    // only logs the stack trace, so the exception does not leave the finally
                    // block.
                    if (!released) LaunchConfigSem.Release();
                }
                catch (Exception ex) {
                   DALVIRENLoger.WriteLine(ex.StackTrace);
                }
              }
           }

        /// <summary>
        /// Both getters read the strings that GetMarketingConsent saves. Until a successful call
        /// has stored them, they return whatever GetStringFor gives for a missing key.
        /// </summary>
        public string MarketingConsentForLoginOrJoinAndBookCase { get { return PreferenceDataHelper.Instance.GetStringFor("MarketingConsentForLoginOrJoinAndBookCase"); } }
        public string MarketingConsentForBookAsGuestCase { get { return PreferenceDataHelper.Instance.GetStringFor("MarketingConsentForBookAsGuestCase"); } }

        /// <summary>
        /// The request always uses member id "0". The language comes from the saved user
        /// preferences when a user is signed in, and from the device otherwise, and is sent in
        /// lower case. A failed response or an exception leaves both stored strings as they were,
        /// and both are written only after the reply is parsed.
        /// </summary>
        public async Task GetMarketingConsent()
        {
            try
            {
                var request = new MarketingConsentRequest();
                request.MemberId = "0";
                var langCode = AppSingletonHelper.Current.User != null ? PreferenceDataHelper.Instance.GetUserPreferences().language : NativeInteraction?.LocalDeviceLanguage();
                request.Language = langCode.ToLower();
                var response = await APIHelper.GetInstance().RestService.GetMarketingConsent(request);
                if (!response.IsSuccess)
                {
                    DALVIRENLoger.WriteLine("MarkettingConsentResponse IsSuccess", true);
                    DALVIRENLoger.WriteLine("=============== MarkettingConsentResponse failed ===============");
                    return;
                }

                var marketingContentResponse = JsonConvert.DeserializeObject<MarketingConsentResponse>(response.ResponseMessage);
                PreferenceDataHelper.Instance.SetStringFor("MarketingConsentForLoginOrJoinAndBookCase", marketingContentResponse.Content.MarketingConsentForLoginOrJoinAndBookCase);
                PreferenceDataHelper.Instance.SetStringFor("MarketingConsentForBookAsGuestCase",marketingContentResponse.Content.MarketingConsentForBookAsGuestCase);
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetMarketingConsent");
            }
        }

     
        /// <summary>
        /// Returns true only when the native side reports a jailbreak. A missing NativeInteraction
        /// counts as not jailbroken, and an exception is reported and gives false.
        /// </summary>
        bool CheckDeviceJailBroken()
        {
            try
            {
                var isJailBroken = NativeInteraction?.IsDeviceJailBroken() == true;
                if(isJailBroken)
                   MainThread.BeginInvokeOnMainThread(() => NativeInteraction?.ShowJailbrokenPopup());
                return isJailBroken;

            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "CheckDeviceJailBroken");
                return false;
            }
        }
        /// <summary>
        /// Serializes token renewal through refreshTokenSem. The token is renewed only when it has
        /// expired or forceRefresh is set; otherwise the gate is released and the dashboard and
        /// profile are simply reloaded. A successful renewal stores the new tokens and reloads the
        /// same data. A failure either waits, retries once, or logs the user out, depending on the
        /// error code. Endpoint is only copied into App Center reports and logs.
        /// </summary>
        public async Task GetLatestRefreshTokenAsync(bool forceRefresh = false, string Endpoint = "")
        {
            // The wait comes before the network check, which is why the offline branch at the end
            // must also release.
            await refreshTokenSem.WaitAsync();
            // Set where a path below gives the semaphore back early, so the finally does not
            // release it again and let a second waiter in beside the one now holding it.
            var released = false;
            if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                try
                {
                    bool LogoutState = false;
                    refreshTry++;
                    // The user record is read as JSON from secure storage. When it deserializes to
                    // null, nothing else happens and the finally block releases the gate.
                    var User = await PreferenceDataHelper.Instance.GetSensitiveInfoAsync("userInfo");
                    var user = JsonConvert.DeserializeObject<UserInfo>(User);
                    if (user != null)
                    {
                        // Tags later App Center reports with this member id.
                        AppCenter.SetUserId(user.profile.memberId);

                        if (CommonUtility.IsTokenExpired() || forceRefresh)
                        {

                            var responce = await APIHelper.GetInstance().RestService.DoRefreshToken(user.token, user.refreshToken, nameof(AppConfigHelper));
                            // An empty object, used only as the error argument for the TrackError
                            // call below.
                            RefreshTokenResponseData responsedata = new RefreshTokenResponseData();
                            var responseDetails = new Dictionary<string, string>() { { "Response", "***" } };
                            responseDetails.Add("Token Renewal Success code ", responce.StatusCode.ToString());
                            responseDetails.Add("Token Renewal Error Code", responce.ErrorCode);
                            responseDetails.Add("Token Renewal ERROR Message", responce.ErrorMessage);
                            responseDetails.Add("Endpoint", Endpoint);
                            // Every renewal response, success or not, is sent to App Center as a
                            // tracked error with its status and endpoint, so it can be traced. Its
                            // body, which holds the new tokens, is masked.
                            Crashes.TrackError(responsedata, responseDetails);
                            if (responce.IsSuccess)
                            {
                                DALVIRENLoger.Write("Token Renewd Scuessfully " + refreshTry);
                                UserInfo userInfo = JsonConvert.DeserializeObject<UserInfo>(responce.ResponseMessage);
                                // Updates the in-memory session first, then persists the same data
                                // as JSON under "userInfo".
                                AppSingletonHelper.Current.RefreshObjectV1(userInfo, "userInfo");
                                var tokenData = new Dictionary<string, string>();
                                tokenData.Add("MemberId", user.profile.memberId);
                                tokenData.Add("Endpoint", Endpoint);
                                Crashes.TrackError(new SaveTokenData(), tokenData);
                                var userString = JsonConvert.SerializeObject(userInfo);
                                await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", userString);
                                // Thread.Sleep blocks the current thread for 2000 ms instead of
                                // yielding, and the gate is still held during that time.
                                Thread.Sleep(2000);
                                try
                                {
                                    // Released before the dashboard and profile fetches, so other
                                    // waiting callers go ahead while those calls run. The finally
                                    // block then does not release again.
                                    refreshTokenSem.Release();
                                    released = true;
                                    DALVIRENLoger.Write("Semaphore released for GetLatestRefreshTokenAsync - IsSuccess", true);
                                }
                                catch (Exception)
                                {
                                    DALVIRENLoger.Write("Trying to relasee GetLatestRefreshTokenAsync twise", true);
                                }
                                // The dashboard is fetched before the profile, and
                                // AppConfigSuccess is raised only after both awaits finish without
                                // throwing.
                                var loginViewModel = new DALVIREN.Core.ViewModels.Authentication.LoginViewModel();
                                await loginViewModel.FetchMemberDashboardDataAsync(userInfo, 1);
                                await ReservationManager.GetInstance().GetMemberProfile(userInfo, 1);
                                NativeInteraction?.AppConfigSuccess();
                                userInfo = null;
                            }
                            else
                            {
                                DALVIRENLoger.Write("Token Renewal failed HTTPStatus " + responce.StatusCode.ToString() + " Error :" + responce.ErrorCode);
                                DALVIRENLoger.Write("Token Renewal failed ERROR " + responce.ErrorMessage + " Error :" + responce.ErrorMessage);

                                // Error code "999" never logs out: after a 2-second pause the
                                // stored tokens are kept, and a later call can try again.
                                if (!string.IsNullOrEmpty(responce.ErrorCode) && responce.ErrorCode == "999")
                                {
                                    LogoutState = false;
                                    Thread.Sleep(2000);
                                }
                                else if (responce.ErrorCode == "1503" && RefreshTokenCount == 0)
                                {
                                    RefreshTokenCount = RefreshTokenCount + 1;
                                    LogoutState = false;
                                    Thread.Sleep(2000);
                                    refreshTokenSem.Release();
                                    released = true;
                                    await GetLatestRefreshTokenAsync(true);
                                }
                                else
                                {
                                    // Any other error code, including an empty one, marks the user
                                    // for logout. A ForcedLogout report is tracked with the
                                    // status, message, endpoint and code, and the logs are synced
                                    // together with the response body.
                                    LogoutState = true;
                                    var Data = new Dictionary<string, string>();
                                    Data.Add("MemberId", user.profile?.memberId ?? "unknown");
                                    Data.Add("Status", responce?.StatusCode.ToString());
                                    Data.Add("Responce", responce?.ErrorMessage?.ToString());
                                    Data.Add("Endpoint", Endpoint);
                                    Data.Add("Error Code", responce.ErrorCode);
                                    Crashes.TrackError(new ForcedLogout(), Data);
                                    await DALVIRENLoger.SyncTValLogsAsync(responce.ResponseMessage);
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                refreshTokenSem.Release();
                                released = true;
                                DALVIRENLoger.Write("Semaphore released for GetLatestRefreshTokenAsync - IsTokenExpired = true", true);
                                Crashes.TrackError(new SaveTokenData(), new Dictionary<string, string>() { ["Endpoint"] = Endpoint });
                                var loginViewModel = new DALVIREN.Core.ViewModels.Authentication.LoginViewModel();
                                await loginViewModel.FetchMemberDashboardDataAsync(AppSingletonHelper.Current.User, 1);
                                await ReservationManager.GetInstance().GetMemberProfile(AppSingletonHelper.Current.User, 1);
                                NativeInteraction?.AppConfigSuccess();

                            }
                            catch (Exception)
                            {
                                DALVIRENLoger.Write("Trying to relasee GetLatestRefreshTokenAsync twise", true);
                            }
                        }
                    }

                    // The logout is queued to the main thread only after the whole attempt has
                    // finished, and before the finally block releases the gate.
                    if (LogoutState)
                    {
                        MainThread.BeginInvokeOnMainThread(() => NativeInteraction?.LogoutUser(true));
                    }

                }
                catch (Exception ex)
                {
                    // Failures here, such as a deserialization error, are reported and not
                    // rethrown, and the finally block still runs.
                    CommonUtility.ReportLog(ex, "GetLatestRefreshTokenAsync");
                }
                finally
                {
                    try
                    {
                        if (!released) refreshTokenSem.Release();
                    }
                    catch (Exception)
                    {
                        DALVIRENLoger.Write("Trying to relasee GetLatestRefreshTokenAsync twise", true);
                    }
                    DALVIRENLoger.Write("Semaphore released for GetLatestRefreshTokenAsync - Finnally", true);
                }
            }
            else
            {
                // When offline, no attempt is made and refreshTry stays unchanged. The gate is
                // given back at once, since the finally block belongs only to the online branch.
                refreshTokenSem.Release();
            }
        }

        internal void NotificationStatusChanged(bool status)
        {
            NativeInteraction?.NotificationStatusUpdated(status);
        }

        /// <summary>
        /// Queues the same native logout that the failed-renewal path uses, on the main thread.
        /// </summary>
        public void Logout()
        {
            MainThread.BeginInvokeOnMainThread(() => NativeInteraction?.LogoutUser(true));
        }

        public string GetDeviceModelName()
        {
            return NativeInteraction?.GetDeviceModelName();
        }

        public string GetOSDetails()
        {
            return NativeInteraction?.GetOSDetails();
        }

        /// <summary>
        /// Returns the stored IsBuyVouchersBlocked value. When GetLocalAppConfig or that value is
        /// null, it yields true.
        /// </summary>
        public bool IsBuyVoucherEnable
        {
            get
            {
                return GetLocalAppConfig()?.IsBuyVouchersBlocked ?? true;
            }
        }

        /// <summary>
        /// Stored under "FailoverSwitch" in preferences, so it keeps its value across restarts.
        /// GetLatestAppConfigAsync overwrites it after each successful config fetch.
        /// </summary>
        public bool FailoverSwitchForRWDNavigation
        {
            get { return PreferenceDataHelper.Instance.GetBoolFor("FailoverSwitch"); }
            set { PreferenceDataHelper.Instance.SetBoolFor("FailoverSwitch", value); }
        }
    }
}

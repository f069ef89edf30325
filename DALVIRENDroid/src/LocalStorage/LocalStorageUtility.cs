/*
 * Keeps the app's local state on the device in key-value preferences, mostly as JSON strings, and
 * hands parsing and merge rules to LocalStorageHelper. Callers reach it through the single shared
 * instance and pair a Save or Update call with the matching getters. Config, dashboard, account
 * preference and reservation data go through Xamarin.Essentials Preferences. User info and the
 * profile picture are read from and written to PreferenceDataHelper instead. The dashboard and
 * user-info getters re-read and re-parse the stored JSON on every call, so they always reflect the
 * most recent write.
 */
using Android.App;
using Android.Graphics;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.DataModel;
using Java.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DALVIREN.Droid.LocalStorage
{
    public class LocalStorageUtility
    {
        /// <summary>
        /// Static initialisers run once, so this calendar keeps the locale that CurrentLocacle
        /// returned the first time the class was touched; later culture changes do not update it.
        /// </summary>
        public static Calendar GlobalCalendar = Java.Util.Calendar.GetInstance(CurrentLocacle);

        /// <summary>
        /// Backing field for the lazily created single instance returned by GetInstance.
        /// </summary>
        static LocalStorageUtility _localStorageUtility;
        /// <summary>
        /// Name of a separate preferences store; only ClearAll uses it, while every Get and Set
        /// here uses the default store.
        /// </summary>
        readonly string SHAREDPREFCONSTANT = "DALVIRENSharedPref";

        /// <summary>
        /// Private so that instances can only come from GetInstance.
        /// </summary>
        LocalStorageUtility()
        {
        }

        /// <summary>
        /// Maps the app culture onto one of two Java locales.
        /// </summary>
        public static Java.Util.Locale CurrentLocacle
        {
           get
            {
                // Sets the culture info first if it is still null, so the Name check below has a
                // value to read.
                if (CommonUtility.CultureInfo == null)
                {
                    CommonUtility.SetCultureInfo();
                }
                // Only an exact "zh-CN" gives Chinese; for example "zh-TW" or "en-US" both fall
                // through to English.
                if (CommonUtility.CultureInfo.Name == "zh-CN")
                    return Java.Util.Locale.Chinese;
                else
                    return Java.Util.Locale.English;
            }

        }

        /// <summary>
        /// Creates the instance on the first call; every later call returns that same object.
        /// </summary>
        public static LocalStorageUtility GetInstance()
        {
            if (_localStorageUtility == null)
            {
                _localStorageUtility = new LocalStorageUtility();
            }
            return _localStorageUtility;
        }

        /// <summary>
        /// Returns 1 until UpdateAppOpenedVal stores another value under "APPFIRSTTIME".
        /// </summary>
        public int IsAppOpenedFirstTime()
        {
            return Preferences.Get("APPFIRSTTIME", 1);
        }

        public void UpdateAppOpenedVal(int val)
        {
            Preferences.Set("APPFIRSTTIME", val);
        }

        public void SaveAppLaunchConfig(AppConfigOutput appconfigop)
        {
            // The whole config is stored as a single JSON string, and GetAppLaunchConfig returns
            // it unparsed.
            Preferences.Set("AppConfigOutput", JsonConvert.SerializeObject(appconfigop));
        }

        /// <summary>
        /// Target version and force-update flag go under two separate keys, read back by
        /// GetTargetAppApiVersion and IsForceupdateNeededLaunchingApp.
        /// </summary>
        public void SaveForceUpdateData(string apitargetversion, bool isForceupdateNeeded)
        {
            Preferences.Set("ApiTargetVersion", apitargetversion);
            Preferences.Set("ForceUpdateNeeded", isForceupdateNeeded);
        }

        public string GetTargetAppApiVersion()
        {
            // Returns "" when no version has been saved yet.
            return Preferences.Get("ApiTargetVersion", "");
        }

        public bool IsForceupdateNeededLaunchingApp()
        {
            // Returns false until SaveForceUpdateData has stored a flag.
            return Preferences.Get("ForceUpdateNeeded", false);
        }

        public string GetAppLaunchConfig()
        {
            return Preferences.Get("AppConfigOutput", "");
        }

        /// <summary>
        /// Compares a freshly received config with the stored one; the comparison rule itself lives
        /// in LocalStorageHelper.
        /// </summary>
        public bool IsApplicationLaunchConfigMatches(AppConfigOutput newAppConfigOutput)
        {
            string existingJsonData = GetAppLaunchConfig();
            // With nothing stored, the result is false, so a first launch counts as a mismatch.
            if (existingJsonData.Equals(""))
            {
                return false;
            }

            AppConfigOutput oldAppConfigoutput = JsonConvert.DeserializeObject<AppConfigOutput>(existingJsonData);
            return LocalStorageHelper.GetInstance().IsApplicationLaunchConfigMatches(newAppConfigOutput, oldAppConfigoutput);
        }

        /// <summary>
        /// Stores the full dashboard JSON, which every dashboard getter below reads back.
        /// </summary>
        public void SaveDashboardData(MemberDashboardOutput memberDashboard)
        {
            Preferences.Set("MemberDashboardProfile", JsonConvert.SerializeObject(memberDashboard));
            // The picture is also copied into PreferenceDataHelper so GetProfileImageBase64 can
            // read it without parsing the dashboard; when memberDashboard is null the earlier
            // picture entry stays as it was.
            if (memberDashboard.memberDashboard != null)
            {
                var profilePicture = memberDashboard.memberDashboard.ProfilePicture;
                PreferenceDataHelper.Instance.SetStringFor("profilePicture", profilePicture);
            }
        }

        public string GetAccountPreference()
        {
            // Raw JSON written by UpdateAccountPreferences, or "" if never written; the preference
            // getters further down parse it.
            return Preferences.Get("accountPreference", "");
        }

        public string GetmemberDashboardProfile()
        {
            return Preferences.Get("MemberDashboardProfile", "");
        }

        public void SaveTermsAcceptedPreferences(bool IsAccepted)
        {
            Preferences.Set("TermsAccepted", IsAccepted);
        }

        public bool GetTermsAcceptedPreferences()
        {
            // Defaults to false, so terms count as not accepted until
            // SaveTermsAcceptedPreferences(true) runs.
            return Preferences.Get("TermsAccepted", false);
        }

        public string GetUserName()
        {
            // User info comes from PreferenceDataHelper's sensitive store under "userInfo", not
            // from Preferences.
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            return LocalStorageHelper.GetInstance().GetUserName(jsonData);
        }

        public UserProfile GetuserProfile()
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            // An empty or missing entry skips parsing and ends at the null return.
            if (!string.IsNullOrEmpty(jsonData))
            {
                UserInfo userInfo = JsonConvert.DeserializeObject<UserInfo>(jsonData);
                if (userInfo != null && userInfo.profile != null)
                    return userInfo.profile;
            }

            return null;
        }

        /// <summary>
        /// Returns null when the stored info has no profile, even though other fields such as the
        /// token may be present.
        /// </summary>
        public UserInfo GetUserInfo()
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            if (!string.IsNullOrEmpty(jsonData))
            {
                UserInfo userInfo = JsonConvert.DeserializeObject<UserInfo>(jsonData);
                if (userInfo != null && userInfo.profile != null)
                    return userInfo;
            }
            return null;
        }

        /// <summary>
        /// Replaces only the profile inside the stored user info and then writes the whole object
        /// back as JSON.
        /// </summary>
        public async Task UpdateUserProfile(UserProfile userProfile)
        {
            UserInfo userInformation = GetUserInfo();
            // When no profile is stored, the replacement is skipped and the object read back is
            // written unchanged.
            if (userInformation != null && userInformation.profile != null)
            {
                userInformation.profile = userProfile;
            }

            await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", userInformation.ToJson());
        }

        public void UpdateAccountPreferences(AccountPreference accountPreference)
        {
            Preferences.Set("accountPreference", JsonConvert.SerializeObject(accountPreference));
        }

        /// <summary>
        /// Gives the token only when a profile is also present; otherwise the result is "" rather
        /// than null.
        /// </summary>
        public string GetUserToken()
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            if (!string.IsNullOrEmpty(jsonData))
            {
                UserInfo userInfo = JsonConvert.DeserializeObject<UserInfo>(jsonData);
                if (userInfo != null && userInfo.profile != null)
                    return userInfo.token;
            }

            return "";
        }

        public string GetUserFullName()
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            return LocalStorageHelper.GetInstance().GetUserFullName(jsonData);
        }

        public bool IsUserProfileAvailable()
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            return LocalStorageHelper.GetInstance().IsUserProfileAvailable(jsonData);
        }

        public string GetMemberRegistrationDate()
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            return LocalStorageHelper.GetInstance().GetMemberRegistrationDate(jsonData);
        }

        public string GetMemberRegistrationNo()
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            return LocalStorageHelper.GetInstance().GetMemberRegistrationNo(jsonData);
        }

        /// <summary>
        /// Each dashboard getter reads the latest "MemberDashboardProfile" string and passes it to
        /// the helper, with "" when nothing has been saved.
        /// </summary>
        public string GetTierCode()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetTierCode(jsonData);
        }

        public MemberPointsandTier GetMemeberDashboardPointsandTier()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetMemeberDashboardPointsandTier(jsonData);
        }

        public string GetDalvirenPoints()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetDalvirenPoints(jsonData);
        }

        public List<ExpiringPoint> GetExpiringPointsList()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetExpiringPointsList(jsonData);
        }

        public string GetTotalSpendPoints()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetTotalSpendPoints(jsonData);
        }

        public string GetNextTierRemainingPoints()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetNextTierRemainingPoints(jsonData);
        }

        public string GetUserPrefferedCurrency()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetUserPrefferedCurrency(jsonData);
        }

        public string GetNextTierPoints()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetNextTierPoints(jsonData);
        }

        /// <summary>
        /// The helper's value is converted to a float here, so callers receive a number rather than
        /// the helper's own return type.
        /// </summary>
        public float GetTierProgress()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return System.Convert.ToSingle(LocalStorageHelper.GetInstance().GetTierProgress(jsonData));
        }

        public string GetTierExpiryDate()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetTierExpiryDate(jsonData);
        }

        /// <summary>
        /// Derives the next tier from the current tier code read from the dashboard.
        /// </summary>
        public string GetNextTierCode()
        {
            string tierCode = GetTierCode();
            return LocalStorageHelper.GetInstance().GetNextTierCode(tierCode);
        }

        /// <summary>
        /// An empty or unrecognised tier code falls back to the same blue as classic.
        /// </summary>
        public Color GetTierColor()
        {
            // Tier codes are compared with localized string resources using case-sensitive Equals,
            // so a stored code only matches when it equals the resource text exactly.
            string tierCode = GetTierCode();
            if (tierCode.Equals(Application.Context.GetString(Resource.String.classic_tier_code)))
            {
                return new Color(Application.Context.GetColor(Resource.Color.CP_Blue2_base));
            }
            else if (tierCode.Equals(Application.Context.GetString(Resource.String.platinum_tier_code)))
            {
                return new Color(Application.Context.GetColor(Resource.Color.LabelPlatinum));
            }

            else if (tierCode.Equals(Application.Context.GetString(Resource.String.gold_tier_code)))
            {
                return new Color(Application.Context.GetColor(Resource.Color.CP_Gold1_base));
            }
            else if (tierCode.Equals(Application.Context.GetString(Resource.String.silver_tier_code)))
            {
                return new Color(Application.Context.GetColor(Resource.Color.LabelSilver));
            }
            else if (tierCode.Equals(Application.Context.GetString(Resource.String.diamond_tier_code)))
            {
                return new Color(Application.Context.GetColor(Resource.Color.LabelDiamond));
            }
            else
            {
                return new Color(Application.Context.GetColor(Resource.Color.CP_Blue2_base));
            }
        }

        public ExpiringPoint GetExpiringBubblePoints()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetExpiringBubblePoints(jsonData);
        }

        public string GetBubblePointsExpiringDate()
        {
            string jsonData = Preferences.Get("MemberDashboardProfile", "");
            return LocalStorageHelper.GetInstance().GetBubblePointsExpiringDate(jsonData);
        }

        /// <summary>
        /// The helper merges the two configs and returns JSON; the JSON is parsed and saved again
        /// through SaveAppLaunchConfig, which replaces the stored config.
        /// </summary>
        public void UpdateAppLaunchConfigData(AppConfigOutput newAppConfigOutput, AppConfigOutput oldAppConfigoutput)
        {
            string updatedAppConfigData = LocalStorageHelper.GetInstance().GetUpdatedAppLaunchConfig(newAppConfigOutput, oldAppConfigoutput);
            AppConfigOutput updatedconfigOutput = JsonConvert.DeserializeObject<AppConfigOutput>(updatedAppConfigData);
            SaveAppLaunchConfig(updatedconfigOutput);
        }

        /// <summary>
        /// Returns a drawable resource id for the current tier. It has no diamond branch, so a
        /// diamond code ends at the classic background, the same as an unknown or empty code.
        /// </summary>
        public int GetCardDrawable()
        {
            string tierCode = GetTierCode();
            if (tierCode.Equals(Application.Context.GetString(Resource.String.classic_tier_code)))
            {
                return Resource.Drawable.ic_card_bg_classic;
            }
            else if (tierCode.Equals(Application.Context.GetString(Resource.String.platinum_tier_code)))
            {
                return Resource.Drawable.Carousel_card_platinum;

            }

            else if (tierCode.Equals(Application.Context.GetString(Resource.String.gold_tier_code)))
            {
                return Resource.Drawable.Carousel_card_gold;
            }
            else if (tierCode.Equals(Application.Context.GetString(Resource.String.silver_tier_code)))
            {
                return Resource.Drawable.Carousel_card_silver;
            }
            return Resource.Drawable.ic_card_bg_classic;

        }


        public void SaveActivityOutputDataDatabse(AccountActivityOutput accountActivity)
        {
            // Stores the activity output as JSON under "AccountActivity", overwriting any earlier
            // value.
            Preferences.Set("AccountActivity", JsonConvert.SerializeObject(accountActivity));
        }

        /// <summary>
        /// The account-preference getters parse the stored "accountPreference" JSON on each call
        /// and pass "" when it was never saved.
        /// </summary>
        public string GetPreferredCurrency()
        {
            return LocalStorageHelper.GetInstance().GetPreferredCurrency(GetAccountPreference());
        }
        /*In Get preferred language, pass accountpreference to it from local storage */
        public string GetPreferredLanguage()
        {
            return LocalStorageHelper.GetInstance().GetPreferredLanguage(GetAccountPreference());
        }

        public Preference GetUserPreference()
        {
            return LocalStorageHelper.GetInstance().GetUserPreference(GetAccountPreference());
        }

        public AccountPreference GetUserAccountPreference()
        {
            return LocalStorageHelper.GetInstance().GetUserAccountPreference(GetAccountPreference());
        }

        //These Methods Are used to Get User Notification Preferences From Local Storage
        public bool GetNotificationPrefrences()
        {
            return LocalStorageHelper.GetInstance().GetNotificationPrefrences(GetAccountPreference());
        }

        public bool GetMemberOffersPrefrences()
        {
            return LocalStorageHelper.GetInstance().GetMemberOffersPrefrences(GetAccountPreference());
        }

        public bool GetCorporateOffersPrefrences()
        {
            return LocalStorageHelper.GetInstance().GetCorporateOffersPrefrences(GetAccountPreference());
        }

        /// <summary>
        /// Because the method is async void, the caller gets control back before the image is saved
        /// and cannot await completion or catch its exceptions.
        /// </summary>
        public async void SaveLocalImage(byte[] imageBytes)
        {
            await LocalStorageHelper.GetInstance().SaveDownloadedImagesToLocalFolderAsync(imageBytes);
        }

        public async void GetSavedFilePrefrenceImage()
        {
            using (var stream = await FileSystem.OpenAppPackageFileAsync("splashscreen.png"))
            using (var reader = new StreamReader(stream))
            {
                string content = await reader.ReadToEndAsync();
                return;
            }

        }

        /// <summary>
        /// Combines the profile from the sensitive user info with the raw dashboard JSON string;
        /// returns null when the user info parses to null.
        /// </summary>
        public AccountPageDataModel GetAccountPageDataModel(LangDashboard langDashboard)
        {
            string jsonData = PreferenceDataHelper.Instance.GetSensitiveInfo("userInfo");
            UserInfo userInfo = JsonConvert.DeserializeObject<UserInfo>(jsonData);

            string memberdashboard = Preferences.Get("MemberDashboardProfile", "");

            if (userInfo != null)
            {
                return new AccountPageDataModel(userInfo.profile, memberdashboard, langDashboard);
            }
            return null;
        }

        public string GetProfileImageBase64()
        {
            // Reads the copy written by SaveDashboardData or UpdateProfilePhotoInLocalStorage, not
            // the dashboard JSON itself.
            return PreferenceDataHelper.Instance.GetStringFor("profilePicture");
        }

        /// <summary>
        /// Keeps both stored copies of the profile picture in step: the one inside the dashboard
        /// JSON and the separate PreferenceDataHelper entry.
        /// </summary>
        public void UpdateProfilePhotoInLocalStorage(string profilePicture)
        {
            string memberDashboardString = Preferences.Get("MemberDashboardProfile", "");
            // Newtonsoft returns null for an empty string, so when no dashboard is stored the
            // guard below skips the rewrite.
            MemberDashboardOutput memberDashboardDetails = JsonConvert.DeserializeObject<MemberDashboardOutput>(memberDashboardString ?? string.Empty);

            if (memberDashboardDetails != null && memberDashboardDetails.memberDashboard != null)
            {
                memberDashboardDetails.memberDashboard.ProfilePicture = profilePicture;
                Preferences.Set("MemberDashboardProfile", JsonConvert.SerializeObject(memberDashboardDetails));
            }
            // Runs even when no dashboard is stored, so the separate picture entry is always
            // updated.
            PreferenceDataHelper.Instance.SetStringFor("profilePicture", profilePicture);
        }

        /// <summary>
        /// Only the first entry of the preference list is changed; when the list is empty or
        /// missing, nothing is written.
        /// </summary>
        public void UpdatememberDashboardCurrency(string currency)
        {
            string memberDashboardString = Preferences.Get("MemberDashboardProfile", "");
            MemberDashboardOutput memberDashboardDetails = JsonConvert.DeserializeObject<MemberDashboardOutput>(memberDashboardString ?? string.Empty);

            if (memberDashboardDetails != null && memberDashboardDetails.memberDashboard != null && memberDashboardDetails.memberDashboard.preference != null
                && memberDashboardDetails.memberDashboard.preference.Count > 0)
            {
                memberDashboardDetails.memberDashboard.preference[0].currency = currency;
                Preferences.Set("MemberDashboardProfile", JsonConvert.SerializeObject(memberDashboardDetails));
            }
        }

        /// <summary>
        /// Same rule as the currency update: it changes the first preference entry and saves only
        /// when that entry exists.
        /// </summary>
        public void UpdatememberDashboardLanguge(string language)
        {
            string memberDashboardString = Preferences.Get("MemberDashboardProfile", "");
            MemberDashboardOutput memberDashboardDetails = JsonConvert.DeserializeObject<MemberDashboardOutput>(memberDashboardString ?? string.Empty);

            if (memberDashboardDetails != null && memberDashboardDetails.memberDashboard != null && memberDashboardDetails.memberDashboard.preference != null
                && memberDashboardDetails.memberDashboard.preference.Count > 0)
            {
                memberDashboardDetails.memberDashboard.preference[0].language = language;
                Preferences.Set("MemberDashboardProfile", JsonConvert.SerializeObject(memberDashboardDetails));
            }

        }

        /// <summary>
        /// Clears the named store and then the default store, which holds every key this class
        /// writes.
        /// </summary>
        public void ClearAll()
        {
            Preferences.Clear(SHAREDPREFCONSTANT);
            Preferences.Clear();
        }

        public string GetUserDashboardLanguage()
        {
            string memberDashboardProfile = Preferences.Get("MemberDashboardProfile", "");
            // The fallback is the "default_language" value of the inline JSON literal, which is
            // "EN".
            string language = JObject.Parse("{  \"there\": \"There\",  \"member_sinc\": \"Member since\",  \"membership_\": \"Membership No.\",  \"code_text\": \"Code\",  \"classic_tier_code\": \"Classic\",  \"silver_tier_code\": \"Silver\",  \"gold_tier_code\": \"Gold\",  \"platinum_tier_code\": \"Platinum\",  \"default_currency\":\"USD\",   \"default_language\":\"EN\",  \"default_preference\":\"No Preference\",\"default_smoking_preference\": \"Non-Smoking\",\"tier_text\": \"tier\"}")["default_language"].ToString();
            // Falls back to the default when no dashboard is stored, when the preference list is
            // missing or empty, or when the first entry's language is "".
            if (memberDashboardProfile != null && !memberDashboardProfile.Equals(""))
            {
                var memDashBoardObj = JsonConvert.DeserializeObject<MemberDashboardOutput>(memberDashboardProfile);
                if (memDashBoardObj != null && memDashBoardObj.memberDashboard != null && (memDashBoardObj.memberDashboard.preference != null && memDashBoardObj.memberDashboard.preference.Count > 0 && !memDashBoardObj.memberDashboard.preference[0].language.Equals("")))
                {
                    language = memDashBoardObj.memberDashboard.preference[0].language;
                }
            }
            return language;
        }
        /// <summary>
        /// These URL and feedback lookups hand the language code straight to the helper and read
        /// nothing from storage here.
        /// </summary>
        public string getGenralFeedback(string langCode)
        {
            return LocalStorageHelper.GetInstance().getGenralFeedback(langCode);
        }

        public string getContactUsUrl(string langCode)
        {
            return LocalStorageHelper.GetInstance().getContactUsUrl(langCode);
        }

        public string getFaqUrl(string langCode)
        {
            return LocalStorageHelper.GetInstance().getFaqUrl(langCode);
        }

        public string getBuyPointUrl(string langCode)
        {
            return LocalStorageHelper.GetInstance().getBuyPointUrl(langCode);
        }

        public string getBenfitUrl(string langCode)
        {
            return LocalStorageHelper.GetInstance().getBenfitUrl(langCode);
        }

        /*This method is used to store whether we have visited screen once after first launch*/
        public void LastVisitedReservationForCurrentTab(bool isVisited)
        {
            // Stored under "LastVisited"; each call overwrites the previous flag.
            Preferences.Set("LastVisited", isVisited);
        }
        /// <summary>
        /// The whole dictionary is stored as one JSON object; Newtonsoft writes the int keys as
        /// property names and turns them back into ints when reading.
        /// </summary>
        public void SaveAllPendingListFromPendingIntent(Dictionary<int, Reservation> pendingReservations)
        {
            Preferences.Set("PendingIntentIdList", JsonConvert.SerializeObject(pendingReservations));
        }

        /// <summary>
        /// Returns a new empty dictionary when nothing is stored, so the empty case never gives
        /// null.
        /// </summary>
        public Dictionary<int, Reservation> GetAllPendingListFromPendingIntent()
        {
            string pendingJson = Preferences.Get("PendingIntentIdList", "");
            if (!string.IsNullOrEmpty(pendingJson))
            {
                return JsonConvert.DeserializeObject<Dictionary<int, Reservation>>(pendingJson);
            }
            return new Dictionary<int, Reservation>();
        }

        /// <summary>
        /// tokenType is used as the preference key, so each token type gets its own entry and the
        /// default key holds the Android Firebase token.
        /// </summary>
        public void SaveFirebaseDeviceToken(string token, string tokenType = "AndroidFireBaseDeviceToken")
        {
            Preferences.Set(tokenType, token);
        }

        /// <summary>
        /// Must be read with the same tokenType used when saving; returns "" when that key is
        /// absent.
        /// </summary>
        public string GetFirebaseDeviceToken(string tokenType = "AndroidFireBaseDeviceToken")
        {
            return Preferences.Get(tokenType, "");
        }

        /// <summary>
        /// The registration device id gets its own key, and GetSafflokRegistrationDeviceId returns
        /// "" until it is saved.
        /// </summary>
        public void SaveSafflokRegistrationDeviceId(string deviceId)
        {
            Preferences.Set("SafflokRegistrationDeviceId", deviceId);
        }

        public string GetSafflokRegistrationDeviceId()
        {
            return Preferences.Get("SafflokRegistrationDeviceId", "");
        }
    }
}

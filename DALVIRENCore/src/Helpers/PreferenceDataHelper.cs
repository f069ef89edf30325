/*
 * Wraps Xamarin.Essentials Preferences and SecureStorage behind a lazily created shared instance.
 * Objects are stored as JSON strings, and sensitive values are encrypted by
 * DALVIRENDataEncryptionHelper before they reach SecureStorage. Most Get…Input methods read the
 * JSON stored under "MemberDashboardProfile" and deserialize it to MemberDashboardOutput. They
 * then copy the chosen preference's language and currency, plus the message id, into a freshly
 * built request object, so a missing profile yields an object with unset fields. ClearUserData
 * ties the class together: it snapshots the values that must outlive logout, wipes all preferences
 * through ClearCache, removes secure entries, then writes the snapshot back. The try-wrapped
 * secure storage methods report failures to App Center Crashes rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using DALVIREN.Core.Models;
using Newtonsoft.Json;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.ViewModels.ReservationModule;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// Holds no state of its own besides the shared-instance field, so any instance, whether made
    /// through the public constructor or through Instance, reads and writes the same platform
    /// stores.
    /// </summary>
    public class PreferenceDataHelper
    {
        /// <summary>
        /// Set on the first read of Instance and reused on every later read.
        /// </summary>
        private static PreferenceDataHelper instance = null;
        public PreferenceDataHelper()
        { }

        public static PreferenceDataHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PreferenceDataHelper();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns null when the key is absent or its stored string is empty; otherwise it
        /// deserializes the JSON with Newtonsoft. A value written under the key by SetStringFor
        /// must therefore still be valid JSON for T, or the call throws.
        /// </summary>
        public T GetObjectFromKey<T>(string key) where T : class
        {
            if (Preferences.ContainsKey(key))
            {
                string strObj = Preferences.Get(key, string.Empty);
                if (strObj.Length > 0)
                {
                    return JsonConvert.DeserializeObject<T>(strObj);
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Serializes any value to JSON before storing it as text; for null the stored text is
        /// "null", which GetObjectFromKey reads back as null.
        /// </summary>
        public void SetObjectKey<T>(string key, T value)
        {
            string json = JsonConvert.SerializeObject(value);
            Preferences.Set(key, json);
        }

        /// <summary>
        /// Returns false for a key that was never set, so an absent flag and a stored false look
        /// the same to callers.
        /// </summary>
        public bool GetBoolFor(string key)
        {
            return Preferences.Get(key, false);
        }

        public void SetBoolFor(string key, bool value)
        {
            Preferences.Set(key, value);
        }

        /// <summary>
        /// Returns an empty string, never the default null, for a missing key.
        /// </summary>
        public string GetStringFor(string key)
        {
            return Preferences.Get(key, string.Empty);
        }

        /// <summary>
        /// Removes the key whatever type was stored under it, not only strings.
        /// </summary>
        public void RemoveStringFor(string key)
        {
            Preferences.Remove(key);
        }

        public void SetStringFor(string key, string value)
        {
            Preferences.Set(key, value);
        }

        /// <summary>
        /// Synchronous counterpart of GetSensitiveInfoAsync: it waits on SecureStorage.GetAsync by
        /// reading Result, then decrypts. It returns an empty string when nothing is stored and
        /// null when reading or decrypting throws, so callers must handle both.
        /// </summary>
        public string GetSensitiveInfo(string key)
        {
            try
            {
                string DecryptUserInfo = string.Empty;
                Task<string> encryptUserInfoTask = SecureStorage.GetAsync(key);
                // A key with no stored value gives null here, so DecryptAes is only called on
                // stored text.
                if (encryptUserInfoTask.Result != null)
                {
                    DecryptUserInfo = DALVIRENDataEncryptionHelper.DecryptAes(encryptUserInfoTask.Result);
                }
                return DecryptUserInfo;
            }
            catch (Exception ex)
            {
                // The exception message is attached as a property named after the method, so the
                // report shows which store call failed.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "GetSensitiveInfo method", ex.Message }, });
                return null;
            }
        }

        /// <summary>
        /// Encrypts before writing. An exception from either encryption or storage is reported and
        /// swallowed, so the returned task completes normally even when nothing was stored.
        /// </summary>
        public async Task SetSensitiveInfo(string key, string value)
        {
            try
            {
                string encryptUserInfo = DALVIRENDataEncryptionHelper.EncryptAes(value);
                await SecureStorage.SetAsync(key, encryptUserInfo);

            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "SetSensitiveInfo method", ex.Message }, });
            }
        }

        /// <summary>
        /// Same result rules as GetSensitiveInfo (empty when missing, null on failure), but awaits
        /// the read instead of blocking on it.
        /// </summary>
        public async Task<string> GetSensitiveInfoAsync(string key)
        {
            try
            {
                string DecryptUserInfo = string.Empty;
                string encryptUserInfo = await SecureStorage.GetAsync(key);
                if (encryptUserInfo != null)
                {
                    DecryptUserInfo = DALVIRENDataEncryptionHelper.DecryptAes(encryptUserInfo);
                }

                return DecryptUserInfo;
            }
            catch (Exception ex)
            {
                // Uses the same property name as the synchronous reader, so crash reports do not
                // tell the two apart.
                Crashes.TrackError(ex, new Dictionary<string, string> { { "GetSensitiveInfo method", ex.Message }, });
                return null;
            }

        }

        /// <summary>
        /// Returns the raw SecureStorage value without decryption and blocks until the read
        /// completes; there is no try/catch, so storage failures reach the caller.
        /// </summary>
        public string GetEncryptionKey(string key)
        {
            return SecureStorage.GetAsync(key).Result;
        }

        /// <summary>
        /// Looks only at Preferences; entries kept in SecureStorage are not seen by this check.
        /// </summary>
        public bool IsKeyExist(string key)
        {
            return Preferences.ContainsKey(key);
        }

        /// <summary>
        /// Returns null both when no profile is stored and when its dashboard part is missing,
        /// whereas GetUserPreferences returns a new Preference in those cases.
        /// </summary>
        public Preference GetMemberDashboardPreferences()
        {
            Preference preference = null;
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            // IsNullOrEmpty here, unlike the Length checks in the methods below, also accepts a
            // null string.
            if (!string.IsNullOrEmpty(profileInfo))
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                }
            }
            return preference;
        }

        /// <summary>
        /// Starts from a new ReservationsInput so a missing profile still yields a usable object.
        /// Currency and language pass through CommonUtility.ValidateString with "CNY" and "ZH" as
        /// second arguments, and messageId is copied whenever the dashboard exists.
        /// </summary>
        internal ReservationsInput GetReservationInput()
        {
            ReservationsInput reservationInput = new ReservationsInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        reservationInput.currency = CommonUtility.ValidateString(preference.currency, "CNY");
                        reservationInput.language = CommonUtility.ValidateString(preference.language, "ZH");
                    }
                    // Set outside the preference check, so a dashboard whose preference list
                    // yields nothing still supplies its message id.
                    reservationInput.messageId = profileData.messageId;
                }
            }
            return reservationInput;
        }

        /// <summary>
        /// Fills only language, mapped through CopyWriteHelper.GetSupportedLanguage; no currency or
        /// message id is set on this input.
        /// </summary>
        public AddCreditCardUrlInput GetCredicardUrlInpute()
        {

            AddCreditCardUrlInput addCreditCardUrlInput = new AddCreditCardUrlInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                MemberDashboardOutput profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);

                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        addCreditCardUrlInput.language = CopyWriteHelper.Instance().GetSupportedLanguage(preference.language);
                    }
                }
            }

            return addCreditCardUrlInput;
        }

        /// <summary>
        /// Whenever a preference exists, Language is set to "ZH" regardless of the stored language,
        /// while currency still comes from the preference through ValidateString.
        /// </summary>
        internal ServicesInput GetServicesInput()
        {
            ServicesInput serviceInput = new ServicesInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        serviceInput.Currency = CommonUtility.ValidateString(preference.currency, "CNY");
                        serviceInput.Language ="ZH";
                    }
                    serviceInput.MessageId = profileData.messageId;
                }
            }
            return serviceInput;
        }

        /// <summary>
        /// Same rules as GetReservationInput, written to the PascalCase properties of
        /// ReservationChargesInput.
        /// </summary>
        internal ReservationChargesInput GetReservationChargesInput()
        {
            ReservationChargesInput reservationCharge = new ReservationChargesInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        reservationCharge.Currency = CommonUtility.ValidateString(preference.currency, "CNY");
                        reservationCharge.Language = CommonUtility.ValidateString(preference.language, "ZH");
                    }
                    reservationCharge.MessageId = profileData.messageId;
                }
            }
            return reservationCharge;
        }

        /// <summary>
        /// Currency goes through ValidateString with "CNY", while language goes through
        /// CopyWriteHelper.GetSupportedLanguage, as in GetCredicardUrlInpute.
        /// </summary>
        internal PaymentUrlInput GetPaymentUrlInput()
        {
            PaymentUrlInput paymentUrl = new PaymentUrlInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        paymentUrl.Currency = CommonUtility.ValidateString(preference.currency, "CNY");
                        paymentUrl.Language = CopyWriteHelper.Instance().GetSupportedLanguage(preference.language);
                    }
                    paymentUrl.MessageId = profileData.messageId;
                }
            }
            return paymentUrl;
        }

        /// <summary>
        /// Language is copied as stored, without ValidateString, so an empty stored language
        /// reaches PropertyInput unchanged; no currency is set.
        /// </summary>
        internal PropertyInput GetPropertyInput()
        {
            PropertyInput propertyInput = new PropertyInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        propertyInput.language = preference.language;
                    }
                    propertyInput.messageId = profileData.messageId;
                }
            }
            return propertyInput;
        }

        /// <summary>
        /// Language and currency are both copied as stored, with no ValidateString step and no
        /// "CNY" or "ZH" values supplied.
        /// </summary>
        internal ReservationDetailsInput GetReservationDetailsInput()
        {
            ReservationDetailsInput reservationDetailsInput = new ReservationDetailsInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        reservationDetailsInput.language = preference.language;
                        reservationDetailsInput.currency = preference.currency;
                    }
                    reservationDetailsInput.messageId = profileData.messageId;
                }
            }

            return reservationDetailsInput;
        }

        /// <summary>
        /// Same as GetReservationDetailsInput, including the unvalidated copy, but into the
        /// PascalCase fields of ReservationByNameInput.
        /// </summary>
        internal ReservationByNameInput GetReservationDetailsByNameInput()
        {
            ReservationByNameInput reservationByNameInput = new ReservationByNameInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        reservationByNameInput.Language = preference.language;
                        reservationByNameInput.Currency = preference.currency;
                    }
                    reservationByNameInput.MessageId = profileData.messageId;
                }
            }

            return reservationByNameInput;
        }

        /// <summary>
        /// Same logic as GetReservationInput, including the "CNY" and "ZH" arguments to
        /// ValidateString.
        /// </summary>
        internal CancelledReservationsInput GetCancelledReservationInput()
        {
            CancelledReservationsInput cancelledReservationsInput = new CancelledReservationsInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        cancelledReservationsInput.currency = CommonUtility.ValidateString(preference.currency, "CNY");
                        cancelledReservationsInput.language = CommonUtility.ValidateString(preference.language, "ZH");
                    }
                    cancelledReservationsInput.messageId = profileData.messageId;
                }
            }
            return cancelledReservationsInput;
        }


        /// <summary>
        /// Same logic as GetReservationInput, filling a PastReservationInput.
        /// </summary>
        internal PastReservationInput GetPastReservationInput()
        {
            PastReservationInput pastReservationInput = new PastReservationInput();
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        pastReservationInput.currency = CommonUtility.ValidateString(preference.currency, "CNY");
                        pastReservationInput.language = CommonUtility.ValidateString(preference.language, "ZH");
                    }
                    pastReservationInput.messageId = profileData.messageId;
                }
            }
            return pastReservationInput;
        }

        /// <summary>
        /// Sets only Language, passing "ZH" to ValidateString; unlike most inputs here, no message
        /// id is copied.
        /// </summary>
        internal PropertyConfigInput GetPropertyConfigInput()
        {
            PropertyConfigInput propertyConfigInput = new PropertyConfigInput();
               

            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    Preference preference = CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                    if (preference != null)
                    {
                        propertyConfigInput.Language = CommonUtility.ValidateString(preference.language, "ZH");
                    }
                }
            }
        return propertyConfigInput;
        }

        /// <summary>
        /// The missing-profile and missing-dashboard paths return a new Preference instead of null;
        /// otherwise the result is whatever CommonUtility.GetFirstItem gives for the preference
        /// list.
        /// </summary>
        public Preference GetUserPreferences()
        {
            string profileInfo = Preferences.Get("MemberDashboardProfile", string.Empty);
            if (profileInfo.Length > 0)
            {
                var profileData = JsonConvert.DeserializeObject<MemberDashboardOutput>(profileInfo);
                if (profileData?.memberDashboard != null)
                {
                    return CommonUtility.GetFirstItem(profileData?.memberDashboard?.preference);
                }
            }
            return new Preference();
        }

        /// <summary>
        /// Reads the JSON list under "PropertiesInfoKey", or null when absent; ClearUserData keeps
        /// this key across logout.
        /// </summary>
        internal List<PropertyInformation> GetPropertiesInfo()
        {
            return this.GetObjectFromKey<List<PropertyInformation>>("PropertiesInfoKey");
        }
        /// <summary>
        /// GetMemberDefects and GetMemberDefectImages read this list to choose which reservations'
        /// defect data to keep.
        /// </summary>
        internal List<Reservation> GetUpcomingReservations()
        {
            return this.GetObjectFromKey<List<Reservation>>("upcomingReservations");
        }

        internal List<Reservation> GetCancelledReservations()
        {
            return this.GetObjectFromKey<List<Reservation>>("cancelledReservations");
        }

        internal List<Reservation> GetPastResrvations()
        {
            return this.GetObjectFromKey<List<Reservation>>("pastReservations");
        }

        /// <summary>
        /// Preferences.Clear empties every preference key, not just the reservation caches, so any
        /// caller that must keep a value reads it first, as ClearUserData does. SecureStorage
        /// entries are not touched here.
        /// </summary>
        public void ClearCache()
        {

            //Cache for Reservation
            Preferences.Clear();
            Preferences.Remove("upcomingReservations");
            Preferences.Remove("cancelledReservations");
            Preferences.Remove("pastReservations");
            Preferences.Remove("userInfo");
           


            AppSingletonHelper.Current.RefreshObjectV1(null, "userInfo");
        }

        /// <summary>
        /// Unlike ClearCache, leaves "upcomingReservations" and every other key in place.
        /// </summary>
        public void ClearReservationData()
        {
            Preferences.Remove("cancelledReservations");
            Preferences.Remove("pastReservations");
        }

        /// <summary>
        /// Everything kept across logout is read before ClearCache, because that call clears
        /// every preference and resets the shared user. The stored userInfo is read before
        /// SecureStorage.Remove deletes it. The defect snapshot (GetMemberDefects) needs the current
        /// user's member id and the upcoming reservations, and ClearCache wipes both.
        /// </summary>
        public void ClearUserData(bool forceLogout)
        {
            // Each value read here is written back after ClearCache; a key missing before logout
            // comes back as an empty string or false rather than staying absent.
            string marketingConsentBookAsGuest = GetStringFor("MarketingConsentForBookAsGuestCase");
            string marketingConsentLoginOrJoin = GetStringFor("MarketingConsentForLoginOrJoinAndBookCase");
            string termsConditionsURL = GetStringFor("termsConditionsURL");
            string resetPasswordURL = GetStringFor("https://www.discoverasr.com/en/terms-and-conditions.html");
            string appVersion = GetStringFor("appVersion");
            bool forceUpdate = GetBoolFor("forceUpdate");
            bool isFirstLaunch = GetBoolFor("isFirstLaunch");
            bool androidTnC = GetBoolFor("AndroidTnC");
            string termsConditionHrml = GetStringFor("termsConditionsHtml");
            // The properties list is JSON, but it is read and restored as plain text, so it
            // survives without a round trip through deserialization.
            string propertiesInfoKey = GetStringFor("PropertiesInfoKey");
            string appConfig = GetStringFor("appConfig");
            string deviceTokenIos = GetStringFor("deviceTokenIos");
            string deviceTokenKey = GetStringFor("DeviceTokenKey");
            // GetSensitiveInfo returns null on failure, and ?? turns that into an empty string
            // before it is passed to Newtonsoft.
            UserInfo backUpUser = JsonConvert.DeserializeObject<UserInfo>(this.GetSensitiveInfo("userInfo") ?? string.Empty);
            // memberId falls back to an empty string when no user profile was recovered, and that
            // is the value written to "memberIdKey" below.
            string memberId = backUpUser?.profile?.memberId ?? string.Empty;
            // This key is built from the member id, so it is read before the user data is removed
            // and rebuilt from the same backed-up id for the write-back.
            string retrieveResevationKey = GetStringFor(LocalStorageHelper.GetRetriveResevationKey(backUpUser?.profile?.memberId));

            // Item1 maps defect image ids to their stored strings. Item2 maps defect request keys
            // to the defect lists as JSON. Both are written back by SetMemberDefects below.
            Tuple<Dictionary<string, string>, Dictionary<string, string>> dictionaryMemberDefectRequests = GetMemberDefects();
            CommonUtility.CultureInfo = null;

            ClearCache();
            // SecureStorage is separate from Preferences, so ClearCache leaves these three entries
            // and they must be removed here.
            SecureStorage.Remove("password");
            SecureStorage.Remove("userInfo");
            SecureStorage.Remove("UserDataEncryptionKey");

            // On a non-forced logout, ReservationManager.DoLogout gets the backed-up user on a
            // background task. The task is not awaited, so ClearUserData returns before it
            // finishes.
            if (!forceLogout)
            {
                Task.Run(() => ReservationManager.GetInstance().DoLogout(backUpUser));
            }
            SetStringFor("MarketingConsentForBookAsGuestCase", marketingConsentBookAsGuest);
            SetStringFor("MarketingConsentForLoginOrJoinAndBookCase", marketingConsentLoginOrJoin);
            // These keys are written as empty strings rather than left absent, so IsKeyExist still
            // reports them as present after logout.
            SetStringFor("userInfo", string.Empty);
            SetStringFor("MemberDashboardProfile", string.Empty);
            SetStringFor("accountPreference", string.Empty);
            SetStringFor("profilePicture", string.Empty);
            SetStringFor("accountActivity", string.Empty);
            SetStringFor("termsConditionsURL", termsConditionsURL);
            SetStringFor("https://www.discoverasr.com/en/terms-and-conditions.html", resetPasswordURL);
            SetStringFor("appVersion", appVersion);
            SetStringFor("appConfig", appConfig);
            SetBoolFor("forceUpdate", forceUpdate);
            SetBoolFor("isFirstLaunch", isFirstLaunch);
            SetBoolFor("AndroidTnC", androidTnC);
            SetStringFor("termsConditionsHtml", termsConditionHrml);
            SetStringFor("PropertiesInfoKey", propertiesInfoKey);
            // Restores the retrieve-reservation value under the same member-derived key computed
            // before the wipe.
            SetStringFor(LocalStorageHelper.GetRetriveResevationKey(backUpUser?.profile?.memberId), retrieveResevationKey);
            SetStringFor("DeviceTokenKey", deviceTokenKey);
            SetStringFor("deviceTokenIos", deviceTokenIos);
            // Keeping MemberID String
            SetStringFor("memberIdKey", memberId);
            // Written on every call, for both forced and normal logout.
            SetStringFor("IsUserPreviouslyLoggedInToApp", "Yes");
            // Runs in the background without being awaited; SetSensitiveInfo encrypts the email
            // and swallows any failure.
            Task.Run(async () => await SetSensitiveInfo("loggedOutUserEmail", backUpUser?.profile?.email));
            // Keeping Member Defects
            SetMemberDefects(dictionaryMemberDefectRequests.Item1);
            // Image strings and defect request lists both go back under their original preference
            // keys; an empty dictionary writes nothing.
            SetMemberDefects(dictionaryMemberDefectRequests.Item2);

            // Emptied rather than removed, like the profile keys above.
            SetStringFor("IsObmenexLogin", string.Empty);
        }


        /// <summary>
        /// Same as SetObjectKey but typed to UserInfo; the JSON goes to Preferences, not to
        /// SecureStorage.
        /// </summary>
        public void SetModelObject(string key, UserInfo resultuserInfo)
        {
            string userInfo = JsonConvert.SerializeObject(resultuserInfo);
            Preferences.Set(key, userInfo);
        }

        /// <summary>
        /// Reads "accountPreference", not the dashboard profile, and returns null when the key is
        /// missing or empty; after ClearUserData it holds an empty string, so this returns null.
        /// </summary>
        public Preference GetPreferenceData()
        {
            Preference preference = null;
            AccountPreference resultant = GetObjectFromKey<AccountPreference>("accountPreference");
            if (resultant != null)
            {
                preference = CommonUtility.GetFirstItem(resultant.preference);
            }

            return preference;
        }

        #region Japnese Payment

        /// <summary>
        /// Deserializes the stored profile on every read and gives false when the profile,
        /// dashboard, purchase point detail or display status is missing.
        /// </summary>
        public bool IsJapnesePaymentEnable 
        {
            get {
                var profileData = GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile");
                return profileData?.memberDashboard?.PurchasePointDetail?.DisplayStatus ?? false;
            }
        }

        /// <summary>
        /// Formats the balance with "N0" in CommonUtility.USCulture, so there are no decimals, and
        /// a missing balance formats as "0".
        /// </summary>
        public string PurchasedPoints 
        {
            get {
                var profileData = GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile");
                var points = profileData?.memberDashboard?.PurchasePointDetail?.PointsPurchasedBalance ?? 0;
                return points.ToString("N0", CommonUtility.USCulture);
            }
        }

        #endregion

        #region "Member Defects"

        /// <summary>
        /// Keeps only upcoming reservations with status "Arrived" whose lower-cased member type is
        /// not "booker". With no current member id or no such reservation it returns two empty
        /// dictionaries. For each match it builds the defect request key from member id, RoomNumber
        /// and PmsResId and loads the stored defect list. It then collects every non-empty stored
        /// image string, keyed by image id.
        /// </summary>
        Tuple<Dictionary<string, string>, Dictionary<string, string>> GetMemberDefects()
        {
            Dictionary<string, string> dictionaryMemberDefects = new Dictionary<string, string>();
            Dictionary<string, string> dictionaryMemberDefectRequests = new Dictionary<string, string>();

            string memberId = AppSingletonHelper.Current?.User?.profile?.memberId;
            List<Reservation> upcomingReservations = this.GetUpcomingReservations();

            // ?.Count > 0 is false for a null list, so a missing list skips filtering and reaches
            // the empty return below.
            if(upcomingReservations?.Count > 0)
            {
                upcomingReservations = upcomingReservations?.FindAll(x => x.ReservationStatus == "Arrived"
                    && x.MemberType.ToLower() != "booker") ?? new List<Reservation>();
            }

            // The member id comes from the live shared user, which is why this must run before
            // ClearCache resets that user.
            if (string.IsNullOrEmpty(memberId) || upcomingReservations == null || upcomingReservations.Count == 0)
            {
                return new Tuple<Dictionary<string, string>, Dictionary<string, string>>(dictionaryMemberDefects, dictionaryMemberDefectRequests);
            }

            foreach (var reservation in upcomingReservations)
            {
                string keyForDefectRequest = LocalStorageHelper.GetMemberDefectRequestKey(memberId, reservation.RoomNumber, reservation.PmsResId);
                var defects = GetObjectFromKey<List<Models.Output.MemberDefect>>(keyForDefectRequest);

                if(defects?.Count > 0)
                {
                    foreach (var defect in defects)
                    {
                        // A defect with no image list contributes nothing to the image dictionary,
                        // but its request still counts below.
                        if (defect?.DefectImages == null)
                        {
                            continue;
                        }
                        foreach (var defectImage in defect.DefectImages)
                        {
                            // Each image is stored as its own preference string, keyed by its
                            // image id.
                            var imageString = new KeyValuePair<string, string>(defectImage.ImageId, GetStringFor(defectImage.ImageId));
                            // Images whose stored string is missing or empty are skipped, so only
                            // images actually on the device are carried over.
                            if(!string.IsNullOrEmpty(imageString.Value))
                            {
                                dictionaryMemberDefects.Add(imageString.Key, imageString.Value);
                            }
                        }
                      
                    }
                }

                // One entry per matching reservation, keyed by the same request key used to read
                // it, holding the list re-serialized by ToJson.
                dictionaryMemberDefectRequests.Add(keyForDefectRequest, defects.ToJson());
            }

            return new Tuple<Dictionary<string, string>, Dictionary<string, string>>(dictionaryMemberDefects, dictionaryMemberDefectRequests);
        }

        /// <summary>
        /// Writes each pair back as a plain preference string; a null or empty dictionary writes
        /// nothing. It serves both halves of the GetMemberDefects result, since both map preference
        /// keys to strings.
        /// </summary>
        void SetMemberDefects(Dictionary<string, string> dictionaryMemberDefects)
        {
            if (dictionaryMemberDefects?.Count > 0)
            {
                foreach (var memberDefect in dictionaryMemberDefects)
                {
                    SetStringFor(memberDefect.Key, memberDefect.Value);
                }
            }
        }

        /// <summary>
        /// Uses the same reservation filter as GetMemberDefects but returns each defect request's
        /// raw stored string, keyed by request key; keys never written map to an empty string.
        /// </summary>
        Dictionary<string, string> GetMemberDefectImages()
        {
            Dictionary<string, string> memberDefectImages = new Dictionary<string, string>();
           
            string memberId = AppSingletonHelper.Current?.User?.profile?.memberId;
            List<Reservation> upcomingReservations = this.GetUpcomingReservations();

            if (upcomingReservations?.Count > 0)
            {
                upcomingReservations = upcomingReservations?.FindAll(x => x.ReservationStatus == "Arrived"
                    && x.MemberType.ToLower() != "booker") ?? new List<Reservation>();
            }


            if (string.IsNullOrEmpty(memberId) || upcomingReservations == null || upcomingReservations.Count == 0)
            {
                return memberDefectImages;
            }

            foreach(var reservation in upcomingReservations)
            {
                string keyForDefectRequest = LocalStorageHelper.GetMemberDefectRequestKey(memberId, reservation.RoomNumber, reservation.PmsResId);

                var defectRequestObject = GetStringFor(keyForDefectRequest);

                memberDefectImages.Add(keyForDefectRequest, defectRequestObject);
            }


            return memberDefectImages;
        }


        #endregion
    }
}

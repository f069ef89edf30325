/*
 * Central helper for locally stored member data. It holds the key names used with
 * Xamarin.Essentials Preferences and caches, plus builders that add "_" and member, room or
 * property ids to a base key. It also reads raw JSON for the user profile, member dashboard and
 * account preferences and turns it into display strings and flags. Each reader deserializes its
 * input again on every call, and a fixed JSON block of UI texts is parsed on each lookup. Further
 * parts merge app-launch configs, save the splash image to app storage and build web links for
 * each language.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.IO;

namespace DALVIREN.Core.Helpers
{
    public class LocalStorageHelper
    {
        /// <summary>
        /// UI texts and defaults as one JSON object. Readers parse it with JObject.Parse and index
        /// it by key, such as "there", "tier_text" or "default_currency", so each key used below
        /// must exist in LoadJson or the lookup throws.
        /// </summary>
        string ConstantStringJson;
        /// <summary>
        /// Date conversion helper, used by the registration-date and expiry-date readers.
        /// </summary>
        CommonUtility commonUtility;
        /// <summary>
        /// Storage key names. Those that also have a Get* builder below are only prefixes, and the
        /// stored key is the prefix plus "_" and the ids.
        /// </summary>
        public const string UserInfo = "userInfo";
        public const string UserDataEncryptionKey = "UserDataEncryptionKey";
        public const string MemberDashboardDataKey = "MemberDashboardProfile";
        public const string UpcomingReservationsKey = "upcomingReservations";
        public const string PastReservationsKey = "pastReservations";
        public const string CancelledReservationsKey = "cancelledReservations";
        public const string PropertiesInfoKey = "PropertiesInfoKey";
        public const string SelectedCurrentReservationKey = "selectedCurrentReservationKey";
        public const string RegisterFormKey = "selectedCurrentReservationKey";
        public const string UserMemberIdKey = "memberIdKey";
        public const string IsAppFirstTimeLaunch = "IsAppFirstTimeLaunch";
        public const string AccountActivityKey = "accountActivity";
        public const string AccountPreferenceKey = "accountPreference";
        public const string ProfilePictureKey = "profilePicture";
        public const string CreditCardKey = "CreditCardKey";
        public const string ReservationStatusKey = "ReservationStatusKey";
        public const string AppConfigKey = "appConfig";
        public const string TnCVersion = "termsAndConditionsVersion";
        public const string IOS = "iOS";
        public const string Android = "android";
        public const string AppVersion = "appVersion";
        public const string ForceUpdate = "forceUpdate";
        public const string FailoverSwitch = "FailoverSwitch";
        public const string TermsAndConditionUrl = "termsConditionsURL";
        public const string TermsAndConditionHTML = "termsConditionsHtml";
        public const string IsFirstLaunch = "isFirstLaunch";
        public const string MemberRequestKey = "MemberRequestKey";
        public const string MemberDefectRequestKey = "DefectRequestKey";
        public const string RetrivePastResevationKey = "RetrivePastResevationKey";
        public const string RetriveCancelResevationKey = "RetriveCancelResevationKey";
        public const string RetriveResevationKey = "RetriveResevationKey";
        public const string NotificationKey = "NotificationKey";
        public const string OfferCacheKey = "OfferCacheKey";
        //Notificaiton
        public const string DeviceTokenKey = "DeviceTokenKey";
        public const string DeviceSyncKey = "DeviceSyncKey";
        public const string DeviceTokenIosKey = "deviceTokenIos";
        public const string MobileKey = "deviceMobilekey";
        public const string RemoveMobileKey = "removeMobileKey";
        public const string EndPointKey = "deviceendpointey";
        public const string SaflokMobileKey = "saflokdeviceMobilekey";
        public const string SaflokRemoveMobileKey = "saflokremoveMobileKey";
        public const string SaflokEndPointKey = "saflokdeviceendpointkey";
        public const string GoGreenCachekey = "gogreencachekey";
        public const string Password = "password";
        public const string InitialTermsAndConditionUrl = "https://www.stay-rewards.example/en/terms-and-conditions.html";
        public const string ObmenexUserInfo = "obmenexUserInfo";
        public const string IsObmenexLogin = "IsObmenexLogin";
        public const string MobileKeyLog = "mobileKeyLog";
        public const string PlannedMessageKey = "plannedMessage";
        public const string LoggedOutUserEmailKey = "loggedOutUserEmail";

        //API  
        public const string IsUserPreviouslyLoggedInToApp = "IsUserPreviouslyLoggedInToApp";
        // Buy Voucher
        public const string BVCartItemsKey = "BuyVoucherCartItems";

        //Account Registration
        public const string MarketingConsentForLoginOrJoinAndBookCase = "MarketingConsentForLoginOrJoinAndBookCase";
        public const string MarketingConsentForBookAsGuestCase = "MarketingConsentForBookAsGuestCase";

        /// <summary>
        /// Keys for Saflok mobile-key status flags and lists.
        /// </summary>
        public const string SafflokIssueMobileKeyFailure = "SafflokIssueMobileKeyFailure";
        public const string SafflokKeyExistInSdkReservations = "SafflokKeyExistInSdkReservations";
        public const string SafflokRegistrationFailureMessageSent = "SafflokRegistrationFailureMessageSent";
        public const string SafflokReservationNotificationSentList = "SafflokReservationNotificationSentList";

        /// <summary>
        /// Per-member notification key. For example, memberId "123" gives "NotificationKey_123". A
        /// null id is concatenated as empty, giving "NotificationKey_".
        /// </summary>
        public static string GetNotificationKey(string memberId)
        {
            return NotificationKey + "_" + memberId;
        }

        /// <summary>
        /// Per-member key for retrieved reservations, "RetriveResevationKey_&lt;memberId&gt;".
        /// </summary>
        public static string GetRetriveResevationKey(string memberId)
        {
            return RetriveResevationKey + "_" + memberId;
        }

        /// <summary>
        /// Per-member card cache key, "CreditCardKey_&lt;memberId&gt;", so two members on one
        /// device do not share stored cards.
        /// </summary>
        public static string GetCreditCardKey(string memberId)
        {
            return CreditCardKey + "_" + memberId;
        }

        /// <summary>
        /// Per-member key for removed mobile keys, built from RemoveMobileKey
        /// ("removeMobileKey_&lt;memberId&gt;").
        /// </summary>
        public static string GetRemovedKeysCachekey(string memberId)
        {
            return RemoveMobileKey + "_" + memberId;
        }
        /// <summary>
        /// Key for each member and booking. Member "M1" with confirmation "C9" gives
        /// "gogreencachekey_M1_C9".
        /// </summary>
        public static string GetGoGreenCachekey(string memberId, string confirmationNumber)
        {
            return GoGreenCachekey + "_" + memberId + "_" + confirmationNumber;
        }

        /// <summary>
        /// Per-member endpoint key, "deviceendpointey_&lt;memberId&gt;".
        /// </summary>
        public static string GetEndPointKey(string memberId)
        {
            return EndPointKey + "_" + memberId;
        }

        /// <summary>
        /// Saflok counterpart of GetEndPointKey, "saflokdeviceendpointkey_&lt;memberId&gt;".
        /// </summary>
        public static string GetSaflokEndPointKey(string memberId)
        {
            return SaflokEndPointKey + "_" + memberId;
        }

        /// <summary>
        /// Key for each member and room. Member "M1" and room "204" give "MemberRequestKey_M1_204".
        /// </summary>
        public static string GetMemberRequestKey(string memberId, string roomNo)
        {
            return MemberRequestKey + "_" + memberId + "_" + roomNo;
        }

        /// <summary>
        /// Key for each member, room and PMS reservation id. For example, "M1", "204" and "P7" give
        /// "DefectRequestKey_M1_204_P7".
        /// </summary>
        public static string GetMemberDefectRequestKey(string memberId, string roomNo, string pmsResId)
        {
            return MemberDefectRequestKey + "_" + memberId + "_" + roomNo + "_" + pmsResId;
        }

        /// <summary>
        /// Property info cache key for each property code, "PropertiesInfoKey_&lt;code&gt;".
        /// </summary>
        public static string GetPropertyInfoKey(string aPropertyCode)
        {
            return PropertiesInfoKey + "_" + aPropertyCode;
        }

        // To get resevation status in service
        public static string GetReservationStatusKey(string memberId)
        {
            // Per-member reservation status key, "ReservationStatusKey_<memberId>".
            return ReservationStatusKey + "_" + memberId;
        }

        /// <summary>
        /// Builds the key from SelectedCurrentReservationKey. Code "ABC" gives
        /// "selectedCurrentReservationKey_ABC".
        /// </summary>
        public static string GetRegisterFormKey(string aPropertyCode)
        {
            return SelectedCurrentReservationKey + "_" + aPropertyCode;
        }

        /// <summary>
        /// Shared instance. It is created on the first GetInstance call, and later calls return
        /// that same object.
        /// </summary>
        static LocalStorageHelper _localStorage;
        /// <summary>
        /// The constructor is private, so this is the only way to get an instance. Every caller
        /// therefore shares one ConstantStringJson and one CommonUtility.
        /// </summary>
        public static LocalStorageHelper GetInstance()
        {
            if (_localStorage == null)
            {
                _localStorage = new LocalStorageHelper();
            }
            return _localStorage;
        }
        /// <summary>
        /// Keys for booking announcement and consent content.
        /// </summary>
        public const string NativeBookingAnnouncements = "NativeBookingAnnouncements";
        public const string NativeBookingPdpaMemberContent = "pdpamembercontent";
        public const string NativeBookingPdpaJoinAndBookContent = "pdpajoinbookcontent";

        /// <summary>
        /// Path suffixes. The URL builders append each one after a lowercase language segment on
        /// the site root.
        /// </summary>
        String BENEFITSURL = "/member/benefits.html";
        String FAQURL = "/member/support.html";
        String BUYPOINT = "/member/buy-points.html";
        String GENERALFEEDBACKURL = "/contact-us.html";
        String CONTACTUSURL = "/contact-us.html";

        string CREATE_ACCOUNT_TnC_URL = "/member/benefits/terms.html";
        string TERMS_BUYPOINTS = "/member/benefits/terms#buypoints";

        /// <summary>
        /// LoadJson must run before any reader, because the readers parse ConstantStringJson and
        /// would fail on an unset string.
        /// </summary>
        private LocalStorageHelper()
        {
            LoadJson();
            commonUtility = new CommonUtility();
        }


        /// <summary>
        /// Method to load the constant JSON strings
        /// </summary>
        public void LoadJson()
        {
            // Every key read elsewhere in this class must stay in this object. Removing one makes
            // JObject indexing return null, and the following ToString then throws.
            ConstantStringJson = "{  \"there\": \"There\",  \"member_sinc\": \"Member since\",  \"membership_\": \"Membership No.\",  \"code_text\": \"Code\",  \"classic_tier_code\": \"Classic\",  \"silver_tier_code\": \"Silver\",  \"gold_tier_code\": \"Gold\",  \"platinum_tier_code\": \"Platinum\",  \"default_currency\":\"USD\",   \"default_language\":\"EN\",  \"default_preference\":\"No Preference\",\"default_smoking_preference\": \"Non-Smoking\",\"tier_text\": \"tier\"}";
        }
        /// <summary>
        /// Method to save user profile (userProfile)
        /// </summary>
        /// <param name="userProfile"></param>
        public void SaveUserInfo(string userProfile)
        {
            // Writes the raw profile JSON under "userInfo" and replaces any earlier value. The
            // string is stored as given, with no validation.
            Preferences.Set(UserInfo, userProfile);
        }
        /// <summary>
        /// Method to get user name (userProfile)
        /// </summary>
        /// <returns></returns>
        public string GetUserName(string userProfile)
        {
            // userProfile must not be null, because Equals is called on it. An empty string means
            // no profile, and the reader falls back to the generic greeting.
            if (!userProfile.Equals(""))
            {
                // The JSON must deserialize to a UserInfo with a profile object. Only firstName is
                // read from it.
                UserInfo mUserInfo = JsonConvert.DeserializeObject<UserInfo>(userProfile);
                return mUserInfo.profile.firstName;
            }
            else
            {

                // Fallback greeting built from the "there" text plus "!", which gives "There!".
                return JObject.Parse(ConstantStringJson)["there"].ToString() + "!";
            }

        }
        /// <summary>
        /// Method to get user name (userProfile)
        /// </summary>
        /// <returns></returns>
        public string GetUserFullName(string userProfile)
        {
            // Same empty-string rule as GetUserName. The greeting fallback is also the same, so
            // callers cannot tell a missing profile from a user named "There!".
            if (!userProfile.Equals(""))
            {
                UserInfo mUserInfo = JsonConvert.DeserializeObject<UserInfo>(userProfile);
                // First and last name joined by one space. For "Ana" and "Lee" this gives "Ana
                // Lee". A null lastName concatenates as empty, which gives "Ana ".
                return mUserInfo.profile.firstName + " " + mUserInfo.profile.lastName;
            }
            else
            {

                return JObject.Parse(ConstantStringJson)["there"].ToString() + "!";
            }

        }
        /// <summary>
        /// Method to get IsUserProfileAvailable (userProfile)
        /// </summary>
        /// <returns></returns>
        public bool IsUserProfileAvailable(string userProfile)
        {
            // Only checks for a non-empty string. The JSON is not parsed, so any text, including
            // whitespace, counts as available.
            if (!userProfile.Equals(""))
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Method to get member registration date (userProfile)
        /// </summary>
        /// <returns></returns>
        public string GetMemberRegistrationDate(string userProfile)
        {
            if (!userProfile.Equals(""))
            {
                UserInfo mUserInfo = JsonConvert.DeserializeObject<UserInfo>(userProfile);
                // CommonUtility formats joinDate. The result is prefixed with the "member_sinc"
                // text, giving "Member since <date>".
                string convertedDate = commonUtility.GetMemberSinceConvertedDate(mUserInfo.profile.joinDate);
                return JObject.Parse(ConstantStringJson)["member_sinc"].ToString() + " " + convertedDate;
            }
            else
            {
                return "";
            }

        }
        /// <summary>
        /// Method to get Registration No (userProfile)
        /// </summary>
        /// <returns></returns>
        public string GetMemberRegistrationNo(string userProfile)
        {
            if (!userProfile.Equals(""))
            {
                UserInfo mUserInfo = JsonConvert.DeserializeObject<UserInfo>(userProfile);
                // Gives "Membership No. <memberId>". An empty input gives "" rather than the label
                // alone.
                return JObject.Parse(ConstantStringJson)["membership_"].ToString() + " " + mUserInfo.profile.memberId;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Method to get Member Tier Code (mempListInfoprofile)
        /// </summary>
        /// <returns></returns>
        public string GetTierCode(string memberdashboardProfile)
        {
            // Each dashboard reader below takes the raw dashboard JSON, deserializes it again and
            // looks only at the first memberPointsandTier entry. If the list is null or empty, it
            // returns "", 0 or null.
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    return memberDashboardOutput.memberDashboard.memberPointsandTier[0].tierCode;
                }
                return "";
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Method to get (get member dashboard profile)
        /// </summary>
        /// <returns></returns>
        public string GetDalvirenPoints(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    // "N0" with the US culture adds thousands separators and no decimals. For
                    // example, 12345 gives "12,345".
                    return memberDashboardOutput.memberDashboard.memberPointsandTier[0].points.ToString("N0", CommonUtility.USCulture);
                }
                return "";
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Method to get (get member dashboard profile)
        /// </summary>
        /// <returns></returns>
        public string GetTotalSpendPoints(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    // Same "N0" US formatting applied to currentSpend.
                    return memberDashboardOutput.memberDashboard.memberPointsandTier[0].currentSpend.ToString("N0", CommonUtility.USCulture);
                }
                return "";
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Method to get (Get Remaining Points in the next tier)
        /// </summary>
        /// <returns></returns>
        public string GetNextTierRemainingPoints(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    // Points still needed is spendToNextTier minus currentSpend. For example, 5000
                    // - 1200 = 3800, which gives "3,800". If the spend already exceeds the target,
                    // the result is negative, such as "-200".
                    double remainingPoints = (memberDashboardOutput.memberDashboard.memberPointsandTier[0].spendToNextTier - memberDashboardOutput.memberDashboard.memberPointsandTier[0].currentSpend);
                    return remainingPoints.ToString("N0", CommonUtility.USCulture);
                }
                return "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Method to get (Get Tier Progress Height)
        /// </summary>
        /// <returns></returns>
        public double GetTierProgress(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    // Zero spend gives 0 directly, without reaching the division.
                    if (memberDashboardOutput.memberDashboard.memberPointsandTier[0].currentSpend == 0)
                    {
                        return 0;
                    }
                    else
                    {
                        double nextTierPoints = memberDashboardOutput.memberDashboard.memberPointsandTier[0].spendToNextTier;
                        // Percentage of the next-tier target already spent, as a double. For
                        // example, 1200 * 100 / 5000 = 24. The result is not capped, so spend
                        // above the target gives more than 100.
                        return (memberDashboardOutput.memberDashboard.memberPointsandTier[0].currentSpend * 100) / nextTierPoints;
                    }
                }
                return 0;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Method to get (get member dashboard profile)
        /// </summary>
        /// <returns></returns>
        public DALVIREN.Core.Models.MemberPointsandTier GetMemeberDashboardPointsandTier(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    // Returns the first entry itself, and null when the dashboard has no such
                    // entries. Callers must null-check.
                    return memberDashboardOutput.memberDashboard.memberPointsandTier[0];
                }
                return null;
            }
            else
            {
                return null;
            }

        }
        /// <summary>
        /// Method to get user prefered currency (userProfile)
        /// </summary>
        /// <returns></returns>
        public string GetUserPrefferedCurrency(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.preference != null && memberDashboardOutput.memberDashboard.preference.Count > 0)
                {
                    // Reads currency from the first dashboard preference entry. There is no
                    // default here, unlike GetPreferredCurrency, which falls back to the
                    // configured default.
                    return memberDashboardOutput.memberDashboard.preference[0].currency;
                }
                return "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Method to get Next Tier Points (mempListInfoprofile)
        /// </summary>
        /// <returns></returns>
        public string GetNextTierPoints(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    // The currency code is joined to the formatted target with no separator. For
                    // example, "USD" and 5000 give "USD5,000". The JSON is deserialized a second
                    // time inside GetUserPrefferedCurrency.
                    return GetUserPrefferedCurrency(memberdashboardProfile) + memberDashboardOutput.memberDashboard.memberPointsandTier[0].spendToNextTier.ToString("N0", CommonUtility.USCulture);
                }
                return "";
            }
            else
            {
                return "";
            }

        }


        /// <summary>
        /// Method to get Tier Expiry Date (memberdashboardProfile)
        /// </summary>
        /// <returns></returns>
        public string GetTierExpiryDate(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.memberPointsandTier != null && memberDashboardOutput.memberDashboard.memberPointsandTier.Count > 0)
                {
                    string tierExpDate = memberDashboardOutput.memberDashboard.memberPointsandTier[0].tierExpiryDate;
                    // CommonUtility converts tierExpiryDate using the "MMM yyyy" pattern, meaning
                    // a short month name and a four-digit year.
                    return commonUtility.GetConvertedDate(tierExpDate, "MMM yyyy");
                }
                return "";
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Method to get next tier code using current tier code  (currentTier)
        /// </summary>
        /// <returns></returns>
        /// <param name="currentTierCode"></param>
        public string GetNextTierCode(string currentTierCode)
        {
            // The label suffix is " tier", with a leading space, so "Silver" becomes "Silver
            // tier".
            string tierText = " " + JObject.Parse(ConstantStringJson)["tier_text"].ToString();
            // Maps a tier to the one above it: Classic to Silver, Silver to Gold, Gold to
            // Platinum. The comparison is exact and case-sensitive, so "Platinum", "gold" or any
            // other value gives "". currentTierCode must not be null.
            if (currentTierCode.Equals(JObject.Parse(ConstantStringJson)["classic_tier_code"].ToString()))
            {
                return (JObject.Parse(ConstantStringJson)["silver_tier_code"].ToString() + tierText);
            }
            else if (currentTierCode.Equals(JObject.Parse(ConstantStringJson)["silver_tier_code"].ToString()))
            {
                return (JObject.Parse(ConstantStringJson)["gold_tier_code"].ToString() + tierText);
            }
            else if (currentTierCode.Equals(JObject.Parse(ConstantStringJson)["gold_tier_code"].ToString()))
            {
                return (JObject.Parse(ConstantStringJson)["platinum_tier_code"].ToString() + tierText);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Method to get expiring bubble points list
        /// </summary>
        /// <returns></returns>
        public List<ExpiringPoint> GetExpiringPointsList(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                // Returns the list object itself. An absent or empty list gives null, never an
                // empty list.
                if (memberDashboardOutput.memberDashboard.expiringPoints != null && memberDashboardOutput.memberDashboard.expiringPoints.Count > 0)
                {
                    return memberDashboardOutput.memberDashboard.expiringPoints;
                }
                return null;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Method to get expiring bubble points 
        /// </summary>
        /// <returns></returns>
        public DALVIREN.Core.Models.ExpiringPoint GetExpiringBubblePoints(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.expiringPoints != null && memberDashboardOutput.memberDashboard.expiringPoints.Count > 0)
                {
                    // Only the first expiring entry is checked. Its date is parsed with the
                    // invariant culture, and a date that cannot be parsed throws FormatException.
                    var bubblePointsExpiringDate = System.DateTime.Parse(memberDashboardOutput.memberDashboard.expiringPoints[0].expiringDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                    var expiring6MonthsDate = System.DateTime.Now.AddMonths(6);

                    // An entry is shown only if it expires within six months of the current local
                    // time. Dates already past also pass, because only the upper bound is checked.
                    // For example, points expiring four months from now are returned, and points
                    // expiring eight months out give null.
                    if (bubblePointsExpiringDate <= expiring6MonthsDate)
                    {
                        return memberDashboardOutput.memberDashboard.expiringPoints[0];
                    }
                    return null;
                }
                return null;
            }
            else
            {
                return null;
            }


        }

        /// <summary>
        /// Method to get Bubble Points Expiring Date
        /// </summary>
        /// <returns></returns>
        public string GetBubblePointsExpiringDate(string memberdashboardProfile)
        {
            if (!memberdashboardProfile.Equals(""))
            {
                DALVIREN.Core.Models.MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<DALVIREN.Core.Models.MemberDashboardOutput>(memberdashboardProfile);
                if (memberDashboardOutput.memberDashboard.expiringPoints != null && memberDashboardOutput.memberDashboard.expiringPoints.Count > 0)
                {
                    // The parse checks that the date is readable, so a malformed date throws here
                    // before any formatting happens.
                    var bubblePointsExpiringDate = System.DateTime.Parse(memberDashboardOutput.memberDashboard.expiringPoints[0].expiringDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                    var bubblePointsValidForDate = bubblePointsExpiringDate.AddMonths(-6);
                    // Returns the first expiring date formatted as "MMM yyyy". Unlike most string
                    // readers here, empty or missing data gives null, not "".
                    return commonUtility.GetConvertedDate(
                     memberDashboardOutput.memberDashboard.expiringPoints[0].expiringDate,
                       "MMM yyyy");

                }
                return null;
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        ///    GetPreferredCurrency:
        /// </summary>
        /// <param name="accountpreferenceStr"></param>
        /// <returns></returns>
        public string GetPreferredCurrency(string accountpreferenceStr)
        {
            string currency = "";

            // Unlike the dashboard readers, this accepts null input as well as an empty string.
            if (accountpreferenceStr != null && !accountpreferenceStr.Equals(""))
            {
                AccountPreference accountpreference = JsonConvert.DeserializeObject<AccountPreference>(accountpreferenceStr);

                if (accountpreference != null && accountpreference.preference != null && accountpreference.preference.Count > 0)
                {
                    currency = accountpreference.preference[0].currency;
                }
            }
            // Falls back to "default_currency" ("USD") when there is no input, no preference
            // entry, or an empty currency.
            if (currency.Equals(""))
            {
                currency = JObject.Parse(ConstantStringJson)["default_currency"].ToString();
            }


            return currency;
        }

        /// <summary>
        ///    GetPreferredLanguage:
        /// </summary>
        /// <param name="accountpreferenceStr"></param>
        /// <returns></returns>
        public string GetPreferredLanguage(string accountpreferenceStr)
        {
            // Starts from "default_language" ("EN"). Every branch that lacks a usable
            // first-preference language keeps this default.
            string language = JObject.Parse(ConstantStringJson)["default_language"].ToString();

            if (accountpreferenceStr != null && !accountpreferenceStr.Equals(""))
            {
                AccountPreference accountpreference = JsonConvert.DeserializeObject<AccountPreference>(accountpreferenceStr);

                if (accountpreference != null && accountpreference.preference != null && accountpreference.preference.Count > 0)
                {
                    // An empty language string keeps the default. A non-empty value is used
                    // exactly as stored, with no case change or check against a supported list.
                    if (!accountpreference.preference[0].language.Equals(""))
                    {
                        language = accountpreference.preference[0].language;
                    }
                    else
                    {
                        language = JObject.Parse(ConstantStringJson)["default_language"].ToString();
                    }
                }
                else
                {
                    language = JObject.Parse(ConstantStringJson)["default_language"].ToString();
                }
            }
            else
            {
                language = JObject.Parse(ConstantStringJson)["default_language"].ToString();
            }


            return language;
        }

        public AccountPreference GetUserAccountPreference(string accountpreferenceStr)
        {
            string language = JObject.Parse(ConstantStringJson)["default_language"].ToString();

            // Returns the whole deserialized preference object. Null or empty input gives null,
            // and so does JSON that deserializes to null, such as the literal "null".
            if (accountpreferenceStr != null && !accountpreferenceStr.Equals(""))
            {
                AccountPreference accountpreference = JsonConvert.DeserializeObject<AccountPreference>(accountpreferenceStr);

                if (accountpreference != null)
                {
                    return accountpreference;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }

        }

        /// <summary>
        ///    GetUserPreference:
        /// </summary>
        /// <param name="accountpreferenceStr"></param>
        /// <returns></returns>
        public Preference GetUserPreference(string accountpreferenceStr)
        {
            string language = JObject.Parse(ConstantStringJson)["default_language"].ToString();

            if (accountpreferenceStr != null && !accountpreferenceStr.Equals(""))
            {
                AccountPreference accountpreference = JsonConvert.DeserializeObject<AccountPreference>(accountpreferenceStr);

                if (accountpreference != null)
                {
                    // Returns only the first preference entry, or null at any missing level.
                    if (accountpreference.preference != null && accountpreference.preference.Count > 0)
                    {
                        return accountpreference.preference[0];
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return null;
        }


        /// <summary>
        ///    GetNotificationPrefrences:
        /// </summary>
        /// <param name="accountpreferenceStr"></param>
        /// <returns></returns>
        public bool GetNotificationPrefrences(string accountpreferenceStr)
        {
            // True means the member has unsubscribed. Any missing level of data gives false, which
            // is treated as subscribed.
            bool isUnsubscribed = false;

            if (accountpreferenceStr != null && !accountpreferenceStr.Equals(""))
            {
                AccountPreference accountpreference = JsonConvert.DeserializeObject<AccountPreference>(accountpreferenceStr);

                if (accountpreference != null && accountpreference.preference != null && accountpreference.preference.Count > 0)
                {
                    isUnsubscribed = accountpreference.preference[0].unsubscribe;
                }
            }
            return isUnsubscribed;
        }

        /// <summary>
        ///    GetMemberPrefrences:
        /// </summary>
        /// <param name="accountpreferenceStr"></param>
        /// <returns></returns>
        public bool GetMemberOffersPrefrences(string accountpreferenceStr)
        {
            bool hasMemberOffers = false;

            if (accountpreferenceStr != null && !accountpreferenceStr.Equals(""))
            {
                AccountPreference accountpreference = JsonConvert.DeserializeObject<AccountPreference>(accountpreferenceStr);

                if (accountpreference != null && accountpreference.preference != null && accountpreference.preference.Count > 0)
                {
                    // True only when the first preference's offers collection holds the code "M".
                    if (accountpreference.preference[0].offers != null && accountpreference.preference[0].offers.Count > 0)
                    {
                        if (accountpreference.preference[0].offers.Contains("M"))
                        {
                            hasMemberOffers = true;
                        }
                    }
                }
            }
            return hasMemberOffers;
        }

        /// <summary>
        ///    GetCorporatePrefrences:
        /// </summary>
        /// <param name="accountpreferenceStr"></param>
        /// <returns></returns>
        public bool GetCorporateOffersPrefrences(string accountpreferenceStr)
        {
            bool hasCorporateOffers = false;

            if (accountpreferenceStr != null && !accountpreferenceStr.Equals(""))
            {
                AccountPreference accountpreference = JsonConvert.DeserializeObject<AccountPreference>(accountpreferenceStr);

                if (accountpreference != null && accountpreference.preference != null && accountpreference.preference.Count > 0)
                {
                    // Same test as GetMemberOffersPrefrences, but looking for the code "C".
                    if (accountpreference.preference[0].offers != null && accountpreference.preference[0].offers.Count > 0)
                    {
                        if (accountpreference.preference[0].offers.Contains("C"))
                        {
                            hasCorporateOffers = true;
                        }
                    }
                }
            }
            return hasCorporateOffers;
        }

        public bool IsApplicationLaunchConfigMatches(AppConfigOutput newAppConfigOutput, AppConfigOutput oldAppConfigoutput)
        {
            // The result depends entirely on AppConfigOutput.Equals. newAppConfigOutput must not
            // be null.
            if (newAppConfigOutput.Equals(oldAppConfigoutput))//Condition to check old and new value of appconfig
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public string GetUpdatedAppLaunchConfig(AppConfigOutput newAppConfigOutput, AppConfigOutput oldAppConfigoutput)
        {
            // Starts from a copy of the old config, so fields whose check reports no update keep
            // their old values. The new config supplies only the fields that changed.
            AppConfigOutput updatedAppConfigOutput = new AppConfigOutput(oldAppConfigoutput);

            // Each version moves together with its paired field: tncVersion with tncURL,
            // appTncVersion with appTncContent, appVersion with forceUpdateApp. This keeps the
            // stored version matching its link, content or update flag.
            if (oldAppConfigoutput.IsTncVersionUpdated(newAppConfigOutput))
            {
                updatedAppConfigOutput.tncVersion = newAppConfigOutput.tncVersion;
                updatedAppConfigOutput.tncURL = newAppConfigOutput.tncURL;
            }
            if (oldAppConfigoutput.IsAppTncVersionUpdated(newAppConfigOutput))
            {
                updatedAppConfigOutput.appTncVersion = newAppConfigOutput.appTncVersion;
                updatedAppConfigOutput.appTncContent = newAppConfigOutput.appTncContent;
            }
            if (oldAppConfigoutput.IsAppVersionUpdated(newAppConfigOutput))
            {
                updatedAppConfigOutput.appVersion = newAppConfigOutput.appVersion;
                updatedAppConfigOutput.forceUpdateApp = newAppConfigOutput.forceUpdateApp;
            }
            // Returns the merged config as JSON for storage, not as an object.
            return JsonConvert.SerializeObject(updatedAppConfigOutput);
        }

        public async Task SaveDownloadedImagesToLocalFolderAsync(byte[] streambytees)
        {
            //Method to save downloaded Splash from server to local storage
            using (var fileStream = File.Create(Path.Combine(FileSystem.AppDataDirectory, "splashscreen.png")))
            {
                // Writes the whole array. A null array throws before anything is written.
                await fileStream.WriteAsync(streambytees, 0, streambytees.Length);
            }

        }
        internal string GetProfileImageBase64(string strMemberInfoJSON)
        {
            // Null input is treated as an empty string, and deserializing that yields null. The
            // null-conditional checks then lead to an empty result rather than an exception.
            MemberDashboardOutput memberDashboardOutput = JsonConvert.DeserializeObject<MemberDashboardOutput>(strMemberInfoJSON ?? string.Empty);
            if (!string.IsNullOrEmpty(memberDashboardOutput?.memberDashboard?.ProfilePicture))
            {
                // The parameter is reused to hold the result, which is the ProfilePicture string
                // from the dashboard, or "".
                strMemberInfoJSON = memberDashboardOutput.memberDashboard.ProfilePicture;
            }
            else
            {
                strMemberInfoJSON = string.Empty;
            }

            return strMemberInfoJSON;
        }
        #region Setting=======================
        private string getSupportedLanguage(string langCode)
        {
            // Null becomes "EN", and any other code is only lowercased. No check is made against a
            // list of languages, so "FR" becomes "fr" and is used as given.
            if (langCode == null)
            {
                langCode = "EN";
            }
            else
            {
                langCode = langCode.ToLower();
            }
            return langCode;
        }
        public string getGenralFeedback(string langCode)
        {
            langCode = getSupportedLanguage(langCode);
            // The second ToLower is what turns the "EN" fallback into "en". For example, null
            // gives the site root followed by "/en/contact-us.html".
            return "https://www.stay-rewards.example/" + langCode.ToLower() + GENERALFEEDBACKURL;
        }
        public string getContactUsUrl(string langCode)
        {
            langCode = getSupportedLanguage(langCode);
            return "https://www.stay-rewards.example/" + langCode.ToLower() + CONTACTUSURL;
        }
        public string getFaqUrl(string langCode)
        {
            langCode = getSupportedLanguage(langCode);
            // Gives "<root>/<lang>/member/support.html". The same pattern applies to the builders
            // around it.
            return "https://www.stay-rewards.example/" + langCode.ToLower() + FAQURL;
        }
        public string getBuyPointUrl(string langCode)
        {
            langCode = getSupportedLanguage(langCode);
            // Gives "<root>/<lang>/member/buy-points.html".
            return "https://www.stay-rewards.example/" + langCode.ToLower() + BUYPOINT;
        }
        public string getBenfitUrl(string langCode)
        {
            langCode = getSupportedLanguage(langCode);
            // Gives "<root>/<lang>/member/benefits.html".
            return "https://www.stay-rewards.example/" + langCode.ToLower() + BENEFITSURL;
        }
        public string GetCreateAccountTnCUrl(string langCode)
        {
            langCode = getSupportedLanguage(langCode);
            // Gives "<root>/<lang>/member/benefits/terms.html".
            return "https://www.stay-rewards.example/" + langCode.ToLower() + CREATE_ACCOUNT_TnC_URL;
        }

        public string getBuyPointTandC(string langCode)
        {
            langCode = getSupportedLanguage(langCode);
            // Uses DalvirenConfig.BaseLiveDomain instead of the fixed root above. The "#buypoints"
            // fragment targets a section of the terms page.
            return DalvirenConfig.BaseLiveDomain + "/" + langCode.ToLower() + TERMS_BUYPOINTS;
        }
        #endregion
    }
}

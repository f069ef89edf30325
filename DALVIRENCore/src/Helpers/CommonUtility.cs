/*
 * Shared static helpers for culture-aware date formatting, loyalty-tier progress, country and
 * currency lookup, amount formatting, logging and a few one-off conversions. SetCultureInfo fills
 * the static CultureInfo, Language and Currency fields from saved user preferences. Most date
 * formatters read CultureInfo afterwards, and several call SetCultureInfo themselves when it is
 * still null. English date patterns passed in by callers are mapped to per-language patterns by
 * the Get*Format methods before the date is formatted. Country and currency data come from JSON
 * resources embedded in the assembly, loaded through getResourceString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Xamarin.Essentials;

using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Core.Helpers
{
    public class CommonUtility
    {
        /// <summary>
        /// Null until SetCultureInfo runs; the formatting and parsing methods below read it as the
        /// display and parse culture.
        /// </summary>
        public static CultureInfo CultureInfo = null;
        public static string Currency = null;
        public static string Language = null;
        /// <summary>
        /// ISO-style UTC pattern with milliseconds and a literal trailing Z, for example
        /// "2024-05-06T13:45:10.123Z"; the quoted separators keep them from being replaced by
        /// culture-specific ones.
        /// </summary>
        public const string GMTDateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'";
        public static string MemberId = null;
        /// <summary>
        /// Trimmed property codes equal to this ID are swapped for OBMENEX_FUNAN_PROPERTY_NAME by
        /// both GetPropertyCode overloads.
        /// </summary>
        public const string OBMENEX_FUNAN_PROPERTY_ID = "8791";
        public const string OBMENEX_FUNAN_PROPERTY_NAME = "obmenex-funan";


        public CommonUtility()
        {
        }

        /// <summary>
        /// Must run before any method that reads CultureInfo without checking for null
        /// (GetNativeBookingDateFormat, IsTokenExpired, GetDateFromString).
        /// </summary>
        public static void SetCultureInfo()
        {
             var savedPrefs = PreferenceDataHelper.Instance.GetUserPreferences();
            // Missing preferences or an empty language fall back to zh-CN. Only this branch and
            // the Thai branch below also change the thread's CurrentCulture.
            if (string.IsNullOrEmpty(savedPrefs?.language))
            {
                CultureInfo = new CultureInfo("zh-CN");
                Language = "ZH";
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("zh-CN");

            }
            else if (savedPrefs.language.ToLower() == "en")
            {
                CultureInfo = new CultureInfo("en-US");
                // Known codes match case-insensitively, but Language keeps the saved casing, so a
                // saved "en" stays "en" while the fallbacks set "ZH".
                Language = savedPrefs.language;
            }
            else if (savedPrefs.language.ToLower() == "zh")
            {
                CultureInfo = new CultureInfo("zh-CN");
                Language = savedPrefs.language;
            }
            else if (savedPrefs.language.ToLower() == "ja")
            {
                CultureInfo = new CultureInfo("ja-JP");
                Language = savedPrefs.language;
            }
            else if (savedPrefs.language.ToLower() == "ko")
            {
                CultureInfo = new CultureInfo("ko-KR");
                Language = savedPrefs.language;
            }
            else if (savedPrefs.language.ToLower() == "fr")
            {
                CultureInfo = new CultureInfo("fr-FR");
                Language = savedPrefs.language;
            }
            else if (savedPrefs.language.ToLower() == "id")
            {
                CultureInfo = new CultureInfo("id-ID");
                Language = savedPrefs.language;
            }
            else
            {
                // An unrecognised language code gets zh-CN just like a missing one, but here
                // CurrentCulture is left as it was.
                CultureInfo = new CultureInfo("zh-CN");
                Language = "ZH";
            }

            //Special handling for english language and thailand device
            if(savedPrefs?.language?.ToLower() == "en")
			{
                // This runs after the switch above. When English is saved and the device culture
                // is th-TH, it overrides the en-US choice and forces zh-CN everywhere, including
                // CurrentCulture.
                if (System.Globalization.CultureInfo.CurrentCulture.Name == "th-TH")
                {
                    CultureInfo = new CultureInfo("zh-CN");
                    Language = "ZH";
                    System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("zh-CN");
                }
            }

            

            // Null when no preferences are saved.
            Currency = savedPrefs?.currency;
        }

        public static string ValidateStringWithSpecialCharacters(string str)
        {
            // Decodes HTML entities, so "&amp;" becomes "&" and "&#39;" becomes an apostrophe.
            return WebUtility.HtmlDecode(str);
        }

        public string GetConvertedDate(string dateString, string conversionFromat)
        {
            var formattedDate = "";
            try
            {
                // The input is parsed with the invariant culture, but the output is formatted with
                // the thread's current culture, not the static CultureInfo. Any parse or format
                // failure is logged and yields an empty string.
                var cutOffDateTime = DateTime.Parse(dateString, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                formattedDate = cutOffDateTime.ToString(conversionFromat);
                return formattedDate;
            }
            catch (Exception error)
            {
                DALVIRENLoger.Write(error, false);
                return formattedDate;
            }
        }

        public string GetMemberSinceConvertedDate(string dateString)
        {
            string formattedDate = "";
            try
            {
                var cutOffDateTime = DateTime.Parse(dateString, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
                // Produces a month abbreviation, a comma, the day and the year, such as "Jan,05
                // 2021" under an English current culture.
                formattedDate = cutOffDateTime.ToString("MMM,dd yyyy");
                return formattedDate;
            }
            catch (Exception error)
            {
                DALVIRENLoger.Write(error, false);
                return formattedDate;
            }
        }



        public List<CountryData> GetCountryListData()
        {
            var jsonString = getResourceString("DALVIREN.Core.Configurations.countryList-v2.json");
            // The embedded JSON is read and deserialised again on every call, then sorted by name.
            return JsonConvert.DeserializeObject<List<CountryData>>(jsonString).OrderBy(item => item.name).ToList();
        }
        
        public static List<CurrencyData> GetCurrencyListData()
        {
            var jsonString = getResourceString("DALVIREN.Core.Configurations.currencyList-v2.json");
            return JsonConvert.DeserializeObject<List<CurrencyData>>(jsonString);
        }

		public static void PrintCellData(object modelObject)
		{
			if (modelObject != null)
			{
				var data = JsonConvert.SerializeObject(modelObject);
				modelObject = null;
			}
		}

		public CountryData GetCountryDataFromCode(string code)
        {
            // Linear search with a case-sensitive Equals. It returns the first country whose code
            // matches exactly, or null when none does.
            var countryList = JsonConvert.DeserializeObject<List<CountryData>>(getResourceString("DALVIREN.Core.Configurations.countryList-v2.json"));

            foreach (var country in countryList)
            {
                if (country.code.Equals(code))
                {
                    return country;
                }
            }
            return null;
        }

        public static string GetCountryNameFromCode(string code)
        {
            // Same lookup as GetCountryDataFromCode, but it returns only the name and gives an
            // empty string when nothing matches.
            var countryList = JsonConvert.DeserializeObject<List<CountryData>>(getResourceString("DALVIREN.Core.Configurations.countryList-v2.json"));

            foreach (var country in countryList)
            {
                if (country.code.Equals(code))
                {
                    return country.name;
                }
            }
            return string.Empty;
        }

        public static bool IsTokenExpired()
        {
            var isExpired = false;
            var user = AppSingletonHelper.Current.User;
            var tokenExpiryDate = default(DateTime);
            // Uses the user's tokenExpiry string parsed with the static CultureInfo. If parsing
            // fails, the method reports not expired.
            if (DateTime.TryParse(user.tokenExpiry, CultureInfo, System.Globalization.DateTimeStyles.None, out tokenExpiryDate))
            {
                tokenExpiryDate = TimeZoneInfo.ConvertTime(tokenExpiryDate, TimeZoneInfo.FindSystemTimeZoneById("Asia/Singapore"));
                var currentDate = TimeZoneInfo.ConvertTime(DateTime.Now, TimeZoneInfo.FindSystemTimeZoneById("Asia/Singapore"));
                // The token counts as expired only once its expiry is at least five minutes in the
                // past. If now is 10:00, an expiry of 09:55 is expired but 09:56 is still valid.
                var expiredDate = currentDate.AddMinutes(-5);
                if (tokenExpiryDate <= expiredDate)
                {
                    isExpired = true;
                    DALVIRENLoger.Write("************************** Token Time Expired.", false);
                }
                else
                {
                    DALVIRENLoger.Write("************************** Token Time is Valid.", false);
                }
            }
            return isExpired;
        }


        /// <summary>
        /// Wraps a fragment in a minimal page whose viewport meta tag locks the zoom to 1.0. Null
        /// or empty input returns an empty string, not an empty page.
        /// </summary>
        public static string SurroundInHtmlTag(string rawString){
            if (string.IsNullOrEmpty(rawString)){
                return string.Empty;
            }

            var headerString = "<html>\r\n" +
                               "<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' ></head>\r\n" +
                               "<body>" + rawString;

            var footerString = "</body </html>";

            return headerString + footerString;
        }

        public static UserCardType GetCardTypeFromString(string _tierCode)
        {
            // The match is case-insensitive; null, empty and unknown codes all fall through to
            // Classic.
            _tierCode = _tierCode?.ToLower() ?? string.Empty;

            if (_tierCode.Equals("platinum"))
            {
                return UserCardType.Platinum;
            }
            else if (_tierCode.Equals("silver"))
            {
                return UserCardType.Silver;
            }else if (_tierCode.Equals("gold"))
            {
                return UserCardType.Gold;
            }else if (_tierCode.Equals("diamond"))
            {
                return UserCardType.Diamond;
            }
            else
            {
                return UserCardType.Classic;
            }
        }



		/// <summary>
		/// Null and empty values are both replaced by defaultValue. Whitespace-only strings pass
		/// through unchanged.
		/// </summary>
		public static string ValidateString(string actualValue , string defaultValue=""  ) 
		{
			if (string.IsNullOrEmpty(actualValue))
			{
				return defaultValue;
			}
			else
			{
				return actualValue;
			}
		}

		/// <summary>
		/// Returns a single space for null or empty input, for example to keep a label from
		/// collapsing.
		/// </summary>
		public static string ValidateStringWithWhiteSpace(string actualValue)
		{
			if (string.IsNullOrEmpty(actualValue))
			{
				return " ";
			}
			else
			{
				return actualValue;
			}
		}

        /// <summary>
        /// Returns an integer percentage through the current tier's points band, computed with
        /// integer division. Silver with 2000 points gives (2000-1000)*100/1999 = 50.
        /// </summary>
        public static int ProgressOfSpentPoints(int spentPoints, UserCardType cardType)
        {
            int minimumSpentPoints = 0;
            int maxSpentPoints = 0;
            switch (cardType)
            {
                case UserCardType.Classic:
                    maxSpentPoints = 999;
                    break;
                case UserCardType.Silver:
                    minimumSpentPoints = 1000;
                    maxSpentPoints = 2999;
                    break;
                case UserCardType.Gold:
                    minimumSpentPoints = 3000;
                    maxSpentPoints = 9999;
                    break;
                case UserCardType.Platinum:
                    minimumSpentPoints = 10000;
                    maxSpentPoints = 20000;
                    break;
            }

            // Reaching the tier maximum returns 1, not 100.
            if(maxSpentPoints <= spentPoints)
            {
                return 1;
            }
            int inBetween = maxSpentPoints - minimumSpentPoints;

            return (spentPoints - minimumSpentPoints) * 100 / inBetween;
        }

        public static double GetProgressBarValue(int spentPoints, UserCardType cardType)
        {
            // Zero points always gives 0 and 20000 or more always gives 100, whatever the tier.
            if (spentPoints == 0)
            {
                return 0.0;
            }
            else if (spentPoints >= 20000)
            {
                return 100.0;
            }

            double progress = 0.0;

            switch (cardType)
            {
                // The result is not clamped to the tier's band. Gold with 6500 points gives
                // (6500-3000)/7000*100 = 50.0, but Silver with 500 points gives -25.0. Diamond
                // matches no case and yields 0.0.
                case UserCardType.Classic:
                    progress = (double)spentPoints / (double)999 * 100.0;
                    break;
                case UserCardType.Silver:
                    progress = ((double)spentPoints - 1000) / (double)2000 * 100.0;
                    break;
                case UserCardType.Gold:
                    progress = ((double)spentPoints - 3000) / (double)7000 * 100.0;
                    break;
                case UserCardType.Platinum:
                    progress = ((double)spentPoints - 10000) / (double)10000 * 100.0;
                    break;
            }

            return progress;
        }

        public static T GetFirstItem<T>(List<T> list)
            where T : class
        {
            // Returns null for both a null list and an empty one; the class constraint allows the
            // null return.
            if(list != null && list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the next tier up. Platinum and Diamond stay where they are, and any other enum
        /// value is returned unchanged.
        /// </summary>
        public static UserCardType GetUpdatedTier(UserCardType cardType)
        {
            switch (cardType)
            {
                case UserCardType.Classic:
                    cardType = UserCardType.Silver;
                    break;
                case UserCardType.Silver:
                    cardType = UserCardType.Gold;
                    break;
                case UserCardType.Gold:
                    cardType = UserCardType.Platinum;
                    break;
                case UserCardType.Platinum:
                    cardType = UserCardType.Platinum;
                    break;
                case UserCardType.Diamond:
                    cardType = UserCardType.Diamond;
                    break;
            }

            return cardType;
        }

        /// <summary>
        /// Writes a framed block to the local log and then sends the exception to App Center
        /// Crashes. The message and stack lines are skipped when exception is null.
        /// </summary>
        public static void ReportLog(Exception exception, string webserviceName)
        {
            DALVIRENLoger.WriteLine("======================================",false);
            DALVIRENLoger.WriteLine("Web Service title: " + webserviceName, false);
            if (exception != null)
            {
                DALVIRENLoger.WriteLine("Exception Message: " + exception.Message, false);
                DALVIRENLoger.WriteLine("Exception Stacktrace: " + exception.StackTrace, false);
            }
            DALVIRENLoger.WriteLine("======================================", false);

            //log exceptions to Mobile Centre Crashes
            Crashes.TrackError(exception);
        }

        /// <summary>
        /// Local log only; unlike ReportLog, nothing is sent to App Center.
        /// </summary>
        public static void ReportAPIFailureLog( string message,string webserviceName)
        {
            DALVIRENLoger.WriteLine("======================================", false);
            DALVIRENLoger.WriteLine("Web Service title: " + webserviceName, false);
            DALVIRENLoger.WriteLine("Faiure Message: " + message, false);
            DALVIRENLoger.WriteLine("======================================", false);
        }

        public static void PrintTestLog(string heading, string description)
        {
            DALVIRENLoger.WriteLine("======================================", false);
            DALVIRENLoger.WriteLine("Title: " + heading, false);
            DALVIRENLoger.WriteLine("Description: " + description, false);
            DALVIRENLoger.WriteLine("======================================", false);
        }

        // Below methods will always return Mon,Apr 23 formatter
        /// <summary>
        /// Gets the native booking date format.
        /// </summary>
        /// <returns>The native booking date format.</returns>
        /// <param name="date">Date.</param>
        public static string GetNativeBookingDateFormat(string date)
        {
            string dateFormat = string.Empty;
            // Reads CultureInfo.Name directly without the lazy SetCultureInfo call, so CultureInfo
            // must already be set. Cultures not listed, such as en-US, share the French and
            // Indonesian pattern.
            switch (CultureInfo.Name)
            {
                case "zh-CN":
                    dateFormat = "MM'月'dd'日', dddd";
                    break;
                case "ja-JP":
                    dateFormat = "MM'月'dd'日'（ddd）";
                    break;
                case "ko-KR":
                    // The Korean pattern begins with a space and puts the weekday in literal
                    // square brackets.
                    dateFormat = " [ddd], MM'월' dd'일'";
                    break;
                case "fr-FR":
                    dateFormat = "ddd, dd MMM";
                    break;
                case "id-ID":
                    dateFormat = "ddd, dd MMM";
                    break;
                default:
                    dateFormat = "ddd, dd MMM";
                    break;
            }

            var formattedDate = string.Empty;
            if (!string.IsNullOrEmpty(date) && !string.IsNullOrEmpty(dateFormat))
            {
                // Convert.ToDateTime parses with the thread's current culture. The static
                // CultureInfo only decides the day and month names in the output.
                formattedDate = Convert.ToDateTime(date).ToString(dateFormat, CultureInfo);
            }

            return formattedDate;
        }

        /// <summary>
        /// Rewrites an English pattern into the current language's pattern, then formats the date.
        /// Any exception, including an unparseable date, returns the input date string unchanged.
        /// An empty date gives an empty string.
        /// </summary>
        public static string GetFormattedDate(string date, string formatter)
        {
            try
            {
                if (CultureInfo == null)
                {
                    SetCultureInfo();
                }

                // en-US has no branch here, so the caller's pattern is used as is. Under zh-CN,
                // "dd MMM yyyy" becomes "yyyy年MMMdd日".
                if (CultureInfo.Name == "zh-CN")
                {
                    formatter = GetChainessFormat(formatter);
                }
                else if (CultureInfo.Name == "ja-JP")
                {
                    formatter = GetJapaneseFormat(formatter);
                }
                else if (CultureInfo.Name == "ko-KR")
                {
                    formatter = GetKoreanFormat(formatter);
                }
                else if (CultureInfo.Name == "fr-FR")
                {
                    formatter = GetFrenchFormat(formatter);
                }
                else if (CultureInfo.Name == "id-ID")
                {
                    formatter = GetIndonesianFormat(formatter);
                }

                string formattedDate = string.Empty;

                if (!string.IsNullOrEmpty(date) && !string.IsNullOrEmpty(formatter))
                {
                    formattedDate = Convert.ToDateTime(date).ToString(formatter, CultureInfo);
                }
                return formattedDate;
            }
            catch (Exception)
            {
                return date;
            }
        }


        /// <summary>
        /// Each case maps one caller-side English pattern to a Chinese one; unknown patterns pass
        /// through unchanged. "ddd, dd MMM yyyy" maps to a pattern without the year, and "h.mmtt"
        /// puts the AM/PM designator first.
        /// </summary>
        public static string GetChainessFormat(string format)
        {
            switch (format)
            {
                case "dd MMM yyyy":
                    return "yyyy年MMMdd日";
                case "dd MMM yyyy (hh:mmtt)":
                    return "yyyy年MMMdd日 (hh:mmtt)";

                case "dd MMM yyyy, hh:mm tt":
                    return "yyyy年MMMdd日, hh:mm tt";
                
                case "MMM yyyy":
                    return "MM月yyyy年";

                case "h.mmtt":
                    return "tth.mm";

                case "ddd, dd MMM":
                    return "ddd, dd MMM";

                case "ddd, dd MMM yyyy":
                    return "MMM dd日, ddd";

                default:
                    return format;
            }
        }

        /// <summary>
        /// Same keys as the Chinese mapping, but the CJK suffixes are quoted literals and "dd MMM
        /// yyyy" uses a numeric month.
        /// </summary>
        public static string GetJapaneseFormat(string format)
        {
            switch (format)
            {
				case "dd MMM yyyy":
					return "yyyy'年'MM'月'dd'日'";
				case "dd MMM yyyy (hh:mmtt)":
					return "yyyy'年'MM'月'dd'日' (hh:mmtt)";

				case "dd MMM yyyy, hh:mm tt":
					return "yyyy'年'MM'月'dd'日', hh:mm tt";

				case "MMM yyyy":
					return "MM月yyyy年";

				case "h.mmtt":
					return "tth.mm";

				case "ddd, dd MMM":
					return "ddd, dd MMM";

				case "ddd, dd MMM yyyy":
					return "MMM dd日, ddd";
                
                default:
                    return format;
            }
        }

        /// <summary>
        /// The Korean time variants move to a 24-hour HH with the designator in front. This is the
        /// only mapping that also handles a bare "(hh:mmtt)".
        /// </summary>
        public static string GetKoreanFormat(string format)
        {
            switch (format)
            {
                case "dd MMM yyyy":
                    return "yyyy'년'MM'월'dd'일'";

                case "dd MMM yyyy (hh:mmtt)":
                    return "yyyy'년'MM'월'dd'일' (tt HH:mm)";

                case "dd MMM yyyy, hh:mm tt":
                    return "yyyy'년'MM'월'dd'일' tt HH:mm";

                case "MMM yyyy":
                    return "yyyy년M월";

                case "h.mmtt":
                    return "h.mmtt";

                case "ddd, dd MMM":
                    return "ddd, dd MMM";

                case "ddd, dd MMM yyyy":
                    return "ddd, dd MMM yyyy";

                case "(hh:mmtt)":
                    return "(tthh:mm)";
                
                default:
                    return format;
            }
        }

        /// <summary>
        /// Most French patterns stay the same; time variants switch to 24-hour HH, and "MMM yyyy"
        /// gains a literal dot after the month.
        /// </summary>
        public static string GetFrenchFormat(string format)
        {
            switch (format)
            {
                case "dd MMM yyyy":
                    return "dd MMM yyyy";

                case "dd MMM yyyy (hh:mmtt)":
                    return "dd MMM yyyy (HH:mm tt)";

                case "dd MMM yyyy, hh:mm tt":
                    return "dd MMM yyyy HH:mm tt";

                case "MMM yyyy":
                    return "MMM'.' yyyy";

                case "h.mmtt":
                    return "h.mmtt";

                case "ddd, dd MMM":
                    return "ddd, dd MMM";

                case "ddd, dd MMM yyyy":
                    return "ddd, dd MMM yyyy";
                
                default:
                    return format;
            }
        }

        /// <summary>
        /// Every Indonesian pattern is identical to its input apart from the two time variants,
        /// which switch to 24-hour HH.
        /// </summary>
        public static string GetIndonesianFormat(string format)
        {
            switch (format)
            {
                case "dd MMM yyyy":
                    return "dd MMM yyyy";

                case "dd MMM yyyy (hh:mmtt)":
                    return "dd MMM yyyy (HH:mm tt)";

                case "dd MMM yyyy, hh:mm tt":
                    return "dd MMM yyyy HH:mm tt";

                case "MMM yyyy":
                    return "MMM yyyy";

                case "h.mmtt":
                    return "h.mmtt";

                case "ddd, dd MMM":
                    return "ddd, dd MMM";

                case "ddd, dd MMM yyyy":
                    return "ddd, dd MMM yyyy";
                
                default:
                    return format;
            }
        }
        
        /// <summary>
        /// Same logic as GetFormattedDate, including the lazy culture setup and returning the raw
        /// date on any exception.
        /// </summary>
        public static string GetFormattedDateWithTime(string date, string formatter)
        {
            try
            {
                if (CultureInfo == null)
                {
                    SetCultureInfo();
                }

                string formattedDate = string.Empty;
                
                if (CultureInfo.Name == "zh-CN")
                {
                    formatter = GetChainessFormat(formatter);
                }
                else if (CultureInfo.Name == "ja-JP")
                {
                    formatter = GetJapaneseFormat(formatter);
                }
                else if (CultureInfo.Name == "ko-KR")
                {
                    formatter = GetKoreanFormat(formatter);
                }
                else if (CultureInfo.Name == "fr-FR")
                {
                    formatter = GetFrenchFormat(formatter);
                }
                else if (CultureInfo.Name == "id-ID")
                {
                    formatter = GetIndonesianFormat(formatter);
                }
                
                if (!string.IsNullOrEmpty(date) && !string.IsNullOrEmpty(formatter))
                {
                    formattedDate = Convert.ToDateTime(date).ToString(formatter, CultureInfo);
                }


                return formattedDate;

            }
            catch (Exception)
            {
                return date;
            }
        }

        /// <summary>
        /// aTimezone must contain a colon ("+8:00"), otherwise the [1] index throws. The minutes
        /// part is added with its own sign. Only the calendar date is compared, not the time of
        /// day.
        /// </summary>
        public static bool IsFirstDayOfReservation(string aCheckInDate, string aTimezone)
        {
            var currentUTC = DateTime.UtcNow;
            // For example, "-5:30" adds -5 hours and then +30 minutes, landing at UTC-4:30.
            DateTime currentDateTime = currentUTC.AddHours(Convert.ToDouble((aTimezone.Split(':')[0]), CultureInfo.InvariantCulture));
            currentDateTime = currentDateTime.AddMinutes(Convert.ToDouble((aTimezone.Split(':')[1]), CultureInfo.InvariantCulture));

            // True when the check-in date is today or later in the given offset. The check-in
            // string is parsed with the thread's current culture.
            return Convert.ToDateTime(aCheckInDate).Date >= currentDateTime.Date;
        }

        /// <summary>
        /// Shifts a date from the property's UTC offset into device-local time and adds hours. It
        /// returns default(DateTime) when the result is already in the past.
        /// </summary>
        public static DateTime GetNotificationDateByHours(string date, string timeZone, int hours)
		{
            DateTime notificationDate = default;
            try
			{
                // The offset is normalised to TimeSpan.ToString() form. "+8:00" becomes "08:00:00"
                // and "-5:00" becomes "-05:00:00"; "+10:00" and "-10:00" already have two hour
                // digits and only gain ":00".
                string propTimeZone = timeZone.Replace("+", string.Empty);
                var dateTime = Convert.ToDateTime(date);
                //conversion
                if (timeZone.Contains('-') &&  propTimeZone.Split(':')[0].Length == 2)
                {
                    var hourPart = propTimeZone.Split(':')[0].Replace("-", "-0");
                    propTimeZone = hourPart + ":" + timeZone.Split(':')[1];
                }
                else if (propTimeZone.Split(':')[0].Length == 1)
                {
                    var hourPart = "0" + propTimeZone.Split(':')[0];
                    propTimeZone = hourPart + ":" + timeZone.Split(':')[1];
                }
                propTimeZone += ":00";
                var timeZones = TimeZoneInfo.GetSystemTimeZones().ToList();
                // Takes the first system zone whose base offset matches, so daylight-saving rules
                // of that zone are ignored when choosing it. No match leaves nearestTimezone null.
                var nearestTimezone = timeZones.Find(x => x.BaseUtcOffset.ToString() == propTimeZone);
                if (nearestTimezone?.Id == TimeZoneInfo.Local.Id)
                {
                    var notiDate = dateTime.AddHours(Convert.ToDouble(hours));
                    var timeDiff = notiDate - DateTime.Now;
                    // A negative difference means the notification time has already passed on the
                    // device, so default(DateTime) signals that nothing should be scheduled.
                    if (timeDiff.TotalHours < 0)
                    {
                        notificationDate = default;
                    }
                    else
                    {
                        notificationDate = notiDate;
                    }
                }
                else
                {
                    // When no zone matched, the date is treated as already local.
                    var updatedDate = nearestTimezone != null ? TimeZoneInfo.ConvertTime(dateTime, nearestTimezone, TimeZoneInfo.Local) : dateTime;
                    updatedDate = updatedDate.AddHours(Convert.ToDouble(hours));
                    var timeDiff = updatedDate - DateTime.Now;
                    if (timeDiff.TotalHours >= 0)
                    {
                        notificationDate = updatedDate;
                    }
                    else
                    {
                        notificationDate = default;
                    }
                }
            }
			catch (Exception ex)
			{
				DALVIRENAnalyticsEventConstant.GetAnalyticsInstance()
                                         .TraceViewModelCrashes(ex, new Dictionary<string, string>
				{
					{
						"Method Name",
						"GetNotificationDateByHours"
					}
				});
                // Any failure is traced to analytics and the unshifted parsed date is returned. A
                // date that cannot be parsed makes this line throw as well.
                notificationDate = Convert.ToDateTime(date);
			}

            return notificationDate;
        }
        
        
  
        /// <summary>
        /// Same offset normalisation and zone lookup as GetNotificationDateByHours, without adding
        /// hours or checking whether the date has passed.
        /// </summary>
        public static DateTime GetNotificationDate(string date, string timeZone)
        {
            try
            {
                string propTimeZone = timeZone.Replace("+", string.Empty);
                var dateTime = Convert.ToDateTime(date);
                //conversion
                if (timeZone.Contains('-') &&  propTimeZone.Split(':')[0].Length == 2)
                {
                    var hourPart = propTimeZone.Split(':')[0].Replace("-", "-0");
                    propTimeZone = hourPart + ":" + timeZone.Split(':')[1];
                }
                else if (propTimeZone.Split(':')[0].Length == 1)
                {
                    var hourPart = "0" + propTimeZone.Split(':')[0];
                    propTimeZone = hourPart + ":" + timeZone.Split(':')[1];
                }
                propTimeZone += ":00";
                var timeZones = TimeZoneInfo.GetSystemTimeZones().ToList();
                var nearestTimezone = timeZones.Find(x => x.BaseUtcOffset.ToString() == propTimeZone);
                if (nearestTimezone?.Id == TimeZoneInfo.Local.Id)
                {
                    return dateTime;
                }
                else
                {
                    return nearestTimezone != null ? TimeZoneInfo.ConvertTime(dateTime, nearestTimezone, TimeZoneInfo.Local) : dateTime;
                }
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string>()
                {
                    {
                        "Method Name", "GetNotificationDate"
                    }
                });
                return Convert.ToDateTime(date);
            }
        }
        
        /// <summary>
        /// Replaces the ##time## token with an hour-only time; with no date, the token is simply
        /// removed.
        /// </summary>
        public static string GetCheckInBubbleTextOld(string date, string bubbleText)
        {
            if (string.IsNullOrEmpty(date))
            {
                return bubbleText.Replace("##time##", "");
            }

            if(CultureInfo == null)
            {
                SetCultureInfo();
            }

            string formattedTime = string.Empty;
            string time = string.Empty;

            if(CultureInfo.Name == "zh-CN")
            {
                // Chinese and Japanese put the AM/PM designator before the hour; other cultures
                // get "h tt", so 3 PM becomes "3 pm" after the lower-casing below.
                time = "tth";
            }
            else if (CultureInfo.Name == "ja-JP")
			{
                time = "tth";
			}
			else 
            {
                time = "h tt";
            }

                if (!string.IsNullOrEmpty(date) && !string.IsNullOrEmpty(time))
                {
                    var cutoffTime = DateTime.Now;
                //Convert Date
                if (DateTime.TryParse(date, CultureInfo, System.Globalization.DateTimeStyles.None, out cutoffTime))
                    {
                    formattedTime = cutoffTime.ToString(time, CultureInfo);
                }
            }

            // If the date did not parse, formattedTime is still empty and the token is removed.
            bubbleText = bubbleText.Replace("##time##", formattedTime.ToLower());

            return bubbleText;
        }
        
        /// <summary>
        /// Same as GetCheckInBubbleTextOld, except that an empty date returns substituteText
        /// instead of the bubble text with the token stripped.
        /// </summary>
        public static string GetCheckInBubbleText(string date, string bubbleText, string substituteText)
        {
            if (string.IsNullOrEmpty(date))
            {
                return substituteText;
            }

            if(CultureInfo == null)
            {
                SetCultureInfo();
            }

            string formattedTime = string.Empty;
            string time = string.Empty;

            if(CultureInfo.Name == "zh-CN")
            {
                time = "tth";
            }
            else if (CultureInfo.Name == "ja-JP")
			{
                time = "tth";
			}
			else 
            {
                time = "h tt";
            }

                if (!string.IsNullOrEmpty(date) && !string.IsNullOrEmpty(time))
                {
                    var cutoffTime = DateTime.Now;
                //Convert Date
                if (DateTime.TryParse(date, CultureInfo, System.Globalization.DateTimeStyles.None, out cutoffTime))
                    {
                    formattedTime = cutoffTime.ToString(time, CultureInfo);
                }
            }

            bubbleText = bubbleText.Replace("##time##", formattedTime.ToLower());

            return bubbleText;
        }

        /// <summary>
        /// Null or empty input returns default(DateTime). Parsing is tried first with the static
        /// CultureInfo, then with Convert.ToDateTime using the current culture.
        /// </summary>
        public static DateTime GetDateFromString(string date)
        {
            var newDate = default(DateTime);
            try
            {
                if (!string.IsNullOrEmpty(date))
                {
                    if (DateTime.TryParse(date, CultureInfo, System.Globalization.DateTimeStyles.None, out newDate))
                    {
                        return newDate;
                    }
                    else
                    {
                         newDate = Convert.ToDateTime(date);
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse failures are logged through ReportLog, which also reports them to App
                // Center, and default(DateTime) is returned.
                CommonUtility.ReportLog(ex,"GetDateFromString");
            }
            return newDate;
        }



        public static DateTime GetDateTimeFromFormattedString(string date, string format)
        {
            var dateTime = default(DateTime);
            // The date must match format exactly under the invariant culture. A failure leaves
            // default(DateTime), with no error.
            DateTime.TryParseExact(date, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
            return dateTime;
        }

        public static string GetFormattedDateFromFormattedString(string dateString, string withFormart, string toFormat)
        {
            var dateTime = default(DateTime);
            // If the string does not match withFormart exactly, it is returned unchanged. On
            // success it is reformatted through string.Format with the current culture, for
            // example from "dd/MM/yyyy" to "yyyy-MM-dd".
            if (DateTime.TryParseExact(dateString, withFormart, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime))
            {
                dateString = string.Format("{0:" + toFormat + "}", dateTime);
            }

            return dateString;
        }
        
        public static string ConvertMMToYYYY(string dateString)
        {
            // Reorders "dd-MM-yyyy" into "yyyy-MM-dd". Strings whose first part is not two
            // characters, such as ones already in year-first form, are returned as they are.
            var arr = dateString.Split('-');
            if ( arr!= null && arr.ToList().Count > 2 )
            {
                if (arr[0].Length == 2)
                {
                    dateString = arr[2] + "-" + arr[1] + "-" + arr[0];
                }
            }
            return dateString;
        }

        internal static string GetFunctionName(string baseUrl)
        {
            string functionName = string.Empty;
            // Returns the text after the last slash, so "api/v1/login" gives "login". A trailing
            // slash gives an empty string, and input with no slash gives an empty string too.
            if (!string.IsNullOrEmpty(baseUrl) && baseUrl.Contains('/'))
            {
                var arr = baseUrl.Split('/');
                if (arr.Length > 0)
                {
                    functionName = arr[arr.Length - 1];
                }
            }
            return functionName;

        }

        public static string GetMessageObmenexDateFormat()
        {
            // Keyed on CopyWriteHelper's current language, not on the static CultureInfo.
            // Languages other than EN, ZH and JA get an empty pattern.
            switch (CopyWriteHelper.Instance().CurrentLanguage)
            {
                case "EN":
                    return "dd MMMM yyyy, HH:mm";
                case "ZH":
                case "JA":
                    return "yyyy'年'MM'月'dd'日', HH:mm";
                default:
                    return string.Empty;
            }
        }

        public static string getResourceString(string resource)
        {
            // Resources are looked up in the assembly that defines CopyWriteHelper, by full
            // manifest name. An unknown name makes GetManifestResourceStream return null, and the
            // StreamReader constructor then throws.
            Assembly assembly = typeof(CopyWriteHelper).GetTypeInfo().Assembly;

            using var stream = new StreamReader(assembly.GetManifestResourceStream(resource));
            return stream.ReadToEnd() ?? string.Empty;
        }

        public static string GetStrinPropertyList(string [] data)
		{ 
            // Joins the values with semicolons and no trailing separator, for example {"a","b"}
            // becomes "a;b".
            return string.Join(";", data.ToArray());
		}


        public static string GetStringAppChannel(List<string> data)
        {
            return string.Join(";", data);
        }

        /// <summary>
        /// Overload for request tracing that logs the URL, the parameters and the response in one
        /// framed block.
        /// </summary>
        public static void PrintTestLog(string heading, string parameters ,  string description)
        {
            DALVIRENLoger.WriteLine("======================================", false);
            DALVIRENLoger.WriteLine("Url: " + heading, false);
            DALVIRENLoger.WriteLine("Parameters : " + parameters, false);
            DALVIRENLoger.WriteLine("Response: " + description, false);
            DALVIRENLoger.WriteLine("======================================", false);
        }

        public static string GetEncryptedCard(string cardInfo)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Looks in the executing assembly for the first resource whose name ends with the
            // certificate file name. If none exists, the method throws FileNotFoundException
            // instead of returning.
            string resourcePath = assembly.GetManifestResourceNames().FirstOrDefault(x => x.EndsWith("publickey_prod.cer"));

            string certificateText = "";

            if (!string.IsNullOrEmpty(resourcePath))
            {
                using (Stream stream = assembly.GetManifestResourceStream(resourcePath))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        certificateText = reader.ReadToEnd();
                    }
                }

                // The certificate text is read as ASCII and handed to X509Certificate2. Only its
                // RSA public key is used.
                var cert = new X509Certificate2(Encoding.ASCII.GetBytes(certificateText));
                RSA publicKey = cert.GetRSAPublicKey();
                byte[] dataToBeEncypt = Encoding.ASCII.GetBytes(cardInfo);
                // The card text is encrypted with RSA PKCS#1 v1.5 padding and returned as Base64,
                // so the input must fit within the key's size limit for that padding.
                return Convert.ToBase64String(publicKey.Encrypt(dataToBeEncypt, RSAEncryptionPadding.Pkcs1));
            }

            throw new FileNotFoundException("certificate not found.!");
        }
        public static string GetPropertyCode(Reservation reservation)
        {
           // The comparison trims the code, but a non-matching code is returned untrimmed. A null
           // reservation or code yields null.
           if(reservation?.PropertyCode?.Trim() == OBMENEX_FUNAN_PROPERTY_ID)
            {
                return OBMENEX_FUNAN_PROPERTY_NAME;
            }
            return reservation?.PropertyCode;
        }

        /// <summary>
        /// Same mapping as the Reservation overload, for callers that hold only the code string.
        /// </summary>
        public static string GetPropertyCode(string propertyCode)
        {
            if (propertyCode?.Trim() == OBMENEX_FUNAN_PROPERTY_ID)
            {
                return OBMENEX_FUNAN_PROPERTY_NAME;
            }
            return propertyCode;
        }
        public static string GetObmenexGardTicketStatus(ServiceRequestStatus? val, string lang)
        {
            // Looks up localised status labels. If the lookup yields no LangMessageObmenexGuard,
            // every branch returns null.
            LangMessageObmenexGuard messageObmenexGuardData = CopyWriteHelper.Instance().getLanguageData(new LangMessageObmenexGuard()) as LangMessageObmenexGuard;

            // A missing status and any status not listed below all show the "new" label.
            if (!val.HasValue)
            {
                return messageObmenexGuardData?.Mlg_status_new;
            }
            if (val.HasValue)
            {
                switch (val.Value)
                {
                    case ServiceRequestStatus.INPROGRESS:
                        return messageObmenexGuardData?.Mlg_status_inprogress;
                    case ServiceRequestStatus.CLOSED:
                        return messageObmenexGuardData?.Mlg_status_closed;
                    case ServiceRequestStatus.NEW:
                        return messageObmenexGuardData?.Mlg_status_new;
                }
            }
            return messageObmenexGuardData?.Mlg_status_new;
        }
        
        /// <summary>
        /// Delivers a notification payload to the callback every 30 seconds, up to limit times. A
        /// null payload is replaced by a built-in sample, and a null callback does nothing.
        /// </summary>
        public static void TestNotification(Action<string> notificationSuccess, string payload, int limit = 2)
        {
            string notificationPayload;
            if (payload == null)
            {
                notificationPayload =  "{\"aps\":{\"alert\":{\"title\":\"Deleted\",\"body\":\"You comment has been removed by Staff\"},\"dalviren\":{\"type\":\"10\",\"date\":\"2021-06-16T12:10:21.315Z\",\"reqId\":\"786\",\"commId\":\"60b5efc83c2d52363c765300\",\"desc\":\"inappropriate graphics\",\"sResId\":\"242853,243193\"},\"sound\":\"bingbong.aiff\"}}";
            }
            else
            {
                notificationPayload = payload;
            }

            if (notificationSuccess != null)
            {
                // The timer is started before the handler is attached; that is harmless because
                // the first tick comes only after 30 seconds.
                var _timer = new System.Timers.Timer(TimeSpan.FromMinutes(0.5).TotalMilliseconds);
                _timer.Enabled = true;
                _timer.Start();
                var index = 0;

                void OnTimedEvent(object sender, System.Timers.ElapsedEventArgs e)
                {
                    // With the default limit of 2, the callback runs at about 30 and 60 seconds.
                    // The tick after that detaches the handler and stops and disposes the timer.
                    // Ticks run on a timer thread, not the caller's.
                    if (index < limit)
                    {
                        notificationSuccess?.Invoke(notificationPayload);
                        index++;
                    }
                    else
                    {
                        _timer.Elapsed -= OnTimedEvent;
                        _timer.Stop();
                        _timer.Dispose();
                    }
                }

                _timer.Elapsed += OnTimedEvent;
            }
        }
        
        public static void PrintConsoleLogs(string message)
        {
            Console.WriteLine("*****: " + message);
        }
        public static string GetTimeParting()
        {
            // Produces a string such as "03:45 PM|Monday" in device-local time, with English names
            // regardless of the user's language.
            var dateVal = DateTime.UtcNow.ToLocalTime();
            string dayOfWeek = dateVal.ToString("dddd", CultureInfo.InvariantCulture);
            return dateVal.ToString("hh:mm tt", CultureInfo.InvariantCulture) + "|" + dayOfWeek;
        }
        public static string GetUniqueId()
        {
            // Each call returns a new random GUID in its hyphenated 36-character form.
            return Guid.NewGuid().ToString();
        }
        public static T CreateCopyOfObject<T>(T value)
        {
            // Makes a deep copy through a JSON round trip. Only members that Json.NET serialises
            // survive, and the copy shares no references with the original.
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }
        /// <summary>
        /// Fixed en-US culture, so amounts and points always use commas for thousands and a dot for
        /// decimals.
        /// </summary>
        public static CultureInfo USCulture = new CultureInfo("en-US");
        /// <summary>
        /// The check is case-sensitive against the listed codes, which are shown without decimal
        /// places. The parameter hides the static Currency field inside this method.
        /// </summary>
        public static bool IsLongCurrency(string Currency)
        {
            bool isLong = false;
            List<string> longCurrencyList = new List<string>{ "CLP", "JPY", "KRW", "VND", "IDR", "BIF", "DJF", "GNF", "ISF", "KMF", "PYG", "RWF", "UGX", "UYI", "VUV", "XAF", "XOF", "XPF" };
            if (longCurrencyList.Contains(Currency))
            {
                isLong = true;
            }
            return isLong;
        }
        public static string GetAmountStringWithCurrency(string aAmount,string CurrencyCode)
        {
            try
            {
                if (IsLongCurrency(CurrencyCode))
                {
                    // Amounts are parsed with the invariant culture, so "1234.56" is read with a
                    // dot. For listed currencies the value is truncated, not rounded: JPY with
                    // "1234.56" gives "JPY1,234".
                    int val = (int)Convert.ToDouble(aAmount, CultureInfo.InvariantCulture);
                    return CurrencyCode + val.ToString("N0", USCulture);
                }
                else
                {
                    // Other currencies get en-US "N" formatting with two decimals, so USD with
                    // "1234.5" gives "USD1,234.50". The code is joined to the amount with no
                    // space.
                    return CurrencyCode + Convert.ToDouble(aAmount, CultureInfo.InvariantCulture).ToString("N", USCulture);
                }
            }
            catch (Exception)
            {
                // An unparseable amount is returned raw after the currency code.
                return CurrencyCode + aAmount;
            }
        }
        public static string GetFormattedPointsString(string points)
        {
            // Truncates to an integer and adds thousands separators, so "12345.9" gives "12,345".
            // A null string converts to 0 and gives "0".
            return ((int)Convert.ToDouble(points, CultureInfo.InvariantCulture)).ToString("N0", USCulture) ?? "";
        }
    }
}

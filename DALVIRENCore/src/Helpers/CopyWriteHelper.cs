/*
 * Holds the UI text for one of six languages as a raw JSON string read from an embedded resource,
 * and turns that string into screen-specific text models on request. A single shared instance
 * keeps the current language code and its JSON. It is created on first access with English loaded.
 * SetUpLanguageBundle and UpdateAppBundleWithSuccess normalise a code and pass it to LoadLanguge,
 * which replaces the JSON. getLanguageData and LanguageData<T> deserialize that whole JSON into
 * the requested model on every call, so they reflect whichever language was loaded last. Two
 * further methods compare the top-level keys of two bundles and log the missing ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;

namespace DALVIREN.Core.Helpers
{
    public class CopyWriteHelper
    {
        /// <summary>
        /// The codes are upper case, and LoadLanguge's switch matches them exactly. Other spellings
        /// have to pass through SetUpLanguageBundle or GetSupportedLanguage first.
        /// </summary>
        public const string ENGLISH = "EN";
        public const string CHINA = "ZH";
        public const string JAPANESE = "JA";
        public const string KOREAN = "KO";
        public const string FRENCH = "FR";
        public const string INDONESIAN = "ID";

        /// <summary>
        /// Holds the whole text of the loaded bundle. Every model read deserializes from it, and
        /// only LoadLanguge replaces it.
        /// </summary>
        string strJSON;
        /// <summary>
        /// Set by LoadLanguge to the code it was given, so it holds the exact spelling that matched
        /// the switch.
        /// </summary>
        public string CurrentLanguage { get; private set; }

        static CopyWriteHelper _instance;

        /// <summary>
        /// The constructor is protected, so code outside the class hierarchy gets the object
        /// through Instance().
        /// </summary>
        protected CopyWriteHelper()
        {
        }

        /// <summary>
        /// The first call creates the shared object and loads the English bundle into it. Later
        /// calls return that same object with whatever language it holds by then.
        /// </summary>
        public static CopyWriteHelper Instance()
        {
            if (_instance == null)
            {
                _instance = new CopyWriteHelper();
                _instance.LoadLanguge(ENGLISH);
            }

            return _instance;
        }

        /// <summary>
        /// These flags compare CurrentLanguage with the code constants using exact string equality.
        /// English has no flag of its own.
        /// </summary>
        public bool IsLangChinese
        {
            get { return CurrentLanguage == CHINA; }
        }

        public bool IsLangJapanese
        {
            get { return CurrentLanguage == JAPANESE; }
        }

        public bool IsLangKorean
        {
            get { return CurrentLanguage == KOREAN; }
        }

        public bool IsLangFrench
        {
            get { return CurrentLanguage == FRENCH; }
        }

        public bool IsLangIndonesian
        {
            get { return CurrentLanguage == INDONESIAN; }
        }

        /// <summary>
        /// Preconditions: lang must not be null, because ToLower is called on it once any language
        /// is loaded. It is expected to be one of the six code constants spelled exactly, since the
        /// switch has no default branch.
        /// </summary>
        public void LoadLanguge(string lang)
        {
            // This comparison ignores case. So asking for "en" while "EN" is loaded keeps the
            // current JSON and does not read the resource again.
            if (!string.IsNullOrEmpty(CurrentLanguage) && CurrentLanguage.ToLower() == lang.ToLower())
            {
                return;
            }
            // Bundles are embedded resources of the assembly that contains this class, looked up
            // by their full dotted resource name.
            var assembly = typeof(CopyWriteHelper).GetTypeInfo().Assembly;
            var resourceNames = assembly.GetManifestResourceNames();
            Stream stream = null;
            switch (lang)
            {
                case ENGLISH:
                    stream = assembly.GetManifestResourceStream(
                        "DALVIREN.Core.Models.CopyWrite.Language_Bundel.copy_eng.json");
                    break;
                case CHINA:
                    stream = assembly.GetManifestResourceStream(
                        "DALVIREN.Core.Models.CopyWrite.Language_Bundel.copy_china.json");
                    break;
                case JAPANESE:
                    stream = assembly.GetManifestResourceStream(
                        "DALVIREN.Core.Models.CopyWrite.Language_Bundel.copy_jap.json");
                    break;
                case KOREAN:
                    stream = assembly.GetManifestResourceStream(
                        "DALVIREN.Core.Models.CopyWrite.Language_Bundel.copy_ko.json");
                    break;
                case FRENCH:
                    stream = assembly.GetManifestResourceStream(
                        "DALVIREN.Core.Models.CopyWrite.Language_Bundel.copy_fr.json");
                    break;
                case INDONESIAN:
                    stream = assembly.GetManifestResourceStream(
                        "DALVIREN.Core.Models.CopyWrite.Language_Bundel.copy_id.json");
                    break;

            }



            // CurrentLanguage and strJSON are updated together here, so the next getLanguageData
            // or LanguageData<T> call reads the new bundle.
            CurrentLanguage = lang;

            // Disposing the reader also closes the resource stream, once the whole bundle is in
            // memory.
            using (var reader = new StreamReader(stream))
            {
                strJSON = reader.ReadToEnd() ?? string.Empty;
            }

        }

        /// <summary>
        /// Reads any embedded resource, given its full name, into a string. Unlike LoadLanguge it
        /// changes no state.
        /// </summary>
        string GetJsonStringFromFile(string filename)
        {
            string jsonString;
            using (var reader = new StreamReader(typeof(CopyWriteHelper).GetTypeInfo().Assembly.GetManifestResourceStream(filename)))
            {
                jsonString = reader.ReadToEnd() ?? string.Empty;
            }
            return jsonString;
        }

        /// <summary>
        /// Compares the English bundle with a second English resource. It logs each top-level key
        /// found in the first but not in the second, one per line, and then the count.
        /// CurrentLanguage and strJSON are left unchanged.
        /// </summary>
        public void GetMisingKeysListFromExpected()
        {
            var expectedJson = GetJsonStringFromFile("DALVIREN.Core.Models.CopyWrite.Language_Bundel.copy_eng.json");
            var actualJson = GetJsonStringFromFile("DALVIREN.Core.Models.CopyWrite.Language_Bundel.master_sheet_english.json");
            var missingKeys = GetMissingKeysList(expectedJson, actualJson);
            // index counts the logged keys, so after three missing keys the last line reads "Size
            // == 3".
            var index = 0;
            foreach(var keyItem in missingKeys)
            {
                DALVIRENLoger.WriteLine(keyItem.Name);
                index++;
            }
            DALVIRENLoger.WriteLine("Size == "+ index);
        }


        //for debug purpose
        public IEnumerable<JProperty> GetMissingKeysList(string expectedJSON, string actualJSON)
        {
            // Only top-level properties are compared; nested objects are not examined. Both
            // strings must parse as JSON objects, otherwise JObject.Parse throws. Example:
            // expected {a,b,c} and actual {a,c} yield only the property b.
            var expectedJo = JObject.Parse(expectedJSON);
            var actualJo = JObject.Parse(actualJSON);
            List<JProperty> expProps = expectedJo.Properties().ToList();
            List<JProperty> actProps = actualJo.Properties().ToList();
            // This is a lazy LINQ query that runs only when enumerated. It scans actProps once for
            // each expected property, comparing names with ordinal, case-sensitive equality.
            return expProps.Where(expected => actProps.Where(actual => actual.Name == expected.Name).Count() == 0);
        }

        /// <summary>
        /// The argument's exact runtime type selects the target type; its contents are discarded
        /// and a new instance is built from the whole current bundle. A type not in this chain,
        /// even one derived from a listed type, gets null. A null argument throws at GetType().
        /// </summary>
        public LangModel getLanguageData(LangModel model)
        {
            if (model.GetType() == typeof(LangLoginModel))
            {
                model = JsonConvert.DeserializeObject<LangLoginModel>(strJSON);
            }
            else if (model.GetType() == typeof(LangCreatAccountModel))
            {
                model = JsonConvert.DeserializeObject<LangCreatAccountModel>(strJSON);

            }
            else if (model.GetType() == typeof(LangDashboard))
            {
                model = JsonConvert.DeserializeObject<LangDashboard>(strJSON);

            }
            else if (model.GetType() == typeof(LangAccountActivity))
            {
                model = JsonConvert.DeserializeObject<LangAccountActivity>(strJSON);

            }
            else if (model.GetType() == typeof(LangAccountDetails))
            {
                model = JsonConvert.DeserializeObject<LangAccountDetails>(strJSON);

            }
            else if (model.GetType() == typeof(LangForceUpdate))
            {
                model = JsonConvert.DeserializeObject<LangForceUpdate>(strJSON);

            }
            else if (model.GetType() == typeof(LangVoucher))
            {
                model = JsonConvert.DeserializeObject<LangVoucher>(strJSON);

            }
            else if (model.GetType() == typeof(LangTermsNCondition))
            {
                model = JsonConvert.DeserializeObject<LangTermsNCondition>(strJSON);

            }
            else if (model.GetType() == typeof(LangAppEntryScreen))
            {
                model = JsonConvert.DeserializeObject<LangAppEntryScreen>(strJSON);

            }
            else if (model.GetType() == typeof(LangForgotPassword))
            {
                model = JsonConvert.DeserializeObject<LangForgotPassword>(strJSON);

            }
            else if (model.GetType() == typeof(LangGuestAccount))
            {
                model = JsonConvert.DeserializeObject<LangGuestAccount>(strJSON);

            }
            else if (model.GetType() == typeof(LangBookView))
            {
                model = JsonConvert.DeserializeObject<LangBookView>(strJSON);

            }
            else if (model.GetType() == typeof(LangAccountPreferenceModel))
            {
                model = JsonConvert.DeserializeObject<LangAccountPreferenceModel>(strJSON);

            }
            else if (model.GetType() == typeof(LangReservation))
            {
                model = JsonConvert.DeserializeObject<LangReservation>(strJSON);

            }
            else if (model.GetType() == typeof(LangRequestService))
            {
                model = JsonConvert.DeserializeObject<LangRequestService>(strJSON);
            }
            else if (model.GetType() == typeof(LangModel))
            {
                // The base LangModel matches only when the argument is exactly that type, because
                // every test uses type equality rather than "is".
                model = JsonConvert.DeserializeObject<LangModel>(strJSON);
            }
            else if (model.GetType() == typeof(LangNotification))
            {
                model = JsonConvert.DeserializeObject<LangNotification>(strJSON);
            }
            else if (model.GetType() == typeof(LangMessageObmenexGuard))
            {
                model = JsonConvert.DeserializeObject<LangMessageObmenexGuard>(strJSON);
            }
            else if (model.GetType() == typeof(LangBuyVoucher))
            {
                model = JsonConvert.DeserializeObject<LangBuyVoucher>(strJSON);
            }
            else if (model.GetType() == typeof(LangBuyPoint))
            {
                model = JsonConvert.DeserializeObject<LangBuyPoint>(strJSON);
            }
            else
            {
                // Unlisted model types produce null, so callers need to check the result.
                model = null;
            }

            return model;
        }

        /// <summary>
        /// Generic form of getLanguageData: it deserializes the current bundle straight into T
        /// without a type list, so any LangModel subtype works without editing this class.
        /// </summary>
        public T LanguageData<T>() where T : LangModel
        {
            return JsonConvert.DeserializeObject<T>(strJSON);
        }

        /// <summary>
        /// Normalises case for the six known codes, so "ja" loads Japanese. An empty value falls
        /// back to English, as does any other value.
        /// </summary>
        public void SetUpLanguageBundle(string language)
        {
            if (string.IsNullOrEmpty(language))
                language = ENGLISH;
            else
            {
                switch (language.ToUpper())
                {
                    case ENGLISH:
                        language = ENGLISH;
                        break;
                    case CHINA:
                        language = CHINA;
                        break;
                    case JAPANESE:
                        language = JAPANESE;
                        break;
                    case KOREAN:
                        language = KOREAN;
                        break;
                    case FRENCH:
                        language = FRENCH;
                        break;
                    case INDONESIAN:
                        language = INDONESIAN;
                        break;
                    default:
                        language = ENGLISH;
                        break;
                }
            }
            // LoadLanguge skips the reload when this code matches the current one. Repeated calls
            // with the same language therefore read no resource.
            LoadLanguge(language);

        }
        // Update language based on member preference
        public bool UpdateAppBundleWithSuccess(MemberDashboard memberDashboard)
        {
            // Returns false, with the language unchanged, only when memberDashboard is null;
            // otherwise it loads a bundle and returns true. When the first preference has no
            // language, Chinese is loaded here. That differs from SetUpLanguageBundle's own
            // fallback to English for empty input.
            var isUpdated = false;
            if (memberDashboard != null)
            {
                var preferenece = CommonUtility.GetFirstItem(memberDashboard.preference);
                // A null preference is treated the same as an empty language because of the ?.
                // access.
                if (!string.IsNullOrEmpty(preferenece?.language))
                {
                    SetUpLanguageBundle(preferenece.language);

                }
                else
                {
                    SetUpLanguageBundle(CHINA);
                }

                isUpdated = true;
            }
            return isUpdated;

        }

       

        /// <summary>
        /// As in SetUpLanguageBundle, an unknown code maps to English here. The result is
        /// lowercase, for example "KO" gives "ko".
        /// </summary>
        public string GetSupportedLanguage(string language)
        {
            // Null or empty input also returns "en". The method only maps the code; it never loads
            // a bundle or changes CurrentLanguage.
            if (string.IsNullOrEmpty(language))
                language = ENGLISH;
            else
            {
                switch (language.ToUpper())
                {
                    case CopyWriteHelper.ENGLISH:
                        language = CopyWriteHelper.ENGLISH;
                        break;
                    case CopyWriteHelper.CHINA:
                        language = CopyWriteHelper.CHINA;
                        break;
                    case CopyWriteHelper.JAPANESE:
                        language = CopyWriteHelper.JAPANESE;
                        break;
                    case CopyWriteHelper.KOREAN:
                        language = CopyWriteHelper.KOREAN;
                        break;
                    case CopyWriteHelper.FRENCH:
                        language = CopyWriteHelper.FRENCH;
                        break;
                    case CopyWriteHelper.INDONESIAN:
                        language = CopyWriteHelper.INDONESIAN;
                        break;
                    default:
                        language = CopyWriteHelper.ENGLISH;
                        break;

                }
            }
            // Lowercasing happens after mapping, so "Fr" becomes "FR" and then "fr".
            return language.ToLower();
        }

    }
}

/*
 * Defines country and currency list entries that hold one name per language and expose a name
 * picked by the current UI language, plus a small account deactivation request. The language comes
 * from CopyWriteHelper once, when an instance is created.
 */
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
using System;

namespace DALVIREN.Core.Models
{
    public class CountryData
    {
        public string code { get; set; }
        public bool IsHeader { get; set; }
        public string HeaderText { get; set; }
        public string dial_code { get; set; }

        public string country_en { get; set; }
        public string country_zh { get; set; }
        public string country_ja { get; set; }
        public string country_ko { get; set; }
        public string country_fr { get; set; }
        public string country_id { get; set; }

        /// <summary>
        /// Read once when the object is built, so a later language switch does not change the name
        /// of instances that already exist.
        /// </summary>
        string lang = CopyWriteHelper.Instance().CurrentLanguage;
        /// <summary>
        /// JsonIgnore keeps this computed name out of JSON. The match ignores case, so "ZH" returns
        /// country_zh. A null or unknown code returns country_en, and a matching language whose
        /// field is null returns null rather than falling back to English.
        /// </summary>
        [JsonIgnore]
        public string name
        {
            get
            {
                if (lang?.ToLower() == "zh") return country_zh;
                if (lang?.ToLower() == "ja") return country_ja;
                if (lang?.ToLower() == "ko") return country_ko;
                if (lang?.ToLower() == "fr") return country_fr;
                if (lang?.ToLower() == "id") return country_id;
                return country_en;
            }
                
        }
    }

    public class CurrencyData
    {
        public string code { get; set; }

        public string name_en { get; set; }
        public string name_zh { get; set; }
        public string name_ja { get; set; }
        public string name_ko { get; set; }
        public string name_fr { get; set; }
        public string name_id { get; set; }

        /// <summary>
        /// Same pattern as CountryData: the language is captured at construction and name is chosen
        /// from the name_ fields, with name_en as the default.
        /// </summary>
        string lang = CopyWriteHelper.Instance().CurrentLanguage;
        [JsonIgnore]
        public string name
        {
            get
            {
                if (lang?.ToLower() == "zh") return name_zh;
                if (lang?.ToLower() == "ja") return name_ja;
                if (lang?.ToLower() == "ko") return name_ko;
                if (lang?.ToLower() == "fr") return name_fr;
                if (lang?.ToLower() == "id") return name_id;
                return name_en;
            }

        }
    }

    public class DeactivateAccount
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string action { get; set; }
    }
}

/*
 * Reads a property entry keyed by Hotel_Code with its name in six languages, and returns the name
 * that matches the current language.
 */
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
namespace DALVIREN.Core.Models
{
    public class Property
    {
        [JsonProperty("Hotel_Code")]
        public string HotelCode { get; set; }

        /// <summary>
        /// Picks the name by an exact, case-sensitive match of the CopyWriteHelper current language
        /// against ZH, JA, KO and FR, and otherwise returns English. Unlike PropertyDetails, it
        /// returns the localized value even when that value is null or empty. PropertyNameId is
        /// never chosen.
        /// </summary>
        [JsonIgnore]
        public string PropertyName
        {
            get
            {
                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH")
                {
                    return PropertyNameZh;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "JA")
                {
                    return PropertyNameJa;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "KO")
                {
                    return PropertyNameKo;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "FR")
                {
                    return PropertyNameFr;
                }
                return PropertyNameEng;
            }
        }

        [JsonProperty("City")]
        public string City { get; set; }

        /// <summary>
        /// Kept as a string rather than a bool, so it holds whatever text the JSON provides.
        /// </summary>
        [JsonProperty("isActive")]
        public string IsActive { get; set; }

        [JsonProperty("Country")]
        public string Country { get; set; }

        [JsonProperty("search")]
        public string Search { get; set; }

        [JsonProperty("Property_Name_en")]
        public string PropertyNameEng { get; set; }

        [JsonProperty("Property_Name_zh")]
        public string PropertyNameZh { get; set; }

        [JsonProperty("Property_Name_ja")]
        public string PropertyNameJa { get; set; }

        [JsonProperty("Property_Name_ko")]
        public string PropertyNameKo { get; set; }

        [JsonProperty("Property_Name_fr")]
        public string PropertyNameFr { get; set; }

        [JsonProperty("Property_Name_id")]
        public string PropertyNameId { get; set; }



    }
}

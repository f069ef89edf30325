/*
 * Service catalogue models. A ServicesOutput holds the property currency, a conversion rate and a
 * list of categories. Each category holds subcategories with limits, amounts and remarks in
 * several languages. Both constructors create their lists, so an absent JSON key leaves an empty
 * list instead of null. SubCategory.Remarks picks the remarks text for the current culture.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Core.Models.Output
{
    public class ServicesOutput
    {
        /// <summary>
        /// Newtonsoft fills the list created here when the key is present. An explicit JSON null
        /// replaces it with null.
        /// </summary>
        public ServicesOutput()
        {
            ServiceRequests = new List<ServiceRequest>();
        }

        [JsonProperty("propertyCurrency")]
        public string PropertyCurrency { get; set; }

        [JsonProperty("currencyConversionRate")]
        public string CurrencyConversionRate { get; set; }

        /// <summary>
        /// The key is "ServiceRequests" with a capital S, unlike the camelCase keys elsewhere.
        /// </summary>
        [JsonProperty("ServiceRequests")]
        public List<ServiceRequest> ServiceRequests { get; set; }
    }

    public class ServiceRequest
    {
        public ServiceRequest()
        {
            SubCategories = new List<SubCategory>();
        }
        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }

        [JsonProperty("categoryType")]
        public string CategoryType { get; set; }

        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("categoryRemarks")]
        public string CategoryRemarks { get; set; }

        [JsonProperty("housekeepingSystemId")]
        public string HousekeepingSystemId { get; set; }

        [JsonProperty("pmsSystemId")]
        public string PmsSystemId { get; set; }
        
        [JsonIgnore]
        public string LanguageKey { get; set; }


        /// <summary>
        /// Counts SubCategories on each read. It needs the list to be non-null, which the
        /// constructor ensures unless null is later assigned.
        /// </summary>
        [JsonIgnore]
        public bool HaveSubCategories => SubCategories.Count > 0;

        [JsonProperty("subCategory")]
        public List<SubCategory> SubCategories { get; set; }
    }

    public class SubCategory
    {
        [JsonProperty("subCategoryName")]
        public string SubCategoryName { get; set; }

        [JsonProperty("subCategoryId")]
        public string SubCategoryId { get; set; }

        [JsonProperty("quantityLimit")]
        public string QuantityLimit { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonIgnore]
        public string AmountDisplay { get; set; }

        /// <summary>
        /// Compares CommonUtility.CultureInfo.Name exactly against five culture names and returns
        /// the matching remarks, otherwise Remarks_En. For example, "ja-JP" gives Remarks_Ja, while
        /// "zh-TW" or "fr-CA" fall through to English. If the matched language field is null, the
        /// result is null with no fallback to English.
        /// </summary>
        [JsonIgnore]
        public string Remarks => CommonUtility.CultureInfo.Name == "zh-CN" ? Remarks_Zh :
                                 CommonUtility.CultureInfo.Name == "ja-JP" ? Remarks_Ja :
                                 CommonUtility.CultureInfo.Name == "ko-KR" ? Remarks_Ko :
                                 CommonUtility.CultureInfo.Name == "fr-FR" ? Remarks_Fr :
                                 CommonUtility.CultureInfo.Name == "id-ID" ? Remarks_Id :
                                 Remarks_En;

        /// <summary>
        /// English remarks arrive under the plain "remarks" key, not a suffixed one.
        /// </summary>
        [JsonProperty("remarks")]
        public string Remarks_En { get; set; }

        [JsonProperty("remarks_zh")]
        public string Remarks_Zh { get; set; }

        [JsonProperty("remarks_ja")]
        public string Remarks_Ja { get; set; }

        [JsonProperty("remarks_ko")]
        public string Remarks_Ko { get; set; }

        [JsonProperty("remarks_fr")]
        public string Remarks_Fr { get; set; }

        [JsonProperty("remarks_id")]
        public string Remarks_Id { get; set; }

        [JsonProperty("housekeepingSystemId")]
        public string HousekeepingSystemId { get; set; }

        [JsonProperty("pmsSystemId")]
        public string PmsSystemId { get; set; }

        [JsonIgnore]
        public string LanguageKey { get; set; }
    }
}

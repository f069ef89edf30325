/*
 * Holds the voucher filter options from the service and keeps a second reference to each list, so
 * a narrowed view can be undone.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// What the voucher search can filter on. The Master lists keep the full lists while the
    /// others are narrowed by the search text.
    /// </summary>
    public class VoucherMetaDataResponse
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("categories")]
        public List<string> LstCategories { get; set; }

        [JsonProperty("countries")]
        public List<VoucherCountry> LstCountries { get; set; }

        [JsonProperty("cities")]
        public List<string> LstCities { get; set; }

        [JsonProperty("properties")]
        public List<VoucherProperty> LstProperties { get; set; }

        [JsonIgnore]
        public List<VoucherCountry> LstMasterCountries { get; set; }

        [JsonIgnore]
        public List<string> LstMasterCities { get; set; }

        [JsonIgnore]
        public List<VoucherProperty> LstMasterProperties { get; set; }

        [JsonIgnore]
        public string FilterText { get; set; }

        [JsonIgnore]
        public string SelectedSearchText { get; set; }

        /// <summary>
        /// Call this once after deserialization and before any narrowing. It stores the same list
        /// references, not copies, so narrowing must assign new lists to LstCountries, LstCities
        /// and LstProperties. Removing items in place would shrink the master lists too.
        /// </summary>
        public void InitMasterList()
        {
            LstMasterCountries = LstCountries;
            LstMasterCities = LstCities;
            LstMasterProperties = LstProperties;
        }

        /// <summary>
        /// Points the three lists back at the masters. If InitMasterList has not run, the masters
        /// are null and all three lists become null.
        /// </summary>
        public void ResetFilter()
        {
            LstCountries = LstMasterCountries;
            LstCities = LstMasterCities;
            LstProperties = LstMasterProperties;
        }
    }

    public class VoucherCountry
    {
        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("countryName")]
        public string CountryName { get; set; }

        /// <summary>
        /// IsSelected is local and kept out of JSON. ResetFilter restores the same country objects,
        /// so a selection made before a reset is still set afterwards.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }
    }

    public class VoucherProperty
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }

        [JsonIgnore]
        public bool IsSelected { get; set; }
    }
}

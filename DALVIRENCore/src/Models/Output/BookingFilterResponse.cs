/*
 * Holds the filter values returned for a booking search, one string list per category.
 * InitFilterScreenResponse copies the non-empty lists into FilterScreenResponse, keyed by
 * FilterCategories. That dictionary is JsonIgnore'd, so it exists only in memory and must be built
 * by calling InitFilterScreenResponse after deserializing.
 */
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingFilterResponse
    {
        [JsonProperty("brands")]
        public List<string> Brands { get; set; }

        [JsonProperty("propertyType")]
        public List<string> PropertyType { get; set; }

        [JsonProperty("facilities")]
        public List<string> Facilities { get; set; }

        [JsonProperty("city")]
        public List<string> City { get; set; }

        /// <summary>
        /// RateType alone starts as an empty list, so it is never null unless the JSON sets it
        /// null. An omitted key is skipped the same way as an empty list.
        /// </summary>
        [JsonProperty("rateType")]
        public List<string> RateType { get; set; } = new List<string>();

        [JsonProperty("roomType")]
        public List<string> RoomType { get; set; }

        [JsonProperty("roomSize")]
        public List<string> RoomSize { get; set; }

        [JsonIgnore]
        public Dictionary<FilterCategories, List<string>> FilterScreenResponse { get; set; }

        /// <summary>
        /// The filter screen shows each category that has values; rate types are left out before a
        /// search has rates.
        /// </summary>
        public void InitFilterScreenResponse(bool IsPreFilter)
        {
            // Each call builds a new dictionary, so calling again never hits a duplicate-key Add.
            // The dictionary holds the same list objects, so later edits to Brands and the others
            // show through.
            FilterScreenResponse = new Dictionary<FilterCategories, List<string>>();
            AddFilterCategory(FilterCategories.Brands, Brands);
            AddFilterCategory(FilterCategories.PropertyType, PropertyType);
            AddFilterCategory(FilterCategories.Facilities, Facilities);
            AddFilterCategory(FilterCategories.City, City);
            AddFilterCategory(FilterCategories.RoomType, RoomType);
            AddFilterCategory(FilterCategories.RoomSize, RoomSize);
            if (!IsPreFilter)
            {
                AddFilterCategory(FilterCategories.RateType, RateType);
            }
        }

        void AddFilterCategory(FilterCategories category, List<string> values)
        {
            // A null list gives a null count, and null > 0 is false, so null and empty lists are
            // both skipped. For example, with Brands holding two entries, City empty and
            // IsPreFilter true, only Brands and any other non-empty lists except RateType get
            // keys.
            if (values?.Count > 0)
            {
                FilterScreenResponse.Add(category, values);
            }
        }
    }
}

/*
 * Carries the booking search lists and booking settings from one response, plus master lists that
 * let a screen narrow the visible lists and later restore them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingSearchListResponse
    {
        [JsonProperty("countryList")]
        public List<BookingSearchCountryList> CountryList { get; set; }

        [JsonProperty("cityList")]
        public List<BookingSearchCityList> CityList { get; set; }

        [JsonProperty("propertyList")]
        public List<BookingSearchPropertyList> PropertyList { get; set; }

        [JsonProperty("bookingConfiguration")]
        public List<BookingConfiguration> BookingConfiguration { get; set; }

        /// <summary>
        /// JsonIgnore keeps the master lists out of the JSON, so they stay null after
        /// deserialization until InitMasterList runs.
        /// </summary>
        [JsonIgnore]
        public List<BookingSearchCountryList> MasterCountryList { get; set; }

        [JsonIgnore]
        public List<BookingSearchCityList> MasterCityList { get; set; }

        [JsonIgnore]
        public List<BookingSearchPropertyList> MasterPropertyList { get; set; }

        /// <summary>
        /// Copies references, not contents: each master list becomes the same List instance as its
        /// visible one. Replacing CountryList with a new filtered list leaves the master intact,
        /// but adding or removing items in place changes both.
        /// </summary>
        public void InitMasterList()
        {
            MasterCountryList = CountryList;
            MasterCityList = CityList;
            MasterPropertyList = PropertyList;
        }
    }

    /// <summary>
    /// The limits and date periods all arrive as strings. The two display dates have no
    /// JsonProperty, so Newtonsoft.Json maps them by their property names.
    /// </summary>
    public class BookingConfiguration
    {
        [JsonProperty("checkInDatePeriod")]
        public string CheckInDatePeriod { get; set; }

        [JsonProperty("checkOutDatePeriod")]
        public string CheckOutDatePeriod { get; set; }

        [JsonProperty("maxNoOfApartment")]
        public string MaxNoOfApartment { get; set; }

        [JsonProperty("maxNoOfAdult")]
        public string MaxNoOfAdult { get; set; }

        [JsonProperty("maxNoOfChild")]
        public string MaxNoOfChild { get; set; }

        public string CheckInDisplayDate { get; set; }

        public string CheckOutDisplayDate { get; set; }
    }
}

/*
 * Describes one property in booking results: identity, descriptions, rates, feature flags and
 * nested facility, location, language, card, award and announcement data, with its apartments
 * below. Rates and conversion figures come as strings, and flags are bools that stay false when
 * their key is missing. The unattributed Is/Display properties are extra state held next to the
 * parsed data. Json.NET reads and writes them under their C# names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BookingPropertyList
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("countryCode")]
        public string CountryCode { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("cancellationPolicy")]
        public string CancellationPolicy { get; set; }

        [JsonProperty("childrenAndExtraBed")]
        public string ChildrenAndExtraBed { get; set; }

        [JsonProperty("newPropertyThumbnail")]
        public string NewPropertyThumbnail { get; set; }

        [JsonProperty("brandlogo")]
        public string Brandlogo { get; set; }

        [JsonProperty("brandName")]
        public string BrandName { get; set; }

        [JsonProperty("propertyType")]
        public string PropertyType { get; set; }

        [JsonProperty("galleryDetails")]
        public List<GalleryDetails> GalleryDetails { get; set; }

        /// <summary>
        /// Facilities is an object, not a list; it holds facility details and groups.
        /// PropertyFacilities is defined below.
        /// </summary>
        [JsonProperty("facilities")]
        public PropertyFacilities Facilities { get; set; }

        /// <summary>
        /// These bools default to false, so a missing key reads the same as an explicit false.
        /// </summary>
        [JsonProperty("dalvirenParticipating")]
        public bool DalvirenParticipating { get; set; }

        [JsonProperty("isPASR")]
        public bool IsPASR { get; set; }

        [JsonProperty("isCASR")]
        public bool IsCASR { get; set; }

        [JsonProperty("isCodeValid")]
        public bool IsCodeValid { get; set; }

        [JsonProperty("externalBooking")]
        public bool ExternalBooking { get; set; }

        /// <summary>
        /// The stay, rate and conversion values are all strings. They include a PrefCurr variant
        /// for per-night and total rates, and any arithmetic needs parsing first.
        /// </summary>
        [JsonProperty("minLengthOfStay")]
        public string MinLengthOfStay { get; set; }

        [JsonProperty("perNightRate")]
        public string PerNightRate { get; set; }

        [JsonProperty("perNightRatePrefCurr")]
        public string PerNightRatePrefCurr { get; set; }

        [JsonProperty("totalStayRate")]
        public string TotalStayRate { get; set; }

        [JsonProperty("totalStayRatePrefCurr")]
        public string TotalStayRatePrefCurr { get; set; }

        [JsonProperty("prefCurrencyConversionRate")]
        public string PrefCurrencyConversionRate { get; set; }

        [JsonProperty("dollarPerPoint")]
        public string DollarPerPoint { get; set; }

        [JsonProperty("redeemCurrencyConversionRate")]
        public string RedeemCurrencyConversionRate { get; set; }

        [JsonProperty("minimumPaymentAmount")]
        public string MinimumPaymentAmount { get; set; }

        /// <summary>
        /// The key is spelled cCbinsupportedCardList, and it is a separate key from supportedCards
        /// below.
        /// </summary>
        [JsonProperty("cCbinsupportedCardList")]
        public CcbinsupportedCard CCbinsupportedCardList { get; set; }

        [JsonProperty("rateType")]
        public List<string> RateType { get; set; }

        [JsonProperty("apartments")]
        public List<Apartments> Apartments { get; set; }

        /// <summary>
        /// The properties from here to DisplayTotalStayRatePrefCurr have no JsonProperty. They are
        /// set independently of the JSON values they sit beside.
        /// </summary>
        public bool IsRateNegative { get; set; }

        public bool IsNoRoomsAvailableForSelectedProperty { get; set; }

        public string PropertyListErrorMsg { get; set; }

        public string DisplayNoRoomAvailableMsgForSelectedProperty { get; set; }

        public string DisplayExternalLinkMsg { get; set; }

        public string DisplayDescription { get; set; }

        public string DisplayHTMLDescription { get; set; }

        public string DisplayCancellationPolicy { get; set; }

        public string DisplayChildrenAndExtraBed { get; set; }

        public string DisplayPerNightRate { get; set; }

        public string DisplayTotalStayRate { get; set; }

        public string DisplayPerNightRatePrefCurr { get; set; }

        public string DisplayTotalStayRatePrefCurr { get; set; }

        [JsonProperty("descriptionTitle")]
        public string DescriptionTitle { get; set; }

        [JsonProperty("address")]
        public string Address { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("checkInTime")]
        public string CheckInTime { get; set; }

        [JsonProperty("checkOutTime")]
        public string CheckOutTime { get; set; }

        [JsonProperty("externalBookingURL")]
        public string ExternalBookingURL { get; set; }

        [JsonProperty("isFeatured")]
        public bool IsFeatured { get; set; }

        /// <summary>
        /// Sustainability is a bool under sustainability, while Susstainable is an object under the
        /// distinct key susstainable; the two are not linked by this class.
        /// </summary>
        [JsonProperty("sustainability")]
        public bool Sustainability { get; set; }

        [JsonProperty("susstainable")]
        public Sustainable Susstainable { get; set; }

        /// <summary>
        /// Location nests the coordinates as strings plus three LocationDescription blocks.
        /// </summary>
        [JsonProperty("location")]
        public PropertyLocation Location { get; set; }

        [JsonProperty("staffLanguages")]
        public StaffLanguages StaffLanguages { get; set; }

        [JsonProperty("supportedCards")]
        public SupportedCards SupportedCards { get; set; }

        [JsonProperty("listOfAwards")]
        public List<ListOfAwards> ListOfAwards { get; set; }

        [JsonProperty("announcements")]
        public List<Announcements> Announcements { get; set; }

        /// <summary>
        /// DisplayRowType is an int with no JSON key, and it is 0 unless set.
        /// </summary>
        public int DisplayRowType { get; set; }

        public string DisplaySectionHeaderName { get; set; }
    }

    /// <summary>
    /// Holds the facility data from JSON. DisplayFeaturedFacilityGroup is a second list of the same
    /// FacilityGroup type with no key of its own.
    /// </summary>
    public class PropertyFacilities
    {
        [JsonProperty("facilityDetails")]
        public List<FacilityDetails> FacilityDetails { get; set; }

        [JsonProperty("facilityGroup")]
        public List<FacilityGroup> FacilityGroup { get; set; }

        public List<FacilityGroup> DisplayFeaturedFacilityGroup { get; set; }
    }

    /// <summary>
    /// Each facility detail is a set of strings: title, description, image, location and operating
    /// hours.
    /// </summary>
    public class FacilityDetails
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("thumbnailImage")]
        public string ThumbnailImage { get; set; }

        [JsonProperty("location")]
        public string Location { get; set; }

        [JsonProperty("operatingHours")]
        public string OperatingHours { get; set; }
    }

    /// <summary>
    /// Latitude and longitude are strings, so a map caller must parse them. DisplayMapImage has no
    /// JSON key.
    /// </summary>
    public class PropertyLocation
    {
        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("mapImage")]
        public string MapImage { get; set; }

        [JsonProperty("gettingToProperty")]
        public LocationDescription GettingToProperty { get; set; }

        [JsonProperty("airportTransfer")]
        public LocationDescription AirportTransfer { get; set; }

        [JsonProperty("publicTransport")]
        public LocationDescription PublicTransport { get; set; }

        public string DisplayMapImage { get; set; }
    }

    /// <summary>
    /// Shared by the getting-to-property, airport-transfer and public-transport entries. Each has a
    /// title and description, and DisplayDescription has no key.
    /// </summary>
    public class LocationDescription
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        public string DisplayDescription { get; set; }
    }

    /// <summary>
    /// Holds the languages as a list under languages. DisplayStaffLanguages is a single string with
    /// no key.
    /// </summary>
    public class StaffLanguages
    {
        [JsonProperty("languages")]
        public List<string> Languages { get; set; }

        public string DisplayStaffLanguages { get; set; }
    }

    /// <summary>
    /// Wraps the sustainableItems list under the susstainable key of BookingPropertyList.
    /// </summary>
    public class Sustainable
    {
        [JsonProperty("sustainableItems")]
        public List<SustainableItem> SustainableItems { get; set; }
    }

    /// <summary>
    /// Each sustainable item has a label, icon and tooltip, plus an openNewTab bool that is false
    /// when absent.
    /// </summary>
    public class SustainableItem
    {
        [JsonProperty("label")]
        public string Label { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }

        [JsonProperty("tooltip")]
        public string Tooltip { get; set; }

        [JsonProperty("openNewTab")]
        public bool OpenNewTab { get; set; }
    }
}

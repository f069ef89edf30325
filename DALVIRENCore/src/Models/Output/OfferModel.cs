/*
 * JSON models for hotel offers and the properties taking part in them, read from offer feeds
 * through Newtonsoft.Json. OfferModel keeps a separate field for each language and picks one at
 * read time from CopyWriteHelper's current language. Two separate trees describe participating
 * properties by region, country and city: a plain tree made of PropertyOffer, CountryList and
 * CityList, and a localized tree made of OfferCountry, Country, City and OfferProperty. Both trees
 * read the same "OfferProperties" key. DalvirenOffer holds one offer record and builds image URLs,
 * formatted dates and a joined list of property codes from its raw fields.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class OfferModel
    {
        /// <summary>
        /// Because this is expression-bodied, it reads CopyWriteHelper's current language on every
        /// access, so Tnc and LinkTitle follow a language change made after the object was
        /// deserialized.
        /// </summary>
        private string lang => CopyWriteHelper.Instance().CurrentLanguage;

        /// <summary>
        /// These link fields are private, but Newtonsoft.Json still reads private properties that
        /// carry JsonProperty; outside code reaches them only through LinkTitle.
        /// </summary>
        [JsonProperty("link_zh")]
        private string Link_zh { get; set; }
        [JsonProperty("link_ja")]
        private string Link_Ja { get; set; }
        [JsonProperty("link_ko")]
        private string Link_Ko { get; set; }
        [JsonProperty("link_fr")]
        private string Link_Fr { get; set; }
        [JsonProperty("link_id")]
        private string Link_Id { get; set; }
        [JsonProperty("link_en")]
        private string Link_en { get; set; }

        [JsonProperty("url")]
        public string url { get; set; }

        [JsonProperty("name")]
        public string Title { get; set; }

        [JsonProperty("name_zh")]
        public string Title_Zh { get; set; }
        [JsonProperty("name_ja")]
        public string Title_Ja { get; set; }
        [JsonProperty("name_ko")]
        public string Title_Ko { get; set; }
        [JsonProperty("name_fr")]
        public string Title_Fr { get; set; }
        [JsonProperty("name_id")]
        public string Title_Id { get; set; }

        [JsonProperty("subTitle")]
        public string SubTitle { get; set; }

        [JsonProperty("subTitle_ja")]
        public string SubTitle_Ja { get; set; }
        [JsonProperty("subTitle_zh")]
        public string SubTitle_Zh { get; set; }
        [JsonProperty("subTitle_ko")]
        public string SubTitle_Ko { get; set; }
        [JsonProperty("subTitle_fr")]
        public string SubTitle_Fr { get; set; }
        [JsonProperty("subTitle_id")]
        public string SubTitle_Id { get; set; }

        [JsonProperty("start")]
        public string Start { get; set; }

        [JsonProperty("start_ja")]
        public string Start_Ja { get; set; }

        [JsonProperty("to")]
        public string ToDate { get; set; }

        [JsonProperty("to_ja")]
        public string ToDate_Ja { get; set; }

        [JsonProperty("to_zh")]
        public string ToDate_Zh { get; set; }
        [JsonProperty("to_ko")]
        public string ToDate_Ko { get; set; }
        [JsonProperty("to_fr")]
        public string ToDate_Fr { get; set; }
        [JsonProperty("to_id")]
        public string ToDate_Id { get; set; }

        [JsonProperty("end")]
        public string End { get; set; }

        [JsonProperty("end_ja")]
        public string End_Ja { get; set; }

        [JsonProperty("start_zh")]
        public string Start_Zh { get; set; }
        [JsonProperty("start_ko")]
        public string Start_Ko { get; set; }
        [JsonProperty("start_fr")]
        public string Start_Fr { get; set; }
        [JsonProperty("start_id")]
        public string Start_Id { get; set; }

        [JsonProperty("end_zh")]
        public string End_Zh { get; set; }

        [JsonIgnore]
        public string Tnc {
            get { 
                // The code compares in lower case, so "FR" returns Tnc_Fr; a null language or one
                // not in the list, such as "de", falls through to Tnc_En.
                if (lang?.ToLower() == "en") return Tnc_En;
                if (lang?.ToLower() == "zh") return Tnc_Zh;
                if (lang?.ToLower() == "ja") return Tnc_Ja;
                if (lang?.ToLower() == "ko") return Tnc_Ko;
                if (lang?.ToLower() == "fr") return Tnc_Fr;
                if (lang?.ToLower() == "id") return Tnc_Id;
                return Tnc_En;
            }
        }

        [JsonIgnore]
        public string LinkTitle {
            get {
                // This uses the same lookup as Tnc: "Ko" returns Link_Ko, and anything unmatched
                // or null returns Link_en.
                if (lang?.ToLower() == "en") return Link_en;
                if (lang?.ToLower() == "zh") return Link_zh;
                if (lang?.ToLower() == "ja") return Link_Ja;
                if (lang?.ToLower() == "ko") return Link_Ko;
                if (lang?.ToLower() == "fr") return Link_Fr;
                if (lang?.ToLower() == "id") return Link_Id;
                return Link_en;
            }
        }

        [JsonProperty("tnc")]
        public string Tnc_En { get; set; } 
        [JsonProperty("tnc_zh")]
        public string Tnc_Zh { get; set; }
        [JsonProperty("tnc_ko")]
        public string Tnc_Ko { get; set; }
        [JsonProperty("tnc_fr")]
        public string Tnc_Fr { get; set; }
        [JsonProperty("tnc_id")]
        public string Tnc_Id { get; set; }
        [JsonProperty("tnc_Ja")]
        public string Tnc_Ja { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("description_ja")]
        public string Description_Ja { get; set; }
        [JsonProperty("description_zh")]
        public string Description_Zh { get; set; }
        [JsonProperty("description_ko")]
        public string Description_Ko { get; set; }
        [JsonProperty("description_fr")]
        public string Description_Fr { get; set; }
        [JsonProperty("description_id")]
        public string Description_Id { get; set; }

        /// <summary>
        /// This is a fixed default that JSON never sets; it stays the literal "discountCode" unless
        /// code assigns it.
        /// </summary>
        [JsonIgnore]
        public string DiscountCode { get; set; } = "discountCode";
    }

    /// <summary>
    /// Wraps a list of participating properties found under "participating_properties", the same
    /// key and element type that DalvirenOffer reads.
    /// </summary>
    public class Participate
    {
        [JsonProperty("participating_properties")]
        public List<ParticipatingProperty> ParticipatingProperties { get; set; }

    }
    public class ParticipatingProperty
    {
        [JsonProperty("property_name")]
        public string PropertyName { get; set; }
        [JsonProperty("property_code")]
        public string PropertyCode { get; set; }
        [JsonProperty("region_name")]
        public string RegionName { get; set; }
        [JsonProperty("country_name")]
        public string CountryName { get; set; }
        [JsonProperty("city_name")]
        public string CityName { get; set; }
    }

    /// <summary>
    /// This is the root of the plain tree: each region holds countries, each country holds cities,
    /// and each city holds property codes and names, with no per-language fields.
    /// </summary>
    public class Offers
    {
        [JsonProperty("OfferProperties")]
        public List<PropertyOffer> OfferProperties { get; set; }
    }
    public class PropertyOffer
    {
        [JsonProperty("region")]
        public string Region { get; set; }
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("countryList")]
        public List<CountryList> CountryList { get; set; }
    }

    public class CountryList
    {
        [JsonProperty("country")]
        public string Country { get; set; }
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("cityList")]
        public List<CityList> CityList { get; set; }

    }

    public class CityList
    {
        [JsonProperty("city")]
        public string City { get; set; }
        [JsonProperty("Id")]
        public string Id { get; set; }
        [JsonProperty("propertyList")]
        public List<PropertyList> PropertyList { get; set; }
    }
    public class PropertyList
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }
    }


    /// <summary>
    /// This reads the same "OfferProperties" key as Offers, but into the localized tree, where each
    /// level picks an English or Chinese name.
    /// </summary>
    public class OfferProperties
    {
        [JsonProperty("OfferProperties")]
        public List<OfferCountry> OfferCountryList { get; set; }
    }

    public class OfferCountry
    {

        /// <summary>
        /// Unlike OfferModel, this field initializer captures the language once, when Json.NET
        /// constructs the object. A later language change does not affect instances that already
        /// exist.
        /// </summary>
        private string lang = CopyWriteHelper.Instance().CurrentLanguage;
        [JsonIgnore]
        public string Region
        {
            get
            {
                // Only "en", in any case, picks the English value; every other language, including
                // null, returns Region_zh. The same two-way rule applies to Country, City and
                // OfferProperty.
                if (lang?.ToLower() == "en")
                    return Region_en;
                return Region_zh;
            }
        }

        [JsonProperty("region_en")]
        public string Region_en { get; set; }
        [JsonProperty("region_zh")]
        public string Region_zh { get; set; }
        [JsonProperty("countryList")]
        public List<Country> CountryList { get; set; }
    }

    public class Country
    {
        /// <summary>
        /// Captured at construction, as in OfferCountry, so CountryName keeps the language that was
        /// active when the object was created.
        /// </summary>
        private string lang = CopyWriteHelper.Instance().CurrentLanguage;
        [JsonIgnore]
        public string CountryName
        {
            get
            {
                if (lang?.ToLower() == "en")
                    return CountryNameEn;
                return CountryNameZh;
            }
        }
        [JsonProperty("country_zh")]
        public string CountryNameZh { get; set; }
        [JsonProperty("country_en")]
        public string CountryNameEn { get; set; }
        [JsonProperty("cityList")]
        public List<City> CityList { get; set; }
    }

    public class City
    {
        /// <summary>
        /// Captured once at construction; CityName returns CityNameEn for "en" and CityNameZh
        /// otherwise.
        /// </summary>
        private string lang = CopyWriteHelper.Instance().CurrentLanguage;
        [JsonIgnore]
        public string CityName
        {
            get
            {
                if (lang?.ToLower() == "en")
                    return CityNameEn;
                return CityNameZh;
            }
        }
        [JsonProperty("city_en")]
        public string CityNameEn { get; set; }
        [JsonProperty("city_zh")]
        public string CityNameZh { get; set; }
        [JsonProperty("propertyList")]
        public List<OfferProperty> PropertyList { get; set; }
    }

    public class OfferProperty
    {
        /// <summary>
        /// Captured once at construction; PropertyName returns PropertyNameEn for "en" and
        /// PropertyNameZh otherwise.
        /// </summary>
        private string lang = CopyWriteHelper.Instance().CurrentLanguage;
        [JsonIgnore]
        public string PropertyName
        {
            get
            {
                if (lang?.ToLower() == "en")
                    return PropertyNameEn;
                return PropertyNameZh;
            }
        }

        [JsonProperty("propertyName_en")]
        public string PropertyNameEn { get; set; }
        [JsonProperty("propertyName_zh")]
        public string PropertyNameZh { get; set; }
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
    }

    public class OffersOutput
    {
    }

    /// <summary>
    /// One offer record as it comes from the offer API, plus derived display values. None of the
    /// derived values is serialized back.
    /// </summary>
    public class DalvirenOffer {

        ///get set for all Api Json prop for Offers
        [JsonIgnore]
        public LoginType UserType { get; set; } = LoginType.RegisteredUser;

        /// <summary>
        /// The constructor starts LstOfferProperties as an empty list so callers can add to it
        /// without a null check. The list is JsonIgnore, so JSON never fills it.
        /// </summary>
        public DalvirenOffer() {
            LstOfferProperties = new List<PropertyOffer>();
        }

        [JsonProperty("dalviren_app_whole_screen_image")]
        public string WholeScreenImage { get; set; }

        [JsonProperty("banner_image_desktop")]
        public string BannerImageDesktop { get; set; }

        /// <summary>
        /// The host prefix is joined to the relative path by plain concatenation. If
        /// WholeScreenImage is null, the result is the bare prefix, because null concatenates as an
        /// empty string.
        /// </summary>
        [JsonIgnore]
        public string DalvirenAppWholeScreenImage => "https://www.hotel-offers.example" + WholeScreenImage;

        [JsonIgnore]
        public string BannerImage => "https://www.hotel-offers.example" + BannerImageDesktop;

        [JsonProperty("event_start_date")]
        public string EventStartDate { get; set; }

        [JsonProperty("event_end_date")]
        public string EventEndDate { get; set; }

        [JsonProperty("archive_date")]
        public string ArchiveDate { get; set; }

        [JsonProperty("h1_title")]
        public string SubTitle { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// Each read passes the raw event start string and the "dd MMM yyyy" pattern to
        /// CommonUtility.GetFormattedDate, so the result is recomputed every time and depends on
        /// what that helper does with input it cannot parse.
        /// </summary>
        [JsonIgnore]
        public string OfferStartDate => CommonUtility.GetFormattedDate(EventStartDate, "dd MMM yyyy");

        [JsonIgnore]
        public string OfferEndDate => CommonUtility.GetFormattedDate(EventEndDate, "dd MMM yyyy");

        [JsonIgnore]
        public string OfferLastDate => CommonUtility.GetFormattedDate(ArchiveDate, "dd MMM yyyy");

        [JsonProperty("participating_properties")]
        public List<ParticipatingProperty> ParticipatingProperties { get; set; }

        [JsonIgnore]
        public List<PropertyOffer> LstOfferProperties { get; set; }


        /// <summary>
        /// Joins property codes with ';', for example codes A1 and B2 give "A1;B2". It returns ""
        /// when ParticipatingProperties is null or an empty list.
        /// </summary>
        [JsonIgnore]
        public string Properties {
            get {
                var propertyCodes = "";
                foreach (var property in ParticipatingProperties ?? new List<ParticipatingProperty>())
                {
                    // The separator depends on whether the accumulated string is empty, not on the
                    // position in the list. So codes null and "B2" give "B2", while "A1", "" and
                    // "C3" give "A1;;C3".
                    if(string.IsNullOrEmpty(propertyCodes))
                    {
                        propertyCodes = property.PropertyCode;
                    } 
                    else
                    {
                        propertyCodes = propertyCodes + ";" + property.PropertyCode;
                    }
                }
                return propertyCodes;
            }
        }

        /// <summary>
        /// This is a list of channel names taken as-is from JSON; it is null when the key is
        /// absent.
        /// </summary>
        [JsonProperty("displayToChannel")]
        public List<string> DisplayToChannel { get; set; }

        [JsonProperty("body_text")]
        public string OfferDescription { get; set; }

        [JsonProperty("member_body_content")]
        public string MemberBodyContent { get; set; }

        [JsonProperty("promotion_code")]
        public string PromotionCode { get; set; }

        [JsonProperty("terms_conditions")]
        public string TermsConditions { get; set; }

        [JsonProperty("forceAppDownload")]
        public string ForceAppDownload { get; set; }

        /// <summary>
        /// If "isRWDEnabled" is absent, this stays false, because it is a non-nullable bool.
        /// </summary>
        [JsonProperty("isRWDEnabled")]
        public bool IsRWDEnabled { get; set; }
    }
}

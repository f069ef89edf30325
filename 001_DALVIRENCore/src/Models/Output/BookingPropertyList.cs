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

        [JsonProperty("facilities")]
        public PropertyFacilities Facilities { get; set; }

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

        [JsonProperty("cCbinsupportedCardList")]
        public CcbinsupportedCard CCbinsupportedCardList { get; set; }

        [JsonProperty("rateType")]
        public List<string> RateType { get; set; }

        [JsonProperty("apartments")]
        public List<Apartments> Apartments { get; set; }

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
    }

    public class PropertyFacilities
    {
        [JsonProperty("facilityDetails")]
        public List<FacilityDetails> FacilityDetails { get; set; }
    }

    public class FacilityDetails
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("thumbnailImage")]
        public string ThumbnailImage { get; set; }
    }
}

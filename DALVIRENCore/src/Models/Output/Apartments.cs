/*
 * Describes one apartment in a property's results, with its identity, stay dates, occupancy and
 * images. It also nests amenity groups and rate plans. Counts such as units remaining, room size
 * and max persons arrive as strings, while maxOccupancy is an int. The unattributed properties
 * hold featured amenities and display text alongside the parsed data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class Apartments
    {
        [JsonProperty("apartmentName")]
        public string ApartmentName { get; set; }

        [JsonProperty("apartmentType")]
        public string ApartmentType { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("roomNo")]
        public string RoomNo { get; set; }

        /// <summary>
        /// The check-in and check-out dates are DateTime here, unlike the string dates in the
        /// request models. If a key is missing, the value stays at default(DateTime).
        /// </summary>
        [JsonProperty("checkinDate")]
        public System.DateTime CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public System.DateTime CheckoutDate { get; set; }

        [JsonProperty("maxOccupancy")]
        public int MaxOccupancy { get; set; }

        [JsonProperty("roomInformation")]
        public string RoomInformation { get; set; }

        [JsonProperty("thumbnailImage")]
        public string ThumbnailImage { get; set; }

        [JsonProperty("floorPlanPath")]
        public string FloorPlanPath { get; set; }

        [JsonProperty("noOfUnitRemaining")]
        public string NoOfUnitRemaining { get; set; }

        [JsonProperty("roomSize")]
        public string RoomSize { get; set; }

        [JsonProperty("galleryImages")]
        public List<GalleryDetails> GalleryImages { get; set; }

        [JsonProperty("amenityGroups")]
        public List<AmenityGroups> AmenityGroups { get; set; }

        [JsonProperty("ratePlan")]
        public List<RatePlan> RatePlan { get; set; }

        /// <summary>
        /// FeaturedAmeneties and the Is/Display properties below have no JsonProperty, so Json.NET
        /// uses their C# names. BedType, Dimension and MaxPersonInRoom do map to keys.
        /// </summary>
        public List<Amenities> FeaturedAmeneties { get; set; }

        public bool IsDisplayNoOfUnitRemaining { get; set; }

        public string DisplayNoOfUnitRemaining { get; set; }

        public string DisplayNonDALVIRENParticipatingMsg { get; set; }

        public string DisplayRoomInformation { get; set; }

        public string DisplayBrandlogo { get; set; }

        public string DisplayLowestAvailableRate { get; set; }

        [JsonProperty("bedType")]
        public string BedType { get; set; }

        [JsonProperty("dimension")]
        public string Dimension { get; set; }

        [JsonProperty("maxPersonInRoom")]
        public string MaxPersonInRoom { get; set; }
    }
}

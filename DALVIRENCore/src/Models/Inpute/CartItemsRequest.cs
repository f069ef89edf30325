/*
 * Names one room type and rate plan, with channel and display names, each as a string under the
 * camel-case key of its JsonProperty attribute; unset fields are written as null.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class CartItemsRequest
    {
        [JsonProperty("roomTypeCode")]
        public string RoomTypeCode { get; set; }

        [JsonProperty("ratePlanCode")]
        public string RatePlanCode { get; set; }

        [JsonProperty("ratePlanChannel")]
        public string RatePlanChannel { get; set; }

        [JsonProperty("ratePlanName")]
        public string RatePlanName { get; set; }

        [JsonProperty("apartmentName")]
        public string ApartmentName { get; set; }
    }
}

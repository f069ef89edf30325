/*
 * Reads one shopping cart line: its line item id, the room type and rate plan codes, and names for
 * the apartment, the rate plan and its channel.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class CartItemsResponse
    {
        [JsonProperty("shoppingCartLineItemId")]
        public string ShoppingCartLineItemId { get; set; }

        [JsonProperty("roomTypeCode")]
        public string RoomTypeCode { get; set; }

        [JsonProperty("ratePlanCode")]
        public string RatePlanCode { get; set; }

        [JsonProperty("apartmentName")]
        public string ApartmentName { get; set; }

        [JsonProperty("ratePlanName")]
        public string RatePlanName { get; set; }

        [JsonProperty("ratePlanChannel")]
        public string RatePlanChannel { get; set; }
    }
}

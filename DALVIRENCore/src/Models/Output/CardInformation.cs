/*
 * Reads and writes the card fields of a booking through Newtonsoft.Json. Every member is a
 * settable property with no logic, so values pass through exactly as the service sends them or the
 * app fills them.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The card a booking is guaranteed or paid with; OtherPaymentOption means no saved card.
    /// </summary>
    public class CardInformation
    {
        [JsonProperty("cardCode")]
        public string CardCode { get; set; }

        [JsonProperty("cardHolderName")]
        public string CardHolderName { get; set; }

        [JsonProperty("cardNumber")]
        public string CardNumber { get; set; }

        [JsonProperty("expireDate")]
        public string ExpireDate { get; set; }

        [JsonProperty("seriesCode")]
        public string SeriesCode { get; set; }

        [JsonProperty("creditCardDisplayName")]
        public string CreditCardDisplayName { get; set; }

        [JsonProperty("opgToken")]
        public string OPGToken { get; set; }

        [JsonProperty("merchantId")]
        public string MerchantID { get; set; }

        /// <summary>
        /// IsDefault and OtherPaymentOption are separate flags, and nothing in the model stops both
        /// being true, so callers decide which one wins.
        /// </summary>
        [JsonProperty("isDefault")]
        public bool IsDefault { get; set; }

        [JsonProperty("otherPaymentOption")]
        public bool OtherPaymentOption { get; set; }
    }
}

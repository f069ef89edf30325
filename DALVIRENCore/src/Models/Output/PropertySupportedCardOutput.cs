/*
 * Payment options a property accepts, read from JSON, including a nested list of card type and
 * code pairs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class PropertySupportedCardOutput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("paymentCode")]
        public string PaymentCode { get; set; }

        [JsonProperty("paymentDescription")]
        public string PaymentDescription { get; set; }

        [JsonProperty("cardDetails")]
        public List<CardDetail> CardDetails { get; set; }

        /// <summary>
        /// Each entry pairs a card type with its code; the list is null if "cardDetails" is
        /// missing.
        /// </summary>
        public class CardDetail
        {
            [JsonProperty("cardType")]
            public string CardType { get; set; }

            [JsonProperty("cardCode")]
            public string CardCode { get; set; }
        }
    }
}

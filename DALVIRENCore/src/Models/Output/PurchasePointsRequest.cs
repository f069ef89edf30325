/*
 * Order to buy points or a tier, carrying programme, amount, payment ids and purchaser and
 * receiver details; the payment page comes back in PurchasePointsResponse.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class PurchasePointsRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("purchaseType")]
        public string PurchaseType { get; set; }

        [JsonProperty("programmeCode")]
        public string ProgrammeCode { get; set; }

        /// <summary>
        /// Amount is a double here, whereas the receipt request sends its amount as a string.
        /// </summary>
        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("payerId")]
        public string PayerId { get; set; }

        [JsonProperty("paymentChannel")]
        public string PaymentChannel { get; set; }

        [JsonProperty("purchaserEmail")]
        public string PurchaserEmail { get; set; }

        [JsonProperty("purchaserAlternativeEmail")]
        public string PurchaserAlternativeEmail { get; set; }

        [JsonProperty("receiverEmail")]
        public string ReceiverEmail { get; set; }

        /// <summary>
        /// Receiver names and PersonalisedMessage are plain strings with no validation in this
        /// type.
        /// </summary>
        [JsonProperty("receiverFirstName")]
        public string ReceiverFirstName { get; set; }

        [JsonProperty("receiverLastName")]
        public string ReceiverLastName { get; set; }

        [JsonProperty("personalisedMessage")]
        public string PersonalisedMessage { get; set; }

        /// <summary>
        /// JsonIgnore keeps the token out of the serialized body.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }
    }
}

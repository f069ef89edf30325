/*
 * Request for a receipt of a points purchase order, naming purchaser and receiver separately and
 * carrying the purchased, bonus and amount figures as strings.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class PointPurchaseReciptRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("purchaserName")]
        public string PurchaserName { get; set; }

        [JsonProperty("purchaserEmail")]
        public string PurchaserEmail { get; set; }

        /// <summary>
        /// Receiver name and email are separate fields from the purchaser's, so both pairs are
        /// sent.
        /// </summary>
        [JsonProperty("receiverName")]
        public string ReceiverName { get; set; }

        [JsonProperty("receiverEmail")]
        public string ReceiverEmail { get; set; }

        [JsonProperty("purchasedPoints")]
        public string PurchasedPoints { get; set; }

        [JsonProperty("bonusPoints")]
        public string BonusPoints { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        /// <summary>
        /// JsonIgnore leaves the token out of the serialized body.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }
    }
}

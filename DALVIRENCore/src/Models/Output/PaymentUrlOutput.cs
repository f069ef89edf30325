/*
 * Result of a payment URL request: the payment link and order identifiers come from JSON, while
 * two JsonIgnore fields are set by the app to control what happens after payment.
 */
using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class PaymentUrlOutput
    {
        [JsonProperty("message_id")]
        public string MessageId { get; set; }
        [JsonProperty("member_id")]
        public string MemberId { get; set; }
        [JsonProperty("order_id")]
        public string OrderId { get; set; }
        [JsonProperty("payment_url")]
        public string PaymentURL { get; set; }

        /// <summary>
        /// This is never read from JSON and starts false; code has to set it explicitly.
        /// </summary>
        [JsonIgnore]
        public bool ShowCollectKey { get; set; } = default;

        [JsonIgnore]
        public CheckInSuccessType SuccessAlertType { get; set; }
    }
}

/*
 * Defines the body with message, member, order and transaction ids. It does not extend
 * BaseBookingModelRequest, so it repeats the ignored Token itself and sends no language.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class NativeBookingConfirmReservationRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

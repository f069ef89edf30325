/*
 * Request payload for adding a credit card, serialized with Newtonsoft under the snake_case and
 * camelCase keys given. `language` has no JsonProperty, so it is written under its own lowercase
 * property name.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class AddCreditCardUrlInput
    {
        [JsonProperty("messageId")] public string MessageId { get; set; }
        [JsonProperty("memberId")] public string MemberId { get; set; }
        [JsonProperty("payer_email")] public string PayerEmail { get; set; }
        [JsonProperty("transaction_type")] public string TransactionType { get; set; }
        [JsonProperty("order_id")] public string OrderId { get; set; }
        public string language { get; set; }
    }
}

/*
 * Request payload for adding a member card: message and member ids, order id, payer email,
 * transaction id and a process value, all strings under the listed JSON keys.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class AddMemberCardInput
    {
        [JsonProperty("messageId")] public string MessageId { get; set; }
        [JsonProperty("memberId")] public string MemberId { get; set; }
        [JsonProperty("order_id")] public string OrderId { get; set; }
        [JsonProperty("payer_email")] public string PayerEmail { get; set; }
        [JsonProperty("transaction_id")] public string TransactionId { get; set; }
        [JsonProperty("process")] public string Process { get; set; }
    }
}

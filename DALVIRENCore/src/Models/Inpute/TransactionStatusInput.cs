/*
 * Status query for one payment transaction, identified by transaction and order ids together with
 * member, property, process, currency, payment channel and transaction type.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class TransactionStatusInput
    {
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }

        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }

        /// <summary>
        /// Keys here mix snake_case (transaction_id, order_id, payment_channel) with camelCase, and
        /// only the attribute text decides which one is sent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("transaction_id")]
        public string TransactionId { set; get; }

        [Newtonsoft.Json.JsonProperty("order_id")]
        public string OrderId { set; get; }

        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string PropertyCode { set; get; }

        [Newtonsoft.Json.JsonProperty("process")]
        public string Process { set; get; }

        [Newtonsoft.Json.JsonProperty("currency")]
        public string Currency { set; get; }

        [Newtonsoft.Json.JsonProperty("payment_channel")]
        public string PaymentChannel { set; get; }

        [Newtonsoft.Json.JsonProperty("transactionType")]
        public string TransactionType { set; get; }
    }
}

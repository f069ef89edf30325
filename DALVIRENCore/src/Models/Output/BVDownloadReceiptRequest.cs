/*
 * Defines a body with message and member ids, a double amount with its currency, the purchased
 * vouchers and an order id; Token is excluded from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class BVDownloadReceiptRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        /// <summary>
        /// The C# name LstVoucher differs from the key; voucher is what goes on the wire.
        /// </summary>
        [JsonProperty("voucher")]
        public List<PurchaseVoucher> LstVoucher { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

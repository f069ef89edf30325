/*
 * JSON body for reserving vouchers for purchase. It names the member and language, the amount as a
 * double, the vouchers, and the order, payer and payment channel. Token is marked JsonIgnore, so
 * Newtonsoft leaves it out of the serialized body and it stays only on the object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ReserverVoucherRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("amount")]
        public double Amount { get; set; }

        [JsonProperty("voucher")]
        public List<PurchaseVoucher> LstVoucher { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("payerId")]
        public string PayerId { get; set; }

        [JsonProperty("paymentChannel")]
        public string PaymentChannel { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

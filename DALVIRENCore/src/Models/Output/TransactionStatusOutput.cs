/*
 * Payment transaction status read from snake_case JSON. It holds ids, requested and authorized
 * amounts and currencies, a response code and message, card type and masked card digits, payer
 * name, expiry and merchant id. The three JsonIgnore members carry application-side results (a
 * popup flag, the checkout response, and the success alert type) and never come from the payload.
 */
using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class TransactionStatusOutput
    {
        [JsonProperty("message_id")]
        public string MessageId { get; set; }

        [JsonProperty("transaction_id")]
        public string TransactionId { get; set; }

        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        [JsonProperty("acquirer_transaction_id")]
        public string AcquirerTransactionId { get; set; }

        [JsonProperty("request_amount")]
        public string RequestAmount { get; set; }

        [JsonProperty("request_ccy")]
        public string RequestCcy { get; set; }

        /// <summary>
        /// Authorized and requested amounts are separate fields, so a partial authorization shows
        /// up as a difference between them. Both are strings and must be parsed before comparing.
        /// </summary>
        [JsonProperty("authorized_amount")]
        public string AuthorizedAmount { get; set; }

        [JsonProperty("authorized_ccy")]
        public string AuthorizedCcy { get; set; }

        [JsonProperty("response_code")]
        public string ResponseCode { get; set; }

        [JsonProperty("response_msg")]
        public string ResponseMsg { get; set; }

        /// <summary>
        /// Only the first six and last four card digits are carried. No full card number is part of
        /// this model.
        /// </summary>
        [JsonProperty("first_6_CreditCard")]
        public string First6_CreditCard { get; set; }

        [JsonProperty("last_4_CreditCard")]
        public string Last4_CreditCard { get; set; }

        [JsonProperty("ccType")]
        public string CcType { get; set; }

        [JsonProperty("payer_name")]
        public string PayerName { get; set; }

        [JsonProperty("exp_date")]
        public string ExpDate { get; set; }

        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }

        /// <summary>
        /// Set after the status is read, to decide the follow-up UI. JSON never fills it.
        /// </summary>
        [JsonIgnore]
        public bool ShowCheckoutProcessPopup { get; set; }

        [JsonIgnore]
        public CheckoutOutPut CheckoutOutPutResponse { get; set; }
        [JsonIgnore]
        public CheckInSuccessType SuccessAlertType { get; set; }
    }
}

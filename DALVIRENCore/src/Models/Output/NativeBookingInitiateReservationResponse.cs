/*
 * Reply to starting a reservation: order and transaction ids, the payment URL and a list of error
 * details, on top of BaseBookingModelResponse.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingInitiateReservationResponse : BaseBookingModelResponse
    {
        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }

        [JsonProperty("paymentURL")]
        public string PaymentURL { get; set; }

        [JsonProperty("errorDetail")]
        public List<ReservationErrorDetail> ErrorDetail { get; set; }
    }

    /// <summary>
    /// One error entry; each flag defaults to false when its key is absent, which cannot be told
    /// apart from an explicit false.
    /// </summary>
    public class ReservationErrorDetail
    {
        [JsonProperty("isAmountValid")]
        public bool IsAmountValid { get; set; }

        [JsonProperty("isAvailable")]
        public bool IsAvailable { get; set; }
    }
}

using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The payment page for a voucher order, or the vouchers that could not be reserved with
    /// their error codes.
    /// </summary>
    public class ReserveVoucherResponse
    {
        [JsonProperty("paymentUrl")]
        public string PaymentUrl { get; set; }

        [JsonProperty("errorPayload")]
        public ReserveVoucherErrorPayload ErrorPayload { get; set; }
    }

    public class ReserveVoucherErrorPayload
    {
        [JsonProperty("vouchers")]
        public List<PurchaseVoucher> LstVoucher { get; set; }
    }
}

/*
 * Voucher use on one reservation, sent in the price distribution request's
 * voucherTaggedReservation list; every amount travels as a string.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NBVoucherTaggedReservationDetails
    {
        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("voucherRedemptionAmount")]
        public string VoucherRedemptionAmount { get; set; }

        [JsonProperty("totalBookingAmount")]
        public string TotalBookingAmount { get; set; }
    }
}

/*
 * Request to split a booking's price across its folios, carrying journey, currency, points
 * redemption rates, voucher terms and the folio list; the reply returns folios in
 * NativeBookingPriceDistributionResponse.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingPriceDistributionRequest : BaseBookingModelRequest
    {
        [JsonProperty("journey")]
        public string Journey { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        [JsonProperty("dalvirenParticipating")]
        public bool DalvirenParticipating { get; set; }

        [JsonProperty("totalAmountRedeemed")]
        public string TotalAmountRedeemed { get; set; }

        /// <summary>
        /// Rates are doubles, while amounts such as totalAmountRedeemed and voucherAmount stay
        /// strings that callers format as text.
        /// </summary>
        [JsonProperty("redeemCurrencyConversionRate")]
        public double RedeemCurrencyConversionRate { get; set; }

        [JsonProperty("dollarPerPoint")]
        public double DollarPerPoint { get; set; }

        [JsonProperty("voucherType")]
        public string VoucherType { get; set; }

        [JsonProperty("voucherAmount")]
        public string VoucherAmount { get; set; }

        [JsonProperty("discountRate")]
        public string DiscountRate { get; set; }

        [JsonProperty("voucherMinSpend")]
        public double VoucherMinSpend { get; set; }

        [JsonProperty("minimumPaymentAmount")]
        public string MinimumPaymentAmount { get; set; }

        /// <summary>
        /// Serialized under voucherTaggedReservation, although the C# property name ends in List.
        /// </summary>
        [JsonProperty("voucherTaggedReservation")]
        public List<NBVoucherTaggedReservationDetails> VoucherTaggedReservationList { get; set; }

        [JsonProperty("folio")]
        public List<Folio> Folio { get; set; }
    }
}

using Newtonsoft.Json;
using System.Collections.Generic;
using DALVIREN.Core.Helpers;


namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Reservation billing summary for a member. JSON fields carry currency, conversion rates,
    /// totals, points and per-reservation billing. The JsonIgnore properties are never read from or
    /// written to JSON and are filled by application code for display. CalculatedAmountDue derives
    /// the balance from Total and AmountPaid.
    /// </summary>
    public class ReservationChargesOutput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("redeemCurrencyConversionRate")]
        public string RedeemCurrencyConversionRate { get; set; }

        [JsonProperty("dollarPerPoint")]
        public string DollarPerPoint { get; set; }

        [JsonProperty("prefCurrencyConversionRate")]
        public string PrefCurrencyConversionRate { get; set; }

        [JsonProperty("total")]
        public string Total { get; set; }

        [JsonProperty("totalAmountPrefCurrency")]
        public string TotalAmountPrefCurrency { get; set; }

        [JsonProperty("cameFromCheckOut")]
        public bool CameFromCheckOut { get; set; }

        [JsonProperty("amountPaid")]
        public string AmountPaid { get; set; }

        [JsonProperty("amountPaidPrefCurrency")]
        public string AmountPaidPrefCurrency { get; set; }

        /// <summary>
        /// The server-sent due amount. It is stored separately from CalculatedAmountDue, so the two
        /// can disagree if the sent values are inconsistent.
        /// </summary>
        [JsonProperty("amountDue")] public string AmountDue { get; set; }

        [JsonProperty("amountDuePrefCurrency")]
        public string AmountDuePrefCurrency { get; set; }

        [JsonProperty("totalAvailablePoints")]
        public string TotalAvailablePoints { get; set; }

        [JsonProperty("reservations")]
        public List<ReservationBillingInfo> Reservations { get; set; }

        /// <summary>
        /// Display copies such as this one and the Reservation* fields below are kept apart from
        /// the raw JSON values, so formatting them does not change what is sent back.
        /// </summary>
        [JsonIgnore]
        public string TotalAvailablePointsDisplay { get; set; }

        /// <summary>
        /// The JSON key is spelled "totalReedemablePoints". Keep that spelling, because the key
        /// must match the payload exactly.
        /// </summary>
        [JsonProperty("totalReedemablePoints")]
        public string TotalReedemablePoints { get; set; }

        [JsonIgnore]
        public string TotalReedemablePointsFromAPI { get; set; }


        [JsonProperty("voucherRedeemable")]
        public bool IsVoucherRedeemable { get; set; }

        [JsonIgnore]
        public string ReservationAmountPaid { get; set; }
        [JsonIgnore]
        public string ReservationAmountDuePrefCurrency { get; set; }

        [JsonIgnore]
        public string ReservationTotalCharge { get; set; }

        [JsonIgnore]
        public string ReservationAmountDue { get; set; }

        [JsonIgnore]
        public string DateRangeDisplay { get; set; }

        public double CalculatedAmountDue => Total.ToDouble() - AmountPaid.ToDouble();
    }
}

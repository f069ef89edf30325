using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ManageReservationOutput
    {
        [JsonProperty("confirmationNo")]
        public string ConfirmationNo { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("bookingJourney")]
        public string BookingJourney { get; set; }

        [JsonProperty("promoCode")]
        public string PromoCode { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("ratePlanChannel")]
        public string RatePlanChannel { get; set; }

        [JsonProperty("resGuestId")]
        public string ResGuestId { get; set; }

        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("specialRequest")]
        public string SpecialRequest { get; set; }

        [JsonProperty("noOfAdults")]
        public string NoOfAdults { get; set; }

        [JsonProperty("noOfChildren")]
        public string NoOfChildren { get; set; }

        [JsonProperty("voucherRedemptionAmount")]
        public double VoucherRedemptionAmount { get; set; }

        [JsonProperty("minSpendAmount")]
        public double MinSpendAmount { get; set; }

        [JsonProperty("minPaymentAmount")]
        public double MinPaymentAmount { get; set; }

        [JsonProperty("pointsRedeemed")]
        public double PointsRedeemed { get; set; }

        [JsonProperty("voucherTaggedReservationList")]
        public List<DALVIREN.Core.Models.Inpute.VoucherTaggedReservationDetails> VoucherTaggedReservationList { get; set; }

        [JsonProperty("displayAddOnOutputList")]
        public List<ManageReservationAddonOutput> DisplayAddOnOutputList { get; set; }
    }
}

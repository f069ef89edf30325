using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Checkout answer; Status "paymentDue" comes with the charges still to pay. The app sets the
    /// ignored members to tell the screen what to show next.
    /// </summary>
    public class CheckoutOutPut
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("reservationCharges")]
        public ReservationChargesOutput ReservationCharges { get; set; }

        [JsonIgnore]
        public NavigationScreen NextScreen { get; set; }

        [JsonIgnore]
        public bool ShowFrontDeskAlert { get; set; }

        [JsonIgnore]
        public bool ShowCheckoutSuccessAlert { get; set; }
    }
}

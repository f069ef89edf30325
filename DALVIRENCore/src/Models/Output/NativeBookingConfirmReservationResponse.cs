using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class NativeBookingConfirmReservationResponse
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        /// <summary>
        /// One confirmation number per booked room, in the order the rooms were sent.
        /// </summary>
        [JsonProperty("confirmationNumber")]
        public List<string> ConfirmationNumber { get; set; }
    }
}

using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class NativeBookingConfirmReservationRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }
}

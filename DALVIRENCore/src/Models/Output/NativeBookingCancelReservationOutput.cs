using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Cancel reservation response: one cancellation number per cancelled reservation, or a
    /// "failure" status with its error message.
    /// </summary>
    public class NativeBookingCancelReservationOutput
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("cancellationNumber")]
        public List<string> CancellationNumber { get; set; }
    }
}

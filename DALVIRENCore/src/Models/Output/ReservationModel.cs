/*
 * Carries one reservation's id, read from the JSON field reservationId.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ReservationModel
    {
        [JsonProperty("reservationId")]
        public string reservationId { get; set; }
    }
}

/*
 * Maps a JSON object of reservation identifiers and rate-plan references, all read as strings.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class ReservationIDs
    {
        [JsonProperty("pmsId")]
        public string PmsId { get; set; }
        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }
        [JsonProperty("accomm")]
        public string Accomm { get; set; }
        [JsonProperty("taxes")]
        public string Taxes { get; set; }
        /// <summary>
        /// Binds the lowercase JSON key "addons" to the C# name AddOns.
        /// </summary>
        [JsonProperty("addons")]
        public string AddOns { get; set; }
        [JsonProperty("ratePlanTemplate")]
        public string RatePlanTemplate { get; set; }
        [JsonProperty("ratePlanIdentifier")]
        public string RatePlanIdentifier { get; set; }
    }
}

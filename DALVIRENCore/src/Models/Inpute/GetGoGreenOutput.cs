/*
 * Go Green reply data: minimum nights, housekeeping skip, points and nights skipped are all kept
 * as strings, as they arrive.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class GetGoGreenOutput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("minimumNights")]
        public string MinimumNights { get; set; }

        [JsonProperty("skipHousekeeping")]
        public string SkipHousekeeping { get; set; }

        [JsonProperty("goGreenPoints")]
        public string GoGreenPoints { get; set; }

        /// <summary>
        /// The C# name TotalNightSkipped reads the wire key totalNightsSkipped.
        /// </summary>
        [JsonProperty("totalNightsSkipped")]
        public string TotalNightSkipped { get; set; }

        /// <summary>
        /// IsReadOnly is JsonIgnore, so it is never read from or written to JSON and exists only in
        /// memory.
        /// </summary>
        [JsonIgnore]
        public bool IsReadOnly { get; set; }
    }
}

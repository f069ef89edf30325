/*
 * Result of submitting a service request: status, the registered request id, an ETA and a
 * duplicate flag from the server, plus an IsNonKnowCrossRequest flag set only by application code.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class SubmitRequestOutput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("registeredRequestId")]
        public string RegisteredRequestId { get; set; }

        [JsonProperty("eta")]
        public string Eta { get; set; }

        /// <summary>
        /// The property name differs from its JSON key "showDuplicate".
        /// </summary>
        [JsonProperty("showDuplicate")]
        public bool ShowDuplicateError { get; set; }

        [JsonIgnore]
        public bool IsNonKnowCrossRequest { get; set; }
    }
}

/*
 * Models a JSON response pairing a message and member id with a list of request statuses. Each
 * status entry uses capitalised JSON keys, unlike the camelCase keys of the outer object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class RequestStatusOutput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        /// <summary>
        /// Read as text; a caller must parse it before using it as a number.
        /// </summary>
        [JsonProperty("currencyConversionRate")]
        public string CurrencyConversionRate { get; set; }

        [JsonProperty("requestStatus")]
        public List<RequestStatus> RequestStatuses { get; set; }
    }

    public class RequestStatus
    {
        [JsonProperty("CallId")]
        public string CallId { get; set; }

        [JsonProperty("CallDescription")]
        public string CallDescription { get; set; }

        [JsonProperty("Status")]
        public string Status { get; set; }
    }
}

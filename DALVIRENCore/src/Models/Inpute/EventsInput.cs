/*
 * Paged request for a property's events in a given language and currency.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class EventsInput
    {
        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// The C# name CurrencyCode maps to the wire key currency.
        /// </summary>
        [JsonProperty("currency")]
        public string CurrencyCode { get; set; }

        /// <summary>
        /// Paging goes out as the string keys index and size, not as numbers, so callers must
        /// format the values themselves.
        /// </summary>
        [JsonProperty("index")]
        public string PageNo { get; set; }

        [JsonProperty("size")]
        public string PageSize { get; set; }

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }
    }
}

/*
 * Request for emailing an invoice, keyed by message, member and PMS ids.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class EmailInvioceInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        /// <summary>
        /// The setter is internal, so only this assembly can assign the property code.
        /// </summary>
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; internal set; }
    }
}

/*
 * Checkout request body: the JSON attributes fix the camelCase wire names. The request identifies
 * the stay by PMS, member, property and confirmation number.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Inpute
{
    public class CheckOutInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("pmsMemberId")]
        public string PmsMemberId { get; set; }
        
        /// <summary>
        /// The C# name is spelled Propertycode, but the wire name is still propertyCode, so
        /// renaming the property does not change the JSON.
        /// </summary>
        [JsonProperty("propertyCode")]
        public string Propertycode { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }
    }
}

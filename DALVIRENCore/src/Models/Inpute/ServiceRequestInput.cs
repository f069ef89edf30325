/*
 * Two service list request bodies with the same messageId, memberId, propertyCode and language
 * keys; only ServicesInput also sends currency.
 */
namespace DALVIREN.Core.Models.Inpute
{
    public class ServicesInput
    {
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }

        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }

        /// <summary>
        /// The C# name Propertycode differs in case from its key, so the JSON still carries
        /// propertyCode.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string Propertycode { set; get; }

        [Newtonsoft.Json.JsonProperty("language")]
        public string Language { set; get; }

        [Newtonsoft.Json.JsonProperty("currency")]
        public string Currency { set; get; }
    }

    /// <summary>
    /// Separate from ServicesInput, so a key added to one is not added to the other.
    /// </summary>
    public class DefectServicesInput
    {
        [Newtonsoft.Json.JsonProperty("messageId")]
        public string MessageId { set; get; }

        [Newtonsoft.Json.JsonProperty("memberId")]
        public string MemberId { set; get; }

        [Newtonsoft.Json.JsonProperty("propertyCode")]
        public string Propertycode { set; get; }

        [Newtonsoft.Json.JsonProperty("language")]
        public string Language { set; get; }
    }


}

/*
 * Maps a saved card through Newtonsoft.Json. The four JsonIgnore members never travel in JSON, so
 * after deserialization they hold defaults (null or false) until the app fills them for display.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A member's saved payment card. The JsonIgnore fields are set by the app for display.
    /// </summary>
    public class CreditCard
    {
        [JsonProperty("ccId")]
        public string CcId { get; set; }

        [JsonProperty("ccNumber")]
        public string CcNumber { get; set; }

        [JsonProperty("ccType")]
        public string CcType { get; set; }

        [JsonProperty("ccExpiryDate")]
        public string CcExpiryDate { get; set; }

        [JsonProperty("ccHolderName")]
        public string CcHolderName { get; set; }

        [JsonProperty("opgToken")]
        public string OpgToken { get; set; }

        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }

        [JsonProperty("isDefault")]
        public bool IsDefault { get; set; }

        [JsonIgnore]
        public string CreditCardDisplayName { get; set; }

        /// <summary>
        /// Reads false on every freshly deserialized card until the app sets it after loading.
        /// </summary>
        [JsonIgnore]
        public bool Enabled { get; set; }

        [JsonIgnore]
        public string ErrorMesage { get; set; }

        /// <summary>
        /// Also false after deserialization; only app code sets it on the chosen card.
        /// </summary>
        [JsonIgnore]
        public bool IsSelectedCard { get; set; }
    }
}

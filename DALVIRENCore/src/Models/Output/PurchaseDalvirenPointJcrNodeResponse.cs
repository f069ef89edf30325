using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// The content node that holds the points purchase terms as HTML.
    /// </summary>
    public class PurchaseDalvirenPointJcrNodeResponse
    {
        [JsonProperty("termsAndConditions")]
        public string TermsAndConditions { get; set; }
    }
}

using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A purchase receipt as a Base64-encoded PDF.
    /// </summary>
    public class DownloadPdfResponse
    {
        [JsonProperty("base64ReceiptPDF")]
        public string Base64ReceiptPDF { get; set; }
    }
}

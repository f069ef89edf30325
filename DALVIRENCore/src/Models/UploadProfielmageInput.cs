/*
 * Holds a message id, a member id and an image as a base64 string.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class UploadProfielmageInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string base64Image { get; set; }
    }
}

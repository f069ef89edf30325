/*
 * Holds the string fields for an app configuration request: location, language, app version and
 * OS, and version values for several screens and terms.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    public class AppConfigInput
    {
        public string messageId { get; set; }
        public string location { get; set; }
        public string language { get; set; }
        public string landingPageVersion { get; set; }
        public string tncVersion { get; set; }
        public string appTncVersion { get; set; }
        public string appVersion { get; set; }
        public string loginScreenVersion { get; set; }
        public string appOS { get; set; }
    }
}

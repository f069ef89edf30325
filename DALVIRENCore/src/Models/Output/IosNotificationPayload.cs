using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// iOS push: the "aps" block carries both the alert and the "dalviren" data payload.
    /// </summary>
    public class IosNotificationPayload
    {
        [JsonProperty("aps")]
        public NotificationAps Aps { get; set; }
    }

    public class NotificationAps
    {
        [JsonProperty("alert")]
        public NotificationAlert Alert { get; set; }

        [JsonProperty("dalviren")]
        public NotificationPayload NotificationPayload { get; set; }
    }
}

using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Android push as the app hands it on: the system notification block and the "dalviren"
    /// data payload.
    /// </summary>
    public class AndroidNotificationPayload
    {
        [JsonProperty("notification")]
        public NotificationAlert Notification { get; set; }

        [JsonProperty("dalviren")]
        public NotificationPayload NotificationPayload { get; set; }

        /// <summary>
        /// A data-only push carries the same block as "notify" (FirebaseService builds it so).
        /// </summary>
        [JsonProperty("notify")]
        NotificationAlert Notify { set { Notification = Notification ?? value; } }
    }

    /// <summary>
    /// The title and body the system shows.
    /// </summary>
    public class NotificationAlert
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("body")]
        public string Body { get; set; }

        [JsonProperty("asrt")]
        string ShortTitle { set { Title = value; } }

        [JsonProperty("asrb")]
        string ShortBody { set { Body = value; } }
    }
}

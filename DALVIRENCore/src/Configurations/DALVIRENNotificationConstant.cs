namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// Push notification settings: the Android channel, the log tag and the notification hub the
    /// device token is registered with.
    /// </summary>
    public static class DALVIRENNotificationConstant
    {
        public const string DebugTag = "DALVIRENNotification";

        public const string NotificationChannelName = "DALVIREN";

        public static string NotificationHubName = "YOUR_NOTIFICATION_HUB_NAME";

        public static string ListenConnectionString = "YOUR_LISTEN_CONNECTION_STRING";

        public static string[] SubscriptionTags = { };

        public static string FCMTemplateBody = "{\"data\":{\"message\":\"$(messageParam)\"}}";
    }
}

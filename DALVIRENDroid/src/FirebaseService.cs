/*
 * Handles Firebase Cloud Messaging pushes on Android and turns each one into a local notification
 * that opens the dashboard. OnMessageReceived rebuilds the push as a JSON string, from raw data
 * entries for data-only messages or from the notification block plus data otherwise, and hands it
 * to SendLocalNotification. That method stores the JSON through DalvirenNotificationManager and
 * reads back a notification model. It uses the model's screen or type to fill the extras for
 * DashboardActivity, then posts the notification. A separate helper registers a device token with
 * an Azure Notification Hub.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Firebase.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WindowsAzure.Messaging;

namespace DALVIREN.Droid
{
    /// <summary>
    /// The exported service with the messaging-event intent filter is how Firebase delivers its
    /// token and message callbacks to this class.
    /// </summary>
    [Service(Exported = true)]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseService : FirebaseMessagingService
    {
        public static string NOTIFICATION_ID = "notification-id";
        public static string NOTIFICATION = "notification";
        public static string NOTIFICATION_PAY_LOAD = "notificationpayloadstr";
        public static string NOTIFICATION_CHANNEL_ID = "10001";
        private static readonly String CHANNEL_ID = "location_notification";
        public object DALVIRENLogger { get; private set; }

        public override void OnNewToken(string token)
        {
        }

        // Registers the token with the Azure Notification Hub only when notifications are enabled
        // in config. Any exception is logged under the debug tag and not rethrown, so callers are
        // not told whether registration succeeded.
        void SendRegistrationToServer(string token)
        {
            if (DalvirenConfig.NotificationEnabled)
            {
                try
                {
                    var hub = new NotificationHub(DALVIRENNotificationConstant.NotificationHubName,
                                                  DALVIRENNotificationConstant.ListenConnectionString, this);
                    // The PNS handle returned by the plain registration is reused for the template
                    // registration, so both registrations address the same device under the same
                    // subscription tags.
                    var regID = hub.Register(token, DALVIRENNotificationConstant.SubscriptionTags).PNSHandle;
                    var fcmHub = hub.RegisterTemplate(regID, "defaultTemplate", DALVIRENNotificationConstant.FCMTemplateBody, DALVIRENNotificationConstant.SubscriptionTags);
                }
                catch (System.Exception e)
                {
                    Android.Util.Log.Error(DALVIRENNotificationConstant.DebugTag, "Error registering device: " + e.Message);
                }
            }
        }


        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);
            // If a data-only message has no Data, jsonStr stays empty and that empty body is still
            // passed to SendLocalNotification.
            string jsonStr = string.Empty;
            IDictionary<string, string> customData = new Dictionary<string, string>();
            // Data-only messages arrive with no notification block, so the payload is rebuilt from
            // the "dalviren" and "notify" data entries. Messages with a notification block go
            // through the else branch instead.
            if (message.GetNotification() == null) // Json Message
            {
                var notifyData = message?.Data;
                if (notifyData != null)
                {
                    // A missing key becomes an empty string, which leaves nothing between the
                    // colon and comma in the spliced text below, so that JSON does not parse.
                    String dalvirenStr = notifyData.ContainsKey("dalviren") ? notifyData["dalviren"] : "";
                    String notifyStr = notifyData.ContainsKey("notify") ? notifyData["notify"] : "";

                    // Both values are spliced in as raw JSON text, not quoted strings, so each
                    // entry must itself hold a JSON value for the result to parse. For example,
                    // notify {"asrt":"Hi","asrb":"Room ready"} and dalviren {"id":5} give
                    // {"notify": {"asrt":"Hi","asrb":"Room ready"},"dalviren":{"id":5}}.
                    jsonStr = "{\"notify\": " + notifyStr + ",\"dalviren\":" + dalvirenStr + "}";
                }
            }
            else // Firebase Message
            {
                if (message.Data != null)
                {
                    // Data keys come from a dictionary, so Add cannot meet a duplicate key here.
                    foreach (var data in message.Data)
                    {
                        System.Console.WriteLine("Key = {0}, Value = {1}", data.Key, data.Value);
                        customData.Add(data.Key, data.Value);
                    }
                }
                // This branch nests title and body under "notification", not "notify", so
                // SendLocalNotification finds no "notify" object in it and keeps its placeholder
                // title and text.
                var notification = new Dictionary<string, string>();
                notification.Add("title", message.GetNotification().Title);
                notification.Add("body", message.GetNotification().Body);

                var JsonData = new Dictionary<string, object>();
                JsonData.Add("notification", notification);
                // The "dalviren" data value is parsed into an object so it serialises as nested
                // JSON rather than as an escaped string.
                if (customData.TryGetValue("dalviren", out var dalvirenValue))
                    JsonData["dalviren"] = JsonConvert.DeserializeObject<Dictionary<string, object>>(dalvirenValue);
                jsonStr = JsonConvert.SerializeObject(JsonData);
            }
            SendLocalNotification(jsonStr);
        }

        // Builds and posts one local notification from the JSON body. Title and text come from
        // notify.asrt and notify.asrb. The navigation extras come from the model that
        // SaveNotification returns for the same body.
        void SendLocalNotification(string body)
        {
            var title = "Title";
            var message = "Desc";
            try
            {
                // Any failure, such as text that is not JSON or a missing "notify" object, is
                // logged and leaves the "Title"/"Desc" placeholders in place.
                var JsonData = JsonConvert.DeserializeObject<JObject>(body);
                var notifytItem = JsonData["notify"] as JObject;
                title = (string)notifytItem["asrt"];
                message = (string)notifytItem["asrb"];
            }
            catch(System.Exception e)
            {
                DALVIRENLoger.WriteLine(e.Message);
            }

            var notificationJsonBody = body;
            // SaveNotification both stores the body and returns the parsed model. A null result
            // skips every branch below and falls to the generic "NotificationScreen" target.
            var notification = DalvirenNotificationManager.Instance.SaveNotification(notificationJsonBody?.ToString(), PlatformType.Android);
            var bundle = new Bundle();
            // Branches are tested in order and only the first match applies. For example, a model
            // whose NavigationScreen is Checkout never reaches the NotificationType checks, even
            // if its type is AppliedLike.
            if (notification != null && notification.NavigationScreen == NotificationScreen.Checkout)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "CurrentReservation");
            }
            else if (notification != null && notification.NavigationScreen == NotificationScreen.DefectDetails)
            {

                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "ReportDefect");
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, notification?.ReportDefect?.RegisteredRequestId);
            }
            else if (notification != null && notification.NavigationScreen == NotificationScreen.ServiceRequest)
            {

                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "RequestService");
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, notification?.RequestService?.RequestId);
            }
            else if (notification != null && notification.NavigationScreen == NotificationScreen.Calendar)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "UpcomingDetails");
            }
            else if (notification != null && notification.NavigationScreen == NotificationScreen.GuestSatisfactionSurvey)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "GuestSatisfaction");
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_ITEM_RWD_URL, notification.RWDUrl);
            }
            else if (notification != null && notification.NavigationScreen == NotificationScreen.PreArrivalProcess)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "PreArrivalProcess");
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_ITEM_RWD_URL, notification.RWDUrl);
            }
            else if (notification != null && notification.NavigationScreen == NotificationScreen.OBMENEXChat)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "PersonalChat");
                DALVIRENLoger.WriteLine("**************" + notification?.ObmenexServiceRequestId);
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, notification?.ObmenexServiceRequestId);
            }
            else if (notification != null && notification.NotificationData?.DalvirenNotificationType == NotificationType.AppliedLike)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "SocialWall");
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, notification?.PostId);
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_COMMENT_ID_KEY, notification?.CommentId);
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_ITEM_SOCIAL_WALL_DELETE, JsonConvert.SerializeObject(notification));
            }
            else if (notification != null && notification.NotificationData?.DalvirenNotificationType == NotificationType.RemovedLike)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "SocialWall");
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, notification?.PostId);
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_COMMENT_ID_KEY, notification?.CommentId);
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_ITEM_SOCIAL_WALL_DELETE, JsonConvert.SerializeObject(notification));
            }
            else if (notification != null && notification.NavigationScreen == NotificationScreen.CampaignAlert)
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "SocialWall");
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, notification?.PostId);
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_COMMENT_ID_KEY, notification?.CommentId);
                // CampaignAlert stores a boolean false under the same key that the like branches
                // fill with a JSON string.
                bundle.PutBoolean(Activities.DashboardActivity.LOCAL_NOTIFICATION_ITEM_SOCIAL_WALL_DELETE, false);
            }
            else
            {
                bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_KEY, "NotificationScreen");
            }

            // Runs for every branch. The confirmation extra is null when there is no model or no
            // reservation.
            bundle.PutString(Activities.DashboardActivity.LOCAL_NOTIFICATION_CONFIRMATION_KEY, notification?.Reservation?.PmsResId);
            bundle.PutBoolean(Activities.DashboardActivity.LOCAL_NOTIFICATION_ITEM_CLICKED_FLAG, true);


            DALVIRENLoger.WriteLine("**************" + notificationJsonBody);

            var intent = new Intent(this, typeof(Activities.DashboardActivity));
            // NewTask is needed because the activity is started from a service context. ClearTop
            // brings an existing dashboard forward and closes activities above it.
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            intent.PutExtras(bundle);
            // With request code 0 and UpdateCurrent, each post reuses one pending intent and
            // replaces its extras, so an older notification opens with the newest extras.
            // Immutable is required for pending intents from Android 12 onward.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent,
                                PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var notificationBuilder = new NotificationCompat.Builder(this, DALVIRENNotificationConstant.NotificationChannelName)
                         .SetContentTitle(title)
                         .SetSmallIcon(Resource.Drawable.icon)
                         .SetContentText(message)
                         .SetAutoCancel(true).SetShowWhen(false).SetContentIntent(pendingIntent);
            // Notification channels exist only from Android 8.0 (API 26), so the channel id is set
            // only on those versions.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                notificationBuilder.SetChannelId(DALVIRENNotificationConstant.NotificationChannelName);
            }
            var notificationManager = NotificationManager.FromContext(this);
            // The fixed id 0 makes each new notification replace the previous one instead of
            // stacking.
            notificationManager.Notify(0, notificationBuilder.Build());
        }

        // Only writes the body to the app log.
        void SendMessageToMainPage(string body)
        {
            DALVIRENLoger.WriteLine("Push - " + body);
        }
    }
}

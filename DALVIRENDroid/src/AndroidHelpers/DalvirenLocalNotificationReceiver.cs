using Android.App;
using Android.Content;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.AccountModule;

namespace DALVIREN.Droid.AndroidHelpers
{
    /// <summary>
    /// Receives the alarms DalvirenAndroidNotificationHelper schedules (stay reminders and Saflok
    /// key status): keeps the payload in the notification list and posts the notification the
    /// alarm carries under its id.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class DalvirenLocalNotificationReceiver : BroadcastReceiver
    {
        public const string NOTIFICATION_ID = "notification-id";
        public const string NOTIFICATION = "notification";
        public const string NOTIFICATION_PAY_LOAD = "notification-pay-load";

        public override void OnReceive(Context context, Intent intent)
        {
            var extras = intent?.Extras;
            var notification = extras?.GetParcelable(NOTIFICATION) as Notification;
            if (notification == null)
            {
                DALVIRENLoger.WriteLine("Local notification without a notification");
                return;
            }
            int notificationId = extras.GetInt(NOTIFICATION_ID);
            string payload = extras.GetString(NOTIFICATION_PAY_LOAD);
            if (!string.IsNullOrEmpty(payload))
            {
                DalvirenNotificationManager.Instance.SaveNotification(payload);
            }
            NotificationManager.FromContext(context).Notify(notificationId, notification);
        }
    }
}

// Stand-in for the JPush SDK (CN.Jpush.Android): JPushInterface makes the registration id here and keeps the
// notification builders; the receiver and service are base classes the app subclasses, whose callbacks the host
// raises (directly or with the SDK's intents). Nothing is sent to or heard from JPush.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using CN.Jpush.Android.Api;

namespace CN.Jpush.Android.Api
{
    public static class JPushInterface
    {
        public const string ActionRegistrationId = "cn.jpush.android.intent.REGISTRATION";
        public const string ActionConnectionChange = "cn.jpush.android.intent.CONNECTION";
        public const string ActionNotificationReceived = "cn.jpush.android.intent.NOTIFICATION_RECEIVED";
        public const string ActionNotificationOpened = "cn.jpush.android.intent.NOTIFICATION_OPENED";
        public const string ExtraRegistrationId = "cn.jpush.android.REGISTRATION_ID";
        public const string ExtraConnectionChange = "cn.jpush.android.CONNECTION_CHANGE";
        public const string ExtraNotificationTitle = "cn.jpush.android.NOTIFICATION_CONTENT_TITLE";
        public const string ExtraAlert = "cn.jpush.android.ALERT";
        public const string Extra = "cn.jpush.android.EXTRA";

        static string registrationId;

        public static readonly Dictionary<string, BasicPushNotificationBuilder> NotificationBuilders = new Dictionary<string, BasicPushNotificationBuilder>();

        // The registration id is made here on the first Init; until then it is empty, as before a registration.
        public static void Init(Context context)
        {
            if (registrationId == null)
                registrationId = Guid.NewGuid().ToString("N");
        }

        public static string GetRegistrationID(Context context)
        {
            return registrationId ?? "";
        }

        public static void SetPushNotificationBuilder(Java.Lang.Integer notificationBuilderId, BasicPushNotificationBuilder builder)
        {
            lock (NotificationBuilders)
                NotificationBuilders[notificationBuilderId?.ToString() ?? ""] = builder;
        }
    }

    public class BasicPushNotificationBuilder : Java.Lang.Object
    {
        public BasicPushNotificationBuilder(Context context)
        {
        }

        public int StatusBarDrawable { get; set; }
        public int NotificationDefaults { get; set; }
    }

    public class NotificationMessage : Java.Lang.Object
    {
        public string NotificationTitle { get; set; }
        public string NotificationContent { get; set; }
        public string NotificationExtras { get; set; }
    }

    public class JPushMessage : Java.Lang.Object
    {
        public string Alias { get; set; }
        public int ErrorCode { get; set; }
    }
}

namespace CN.Jpush.Android.Service
{
    public class JCommonService : global::Android.App.Service
    {
    }

    public abstract class JPushMessageReceiver : BroadcastReceiver
    {
        // Hands the SDK's broadcasts to the callbacks, as the SDK's receiver does.
        public override void OnReceive(Context context, Intent intent)
        {
            // Other actions, custom messages among them, are dropped, where JPush's receiver hands
            // custom messages to its onMessage callback.
            switch (intent?.Action)
            {
                case JPushInterface.ActionRegistrationId:
                    OnRegister(context, intent.GetStringExtra(JPushInterface.ExtraRegistrationId));
                    break;
                case JPushInterface.ActionConnectionChange:
                    OnConnected(context, intent.GetBooleanExtra(JPushInterface.ExtraConnectionChange, false));
                    break;
                case JPushInterface.ActionNotificationReceived:
                    OnNotifyMessageArrived(context, MessageOf(intent));
                    break;
                case JPushInterface.ActionNotificationOpened:
                    OnNotifyMessageOpened(context, MessageOf(intent));
                    break;
            }
        }

        static NotificationMessage MessageOf(Intent intent)
        {
            return new NotificationMessage
            {
                NotificationTitle = intent.GetStringExtra(JPushInterface.ExtraNotificationTitle),
                NotificationContent = intent.GetStringExtra(JPushInterface.ExtraAlert),
                NotificationExtras = intent.GetStringExtra(JPushInterface.Extra),
            };
        }

        public virtual void OnRegister(Context context, string registrationId)
        {
        }

        public virtual void OnConnected(Context context, bool isConnected)
        {
        }

        /// <summary>
        /// OnReceive raises neither this nor OnAliasOperatorResult, so only a direct call from the
        /// host reaches them; the JPush SDK calls them with the outcome of tag and alias
        /// operations.
        /// </summary>
        public virtual void OnTagOperatorResult(Context context, JPushMessage jPushMessage)
        {
        }

        public virtual void OnAliasOperatorResult(Context context, JPushMessage jPushMessage)
        {
        }

        public virtual void OnNotifyMessageArrived(Context context, NotificationMessage message)
        {
        }

        public virtual void OnNotifyMessageOpened(Context context, NotificationMessage message)
        {
        }
    }
}

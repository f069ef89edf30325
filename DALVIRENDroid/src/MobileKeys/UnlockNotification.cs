/*
 * Builds the notification telling the user that Mobile Access is running. Create first creates the
 * channel on Android 8.0 and later. It then starts from NotificationBuilder, which applies the app
 * color and small icon, and adds the title, big-text style and alert settings.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;

using Java.Lang;

namespace DALVIREN.Droid.MobileKeys
{
    public class UnlockNotification
    {
        /// <summary>
        /// The channel id used both when creating the channel and when building the notification;
        /// the two must match.
        /// </summary>
        public const string CHANNEL_ID = "unlock";

        /// <summary>
        /// Private constructor: the class is used only through its static members.
        /// </summary>
        UnlockNotification()
        {
        }

        public static Notification Create(Activity context)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                CreateNotificationChannel(context);
            }

            // OnlyAlertOnce keeps repeat posts from alerting again, and Secret visibility hides
            // the notification on a secure lock screen.
            var notificationBuilder = NotificationBuilder(context, CHANNEL_ID)
                .SetContentTitle("Mobile Access is running")
                .SetStyle(new Android.Support.V4.App.NotificationCompat.BigTextStyle()
                    .SetBigContentTitle("Mobile Access is running"))
                .SetOnlyAlertOnce(true)
                .SetVisibility((int)NotificationVisibility.Secret);
            return notificationBuilder.Build();
        }

        static void CreateNotificationChannel(Context context)
        {
            // Low importance shows it without sound; creating a channel with an existing id is
            // allowed, so this can run on every Create call.
            var channel = new NotificationChannel(CHANNEL_ID, new Java.Lang.String("Running foreground scan service"), NotificationImportance.Low);
            var service = (NotificationManager)context.GetSystemService(Context.NotificationService);
            service.CreateNotificationChannel(channel);
        }

        public static Android.Support.V4.App.NotificationCompat.Builder NotificationBuilder(Context context, string channelId)
        {
            return new Android.Support.V4.App.NotificationCompat.Builder(context, channelId)
                .SetColor(Android.Support.V4.Content.ContextCompat.GetColor(context, Resource.Color.bluishGreen))
                .SetSmallIcon(Resource.Drawable.ic_notification);
        }
    }
}

/*
 * Receives JPush events and, when the user taps a notification, turns its extras into a Bundle
 * that opens DashboardActivity on the matching screen. On registration it reads the JPush
 * registration id, stores it locally, and installs a notification builder with the app icon and
 * sound under builder id 3. A tapped notification's extras string goes to SendLocalNotification.
 * That method saves it through DalvirenNotificationManager, reads the returned navigation target
 * and picks the screen key and extra ids from it. The connection, tag, alias and arrival overrides
 * only call the base receiver.
 */
using System;
using Android.App;
using Android.Content;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.LocalStorage;
using CN.Jpush.Android.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DALVIREN.Core.Helpers;
using Android.OS;
using DALVIREN.Droid.Activities;

namespace DALVIREN.Droid.DalvirenJPushNotification
{
    /// <summary>
    /// Exported is false, so only the app itself (or its own user id) can deliver these broadcasts.
    /// The filter takes the listed JPush actions in the given category.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Name = "DALVIREN.Droid.DalvirenJPushNotification.DalvirenJpushBroadCastReceiver", Exported = false)]
    [IntentFilter(new string[] { "cn.jpush.android.intent.REGISTRATION",
                                "cn.jpush.android.intent.UNREGISTRATION",
                                "cn.jpush.android.intent.MESSAGE_RECEIVED",
                                "cn.jpush.android.intent.NOTIFICATION_RECEIVED",
                                "cn.jpush.android.intent.NOTIFICATION_OPENED",
                                "cn.jpush.android.intent.ACTION_RICHPUSH_CALLBACK",
                                "cn.jpush.android.intent.CONNECTION",
                                "cn.jpush.android.intent.NOTIFICATION_RECEIVED_PROXY"}, Categories = new string[] { "com.theascott.dalviren" })]

    public class DalvirenJpushBroadCastReceiver : CN.Jpush.Android.Service.JPushMessageReceiver
    {
        // The p1 argument is not read here; the id is fetched back from JPushInterface after the
        // base call.
        public override void OnRegister(Context p0, string p1)
        {
            try
            {
                // The base call runs first so that JPush has the registration in place before its
                // id is read and stored.
                base.OnRegister(p0, p1);
                string registerID = JPushInterface.GetRegistrationID(p0);
                Android.Util.Log.Debug("registraionId  OnRegister == ", registerID);
                // The id goes through the device token save call, tagged with the JPush token type
                // key from DashboardActivity.
                LocalStorageUtility.GetInstance().SaveFirebaseDeviceToken(registerID, DashboardActivity.JPUSH_TOKEN_TYPE_KEY);


                // Sets how pushed notifications look: the status bar icon and the default sound,
                // on a basic builder bound to this context.
                var builder = new CN.Jpush.Android.Api.BasicPushNotificationBuilder(p0);

                builder.StatusBarDrawable = Resource.Mipmap.ic_push; //=> setting the notification logo

                builder.NotificationDefaults = 1; //=> DEFAULT_SOUND

                // Builder id 3 is the one the push server must name for notifications to use this
                // icon and sound.
                JPushInterface.SetPushNotificationBuilder(new Java.Lang.Integer(3), builder);
            }

            catch (Exception ex)
            {
                // A failure in registration, storage or builder setup is only logged with its
                // stack trace; nothing is rethrown to JPush.
                DALVIRENLoger.Write("==========================" + ex.StackTrace);
            }
        }

        public override void OnConnected(Context p0, bool p1)
        {
            base.OnConnected(p0, p1);
         
        }

        public override void OnTagOperatorResult(Context p0, JPushMessage p1)
        {
            base.OnTagOperatorResult(p0, p1);

        }
        public override void OnAliasOperatorResult(Context p0, JPushMessage p1)
        { 
            base.OnAliasOperatorResult(p0, p1);
        }

        // Only the NotificationExtras string is passed on, not the title or content, so routing
        // depends entirely on what the server puts in the extras.
        public override void OnNotifyMessageOpened(Context p0, CN.Jpush.Android.Api.NotificationMessage notificationMessage)
        {
            var extras = notificationMessage.NotificationExtras;
            SendLocalNotification(extras, p0);

        }
       
        public override void OnNotifyMessageArrived(Context context, CN.Jpush.Android.Api.NotificationMessage notificationMessage)
        {
            base.OnNotifyMessageArrived(context, notificationMessage);
        }
        // Posts nothing to the tray itself. It saves the body, maps the resulting NavigationScreen
        // to a dashboard screen key plus an optional request id or URL, and starts
        // DashboardActivity with them. For example, a ReportDefect result whose
        // RegisteredRequestId is set yields the ReportDefect key, and that id goes under the
        // request id key.
        private void SendLocalNotification(string body, Context ctx)
        {

            try
            {
                // A parse error here is caught and logged, and execution continues to the save
                // step.
                var obj = JsonConvert.DeserializeObject<JObject>(body);
                var cPushObj = obj["notify"] as JObject;
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.Message);
            }
            // The body is saved whether or not it parsed; a null result falls to the generic
            // notification screen.
            DalvirenNavigation res = DalvirenNotificationManager.Instance.SaveNotification(body?.ToString(), PlatformType.Android);

            var bundle = new Bundle();
            // Each known screen sets the screen key, plus the request id or web URL that the
            // screen needs.
            if(res != null && res.NavigationScreen == NotificationScreen.CurrentReservation)
            {
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, DashboardActivity.CurrentReservation);
            }
            else if (res != null && res.NavigationScreen == NotificationScreen.ReportDefect)
            {
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, DashboardActivity.ReportDefect);
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, res?.ReportDefect?.RegisteredRequestId);
            }

            else if (res != null && res.NavigationScreen == NotificationScreen.RequestService)
            {
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, DashboardActivity.RequestService);
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, res?.RequestService?.RequestId);
            }
            else if (res != null && res.NavigationScreen == NotificationScreen.UpComingBooking)
            {
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, DashboardActivity.UpcomingDetails);
            }
            else if (res != null && res.NavigationScreen == NotificationScreen.GuestSurvey)
            {
                // This key is a literal rather than a DashboardActivity constant, so the dashboard
                // must compare against this exact text.
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, "GuestSatisfaction");
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_ITEM_RWD_URL, res.RWDUrl);
            }
            else if (res != null && res.NavigationScreen == NotificationScreen.PreArrival)
            {
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, DashboardActivity.PreArrivalProcess);
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_ITEM_RWD_URL, res.RWDUrl);
            }
            else if (res != null && res.NavigationScreen == NotificationScreen.ObmenexLtChat)
            {
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, DashboardActivity.PersonalChat);
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_REQUEST_ID_KEY, res?.ObmenexServiceRequestId);
            }
            else
            {
                // Screens not matched above land here too, with no request id or URL extras.
                bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_KEY, "NotificationScreen");
            }
            // The confirmation id and clicked flag are added for every screen, so the dashboard
            // can tell that a tap brought it there.
            bundle.PutString(DashboardActivity.LOCAL_NOTIFICATION_CONFIRMATION_KEY, res?.Reservation?.PmsResId);
            bundle.PutBoolean(DashboardActivity.LOCAL_NOTIFICATION_ITEM_CLICKED_FLAG, true);

            Intent intent = new Intent(ctx, typeof(DashboardActivity));
            // ClearTop with SingleTop reuses a running dashboard instead of stacking another copy;
            // NewTask is required to start from a receiver context.
            intent.SetFlags(Android.Content.ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            intent.AddFlags(ActivityFlags.NewTask);
            intent.PutExtras(bundle);
            ctx.StartActivity(intent);
        }
    }
}

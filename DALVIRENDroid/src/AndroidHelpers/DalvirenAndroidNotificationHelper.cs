/*
 * Schedules local Android notifications for reservation check-in and check-out dates, and for
 * Saflok key events, through AlarmManager broadcasts to DalvirenLocalNotificationReceiver.
 * ScheduleNotificationsForReservations first cancels every alarm recorded in local storage. Then,
 * for each future date on a reservation, it builds a Notification, a JSON payload and an integer
 * id (a type prefix joined to the numeric reservation id), and arms an exact wake-up alarm whose
 * PendingIntent carries all three as extras. Each armed reservation alarm id is kept in a stored
 * map of id to reservation, which both stops the same id being scheduled twice and drives later
 * cancellation. mContext is set only by that entry method but read by the other scheduling and
 * cancel paths, so a call to it must come first. ScheduleSafflokNotification instead fires an
 * inexact alarm at once and records nothing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.LocalStorage;
using Com.Adobe.Marketing.Mobile;
using Java.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Intent = Android.Content.Intent;
using List = System.Collections.Generic.List<System.Collections.Generic.List<DALVIREN.Core.Models.Reservation>>;

using DALVIREN.Core.Models.Inpute;
using Android.Support.V4.App;

namespace DALVIREN.Droid.AndroidHelpers
{
    public class DalvirenAndroidNotificationHelper
    {
        /// <summary>
        /// Each value is written as leading digits in front of the reservation number to form a
        /// notification id. The three alarms of one reservation therefore get distinct ids and
        /// distinct PendingIntent request codes. The twelve-hour value adds two digits, the others
        /// one.
        /// </summary>
        public enum PrefixNotificationIdType
        {
            CheckoutTweleveHourNotification = 14,
            CheckoutTwoHourNotification = 7,
            CheckInAlertNotification = 8,
        }

        /// <summary>
        /// Channel handed to the builder for reservation notifications; the Saflok path replaces it
        /// with NOTIFICATION_CHANNEL_ID after construction.
        /// </summary>
        private static string default_notification_channel_id = "channel_id";
        /// <summary>
        /// Assigned only in ScheduleNotificationsForReservations and null until that has run once;
        /// the scheduling methods, CancelAllAlarms and CancelAlarm(Context, int) read it.
        /// </summary>
        Context mContext;
        /// <summary>
        /// Holds the stored map from notification id to reservation; every add, remove and lookup
        /// reads the whole map and rewrites it.
        /// </summary>
        private LocalStorageUtility localStorage;
        public string NOTIFICATION_CHANNEL_ID = "10001";

        public DalvirenAndroidNotificationHelper()
        {
            localStorage = LocalStorageUtility.GetInstance();
        }

        private static DalvirenAndroidNotificationHelper _current;


        /// <summary>
        /// Lazily creates one shared instance on first read. The setter lets callers swap it, and a
        /// read after setting null builds a fresh one.
        /// </summary>
        public static DalvirenAndroidNotificationHelper Current
        {
            get { if (_current == null) { _current = new DalvirenAndroidNotificationHelper(); } return _current; }
            set { _current = value; }
        }

        /// <summary>
        /// Rebuilds the whole alarm set. Stored alarms are cancelled before any new one is armed,
        /// so a reservation missing from the lists loses its alarms, while one still present is
        /// re-armed under the same id. Reservations in list get the pre-check-in alert; those in
        /// currentReservationsList get the two check-out alerts.
        /// </summary>
        public void ScheduleNotificationsForReservations(List list, Context context, List<CurrentReservation> currentReservationsList)
        {
            mContext = context;
            // Must follow the mContext assignment, since each cancel builds its Intent and reads
            // the alarm service from it. It also empties the stored ids, which is what lets
            // ScheduleNotification arm them again.
            CancelAllAlarms();
            if (DalvirenConfig.NotificationEnabled)
            {
                // A null list (the Reservations tab has not loaded the stays yet) schedules nothing,
                // as a null current list does below; no inner list may be null.
                for (var x = 0; x < list?.Count; x++)
                {
                    for (var i = 0; i < list[x].Count; i++)
                    {
                        SetNotificationForReservations(list[x][i], NotificationType.PreCheckInAlert);
                    }
                }

                // cuurentreservations
                for (int i = 0; i < currentReservationsList?.Count; i++)
                {
                    SetNotificationForReservations(currentReservationsList[i], NotificationType.ChekOutAlert);
                }
            }
            else
            {
                DALVIRENLoger.WriteLine("Dont schedule");
            }

        }

        /// <summary>
        /// A pre-check-in alert arms one alarm at PreCheckInDate_24; a check-out alert arms up to
        /// two, at CheckOutDate and at CheckOut_2. Each is armed only while its date is still ahead
        /// of the local clock. A null reservation or NotificationDate makes the lifted comparison
        /// false, so nothing is scheduled, and any other type does nothing.
        /// </summary>
        private void SetNotificationForReservations(Reservation reservation, NotificationType notificationType)
        {
            if (notificationType.Equals(NotificationType.PreCheckInAlert))
            {
                if (reservation?.NotificationDate?.PreCheckInDate_24 > DateTime.Now)
                {
                    var notificationpayload = GetNotificationPayloadFromReservation(reservation, notificationType, PrefixNotificationIdType.CheckInAlertNotification);
                    // Gives 0 when PmsResId is not numeric or does not fit in an int.
                    int notifyid = ConvertNotificationId(reservation.PmsResId);
                    // For example, PmsResId "12345" gives 812345 here, 1412345 for the twelve-hour
                    // check-out and 712345 for the two-hour one.
                    notifyid = ConcatNotificationTypeOnNotificationId(notifyid, (int)PrefixNotificationIdType.CheckInAlertNotification);
                    ScheduleNotification(
                        getNotification(reservation, PrefixNotificationIdType.CheckInAlertNotification),
                        reservation,
                        notificationpayload,
                        notifyid, PrefixNotificationIdType.CheckInAlertNotification);
                }
            }
            else if (notificationType.Equals(NotificationType.ChekOutAlert))
            {

                if (reservation?.NotificationDate?.CheckOutDate > DateTime.Now)
                {
                    var notificationpayload = GetNotificationPayloadFromReservation(reservation, notificationType, PrefixNotificationIdType.CheckoutTweleveHourNotification);
                    int notifyid = ConvertNotificationId(reservation.PmsResId);
                    notifyid = ConcatNotificationTypeOnNotificationId(notifyid, (int)PrefixNotificationIdType.CheckoutTweleveHourNotification);
                    ScheduleNotification(
                        getNotification(reservation, PrefixNotificationIdType.CheckoutTweleveHourNotification),
                        reservation,
                        notificationpayload,
                        notifyid, PrefixNotificationIdType.CheckoutTweleveHourNotification);


                }



                // Tested on its own rather than as an else, so either check-out alarm can be armed
                // without the other.
                if (reservation?.NotificationDate?.CheckOut_2 > DateTime.Now)
                {
                    var notificationpayload = GetNotificationPayloadFromReservation(reservation, notificationType, PrefixNotificationIdType.CheckoutTwoHourNotification);
                    int notifyid = ConvertNotificationId(reservation.PmsResId);
                    notifyid = ConcatNotificationTypeOnNotificationId(notifyid, (int)PrefixNotificationIdType.CheckoutTwoHourNotification);
                    ScheduleNotification(
                        getNotification(reservation, PrefixNotificationIdType.CheckoutTwoHourNotification),
                        reservation,
                        notificationpayload,
                        notifyid, PrefixNotificationIdType.CheckoutTwoHourNotification);


                }


            }

        }

        /// <summary>
        /// Arms one exact alarm unless the id is already in the stored map. A repeat id, including
        /// the 0 that failed id conversions fall back to, is skipped without notice. The
        /// PendingIntent is keyed by the id as request code plus the Intent's receiver class and
        /// action, the same key CancelAlarm rebuilds to cancel it.
        /// </summary>
        private void ScheduleNotification(Notification notification, Reservation reservation, string notificationpayload,
            int notifyid, PrefixNotificationIdType type)
        {

            if (!IsNotificationIdAvailable(notifyid))
            {
                var notificationIntent = new Intent(mContext, typeof(DalvirenLocalNotificationReceiver));
                notificationIntent.SetAction("com.theascott.dalviren.action.SHOW_NOTIFICATION");
                notificationIntent.PutExtra(DalvirenLocalNotificationReceiver.NOTIFICATION_ID, notifyid);
                // The built Notification goes in as a Parcelable extra and the JSON payload as a
                // string extra, under keys defined on the receiver class.
                notificationIntent.PutExtra(DalvirenLocalNotificationReceiver.NOTIFICATION, (IParcelable)notification);
                notificationIntent.PutExtra(DalvirenLocalNotificationReceiver.NOTIFICATION_PAY_LOAD, notificationpayload);
                // UpdateCurrent replaces the extras of an existing matching PendingIntent instead
                // of keeping the old ones. Android 12 and later require an explicit mutability
                // flag such as Mutable.
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(mContext, notifyid, notificationIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);

                long ApiTime = 0;
              
                // Starts at the current time in the device's default time zone; only year through
                // second are overwritten below, so the current milliseconds carry over.
                Calendar calendar = Calendar.Instance;

                try
                {
                    // With no NotificationDate nothing is armed and the id is not recorded.
                    if (reservation.NotificationDate != null)
                    {
                        if (type.Equals(PrefixNotificationIdType.CheckoutTwoHourNotification))
                        {
                            // Java Calendar months run 0 to 11 while DateTime months run 1 to 12,
                            // hence the minus one: March, month 3 in DateTime, is set as 2 here.
                            calendar.Set(reservation.NotificationDate.CheckOut_2.Year, reservation.NotificationDate.CheckOut_2.Month - 1,
                                reservation.NotificationDate.CheckOut_2.Day, reservation.NotificationDate.CheckOut_2.Hour, reservation.NotificationDate.CheckOut_2.Minute,
                                reservation.NotificationDate.CheckOut_2.Second);

                            ApiTime = new DateTimeOffset(reservation.NotificationDate.CheckOut_2).ToUnixTimeMilliseconds();

                        }
                        if (type.Equals(PrefixNotificationIdType.CheckInAlertNotification))
                        {
                            calendar.Set(reservation.NotificationDate.PreCheckInDate_24.Year, reservation.NotificationDate.PreCheckInDate_24.Month - 1,
                                reservation.NotificationDate.PreCheckInDate_24.Day, reservation.NotificationDate.PreCheckInDate_24.Hour, reservation.NotificationDate.PreCheckInDate_24.Minute,
                                reservation.NotificationDate.PreCheckInDate_24.Second);

                            ApiTime = new DateTimeOffset(reservation.NotificationDate.PreCheckInDate_24).ToUnixTimeMilliseconds();
                        }
                        if (type.Equals(PrefixNotificationIdType.CheckoutTweleveHourNotification))
                        {
                            calendar.Set(reservation.NotificationDate.CheckOutDate.Year, reservation.NotificationDate.CheckOutDate.Month - 1,
                                reservation.NotificationDate.CheckOutDate.Day, reservation.NotificationDate.CheckOutDate.Hour, reservation.NotificationDate.CheckOutDate.Minute, reservation.NotificationDate.CheckOutDate.Second);

                            ApiTime = new DateTimeOffset(reservation.NotificationDate.CheckOutDate).ToUnixTimeMilliseconds();
                        }


                        DALVIRENLoger.WriteLine("calender date set  === " + calendar);
                        DALVIRENLoger.WriteLine("type  === " + type.ToString());





                        // RtcWakeup reads calendar.TimeInMillis as wall-clock time and wakes the
                        // device, so the DateTime fields count as local time in the device zone.
                        // SetExactAndAllowWhileIdle fires at that moment even in Doze.
                        AlarmManager alarmManager = (AlarmManager)mContext.GetSystemService(Context.AlarmService);
                        alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, calendar.TimeInMillis, pendingIntent);
                        // Recorded only after the alarm call returns, so an exception above leaves
                        // the id unrecorded and the next run tries again.
                        SaveAlarmNotificationScheduledId(notifyid, reservation);
                    }
                }
                catch (Exception e)
                {
                    // Failures while setting the date or arming are written to the console and
                    // swallowed, so the caller's loop goes on to the next reservation.
                    Console.WriteLine("Get Excepation in date", e);
                }



            }
        }

        /// <summary>
        /// Titles and texts come from the reservation's NotificationDate for the given type; a null
        /// reservation or NotificationDate leaves them null. AutoCancel dismisses the notification
        /// when it is tapped.
        /// </summary>
        private Notification getNotification(Reservation reservation, PrefixNotificationIdType type)
        {
            Android.Support.V4.App.NotificationCompat.Builder builder = new Android.Support.V4.App.NotificationCompat.Builder(mContext, default_notification_channel_id)
              .SetSmallIcon(Resource.Drawable.DALVIREN_NotificationIcon)
              .SetPriority(NotificationCompat.PriorityDefault)
              .SetAutoCancel(true);

            if (type.Equals(PrefixNotificationIdType.CheckoutTwoHourNotification))
            {
                builder.SetContentTitle(reservation?.NotificationDate?.Checkkout_2_Title);
                builder.SetContentText(reservation?.NotificationDate?.Checkkout_2_Title_Desc);
            }
            else if (type.Equals(PrefixNotificationIdType.CheckInAlertNotification))
            {
                builder.SetContentTitle(reservation?.NotificationDate?.PreCheckInDate_24_Title);
                builder.SetContentText(reservation?.NotificationDate?.PreCheckInDate_24_Desc);
            }
            else if (type.Equals(PrefixNotificationIdType.CheckoutTweleveHourNotification))
            {
                builder.SetContentTitle(reservation?.NotificationDate?.Checkout_Title);
                builder.SetContentText(reservation?.NotificationDate?.Checkout_Desc);
            }
            else
            {
                // Any other value, such as a number cast to the enum, falls back to the two-hour
                // texts.
                builder.SetContentTitle(reservation?.NotificationDate?.Checkkout_2_Title);
                builder.SetContentText(reservation?.NotificationDate?.Checkkout_2_Title_Desc);
            }
            return builder?.Build();
        }


        /// <summary>
        /// Alternate arming path, reached only through
        /// CheckNotificaitonAlreadyScheduleWithCurrentTime. The start time is milliseconds counted
        /// from DateTime ticks, first from now and then, for the two check-out types, from a
        /// NotificationDate value. Unlike ScheduleNotification, it records the id without checking
        /// storage first.
        /// </summary>
        private void CreateAlarmNotification(Notification notification,
            Reservation reservation, string notificationpayload, int notifyid, PrefixNotificationIdType type, PendingIntent pendingIntent)
        {
            var ticks = DateTime.Now.Ticks;
            var alarmStartTime = ticks / TimeSpan.TicksPerMillisecond;
            if (type.Equals(PrefixNotificationIdType.CheckoutTweleveHourNotification))
            {
                ticks = reservation.NotificationDate.CheckOut_2.Ticks;
                alarmStartTime = ticks / TimeSpan.TicksPerMillisecond;
            }
            if (type.Equals(PrefixNotificationIdType.CheckoutTwoHourNotification))
            {
                ticks = reservation.NotificationDate.PreCheckInDate_24.Ticks;
                alarmStartTime = ticks / TimeSpan.TicksPerMillisecond;

            }

            AlarmManager alarmManager = (AlarmManager)mContext.GetSystemService(Context.AlarmService);
            // Set is inexact and ElapsedRealtime does not wake a sleeping device, unlike the exact
            // wake-up alarm in ScheduleNotification.
            alarmManager.Set(AlarmType.ElapsedRealtime, alarmStartTime, pendingIntent);


            SaveAlarmNotificationScheduledId(notifyid, reservation);
        }


        /// <summary>
        /// Read-modify-write of the whole stored map. An id already present keeps its first
        /// reservation and nothing is saved.
        /// </summary>
        private void SaveAlarmNotificationScheduledId(int id, Reservation reservation)
        {
            Dictionary<int, Reservation> storedList = localStorage.GetAllPendingListFromPendingIntent(); // take already Data Stored
            if (!storedList.ContainsKey(id))
            {
                storedList.Add(id, reservation);
                localStorage.SaveAllPendingListFromPendingIntent(storedList); // Store List 
            }
        }

        /// <summary>
        /// Cancels the alarm ScheduleNotification armed for this id. An Intent with the same
        /// receiver class and action, plus the same request code, matches that PendingIntent,
        /// because Android ignores extras when matching. CancelCurrent drops the existing
        /// PendingIntent before making a new one, AlarmManager.Cancel removes alarms whose Intent
        /// matches, and the final Cancel retires the new one. The id then leaves the stored map
        /// even if no alarm was found.
        /// </summary>
        public void CancelAlarm(Context context, KeyValuePair<int, Reservation> notificationId)
        {
            Intent intent = new Intent(context, typeof(DalvirenLocalNotificationReceiver));
            intent.SetAction("com.theascott.dalviren.action.SHOW_NOTIFICATION");

            var _alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, notificationId.Key, intent, PendingIntentFlags.CancelCurrent | PendingIntentFlags.Mutable);
            _alarmManager.Cancel(pendingIntent);
            pendingIntent.Cancel();
            RemoveAlarmId(notificationId.Key);
        }

        public void CancelAlarm(Context context, int notificationId)
        {
            // Same steps keyed by a bare id, except that this Intent is built from mContext and
            // gets no action, while the alarm service comes from context.
            Intent intent = new Intent(mContext, typeof(DalvirenLocalNotificationReceiver));

            var _alarmManager = (AlarmManager)context.GetSystemService(Context.AlarmService);
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(context, notificationId, intent, PendingIntentFlags.CancelCurrent | PendingIntentFlags.Mutable);
            _alarmManager.Cancel(pendingIntent);
            pendingIntent.Cancel();
            RemoveAlarmId(notificationId);
        }

        /// <summary>
        /// Cancels every id in the stored map, and each cancel also removes that id from storage.
        /// mContext must already be set.
        /// </summary>
        public void CancelAllAlarms()
        {
            Dictionary<int, Reservation> keyValues = localStorage.GetAllPendingListFromPendingIntent();
            foreach (KeyValuePair<int, Reservation> item in keyValues)
            {
                CancelAlarm(mContext, item);
            }
        }

        // GetAllPending Stored Pending Intents
        // If found remove 
        private void RemoveAlarmId(int id)
        {
            Dictionary<int, Reservation> keyValues = localStorage.GetAllPendingListFromPendingIntent();
            foreach (KeyValuePair<int, Reservation> item in keyValues)
            {
                if (item.Key == id)
                {
                    // Break right after Remove, because continuing a foreach over a Dictionary
                    // after changing it throws InvalidOperationException. The map is saved even
                    // when the id was not found.
                    keyValues.Remove(item.Key);
                    break;
                }
            }

            //Save again 
            localStorage.SaveAllPendingListFromPendingIntent(keyValues);
        }


        /// <summary>
        /// Builds the JSON string the receiver gets as its payload. The defaults are a generic
        /// description, the PmsResId and empty strings. Type is "1" for pre-check-in, "0" for
        /// check-out and "5" for pre-arrival, and dates are written with DateTime.ToString, so in
        /// the current culture's format. For check-out, the "Check Out" title is replaced for
        /// either known prefix; other types leave Type and Title unset.
        /// </summary>
        private string GetNotificationPayloadFromReservation(Reservation reservation, NotificationType notificationType, PrefixNotificationIdType prefixNotificationIdType)
        {


            var desc = "You have received a notification";
            var payLoad = new NotificationPayload
            {
                Desc = desc,
                ResId = reservation?.PmsResId,
                Subject = string.Empty,
                Date = string.Empty,
                From = string.Empty,
                Url = string.Empty

            };


            switch (notificationType)
            {
                case NotificationType.PreCheckInAlert:
                    payLoad.Type = "1";
                    payLoad.Date = reservation?.NotificationDate?.PreCheckInDate_24.ToString();
                    payLoad.Title = reservation?.NotificationDate?.PreCheckInDate_24_Title;
                    payLoad.Desc = reservation?.NotificationDate?.PreCheckInDate_24_Desc;
                    break;
                case NotificationType.ChekOutAlert:
                    payLoad.Type = "0";
                    payLoad.Title = "Check Out";

                    if (prefixNotificationIdType.Equals(PrefixNotificationIdType.CheckoutTwoHourNotification))
                    {
                        payLoad.Date = reservation?.NotificationDate.CheckOut_2.ToString();
                        payLoad.Title = reservation?.NotificationDate?.Checkkout_2_Title;
                        payLoad.Desc = reservation?.NotificationDate?.Checkkout_2_Title_Desc;
                    }
                    else if (prefixNotificationIdType.Equals(PrefixNotificationIdType.CheckoutTweleveHourNotification))
                    {
                        payLoad.Date = reservation?.NotificationDate?.CheckOutDate.ToString();
                        payLoad.Title = reservation?.NotificationDate?.Checkout_Title;
                        payLoad.Desc = reservation?.NotificationDate?.Checkout_Desc;
                    }

                    break;
                case NotificationType.PreArrivalRequest:
                    payLoad.Type = "5";
                    payLoad.Title = "Pre Arrival Request";
                    break;
            }


            return JsonConvert.SerializeObject(payLoad);
        }

        //Helper Methods
        private bool IsScheduleAlarmAvailable(int notificationId, Intent notificationIntent)
        {
            // NoCreate returns null instead of creating one, so this is true only if a
            // PendingIntent with this request code and a matching Intent already exists.
            return PendingIntent.GetBroadcast(mContext, notificationId,
                      notificationIntent, PendingIntentFlags.NoCreate) != null;
        }

        /// <summary>
        /// Returns true when the id is already in the stored map, meaning taken;
        /// ScheduleNotification arms only when this is false.
        /// </summary>
        private bool IsNotificationIdAvailable(int id)
        {
            Dictionary<int, Reservation> keyValues = localStorage.GetAllPendingListFromPendingIntent();
            foreach (KeyValuePair<int, Reservation> item in keyValues)
            {
                if (item.Key == id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Every branch ends in CreateAlarmNotification. The only difference is that an id that is
        /// both stored and still backed by a live PendingIntent is cancelled first, which also
        /// removes it from storage before it is recorded again.
        /// </summary>
        private void CheckNotificaitonAlreadyScheduleWithCurrentTime(Intent notificationIntent,
            Notification notification, Reservation reservation, string notificationpayload, int notifyid, PrefixNotificationIdType type, PendingIntent pendingIntent)
        {
            if (IsNotificationIdAvailable(notifyid))
            {
                // if has PendingIntent with Same ID
                if (IsScheduleAlarmAvailable(notifyid, notificationIntent))
                {
                    CancelAlarm(mContext, notifyid);
                    CreateAlarmNotification(notification, reservation, notificationpayload, notifyid, type, pendingIntent);
                }
                else
                {
                    CreateAlarmNotification(notification, reservation, notificationpayload, notifyid, type, pendingIntent);
                }
            }
            else
            {
                CreateAlarmNotification(notification, reservation, notificationpayload, notifyid, type, pendingIntent);
            }
        }

        /// <summary>
        /// Parses through Int64 so long numeric strings are read, then narrows to int. A value
        /// above int.MaxValue overflows; that, or non-numeric text, is logged and returns 0. A null
        /// string converts to 0 without error.
        /// </summary>
        private int ConvertNotificationId(string pmsResId)
        {
            int notifyid = 0;
            try
            {
                notifyid = Convert.ToInt32(Convert.ToInt64(pmsResId));
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("PMSRESID CONVERSION FAILS " + e.StackTrace);
            }

            return notifyid;
        }


        /// <summary>
        /// Joins the digits as text and parses the result: prefix 8 and id 12345 give "812345",
        /// that is 812345. Any result above 2147483647 fails, so prefix 14 with id 123456789 gives
        /// 14123456789, which is logged and returns 0. A negative id gives text such as "8-5",
        /// which also returns 0.
        /// </summary>
        private int ConcatNotificationTypeOnNotificationId(long notifyId, int prefix)
        {
            int notificationId = 0;
            try
            {
                notificationId = Convert.ToInt32(prefix + "" + notifyId);
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("PMSRESID CONVERSION FAILS " + e.StackTrace);
            }

            return notificationId;
        }

        /// <summary>
        /// Needs a non-null currentReservation. The loading and success types also need a non-null
        /// saflokStatus, because their payload reads it. These alarms are not recorded in storage, so
        /// CancelAllAlarms never cancels them.
        /// </summary>
        public void ScheduleSafflokNotification(CurrentReservation currentReservation, NotificationType notificationType, DalvirenSaflokNotificationOutputStatus saflokStatus = null)
        {

            // Reads mContext, so a reservation scheduling call must have set it first. This Intent
            // gets no action.
            var notificationIntent = new Intent(mContext, typeof(DalvirenLocalNotificationReceiver));
            var notificationpayload = GetSafflokPayloadForNotification(currentReservation, notificationType, saflokStatus);
            int notifyid = ConvertNotificationId(currentReservation.PmsResId);
            Android.Support.V4.App.NotificationCompat.Builder builder = new Android.Support.V4.App.NotificationCompat.Builder(mContext, default_notification_channel_id);

            builder.SetSmallIcon(Resource.Drawable.DALVIREN_NotificationIcon);
            builder.SetAutoCancel(true);
            // Replaces the channel passed to the builder, so these notifications post to
            // NOTIFICATION_CHANNEL_ID, "10001".
            builder.SetChannelId(NOTIFICATION_CHANNEL_ID);
            // Default text for every type; only the error case overwrites it, with a string from
            // the LangReservation copy data.
            builder.SetContentText(saflokStatus?.NotificationSaflokMessage);
            var langReservation = CopyWriteHelper.Instance().LanguageData<LangReservation>();

            switch (notificationType)
            {
                case NotificationType.BackgroundSaflockError:
                    builder.SetContentTitle(langReservation.Saflock_Key_Status_Update);
                    builder.SetContentText(langReservation.Saflock_Retry_or_Contact_Front_Desk);
                    // The NotificationType value is the prefix here, so each status keeps its own
                    // id and PendingIntent, and a repeat of the same status for the same
                    // reservation replaces the pending one through UpdateCurrent. Other types keep
                    // the bare reservation number as id and get no title.
                    notifyid = ConcatNotificationTypeOnNotificationId(notifyid, (int)NotificationType.BackgroundSaflockError);
                    break;
                case NotificationType.BackgroundSaflockLoading:
                    builder.SetContentTitle(langReservation.Saflock_Mobile_Key);
                    notifyid = ConcatNotificationTypeOnNotificationId(notifyid, (int)NotificationType.BackgroundSaflockLoading);
                    break;
                case NotificationType.BackgroundSaflockSuccess:
                    builder.SetContentTitle(langReservation.Saflock_Key_Status_Update);
                    notifyid = ConcatNotificationTypeOnNotificationId(notifyid, (int)NotificationType.BackgroundSaflockSuccess);
                    break;
            }
              var notification = builder?.Build();
            notificationIntent.PutExtra(DalvirenLocalNotificationReceiver.NOTIFICATION_PAY_LOAD, notificationpayload);
            notificationIntent.PutExtra(DalvirenLocalNotificationReceiver.NOTIFICATION_ID, notifyid);
            notificationIntent.PutExtra(DalvirenLocalNotificationReceiver.NOTIFICATION, (IParcelable)notification);
            PendingIntent pendingIntent = PendingIntent.GetBroadcast(mContext, notifyid, notificationIntent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Mutable);
            // The trigger is the current time since boot, so the alarm is already due and fires as
            // soon as the system allows. SetAndAllowWhileIdle is inexact but still runs in Doze.
            long triggerTime = SystemClock.ElapsedRealtime();

            AlarmManager alarmManager = (AlarmManager)mContext.GetSystemService(Context.AlarmService);

            alarmManager.SetAndAllowWhileIdle(AlarmType.ElapsedRealtime, triggerTime, pendingIntent);

        }

        /// <summary>
        /// Same JSON shape as the reservation payload, with Type "11" for error, "12" for loading
        /// and "13" for success. Loading and success put the status message in Desc and a
        /// JSON-serialized key list in Subject. Other types keep the generic description and no
        /// Type.
        /// </summary>
        private string GetSafflokPayloadForNotification(CurrentReservation currentReservation, NotificationType notificationType, DalvirenSaflokNotificationOutputStatus saflokStatus = null)
        {
            var desc = "You have received a notification";
            var payLoad = new NotificationPayload
            {
                Desc = desc,
                ResId = currentReservation?.PmsResId,
                Subject = string.Empty,
                Date = string.Empty,
                From = string.Empty,
                Url = string.Empty
            };
            var langReservation = CopyWriteHelper.Instance().LanguageData<LangReservation>();
            switch (notificationType)
            {

                case NotificationType.BackgroundSaflockError:
                    payLoad.Type = "11";
                    payLoad.Title = langReservation.Saflock_Key_Status_Update;
                    payLoad.Desc = langReservation.Saflock_Retry_or_Contact_Front_Desk;
                    break;
                case NotificationType.BackgroundSaflockLoading:
                    payLoad.Type = "12";
                    payLoad.Title = langReservation.Saflock_Mobile_Key;
                    payLoad.Desc = saflokStatus.NotificationSaflokMessage;
                    payLoad.Subject = JsonConvert.SerializeObject(saflokStatus.ReservationsIssueKeyFailureList);
                    break;
                case NotificationType.BackgroundSaflockSuccess:
                    payLoad.Type = "13";
                    payLoad.Title = langReservation.Saflock_Key_Status_Update;
                    payLoad.Desc = saflokStatus.NotificationSaflokMessage;
                    payLoad.Subject = JsonConvert.SerializeObject(saflokStatus.ReservationsKeysSuccessList);

                    break;
            }


            return JsonConvert.SerializeObject(payLoad);
        }

    }
}

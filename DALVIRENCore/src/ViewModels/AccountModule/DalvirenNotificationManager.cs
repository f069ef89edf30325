/*
 * Turns incoming push payloads into stored notification records and tells the caller which screen
 * to open for each one. SaveNotification reads the JSON for the given platform into one
 * NotificationPayload and builds a DalvirenNotification from it. It stores that record unless a
 * stored one has the same description, then passes it to GetNotificationNavigation, which matches
 * it to a reservation, service request, defect, post or URL. Stored notifications live as one JSON
 * list in preferences under a key built from the current member id; GetNotifications,
 * SaveNotifications, DeleteNotification and ClearAllNotifications all use that same key.
 * RegisterOrDeResigsterDevice sends the device token to the notification service and keeps the
 * saved token and sync status in preferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    /// <summary>
    /// Shared through Instance and keeps no notification list in memory; every read and write goes
    /// to preferences, so results depend on the user signed in at the time of the call.
    /// </summary>
    public class DalvirenNotificationManager
    {
        /// <summary>
        /// Set on the first read of Instance and reused afterwards.
        /// </summary>
        static DalvirenNotificationManager instance;
        /// <summary>
        /// Evaluated on every access, so member id and token follow whichever user
        /// AppSingletonHelper holds at that moment; with no user or profile, the member id passed
        /// to the storage key builder is null.
        /// </summary>
        public UserInfo User => AppSingletonHelper.Current.User;
        /// <summary>
        /// Age limit in whole days. IsExpired drops an entry only when more than this many full
        /// days have passed, so with 5 an entry is kept until its age reaches 6 whole days.
        /// </summary>
        private int ExpireDays = 5;
        /// <summary>
        /// Private so that every caller goes through Instance.
        /// </summary>
        private DalvirenNotificationManager()
        {

        }

        public static DalvirenNotificationManager Instance
        {
            get
            {
                // Creates the single instance on first access; later reads return the same object.
                if (instance == null)
                {
                    instance = new DalvirenNotificationManager();
                }
                return instance;
            }

        }

        /// <summary>
        /// Returns null when the payload can't be read, lacks a title or description, or when
        /// GetNotificationNavigation finds no valid target. platformType selects which JSON shape
        /// is expected: Android and iOS wrap the data differently, and any other value expects a
        /// bare NotificationPayload.
        /// </summary>
        public DalvirenNavigation SaveNotification(string payLoadText, PlatformType platformType = PlatformType.Common)
        {
            // Starts as an empty payload. An Android message without its wrapper, or an iOS
            // message without Aps, keeps this empty object rather than null; it then has no title
            // and the method returns null further down.
            NotificationPayload payLoad = new NotificationPayload();
            if (platformType == PlatformType.Android)
            {
                // Deserialization errors are marked handled by HandleDeserializationError, so
                // malformed JSON gives null or a partly filled object instead of throwing.
                AndroidNotificationPayload notificationPayloadAndroid = JsonConvert.DeserializeObject<AndroidNotificationPayload>(payLoadText, new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                });
                if (notificationPayloadAndroid != null && notificationPayloadAndroid.NotificationPayload != null)
                {
                    payLoad = notificationPayloadAndroid?.NotificationPayload;
                    // The payload's Type is converted to a short and cast to NotificationType only
                    // to tell Broadcast messages apart from all others.
                    NotificationType notificationType = (NotificationType)Convert.ToInt16(payLoad.Type);
                    // Android puts the visible title in the separate notification block, not in
                    // the data payload.
                    payLoad.Title = notificationPayloadAndroid?.Notification.Title;
                    // for Broadcast message(staff send), dynamic body value comes from "NotificationPayload.Desc"
                    if (payLoad != null && NotificationType.Broadcast != notificationType)
                    {
                        payLoad.Desc = notificationPayloadAndroid?.Notification.Body;
                    }
                    else
                    {
                        // payLoad is this same NotificationPayload object, so for a broadcast the
                        // staff-written Desc is kept as sent.
                        payLoad.Desc = notificationPayloadAndroid?.NotificationPayload.Desc;
                    }
                }

            }
            else if (platformType == PlatformType.IOS)
            {
                IosNotificationPayload notificationPayloadIos = JsonConvert.DeserializeObject<IosNotificationPayload>(payLoadText, new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                });
                if (notificationPayloadIos != null && notificationPayloadIos.Aps != null)
                {
                    // Unlike Android, payLoad becomes null here when Aps has no inner payload,
                    // which skips the record building and returns null.
                    payLoad = notificationPayloadIos?.Aps?.NotificationPayload;
                    // A null Type converts to 0, so the type check below still runs without
                    // throwing.
                    NotificationType notificationType = (NotificationType)Convert.ToInt16(payLoad?.Type);
                    if (payLoad != null)
                    {
                        payLoad.Title = notificationPayloadIos?.Aps?.Alert?.Title;
                        // for Broadcast message(staff send), dynamic body value comes from "NotificationPayload.Desc"
                        if (NotificationType.Broadcast == notificationType)
                        {
                            // Same object as payLoad, so the broadcast text stays as sent.
                            payLoad.Desc = notificationPayloadIos?.Aps?.NotificationPayload?.Desc;
                        }
                        else
                        {
                            payLoad.Desc = notificationPayloadIos?.Aps?.Alert?.Body;
                        }
                    }
                }
            }
            else {
                // Every other platform value, including the default Common, expects the payload
                // fields at the top level of the JSON.
                payLoad = JsonConvert.DeserializeObject<NotificationPayload>(payLoadText, new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                });
            }

            if (payLoad != null)
            {
                var dalvirenNotification = new DalvirenNotification();
                // The id is the current local time with a fixed leading digit; DeleteNotification
                // later finds entries by this value.
                dalvirenNotification.NotificationId = GenerateNotificationId();
                dalvirenNotification.DalvirenNotificationType = (NotificationType)Convert.ToInt16(payLoad.Type);
                // Stored as local time text. IsExpired and GetTimeOfNotification read it back with
                // Convert.ToDateTime to work out age and the short time label.
                dalvirenNotification.NotificationDate = DateTime.Now.ToString();
                // Holds the payload's own date only until GetNotifications replaces it with a
                // relative age such as 3h for entries that are not expired.
                dalvirenNotification.NotificationTime = payLoad?.Date ?? string.Empty;
                dalvirenNotification.PmsId = payLoad.ResId ?? string.Empty;
                dalvirenNotification.Subject = payLoad.Subject ?? string.Empty;
                dalvirenNotification.Title = payLoad.Title ?? string.Empty;
                // Adds the localized staff label. For example, a From of "Concierge" becomes
                // "Concierge - " followed by the label, and an empty From becomes the label alone.
                dalvirenNotification.From = GetFromBroadcastMessage(payLoad.From ?? string.Empty);
                dalvirenNotification.RequestID = payLoad.RequestID ?? string.Empty;
                dalvirenNotification.Url = payLoad.Url;
                dalvirenNotification.IsExpired = false;
                dalvirenNotification.IsTapable = true;
                dalvirenNotification.Descrition = payLoad.Desc ?? string.Empty;
                dalvirenNotification.CommentId = payLoad.CommentId;
                dalvirenNotification.CsPmsResIds = payLoad.CsPmsResId;

                // A title and a description are both required; without either, nothing is stored
                // and no navigation is returned.
                if (string.IsNullOrEmpty(dalvirenNotification.Title) || string.IsNullOrEmpty(dalvirenNotification.Descrition))
                {
                    return null;
                }
                // Duplicates are judged by description text alone, so a repeated message is not
                // stored twice.
                if (!ValidateExistingNotification(dalvirenNotification))
                {
                    SaveToCache(dalvirenNotification);
                }

                // Navigation is built whether or not the record was new, so a repeated message
                // still opens its screen.
                return GetNotificationNavigation(dalvirenNotification);
            }
            return null;
        }

        /// <summary>
        /// Returns true when any stored, unexpired notification has exactly the same description.
        /// Because it reads through GetNotifications, expired entries may be removed from storage
        /// as a side effect.
        /// </summary>
        bool ValidateExistingNotification(DalvirenNotification dalvirenNotification)
        {
            var notificationList = GetNotifications();
            foreach (var notification in notificationList)
            {
                if (notification.Descrition == dalvirenNotification.Descrition)
                {
                    return true;
                }
            }
            return false;
        }

        private string GetNotificationUrl(DalvirenNotification dalvirenNotification)
        {
            if (dalvirenNotification.DalvirenNotificationType == NotificationType.GuestSatisfactionSurvey)
            {
                var language = SecurityManager.Instance().EncryptData(
                    CopyWriteHelper.Instance().CurrentLanguage.ToUpper()
                    );
                return dalvirenNotification.Url + "&lang=" + language;
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds what the UI needs to open a notification's screen. CheckInAlert needs the
        /// reservation from PmsId with status Confirmed. CheckOutAlert, RequestService,
        /// ReportDefect and PersonalChat need it with status Arrived, and SocialWall types look it
        /// up from CsPmsResIds. Survey and pre-arrival types need a URL, and request and defect
        /// types also need their item to exist. When a requirement is not met the method returns
        /// null; unknown types return only title and description.
        /// </summary>
        public DalvirenNavigation GetNotificationNavigation(DalvirenNotification dalvirenNotification)
        {
            var dalvirenNavigation = new DalvirenNavigation();
            dalvirenNavigation.Title = dalvirenNotification.Title;
            dalvirenNavigation.Descripttion = dalvirenNotification.Descrition;
            switch (dalvirenNotification.DalvirenNotificationType)
            {
                case NotificationType.CheckOutAlert:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.CurrentReservation;
                        var reservation = GetCurrentReservation(dalvirenNotification.PmsId);
                        if (reservation != null && reservation.ReservationStatus == "Arrived")
                        {
                            // Marks this reservation as the selected current reservation so the
                            // target screen opens on it; the same key is written in each Arrived
                            // branch.
                            PreferenceDataHelper.Instance.SetStringFor("selectedCurrentReservationKey", reservation.ConfirmationNumber);
                            dalvirenNavigation.Reservation = reservation;
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case NotificationType.CheckInAlert:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.UpcomingDetails;
                        var reservation = GetCurrentReservation(dalvirenNotification.PmsId);
                        if (reservation != null && reservation.ReservationStatus == "Confirmed")
                        {
                            dalvirenNavigation.Reservation = reservation;
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case NotificationType.RequestService:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.RequestService;
                        var reservation = GetCurrentReservation(dalvirenNotification.PmsId);
                        if (reservation != null && reservation.ReservationStatus == "Arrived")
                        {
                            PreferenceDataHelper.Instance.SetStringFor("selectedCurrentReservationKey", reservation.ConfirmationNumber);
                            dalvirenNavigation.Reservation = reservation;
                            // The service request is found among the member's requests for that
                            // room by RequestID. With no match the method returns null, although
                            // the selected reservation key has already been written above.
                            var RequestItem = InStayServiceManager.GetInstance().GetMemberServiceRequests(User?.profile?.memberId ?? string.Empty, reservation.RoomNumber)?.Find(x => x.RequestId == dalvirenNotification.RequestID);
                            if (RequestItem != null)
                            {
                                dalvirenNavigation.RequestService = RequestItem;
                            }
                            else
                            {
                                return null;
                            }
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case NotificationType.ReportDefect:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.ReportDefect;
                        var reservation = GetCurrentReservation(dalvirenNotification.PmsId);
                        if (reservation != null && reservation.ReservationStatus == "Arrived")
                        {
                            PreferenceDataHelper.Instance.SetStringFor("selectedCurrentReservationKey", reservation.ConfirmationNumber);
                            dalvirenNavigation.Reservation = reservation;
                            // Defects are fetched for member, room and reservation and matched on
                            // RegisteredRequestId against the notification's RequestID.
                            var memberDefect = InStayServiceManager.GetInstance().GetMemberDefectRequests(User?.profile?.memberId ?? string.Empty, reservation.RoomNumber, reservation.PmsResId)?.Find(
                                x => x.RegisteredRequestId == dalvirenNotification.RequestID);
                            if (memberDefect != null)
                            {
                                dalvirenNavigation.ReportDefect = memberDefect;
                            }
                            else
                            {
                                return null;
                            }
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case NotificationType.GuestSatisfactionSurvey:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.GuestSatisfactionSurvey;
                        if (!string.IsNullOrEmpty(dalvirenNotification?.Url))
                        {
                            // The URL is passed on unchanged for the web view to load.
                            dalvirenNavigation.RWDUrl = dalvirenNotification?.Url;
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case NotificationType.PreArrivalProcess:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.PreArrivalProcess;
                        if (!string.IsNullOrEmpty(dalvirenNotification?.Url))
                        {
                            dalvirenNavigation.RWDUrl = dalvirenNotification?.Url;
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case NotificationType.Broadcast:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.Broadcast;
                        dalvirenNavigation.NotificationData = dalvirenNotification;
                        // Shows the stored NotificationDate formatted as dd/MM/yyyy; broadcasts
                        // need no reservation.
                        dalvirenNavigation.DisplayDate = CommonUtility.GetFormattedDateWithTime(dalvirenNavigation.NotificationData.NotificationDate, "dd/MM/yyyy").ToString();
                        return dalvirenNavigation;
                    }
                case NotificationType.PersonalChat:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.PersonalChat;
                        var reservation = GetCurrentReservation(dalvirenNotification.PmsId);
                        if (reservation != null && reservation.ReservationStatus == "Arrived")
                        {
                            PreferenceDataHelper.Instance.SetStringFor("selectedCurrentReservationKey", reservation.ConfirmationNumber);
                            dalvirenNavigation.Reservation = reservation;
                            // For chat notifications, RequestID carries the service request id of
                            // the conversation.
                            dalvirenNavigation.ObmenexServiceRequestId = dalvirenNotification.RequestID;
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                case NotificationType.SocialWall:
                case NotificationType.SocialWallDeletePost:
                case NotificationType.SocialWallDeleteComment:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.SocialWall;
                        dalvirenNavigation.NotificationData = dalvirenNotification;
                        // Social wall payloads carry a comma-separated list of reservation ids
                        // instead of one PmsId, so a separate lookup is used.
                        var reservation = GetCurrentReservationFromReservationIds(dalvirenNotification.CsPmsResIds);
                        if (reservation != null && reservation.ReservationStatus == "Arrived")
                        {
                            PreferenceDataHelper.Instance.SetStringFor("selectedCurrentReservationKey", reservation.ConfirmationNumber);
                            dalvirenNavigation.Reservation = reservation;
                            // For social wall notifications, RequestID carries the post id.
                            dalvirenNavigation.PostId = dalvirenNotification.RequestID;
                            dalvirenNavigation.CommentId = dalvirenNotification.CommentId;
                            return dalvirenNavigation;
                        }
                        else
                        {
                            return null;
                        }
                    }
                // The key-related types open the current reservation screen without a reservation
                // lookup, passing the notification itself.
                case NotificationType.SafflokIssueKeyFailure:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.CurrentReservation;
                        dalvirenNavigation.NotificationData = dalvirenNotification;
                        return dalvirenNavigation;
                    }
                case NotificationType.SafflokKeyExistSdkSuccess:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.CurrentReservation;
                        dalvirenNavigation.NotificationData = dalvirenNotification;
                        return dalvirenNavigation;
                    }
                case NotificationType.SafflokRegistrationFailure:
                    {
                        dalvirenNavigation.NavigationScreen = NotificationScreen.CurrentReservation;
                        dalvirenNavigation.NotificationData = dalvirenNotification;
                        return dalvirenNavigation;
                    }
                // Any other type returns a navigation with no screen set, only title and
                // description.
                default:
                    return dalvirenNavigation;
            }
        }

        /// <summary>
        /// Appends without its own duplicate check; SaveNotification checks first. Reading through
        /// GetNotifications also drops expired entries before the list is written back.
        /// </summary>
        public void SaveToCache(DalvirenNotification dalvirenNotification)
        {
            var dalvirenNotifications = GetNotifications();
            // Guards against a null list so Add always has a target.
            if (dalvirenNotifications == null)
            {
                dalvirenNotifications = new List<DalvirenNotification>();
            }
            dalvirenNotifications.Add(dalvirenNotification);
            SaveNotifications(dalvirenNotifications);
        }

        /// <summary>
        /// Writes an empty string instead of removing the key; GetNotifications treats empty as no
        /// notifications. The empty list returned lets the UI refresh directly.
        /// </summary>
        public List<DalvirenNotification> ClearAllNotifications()
        {
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetNotificationKey(User?.profile?.memberId), string.Empty);
            return new List<DalvirenNotification>();
        }

        /// <summary>
        /// Works on the raw stored list, with no expiry filtering or sorting. It removes every
        /// entry with the given id, saves the rest and returns them in stored order; an empty store
        /// gives an empty list.
        /// </summary>
        public List<DalvirenNotification> DeleteNotification(string notificationId)
        {
            var notificationJson = PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetNotificationKey(User?.profile?.memberId));
            if (string.IsNullOrEmpty(notificationJson))
            {
                return new List<DalvirenNotification>();
            }
            var dalvirenNotifications = JsonConvert.DeserializeObject<List<DalvirenNotification>>(notificationJson, new JsonSerializerSettings
            {
                Error = HandleDeserializationError
            });


            dalvirenNotifications.RemoveAll(x => x.NotificationId == notificationId);
            SaveNotifications(dalvirenNotifications);
            return dalvirenNotifications;
        }


        /// <summary>
        /// Reads the stored list, marks entries older than ExpireDays, removes them and sorts the
        /// rest newest first. Storage is rewritten only when something expired, so the refreshed
        /// NotificationTime labels are kept in storage only on those calls.
        /// </summary>
        public List<DalvirenNotification> GetNotifications()
        {
            bool isExpiredStatusChanged = false;
            var notificationJson = PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetNotificationKey(User?.profile?.memberId));
            if (string.IsNullOrEmpty(notificationJson))
            {
                return new List<DalvirenNotification>();
            }
            var dalvirenNotifications = JsonConvert.DeserializeObject<List<DalvirenNotification>>(notificationJson, new JsonSerializerSettings
            {
                Error = HandleDeserializationError
            });

            foreach (DalvirenNotification notification in dalvirenNotifications)
            {
                // IsExpired returns false for empty, unparsable or future dates, so such entries
                // are kept.
                if (IsExpired(notification.NotificationDate))
                {
                    notification.IsExpired = true;
                    isExpiredStatusChanged = true;
                }
                else
                {
                    notification.IsExpired = false;
                    // Replaces the stored time with a short relative label for display, such as 2d
                    // or 15m.
                    notification.NotificationTime = GetTimeOfNotification(notification.NotificationDate);
                }
            }
            dalvirenNotifications.RemoveAll(x => x.IsExpired);
            if (isExpiredStatusChanged)
            {
                SaveNotifications(dalvirenNotifications);
            }
            // Orders by each entry's NotificationDateObject, newest first.
            dalvirenNotifications = dalvirenNotifications.OrderByDescending(reservation => reservation.NotificationDateObject).ToList() ?? new List<DalvirenNotification>();
            return dalvirenNotifications;
        }

        /// <summary>
        /// Replaces the whole stored list for the current member with the JSON of the given list.
        /// </summary>
        public void SaveNotifications(List<DalvirenNotification> dalvirenNotifications)
        {
            var notificationJson = JsonConvert.SerializeObject(dalvirenNotifications);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetNotificationKey(User?.profile?.memberId), notificationJson);
        }

        /// <summary>
        /// Marks every JSON error as handled so deserialization continues past bad members; the
        /// error message is read and discarded.
        /// </summary>
        public void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
        {
            _ = errorArgs.ErrorContext.Error.Message;
            errorArgs.ErrorContext.Handled = true;
        }

        /// <summary>
        /// A fixed leading digit followed by year, month, day, hour in two-digit 12-hour form (hh),
        /// minutes, seconds and milliseconds of local time.
        /// </summary>
        public string GenerateNotificationId()
        {
            return "3" + DateTime.Now.ToString("yyyyMMddhhmmssfff");
        }

        /// <summary>
        /// An age of 5 days 23 hours gives Days = 5, which is not greater than 5, so it is kept; 6
        /// days gives 6 and is expired. A negative span from a future date is never expired, and a
        /// parse failure is logged and counts as not expired.
        /// </summary>
        public bool IsExpired(string notificationDate)
        {
            try
            {
                if (string.IsNullOrEmpty(notificationDate))
                {
                    return false;
                }
                var timeSpan = DateTime.Now - Convert.ToDateTime(notificationDate);
                return timeSpan.Days > ExpireDays;
            }
            catch (Exception e) { CommonUtility.ReportLog(e, nameof(IsExpired)); return false; }
        }

        /// <summary>
        /// Gives the largest whole unit of age. For example, 2 days 3 hours gives "2d", 0 days 5
        /// hours 40 minutes gives "5h", 12 minutes gives "12m", and anything under a minute,
        /// including future dates, gives "1m".
        /// </summary>
        public string GetTimeOfNotification(string notificationDate)
        {
            if (string.IsNullOrEmpty(notificationDate))
            {
                return string.Empty;
            }
            var timeSpan = DateTime.Now - Convert.ToDateTime(notificationDate);
            var lblMinute = "m";
            var lblHorus = "h";
            var lblDay = "d";
            // TimeSpan.Days is the whole-day part, so 23 hours 59 minutes still falls through to
            // the hours check.
            if (timeSpan.Days >= 1)
            {
                return $"{timeSpan.Days}{lblDay}";
            }
            if (timeSpan.Hours >= 1)
            {
                return $"{timeSpan.Hours}{lblHorus}";
            }
            if (timeSpan.Minutes >= 1)
            {
                return $"{timeSpan.Minutes}{lblMinute}";
            }
            return $"{1}{lblMinute}";
        }

        /// <summary>
        /// Looks up the stored upcoming reservation whose PmsResId equals the given id. It converts
        /// that reservation to a CurrentReservation and attaches property details from the saved
        /// property info. Returns null when the list is missing or empty or no id matches.
        /// </summary>
        public CurrentReservation GetCurrentReservation(string pmsresId)
        {
            // Find the correct reservation
            List<Reservation> lstReservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
            if (lstReservations != null && lstReservations.Count > 0)
            {
                var reservation = lstReservations.Find(x => x.PmsResId == pmsresId)?.ConvertToCurrentReservation();
                if (reservation != null)
                {
                    reservation.PropertyDetails = GetPropertyInformation(reservation?.PropertyCode)?.PropertyDetails;
                    return reservation;
                }
                return null;
            }
            else return null;
        }

        public PropertyInformation GetPropertyInformation(string aPropertyCode)
        {
            // Matches on the text of each saved property's SynxisCode; Find returns null when none
            // matches.
            return ReservationManager.GetInstance().GetSavedPropertiesInfo().Find(x => x.PropertyDetails.SynxisCode.ToString() == aPropertyCode);
        }

        /// <summary>
        /// Registers whenever the token differs from the saved one. With the same token it still
        /// registers when no sync status is stored, and otherwise for every type except mute. Only
        /// a mute request with an unchanged token and a stored sync status skips the call; that
        /// path stores "Synced" and returns false. Returns true only after a successful API call.
        /// </summary>
        public async Task<bool> RegisterOrDeResigsterDevice(
            string deviceToken,
            PlatformType platformType,
            RegisterDeviceType registerDeviceType,
            ServiceProvider serviceProvider)
        {
            try
            {
                string savedDeviceToken = PreferenceDataHelper.Instance.GetStringFor("DeviceTokenKey");
                string deviceSyncStatus = PreferenceDataHelper.Instance.GetStringFor("DeviceSyncKey");
                PreferenceDataHelper.Instance.GetUserPreferences();

                bool shouldUdateDevice = true;
                bool shouldRegisterDevice = false;
                bool shouldUpdateDevice = deviceToken != savedDeviceToken;
                bool isUnSyncronouzed = !string.IsNullOrEmpty(deviceSyncStatus);

                if (shouldUpdateDevice && shouldUdateDevice)
                    shouldRegisterDevice = true;

                if (!shouldRegisterDevice && !isUnSyncronouzed)
                {
                    if (shouldUdateDevice)
                        shouldRegisterDevice = true;
                }

                if (!shouldRegisterDevice && registerDeviceType != RegisterDeviceType.mute)
                {
                    shouldRegisterDevice = true;
                }

                if (shouldRegisterDevice)
                {
                    RegisterDeviceInput registerDeviceInput = new RegisterDeviceInput();
                    // Falls back to the member id kept in memberIdKey when no user is loaded; that
                    // stored id is cleared after a successful call.
                    registerDeviceInput.MemberId = User?.profile?.memberId ?? PreferenceDataHelper.Instance.GetStringFor("memberIdKey");
                    registerDeviceInput.Channel = "DALVIREN";
                    registerDeviceInput.DeviceOs = platformType.ToString();
                    registerDeviceInput.NotificationStatus = registerDeviceType.ToString();
                    registerDeviceInput.Provider = serviceProvider.ToString();
                    registerDeviceInput.RegistrationId = deviceToken;

                    DalvirenResult result = await APIHelper.GetInstance().RestService.RegsiterDeviceForNotification(registerDeviceInput, User?.token);
                    if (result.IsSuccess && result.ResponseMessage != null)
                    {
                        // On success the token is saved, so a later call with the same token and a
                        // stored sync status can skip a mute request.
                        UpdateSync(registerDeviceType);
                        PreferenceDataHelper.Instance.SetStringFor("DeviceTokenKey", deviceToken);
                        PreferenceDataHelper.Instance.SetStringFor("memberIdKey", string.Empty);
                        return true;
                    }
                    CommonUtility.ReportAPIFailureLog(result.ErrorMessage, nameof(RegisterOrDeResigsterDevice));
                    // On failure the sync status is still updated but the token is not saved, so
                    // the next call sees a changed token and registers again.
                    UpdateSync(registerDeviceType);
                    return false;
                }

                // Reached only on the skipped mute path described above.
                PreferenceDataHelper.Instance.SetStringFor("DeviceSyncKey", "Synced");
                return false;
            }
            catch (Exception e)
            {
                // Any exception is traced to analytics, logged and reported as false, so callers
                // never see it thrown.
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(e, new Dictionary<string, string> { { "Method Name", nameof(RegisterOrDeResigsterDevice) } });
                CommonUtility.ReportLog(e, nameof(RegisterOrDeResigsterDevice));
                return false;
            }
        }

        /// <summary>
        /// Mute and unmute store "InSync". Any other type clears the status to empty, which makes
        /// the next call with an unchanged token register again.
        /// </summary>
        private void UpdateSync(RegisterDeviceType registerDeviceType)
        {
            if (registerDeviceType == RegisterDeviceType.mute || registerDeviceType == RegisterDeviceType.unmute)
            {
                PreferenceDataHelper.Instance.SetStringFor("DeviceSyncKey", "InSync");
                return;
            }
            PreferenceDataHelper.Instance.SetStringFor("DeviceSyncKey", "");
        }

        private string GetFromBroadcastMessage(string fromData)
        {
            // Loads localized notification strings for the current language; if they are missing,
            // the staff label becomes empty.
            LangNotification langNotification = (LangNotification)CopyWriteHelper.Instance().getLanguageData(new LangNotification());
            //Lokalise_Keys: DynamicContent.Notification_Details_Screen_Staff = Staff
            var lblStaffSent = langNotification?.Notification_Details_Screen_Staff ?? string.Empty;
            if (!string.IsNullOrEmpty(fromData))
            {
                return fromData + " - " + lblStaffSent;
            }
            return lblStaffSent;
        }

        /// <summary>
        /// The input is split on commas and each piece must equal a stored PmsResId exactly. The
        /// first stored reservation, in stored order, that matches any id is used and given
        /// property details. Null or empty input, or no match, gives null.
        /// </summary>
        public CurrentReservation GetCurrentReservationFromReservationIds(string csPmsResIds)
        {
            CurrentReservation result = null;
            string[] lstPmsResIds = csPmsResIds?.Split(',');
            if (!string.IsNullOrEmpty(csPmsResIds) && lstPmsResIds != null && lstPmsResIds.Length != 0)
            {
                List<Reservation> lstReservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
                if (lstReservations?.Count > 0)
                {
                    result = lstReservations.Find(x => lstPmsResIds.Contains(x.PmsResId))?.ConvertToCurrentReservation();
                    if (result != null)
                    {
                        result.PropertyDetails = GetPropertyInformation(result?.PropertyCode)?.PropertyDetails;
                    }
                }
            }
            return result;
        }
    }
}

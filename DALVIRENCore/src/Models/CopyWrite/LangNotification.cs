/*
 * Keeps the text for the notification list, clear-all confirmation, error and detail screen as
 * independent settable strings on LangModel. It has no logic, and an unset caption reads as null.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangNotification : LangModel
    {
        public string Notification_all_notification { get; set; }
        public string Notification_clear_title { get; set; }
        public string Notification_clear_all { get; set; }
        public string Notifications_clear_all_notification { get; set; }
        public string Notifications_are_you_sure_to_clear_all { get; set; }
        public string Notifications_no_recent_notification { get; set; }
        public string Notifications_your_updates_will_appear_hear { get; set; }
        public string Notification_clear_no { get; set; }

        public string Error_Notification_Heading { get; set; }

        public string Error_Notification_Description { get; set; }

        /// <summary>
        /// Field labels for the detail view: from, date, subject, message and staff. They are
        /// captions only, not the values displayed beside them.
        /// </summary>
        public string Notification_Details_Screen_From { get; set; }

        public string Notification_Details_Screen_Date { get; set; }

        public string Notification_Details_Screen_Subject { get; set; }

        public string Notification_Details_Screen_Message { get; set; }

        public string Notification_Details_Screen_Staff { get; set; }
    }
}

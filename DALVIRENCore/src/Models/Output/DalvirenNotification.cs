using System;
using DALVIREN.Core.Configurations;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// A received push notification as kept on the device by DalvirenNotificationManager.
    /// </summary>
    public class DalvirenNotification
    {
        public string NotificationId { get; set; }
        public NotificationType DalvirenNotificationType { get; set; }
        public string NotificationDate { get; set; }
        public string NotificationTime { get; set; }
        public string PmsId { get; set; }
        public string Subject { get; set; }
        public string Title { get; set; }
        public string Descrition { get; set; }
        public string From { get; set; }
        public string RequestID { get; set; }
        public string Url { get; set; }
        public string CommentId { get; set; }
        public string CsPmsResIds { get; set; }
        public bool IsExpired { get; set; }
        public bool IsTapable { get; set; }

        /// <summary>
        /// NotificationDate read back in the current culture; an unreadable date sorts last.
        /// </summary>
        [JsonIgnore]
        public DateTime NotificationDateObject
        {
            get
            {
                DateTime.TryParse(NotificationDate, out DateTime date);
                return date;
            }
        }
    }
}

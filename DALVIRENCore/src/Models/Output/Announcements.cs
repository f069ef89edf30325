/*
 * Holds an announcement title and description from JSON, plus unattributed Display copies.
 * BookingPropertyList holds a list of these.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class Announcements
    {
        [JsonProperty("announcementTitle")]
        public string AnnouncementTitle { get; set; }

        [JsonProperty("announcementDescription")]
        public string AnnouncementDescription { get; set; }

        public string DisplayAnnouncementTitle { get; set; }

        public string DisplayAnnouncementDescription { get; set; }
    }
}

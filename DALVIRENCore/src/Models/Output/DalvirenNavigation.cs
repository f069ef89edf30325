/*
 * A plain data bag handed to the screen a notification opens. It has no JSON attributes and no
 * logic, so any field the sender leaves unset stays null, and the receiving screen must check the
 * fields it reads.
 */
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Where a notification leads: the screen and the data that screen opens with.
    /// </summary>
    public class DalvirenNavigation
    {
        public string Title { get; set; }
        public string Descripttion { get; set; }
        public NotificationScreen NavigationScreen { get; set; }
        public CurrentReservation Reservation { get; set; }
        public MemberServiceRequest RequestService { get; set; }
        public MemberDefect ReportDefect { get; set; }
        public string RWDUrl { get; set; }
        public DalvirenNotification NotificationData { get; set; }
        public string DisplayDate { get; set; }
        public string ObmenexServiceRequestId { get; set; }
        public string PostId { get; set; }
        public string CommentId { get; set; }
    }
}

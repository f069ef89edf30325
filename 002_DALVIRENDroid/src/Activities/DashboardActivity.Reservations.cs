using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// The Reservations tab: the member's reservations, where the screens of a stay that a
    /// notification names are opened; a guest is asked to join.
    /// </summary>
    public partial class DashboardActivity
    {
        ReservationsFragment reservationsFragment;

        partial void CreateReservationsTab(bool member)
        {
            reservationsFragment = member ? new ReservationsFragment() : null;
            tabRoots[ReservationsTab] = member ? (Android.Support.V4.App.Fragment)reservationsFragment : new JoinNowFragment(2);
        }

        partial void MoveToReservationScreen(string screen, string pmsResId, string requestId, string commentId, string postCommentDeleted)
        {
            if (reservationsFragment == null)
            {
                return;
            }
            SelectTab(ReservationsTab);
            reservationsFragment.MoveToNotificationRespectedFragment(screen, pmsResId, requestId, commentId, postCommentDeleted);
        }

        partial void ScheduleReservationNotifications()
        {
            reservationsFragment?.ScheduleAfterUnmutingPref();
        }
    }
}

using System;
using Android.OS;
using Android.Support.V4.View;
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
            OpenWhenPagesReady(() => reservationsFragment.MoveToNotificationRespectedFragment(screen, pmsResId, requestId, commentId, postCommentDeleted), 50);
        }

        /// <summary>
        /// The tab's pages are attached once its reservations have loaded, and the fragment finds
        /// a stay's screen only through them: the screen is opened then (tried every 200 ms, at most tries times).
        /// </summary>
        void OpenWhenPagesReady(Action open, int tries)
        {
            var pager = reservationsFragment.View?.FindViewById<ViewPager>(Resource.Id.VIEW_ResrvationsPager);
            if (pager?.Adapter != null || tries <= 1)
            {
                open();
                return;
            }
            new Handler(Looper.MainLooper).PostDelayed(() => OpenWhenPagesReady(open, tries - 1), 200);
        }

        partial void ScheduleReservationNotifications()
        {
            reservationsFragment?.ScheduleAfterUnmutingPref();
        }
    }
}

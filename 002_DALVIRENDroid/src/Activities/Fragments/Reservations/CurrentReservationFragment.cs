using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard;
using DALVIREN.Droid.Activities.Fragments.ReportDefect;
using DALVIREN.Droid.Activities.Fragments.RequestService;
using DALVIREN.Droid.Activities.Fragments.SocialWall;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    /// <summary>
    /// The current stay tab: the stays in progress and the in-stay services of the selected one
    /// (requests, defects, messages with the property, the social wall), each opened over the
    /// dashboard. Notifications about a stay open the same screens.
    /// </summary>
    public class CurrentReservationFragment : Fragment
    {
        ActiveReservationsViewModel reservationViewModel;
        DalvirenCustomTextView requestServiceTextView, reportDefectTextView, messagesTextView, socialWallTextView;
        readonly ReservationItemsAdapter adapter = new ReservationItemsAdapter();

        public CurrentReservationFragment(ActiveReservationsViewModel reservationViewModel, IUpdateReservationFragment updateListener)
        {
            this.reservationViewModel = reservationViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.current_reservation_fragment, container, false);
            var reservationRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.reservationRecyclerView);
            reservationRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            reservationRecyclerView.SetAdapter(adapter);
            requestServiceTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentRequestServiceTextView);
            reportDefectTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentReportDefectTextView);
            messagesTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentMessagesTextView);
            socialWallTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentSocialWallTextView);
            var lang = reservationViewModel?.Language;
            requestServiceTextView.Text = lang?.Request_service_title;
            reportDefectTextView.Text = lang?.Report_defect_status_report_defect;
            messagesTextView.Text = lang?.Current_reservation_3apartment_help_you;
            socialWallTextView.Text = lang?.Notification_all_social_wall;
            requestServiceTextView.Clickable = true;
            requestServiceTextView.Click += (s, e) => MoveToNotificationRequestFragment(null, SelectedReservation);
            reportDefectTextView.Clickable = true;
            reportDefectTextView.Click += (s, e) => MoveToNotificationReportDefectFragment(null, SelectedReservation);
            messagesTextView.Clickable = true;
            messagesTextView.Click += (s, e) => MoveToNotificationPrivateMessagingFragment(null, SelectedReservation);
            socialWallTextView.Clickable = true;
            socialWallTextView.Click += (s, e) => AddOverDashboard(new SocialWallFragment(SelectedReservation));
            UpdateCurrentReservationListAfterRetrieve(reservationViewModel?.CurrentReservations);
            return view;
        }

        CurrentReservation SelectedReservation => reservationViewModel?.GetSelectedCurrentReservationItem();

        public void UpdateCurrentReservationListAfterRetrieve(List<CurrentReservation> currentReservations)
        {
            adapter.UpdateList(currentReservations);
        }

        public void CurrentReservationListUpdateAfterRetrieve(List<CurrentReservation> currentReservations)
        {
            UpdateCurrentReservationListAfterRetrieve(currentReservations);
        }

        public void MoveToNotificationReportDefectFragment(string requestId, CurrentReservation currentReservation)
        {
            AddOverDashboard(new ReportDefectRootFragment(currentReservation ?? SelectedReservation));
        }

        public void MoveToNotificationRequestFragment(string requestId, CurrentReservation currentReservation)
        {
            AddOverDashboard(new RequestServiceRootFragment(currentReservation ?? SelectedReservation));
        }

        public void MoveToNotificationPrivateMessagingFragment(string requestId, CurrentReservation currentReservation)
        {
            AddOverDashboard(new MsgObmenexGuardListFragment(currentReservation ?? SelectedReservation, requestId, null));
        }

        public void MoveToSocialWallFragment(string postId, CurrentReservation currentReservation, string commentId, string postCommentDeleted)
        {
            AddOverDashboard(new HomeFeedRootFragment(currentReservation ?? SelectedReservation, postId ?? "", commentId ?? "", postCommentDeleted ?? ""));
        }

        /// <summary>
        /// The Saflok keys live in the Saflok key screens; this tab holds none.
        /// </summary>
        public List<string> GetSaflokKeysList()
        {
            return new List<string>();
        }

        public List<string> SaflokFilesDetails()
        {
            return new List<string>();
        }

        void AddOverDashboard(Fragment fragment)
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.DASHBOARD_FrameLayout, fragment);
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}

/*
 * Shows the upcoming reservations held by an ActiveReservationsViewModel passed in by the creator.
 * This fragment never fetches them; it only redraws through UpdateDataList. The adapter adds a
 * footer row with the same text as the empty view, and both that footer and the empty text start
 * RetrieveReservationActivity. A real reservation opens an UpcomingDetailFragment in upcoming
 * mode, on the dashboard frame's back stack, which receives the same view model.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.RetrieveReservation;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    /// <summary>
    /// The upcoming reservations tab: the reservations the parent's view model loaded, refreshed
    /// by the parent through UpdateDataList. A reservation opens its details; the row closing the
    /// list (and the empty list's text) opens the search for a stay booked outside the account.
    /// </summary>
    public class ReservationListFragment : Fragment
    {
        /// <summary>
        /// The request code the retrieve activity is started with.
        /// </summary>
        const int RetrieveReservationRequestCode = 400;
        ActiveReservationsViewModel reservationViewModel;
        RecyclerView reservationRecyclerView;
        DalvirenCustomTextView noReservationTextView;
        readonly ReservationItemsAdapter adapter = new ReservationItemsAdapter();

        /// <summary>
        /// Only the view model is kept from these arguments.
        /// </summary>
        public ReservationListFragment(ActiveReservationsViewModel reservationViewModel, ReservationType reservationType, IUpdateReservationFragment updateListener)
        {
            this.reservationViewModel = reservationViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.reservation_list_fragment, container, false);
            reservationRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.reservationRecyclerView);
            noReservationTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noReservationTextView);
            noReservationTextView.Text = reservationViewModel?.Language?.Upcoming_and_past_reservation_empty_reservation_upcoming_dont_see_reservation_question;
            reservationRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            reservationRecyclerView.SetAdapter(adapter);
            // The footer text is copied from the empty view's text, so this must follow the line
            // that sets that text.
            adapter.FooterText = noReservationTextView.Text;
            adapter.ItemClick += (sender, position) => OpenReservationDetail(adapter.Reservations[position]);
            noReservationTextView.Clickable = true;
            noReservationTextView.Click += (sender, e) => OpenRetrieveReservation();
            // The first draw uses whatever the shared view model has already loaded.
            UpdateDataList(reservationViewModel?.LstReservations);
            return view;
        }

        /// <summary>
        /// Safe to call before OnCreateView: the adapter exists from construction, and the
        /// empty-text update is skipped until that view has been found.
        /// </summary>
        public void UpdateDataList(List<List<Reservation>> reservations)
        {
            adapter.UpdateList(reservations);
            if (noReservationTextView != null)
            {
                noReservationTextView.Visibility = adapter.ItemCount == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        /// <summary>
        /// Brings the reservation a notification is about into view.
        /// </summary>
        public void MoveToNotificationUpcomingDetailFragment(string pmsResId)
        {
            // FindIndex returns -1 when no shown reservation has that PmsResId, and then nothing
            // is scrolled or opened.
            var position = adapter.Reservations.FindIndex(r => r.PmsResId == pmsResId);
            if (position >= 0)
            {
                // The recycler view exists only after OnCreateView, hence the null check. The
                // details are opened even when the scroll is skipped.
                reservationRecyclerView?.ScrollToPosition(position);
                OpenReservationDetail(adapter.Reservations[position]);
            }
        }

        void OpenReservationDetail(Reservation reservation)
        {
            // The footer row is a Reservation whose confirmation number equals the adapter's
            // ExplicitItemId, so tapping it opens the search instead of the details.
            if (reservation.ConfirmationNumber == ReservationItemsAdapter.ExplicitItemId)
            {
                OpenRetrieveReservation();
                return;
            }
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The shared view model goes along so the details can look up payment status when the
            // user starts check-in.
            transaction.Add(Resource.Id.DASHBOARD_FrameLayout, new UpcomingDetailFragment(reservation, ReservationType.Upcoming, reservationViewModel));
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        void OpenRetrieveReservation()
        {
            StartActivityForResult(new Intent(Activity, typeof(RetrieveReservationActivity)), RetrieveReservationRequestCode);
        }
    }
}

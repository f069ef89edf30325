/*
 * Lists cancelled reservations from a CancelReservationsViewModel that it creates. The view model
 * reports back through DidReceiveSuccess, which fills the adapter on the UI thread. The
 * empty-state text depends on the constructor flag and shows only while the adapter has no items.
 * Tapping a row adds that reservation's details over the dashboard container on the back stack;
 * the adapter's explicit cancelled row is the exception.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    /// <summary>
    /// The cancelled reservations tab, loaded by its own view model. With no upcoming reservation
    /// either, the empty tab invites the member to book a stay. A reservation opens its details.
    /// </summary>
    public class CancelledReservationListFragment : Fragment, ICancelReservationInteraction
    {
        /// <summary>
        /// Chooses the empty-state text: true asks the member to book a stay, and false says there
        /// are no cancelled reservations.
        /// </summary>
        readonly bool noUpcomingReservations;
        CancelReservationsViewModel cancelReservationsViewModel;
        DalvirenCustomTextView noReservationTextView;
        /// <summary>
        /// Kept for the life of the fragment; each result replaces its list through UpdateList.
        /// </summary>
        readonly ReservationItemsAdapter adapter = new ReservationItemsAdapter();

        public CancelledReservationListFragment(bool noUpcomingReservations)
        {
            this.noUpcomingReservations = noUpcomingReservations;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.reservation_list_fragment, container, false);
            var reservationRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.reservationRecyclerView);
            noReservationTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noReservationTextView);
            reservationRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            reservationRecyclerView.SetAdapter(adapter);
            adapter.ItemClick += (sender, position) =>
            {
                // Taps on the row whose confirmation number is
                // ReservationItemsAdapter.ExplicitCancelledItemId are ignored.
                if (adapter.Reservations[position].ConfirmationNumber == ReservationItemsAdapter.ExplicitCancelledItemId)
                    return;
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                // The details screen opens as a cancelled reservation, added over the dashboard
                // and popped by back.
                transaction.Add(Resource.Id.DASHBOARD_FrameLayout, new UpcomingDetailFragment(adapter.Reservations[position], ReservationType.Cancelled));
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            cancelReservationsViewModel = new CancelReservationsViewModel(this);
            var lang = cancelReservationsViewModel.Language;
            adapter.FooterText = lang?.Upcoming_and_past_reservation_empty_reservation_cancelled_we_look_forward_to_see_again;
            noReservationTextView.Text = noUpcomingReservations
                ? lang?.Upcoming_and_past_reservation_empty_reservation_cancelled_empty_book_your_stay_with_us
                : lang?.Upcoming_and_past_reservation_empty_reservation_cancelled_empty_no_cancelled_reservation;
            // The call is fire-and-forget; results arrive through DidReceiveSuccess, not through
            // this await.
            LoadReservations();
            return view;
        }

        async void LoadReservations()
        {
            await cancelReservationsViewModel.GetReservations();
        }

        /// <summary>
        /// Asks for the list again from its first page when the app reloads the stays (after a
        /// cancel, a checkout or a retrieve, or when the Reservations tab is shown again).
        /// </summary>
        public async void RefreshReservations()
        {
            // Before OnCreateView has run, the view model does not exist yet, so nothing is
            // requested.
            if (cancelReservationsViewModel != null)
                await cancelReservationsViewModel.GetReservations(true, false, true);
        }

        public void DidReceiveSuccess(ReservationType reservationType, CancelReservationsViewModel reservationViewModel)
        {
            Activity?.RunOnUiThread(() =>
            {
                adapter.UpdateList(reservationViewModel?.LstReservations);
                // Checked after the update, so the empty text matches the list just shown.
                noReservationTextView.Visibility = adapter.ItemCount == 0 ? ViewStates.Visible : ViewStates.Gone;
            });
        }
    }
}

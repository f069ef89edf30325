/*
 * Lists past reservations: PastReservationsViewModel fetches them and calls DidReceiveSuccess on
 * this fragment, which it receives as its listener, passing itself along. The adapter and the
 * empty text are then redrawn from the view model's LstReservations. Tapping a row adds an
 * UpcomingDetailFragment in past mode over the dashboard frame.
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
    /// The past reservations tab, loaded by its own view model; a stay opens its details.
    /// </summary>
    public class PastReservationFragment : Fragment, IPastReservationInteraction
    {
        PastReservationsViewModel pastReservationsViewModel;
        DalvirenCustomTextView noReservationTextView;
        /// <summary>
        /// Created together with the fragment, so the click handler and DidReceiveSuccess always
        /// share this one adapter.
        /// </summary>
        readonly ReservationItemsAdapter adapter = new ReservationItemsAdapter();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.reservation_list_fragment, container, false);
            var reservationRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.reservationRecyclerView);
            noReservationTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noReservationTextView);
            reservationRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            reservationRecyclerView.SetAdapter(adapter);
            // The position indexes adapter.Reservations. The transaction goes on the back stack,
            // so pressing back removes the details and shows this list again.
            adapter.ItemClick += (sender, position) =>
            {
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.DASHBOARD_FrameLayout, new UpcomingDetailFragment(adapter.Reservations[position], ReservationType.Past));
                transaction.AddToBackStack(null);
                transaction.Commit();
            };
            // The view model is created after the adapter is wired, so a quick reply to the first
            // load always finds an adapter to fill.
            pastReservationsViewModel = new PastReservationsViewModel(this);
            noReservationTextView.Text = pastReservationsViewModel.Language?.Upcoming_and_pats_reservation_empty_reservation_past_empty_no_past_reservation;
            LoadReservations();
            return view;
        }

        /// <summary>
        /// Nothing is read from the awaited call; the list arrives only through DidReceiveSuccess.
        /// </summary>
        async void LoadReservations()
        {
            await pastReservationsViewModel.GetReservations();
        }

        /// <summary>
        /// Asks for the list again from its first page when the app reloads the stays (after a
        /// cancel, a checkout or a retrieve, or when the Reservations tab is shown again).
        /// </summary>
        public async void RefreshReservations()
        {
            // Does nothing until OnCreateView has created the view model. The three flags request
            // a reload starting from the first page.
            if (pastReservationsViewModel != null)
                await pastReservationsViewModel.GetReservations(true, false, true);
        }

        public void DidReceiveSuccess(ReservationType reservationType, PastReservationsViewModel reservationViewModel)
        {
            // Posted to the UI thread because the view model can call back from another thread.
            // With no activity attached, the update is skipped.
            Activity?.RunOnUiThread(() =>
            {
                adapter.UpdateList(reservationViewModel?.LstReservations);
                // The empty text shows exactly when the adapter ends up with zero items.
                noReservationTextView.Visibility = adapter.ItemCount == 0 ? ViewStates.Visible : ViewStates.Gone;
            });
        }
    }
}

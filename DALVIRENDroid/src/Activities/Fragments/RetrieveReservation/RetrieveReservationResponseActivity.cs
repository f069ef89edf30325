/*
 * Starts the lookup as soon as the screen is created, using the CheckInDate, CheckoutDate,
 * FirstName, LastName and PropertyCode extras, with a progress indicator shown while it runs. A
 * null result shows a failure message and the button with its try-again text. Otherwise the rows
 * are listed, and the button is enabled only while at least one row is selected. When the button
 * is tapped, the view model's ReservationDetails list is cut down to the selected rows before
 * AddRetrievedReservations runs. The screen then returns Ok and closes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.RetrieveReservation
{
    /// <summary>
    /// Looks up the reservations matching the name, dates and property it is given. The rooms
    /// found are listed to be ticked and added to the member's reservations, which goes back as
    /// MESSAGE "ConfirmAdded"; when none is found the guest is asked to try again.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RetrieveReservationResponseActivity : DalvirenBaseActivity
    {
        /// <summary>
        /// Runs the lookup and later the add. AddButton_Click reads its ReservationDetails rather
        /// than a copy held by this activity.
        /// </summary>
        RetrieveReservationViewModel retrieveReservationViewModel;
        LangReservation langReservation;
        DalvirenCustomTextView MessageTextView;
        DalvirenCustomButton AddButton;
        RecyclerView ReservationsRecyclerView;
        ReservationResponseAdapter responseAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RetrieveReservationResponseActivity);
            langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            var backButton = FindViewById<ImageView>(Resource.Id.retrieveResponseBackButton);
            backButton.Clickable = true;
            backButton.Click += (sender, e) => Finish();
            FindViewById<DalvirenCustomTextView>(Resource.Id.retrieveResponseTitle).Text = langReservation.Retrive_reservation_name_title;
            MessageTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.retrieveResponseMessage);
            ReservationsRecyclerView = FindViewById<RecyclerView>(Resource.Id.retrieveResponseRecyclerView);
            ReservationsRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
            AddButton = FindViewById<DalvirenCustomButton>(Resource.Id.retrieveResponseAddButton);
            // The button stays hidden until SearchReservations finishes, so it can't be tapped
            // before there is a result or a failure message.
            AddButton.Visibility = ViewStates.Gone;
            AddButton.Click += AddButton_Click;
            retrieveReservationViewModel = new RetrieveReservationViewModel();
            // This is async void, so OnCreate returns while the lookup is still running.
            SearchReservations();
        }

        async void SearchReservations()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this, true);
            var reservationDetails = await retrieveReservationViewModel.GetReservationDetailsByName(Intent.GetStringExtra("CheckInDate"), Intent.GetStringExtra("CheckoutDate"),
                Intent.GetStringExtra("FirstName"), Intent.GetStringExtra("LastName"), Intent.GetStringExtra("PropertyCode"));
            // The loader is stopped before the branch, so it closes on both the failure path and
            // the success path.
            DalvirenProgressIndicator.Instance.StopLoader();
            if (reservationDetails == null)
            {
                MessageTextView.Text = langReservation.Retrive_reservation_modal_unsuccessful_unable_to_retrive;
                AddButton.Text = langReservation.Retrive_reservation_modal_unsuccessful_try_again;
                AddButton.Visibility = ViewStates.Visible;
                return;
            }
            // The count picks the wording and the starting state. With 1 reservation, that row
            // starts selected and the button enabled; with 3, no row is selected and the button
            // stays disabled until a tap.
            var single = reservationDetails.Reservations.Count == 1;
            MessageTextView.Text = single ? langReservation.Retrive_single_reservation_please_check_details : langReservation.Retrive_multiple_reservation_please_check_details;
            // Every row's IsSelected is set here, so the starting selection matches the starting
            // Enabled state set below.
            reservationDetails.Reservations.ForEach(r => r.IsSelected = single);
            responseAdapter = new ReservationResponseAdapter(reservationDetails.Reservations);
            // The check runs again after each row tap. Unticking the last selected row disables
            // the button; ticking any row enables it.
            responseAdapter.ItemClick += (sender, e) => AddButton.Enabled = reservationDetails.Reservations.Exists(r => r.IsSelected);
            ReservationsRecyclerView.SetAdapter(responseAdapter);
            AddButton.Text = single ? langReservation.Retrive_single_reservation_confirm : langReservation.Retrive_multiple_reservation_confirm;
            AddButton.Enabled = single;
            AddButton.Visibility = ViewStates.Visible;
        }

        void AddButton_Click(object sender, System.EventArgs e)
        {
            var reservationDetails = retrieveReservationViewModel.ReservationDetails;
            // When the view model holds no reservations, the tap only closes the screen and sets
            // no result.
            if (reservationDetails?.Reservations == null || reservationDetails.Reservations.Count == 0)
            {
                Finish();
                return;
            }
            // FindAll keeps the selected rows in their order, so AddRetrievedReservations sees
            // only the ticked rooms.
            reservationDetails.Reservations = reservationDetails.Reservations.FindAll(r => r.IsSelected);
            retrieveReservationViewModel.AddRetrievedReservations();
            var result = new Intent();
            // The caller tells this outcome apart from a plain back press by the MESSAGE extra.
            result.PutExtra("MESSAGE", "ConfirmAdded");
            SetResult(Result.Ok, result);
            Finish();
        }
    }
}

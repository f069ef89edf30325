/*
 * Lets the user edit a reservation's airport transfer: a typed flight number and an arrival time
 * picked from a 24-hour time dialog. Both fields start from the given addon. The update button is
 * enabled only while both are non-empty, and this is rechecked on every text change and time pick.
 * On update the view model is called with the two values. A success status updates the addon,
 * tells the listener and closes the screen, and any other result shows an error dialog. The
 * fragment itself receives the time picker's result.
 */
using Fragment = Android.Support.V4.App.Fragment;
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using Java.Util;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingEditAirportTransferFragment : Fragment, TimePickerDialog.IOnTimeSetListener
    {
        DalvirenCustomTextView TopBarTileTV;
        DalvirenCustomTextView AirportTransferDescription;
        DalvirenCustomTextView FlightNoText;
        DalvirenCustomTextView ArrivalTimeText;
        DalvirenCustomEditText FlightNoEt;
        DalvirenCustomTextView ArrivalTimeInputEt;
        DalvirenCustomButton UpdateButton;
        ImageView BackButton;
        int containerViewId;
        INativeBookingManageReservtionFragment AirportTransferListener;
        UpcomingReservationDetailViewModel detailViewModel;
        List<ManageReservationAddonOutput> addonOutputList;
        DalvirenSuccessDialog failureDialog;
        ManageReservationAddonOutput manageReservationAddon;
        TimePickerDialog timePickerDialog;


        public NativeBookingEditAirportTransferFragment(int containerViewId,
                                                       UpcomingReservationDetailViewModel detailViewModel,
                                                       INativeBookingManageReservtionFragment AirportTransferListener,
                                                        ManageReservationAddonOutput manageReservationAddon)
        {
            this.containerViewId = containerViewId;
            this.detailViewModel = detailViewModel;
            this.AirportTransferListener = AirportTransferListener;
            this.manageReservationAddon = manageReservationAddon;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.native_booking_manage_reservation_edit_airport_transfer_fragment, container, false);
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {
            TopBarTileTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.top_bar_tile);
            BackButton = view.FindViewById<ImageView>(Resource.Id.action_bar_corss_image_view);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            AirportTransferDescription = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_AirportTransferdescription);
            FlightNoText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_manage_reservation_flight_no_text_view);
            FlightNoEt = view.FindViewById<DalvirenCustomEditText>(Resource.Id.native_booking_manage_reservation_flight_no_et);
            // Each keystroke re-evaluates whether the update button may be enabled.
            FlightNoEt.TextChanged += FlightNoEt_TextChanged;
            ArrivalTimeText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_manage_reservation_arrival_time_text_view);
            ArrivalTimeInputEt = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_manage_reservation_arrival_time_input_et);
            ArrivalTimeInputEt.Clickable = true;
            ArrivalTimeInputEt.Click += ArrivalTimeInputEt_Click;
            UpdateButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.native_booking_manage_reservation_update_button);
            UpdateButton.Click += UpdateButton_Click;
        }

        void FlightNoEt_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            EnableUpdateButton();
        }

        void ArrivalTimeInputEt_Click(object sender, EventArgs e)
        {
            // The picker opens at the current local time, not at any time already entered.
            Calendar currentTime = Calendar.Instance;
            int hour = currentTime.Get(CalendarField.HourOfDay);
            int minute = currentTime.Get(CalendarField.Minute);

            // true selects 24-hour mode; this fragment is the listener, so the chosen time arrives
            // in OnTimeSet.
            timePickerDialog = new TimePickerDialog(Activity, this, hour, minute, true);
            timePickerDialog.Show();
        }

        async void UpdateButton_Click(object sender, EventArgs e)
        {

            // The progress indicator stays up until the view model call returns, and it is stopped
            // before the result is checked.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);




            NativeBookingAirportTransferOutput output = await detailViewModel.CallAirportAddOns(manageReservationAddon, FlightNoEt.Text?.ToString(), ArrivalTimeInputEt.Text?.ToString());

            DalvirenProgressIndicator.Instance.StopLoader();
            // Status is lower-cased before comparing, so "Success" or "SUCCESS" also pass. A null
            // Status yields null, which is not == true, so it falls to the error branch.
            if (output.Status?.ToLower().Equals("success") == true)
            {
                // The shared addon object is changed only after a success status, so a failure
                // leaves its old values in place for the caller.
                manageReservationAddon.FlightNumber = FlightNoEt.Text?.ToString();
                manageReservationAddon.ArrivalTime = ArrivalTimeInputEt.Text?.ToString();
                AirportTransferListener?.UpdateAirportTransferDetails(FlightNoEt.Text, ArrivalTimeInputEt.Text);
                // The screen is left only on success; on failure the user stays here with their
                // input.
                Activity.OnBackPressed();
            }
            else
            {
                ShowUnexpectedErrorMessages();
            }

        }
        private void InitializeData()
        {
            TopBarTileTV.Text = detailViewModel.Language.NB_Edit_Airport_Transfer_title;
            AirportTransferDescription.Text = detailViewModel.Language.NB_Edit_Airport_Transfer_enter_flight_no_arrival_time;
            FlightNoText.Text = detailViewModel.Language.NB_Edit_Airport_Transfer_flight_no;
            ArrivalTimeText.Text = detailViewModel.Language.NB_Edit_Airport_Transfer_arrival_time;
            UpdateButton.Text = detailViewModel.Language.NB_Edit_Airport_Transfer_update;
            ArrivalTimeInputEt.Hint = detailViewModel.Language.NB_Edit_Airport_Transfer_enter_arrival_time;
            FlightNoEt.Hint = detailViewModel.Language.NB_Edit_Airport_Transfer_enter_flight_no;
            // Setting these texts raises TextChanged on the flight field, and the explicit call
            // below covers the time field. An addon that already has both values therefore starts
            // with the button enabled.
            ArrivalTimeInputEt.Text = manageReservationAddon.ArrivalTime;
            FlightNoEt.Text = manageReservationAddon.FlightNumber;

            EnableUpdateButton();
        }


        /// <summary>
        /// Returns true only when both the flight number and the arrival time are non-empty.
        /// Whitespace counts as content, because IsNullOrEmpty is used.
        /// </summary>
        private bool ValidateUpdateButton()
        {


            if (string.IsNullOrEmpty(FlightNoEt.Text?.ToString()))
            {
                return false;
            }
            else if (string.IsNullOrEmpty(ArrivalTimeInputEt.Text?.ToString()))
            {
                return false;
            }


            return true;
        }
        private void EnableUpdateButton()
        {

            UpdateButton.Enabled = ValidateUpdateButton();
        }
        private void ChangeStatusBarColor()
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.native_Status_bar_bg_color)));
                (Activity as DashboardActivity)?.HideTabBar();
            }

        }
        void BackButton_Click(object sender, EventArgs e)
        {

            Activity.OnBackPressed();
        }
        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
            timePickerDialog?.Dismiss();
            // Pads each part to two digits, so hour 9 and minute 5 become "09:05".
            ArrivalTimeInputEt.Text = string.Format("{0:00}", hourOfDay) + ":" + string.Format("{0:00}", minute);
            EnableUpdateButton();
        }
        void OnFailureOkClik(object sender, EventArgs e)
        {

            // Guards against the dialog not having been created yet.
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }
        private void ShowUnexpectedErrorMessages()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, detailViewModel.Language.Unexpected_error_popup_title, detailViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            // Sizes the dialog to 80% of the screen width, so 1080 px gives 864 px; its height
            // wraps the content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ActionBar.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

    }
}

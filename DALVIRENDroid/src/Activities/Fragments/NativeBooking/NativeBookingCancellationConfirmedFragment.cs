/*
 * Shows the result screen after a reservation is cancelled or, when opened from the summary
 * payment flow, a screen saying the booking is still being processed. The IsFromSummaryPayment
 * flag chooses which view model supplies the texts and which numbers are listed: cancellation
 * numbers from the cancel output, or confirmation numbers from the selected rooms. OnCreateView
 * styles the status bar, looks up the views and fills them, and OnResume restyles the bar and
 * hides the dashboard tab bar. OnDestroy shows the tab bar again and then either notifies the
 * listener or resets the booking view model, depending on the same flag.
 */
using Fragment = Android.Support.V4.App.Fragment;
using System;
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
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingCancellationConfirmedFragment : Fragment
    {
        ImageView ActionBarCorssImageView;
        DalvirenCustomTextView TopBarTile;
        DalvirenCustomTextView CancellationConfirmedTV;
        DalvirenCustomTextView CancellationTextLabelTV;
        DalvirenCustomTextView CancellationValueTV;
        LinearLayout TopBarLL;
        LinearLayout ParentLL;
        LinearLayout CancellationLL;
        DalvirenCustomButton BackToMyReservationBtn;
        NativeBookingCancelReservationOutput cancelReservationOutput;
        UpcomingReservationDetailViewModel detailViewModel;
        NativeBookingViewModel nativeBookingViewModel;
        bool IsFromSummaryPayment;
        /// <summary>
        /// Told on destroy so the caller can refresh after a cancellation; it is not called in the
        /// summary payment case.
        /// </summary>
        Fragments.Reservations.IUpdateUiAfterManageReservation cancelListener;
        /// <summary>
        /// Which optional arguments are needed depends on IsFromSummaryPayment. When it is false,
        /// detailViewModel is dereferenced and output may be null. When it is true,
        /// nativeBookingViewModel is dereferenced.
        /// </summary>
        public NativeBookingCancellationConfirmedFragment(Fragments.Reservations.IUpdateUiAfterManageReservation cancelListener, UpcomingReservationDetailViewModel detailViewModel = null, NativeBookingCancelReservationOutput output = null, NativeBookingViewModel nativeBookingViewModel = null, bool IsFromSummaryPayment = false)
        {
            this.detailViewModel = detailViewModel;
            this.cancelReservationOutput = output;
            this.cancelListener = cancelListener;
            this.nativeBookingViewModel = nativeBookingViewModel;
            this.IsFromSummaryPayment = IsFromSummaryPayment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.native_booking_cancellation_confirmed_fragment, container, false);
            ChangeStatusBarColor();
            // Views must be looked up before InitializeData writes to them.
            InitializeView(view);
            InitializeData();
            return view;
        }


        private void InitializeView(View view)
        {
            TopBarLL = view.FindViewById<LinearLayout>(Resource.Id.native_booking_cancellation_confirmed__LL);

            TopBarTile = view.FindViewById<DalvirenCustomTextView>(Resource.Id.top_bar_tile);
            ActionBarCorssImageView = view.FindViewById<ImageView>(Resource.Id.action_bar_corss_image_view);
            ActionBarCorssImageView.Clickable = true;
            // The top bar cross and the bottom button share this handler, so both leave the screen
            // through the activity's back navigation.
            ActionBarCorssImageView.Click += BackButton_Click;
            ParentLL = view.FindViewById<LinearLayout>(Resource.Id.native_booking_cancellation_confirmed);
            CancellationConfirmedTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_cancellation_confirmed_text_view);

            CancellationLL = view.FindViewById<LinearLayout>(Resource.Id.native_booking_cancellation_confirmed_LL);
            CancellationTextLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_cancellation_confirmed_txt_label);
            CancellationValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.native_booking_cancellation_confirmed_txt_value);
            BackToMyReservationBtn = view.FindViewById<DalvirenCustomButton>(Resource.Id.native_booking_cancellation_confirmed_btn);
            BackToMyReservationBtn.Click += BackButton_Click;
        }

        void BackButton_Click(object sender, EventArgs e)
        {

            Activity.OnBackPressed();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();

            (Activity as DashboardActivity)?.ShowTabBar();
            // Only the cancellation flow reports back to the listener; the summary payment flow
            // instead resets the booking state below.
            if (cancelListener != null && !IsFromSummaryPayment)
            {
                cancelListener?.CallUpdateAfterCancelReservation();
            }

            if (IsFromSummaryPayment)
            {
                // Restores a transparent status bar. The following calls then clear the selected
                // apartment info, the applied voucher and the changed-dates flag on the shared
                // booking view model.
                UpdateBookStatusBar();

                nativeBookingViewModel.ApartmentInfoModel.ResetApartmentInfo();
                nativeBookingViewModel.VoucherInfoModel.HandleVoucherDiscarded();
                nativeBookingViewModel.IsDefaultDatesChanged = false;
            }
        }

        public void UpdateBookStatusBar()
        {
            // Runs only on Lollipop (API 21) and above. Translucent status is cleared and system
            // bar backgrounds are enabled so that SetStatusBarColor takes effect.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.Transparent)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
        }
        private void InitializeData()
        {
            if (!IsFromSummaryPayment)
            {
                ActionBarCorssImageView.Visibility = ViewStates.Visible;
                TopBarTile.Text = detailViewModel.Language.NB_Cancellation_Confirmed_screen_title;
                BackToMyReservationBtn.Text = detailViewModel.Language.NB_Cancellation_Confirmed_back_to_my_reservation;
                CancellationConfirmedTV.Text = detailViewModel.Language.NB_Cancellation_Confirmed_title;
                CancellationTextLabelTV.Text = detailViewModel.GetCancellationConfirmedMsg();
                var cancellationNumber = string.Empty;
                // Joins the cancellation numbers with commas and no trailing comma, so ["A1",
                // "B2"] gives "A1,B2". If the output or its list is null, comparing i with null is
                // false, so the loop does not run and the string stays empty.
                for (int i = 0; i < cancelReservationOutput?.CancellationNumber?.Count; i++)
                {
                    if (i == cancelReservationOutput.CancellationNumber.Count - 1)
                    {
                        cancellationNumber = cancellationNumber + cancelReservationOutput?.CancellationNumber[i];
                    }
                    else
                    {
                        cancellationNumber = cancellationNumber + cancelReservationOutput?.CancellationNumber[i] + ",";
                    }
                }


                // The localised label's placeholder is filled with an empty string, so the number
                // can be appended afterwards as a separate span and made bold.
                string cancelNO = string.Format(detailViewModel.Language.NB_Cancellation_Confirmed_your_description_no_is, "");

                SpannableStringBuilder builder = new SpannableStringBuilder();

                SpannableString labelSpan = new SpannableString(cancelNO);
                builder.Append(labelSpan);
                SpannableString numberSpan = new SpannableString(cancellationNumber);
                // The bold span covers the whole number string; ExclusiveExclusive keeps it from
                // spreading to text inserted at either edge.
                numberSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, numberSpan.Length(), SpanTypes.ExclusiveExclusive);
                builder.Append(numberSpan);

                // The Spannable buffer type keeps the bold span when the text is set.
                CancellationValueTV.SetText(builder, TextView.BufferType.Spannable);
            }
            else
            {
                // In the payment flow the cross is hidden, which leaves the bottom button as the
                // on-screen way out.
                ActionBarCorssImageView.Visibility = ViewStates.Gone;
                TopBarTile.Text = nativeBookingViewModel.Language.NB_Sabre_Fail_confirmation_title;
                BackToMyReservationBtn.Text = nativeBookingViewModel.Language.NB_Sabre_Fail_back_to_home;
                CancellationConfirmedTV.Text = nativeBookingViewModel.Language.NB_Sabre_Fail_we_are_processing_your_booking;
                CancellationTextLabelTV.Text = nativeBookingViewModel.GetConfirmationMsg();
                var conformationNumber = string.Empty;
                // Uses the same comma joining as above, over the selected rooms' confirmation
                // numbers; an empty list gives an empty string.
                for (int i = 0; i < nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count; i++)
                {
                    if (i == nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count - 1)
                    {
                        conformationNumber = conformationNumber + nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.ConfirmationNumber;
                    }
                    else
                    {
                        conformationNumber = conformationNumber + nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.ConfirmationNumber + ",";
                    }
                }
                string confNo = string.Format(nativeBookingViewModel.Language.NB_Sabre_Fail_your_booking_reference_no, "");

                SpannableStringBuilder builder = new SpannableStringBuilder();

                SpannableString labelSpan = new SpannableString(confNo);
                builder.Append(labelSpan);
                SpannableString numberSpan = new SpannableString(conformationNumber);
                numberSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, numberSpan.Length(), SpanTypes.ExclusiveExclusive);
                builder.Append(numberSpan);

                CancellationValueTV.SetText(builder, TextView.BufferType.Spannable);
            }
        }
        public override void OnResume()
        {
            base.OnResume();
            // Reapplied on every resume, not only on creation, so returning to this screen
            // restores its status bar colour and hidden tab bar.
            ChangeStatusBarColor();
            (Activity as DashboardActivity)?.HideTabBar();
        }
        private void ChangeStatusBarColor()
        {
            // Below Lollipop nothing changes, not even the tab bar, because the HideTabBar call is
            // also inside this check.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.native_Status_bar_bg_color)));
                (Activity as DashboardActivity)?.HideTabBar();
            }
        }
    }
}

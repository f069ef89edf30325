/*
 * Shows one reservation over the dashboard frame, in upcoming or past mode chosen by the
 * constructor. OnCreateView makes a CurrentReservation from it and builds two view models:
 * UpcomingReservationDetailViewModel, used for go-green and manage booking, and
 * ReservationDetailViewModel, used for the bill and the invoice email. It then binds and fills the
 * views. InitializeData starts the go-green estimate for an upcoming stay or loads the bill for a
 * past one. Service tiles come from GetServices, and a tap is dispatched by service name, mostly
 * to another fragment added over the same frame with a back-stack entry. Dialogs and view models
 * call back through the implemented interfaces.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.Activities.Fragments.Registration;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Color = Android.Graphics.Color;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    /// <summary>
    /// The details of one reservation over the dashboard: property, dates, confirmation number,
    /// room, guests and check-in status. An upcoming stay offers its services as tiles (check-in,
    /// manage booking, go green, guests, messages with the property); a past stay its bill and the
    /// invoice by email.
    /// </summary>
    public class UpcomingDetailFragment : DalvirenBaseFragment, IUpcomingReservationInteraction, IHandleBackNavigation, IUpcomingDetailUpdateStatusBar,
        IUpdateMsgBlueDotUi, IUpdateUiAfterManageReservation, IGoGreenConfirmationListener, ISendEmail
    {
        readonly Reservation SelectedReservation;
        readonly ReservationType SelectedReservationType;
        /// <summary>
        /// Null when opened from the past list or without a view model; check-in then skips the
        /// payment-status lookup.
        /// </summary>
        readonly ActiveReservationsViewModel ReservationViewModel;
        /// <summary>
        /// This object is handed to the edit guest, chat, bill and manage screens, and ShowGuests
        /// reads its guest list.
        /// </summary>
        CurrentReservation SelectedCurrentReservation;
        UpcomingReservationDetailViewModel DetailViewModel;
        ReservationDetailViewModel ReservationDetailViewModel;
        LangReservation langReservation;

        DalvirenCustomTextView TitleTextView, PropertyTextView, DatesTextView, ConfirmationTextView, RoomTextView, GuestsTextView, StatusTextView;
        DalvirenCustomTextView GoGreenMessageTextView, GoGreenSureTextView, GoGreenNoThanksTextView;
        ImageView BackButton, MailButton;
        LinearLayout GoGreenLayout;
        RecyclerView ServicesRecyclerView;
        PropertyAmenitiesAdapter ServicesAdapter;
        DalvirenSuccessDialog MessageDialog;
        /// <summary>
        /// Kept so that the go-green success message can quote the nights skipped from the latest
        /// estimate.
        /// </summary>
        GetGoGreenOutput GoGreenOutput;

        public UpcomingDetailFragment(Reservation reservation, ReservationType reservationType, ActiveReservationsViewModel reservationViewModel = null)
        {
            SelectedReservation = reservation;
            SelectedReservationType = reservationType;
            ReservationViewModel = reservationViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.UpcomingDetailFragment, container, false);
            // Reading the property name finds the property's details for the stay.
            var propertyName = SelectedReservation.PropertyName;
            // A reservation that is already a CurrentReservation is used as it is; any other is
            // converted.
            SelectedCurrentReservation = SelectedReservation as CurrentReservation ?? SelectedReservation.ConvertToCurrentReservation();
            // Existing property details are kept and filled from the reservation only when
            // missing, because GetServices builds the tiles from them.
            SelectedCurrentReservation.PropertyDetails = SelectedCurrentReservation.PropertyDetails ?? SelectedReservation.ReservationPropertyDetails;
            DetailViewModel = new UpcomingReservationDetailViewModel(this, SelectedCurrentReservation);
            ReservationDetailViewModel = new ReservationDetailViewModel(SelectedReservation);
            langReservation = DetailViewModel.Language;
            // Views are found first, because SetCopyRightLanguage and InitializeData write into
            // them.
            InitializeViews(view);
            SetCopyRightLanguage();
            InitializeData();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            (Activity as DashboardActivity)?.HideTabBar();
            // The status bar color is applied again on every resume.
            UpdateStatusBarColor();
        }

        public override void OnStop()
        {
            // Leaving always restores the dashboard's tab bar.
            base.OnStop();
            (Activity as DashboardActivity)?.ShowTabBar();
        }

        void InitializeViews(View view)
        {
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.upcomingDetailTitle);
            PropertyTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.upcomingPropertyTextView);
            DatesTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.upcomingDatesTextView);
            ConfirmationTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.upcomingConfirmationTextView);
            RoomTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.upcomingRoomTextView);
            GuestsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.upcomingGuestsTextView);
            StatusTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.upcomingStatusTextView);
            GoGreenLayout = view.FindViewById<LinearLayout>(Resource.Id.goGreenLayout);
            GoGreenMessageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.goGreenMessageTextView);
            GoGreenSureTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.goGreenSureTextView);
            GoGreenNoThanksTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.goGreenNoThanksTextView);
            GoGreenSureTextView.Clickable = true;
            // The flag tells the dialog whether it confirms opting in (true) or opting out
            // (false); it comes back as IsClickOnSure.
            GoGreenSureTextView.Click += (sender, e) => new GoGreenConfirmationDialog(Activity, this, langReservation, true).ShowDialog();
            GoGreenNoThanksTextView.Clickable = true;
            GoGreenNoThanksTextView.Click += (sender, e) => new GoGreenConfirmationDialog(Activity, this, langReservation, false).ShowDialog();
            BackButton = view.FindViewById<ImageView>(Resource.Id.upcomingDetailBackButton);
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) => GoBackFromCurrentFragment();
            MailButton = view.FindViewById<ImageView>(Resource.Id.upcomingDetailMailButton);
            MailButton.Clickable = true;
            // The dialog is prefilled with the profile's email, which may be null when there is no
            // user or profile.
            MailButton.Click += (sender, e) => new SendMailCustomDialog(Activity, langReservation, this, ReservationDetailViewModel.User?.profile?.email).ShowDialog();
            ServicesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.upcomingServicesRecyclerView);
            ServicesRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
        }

        public override void SetCopyRightLanguage()
        {
            TitleTextView.Text = langReservation.Checkout_view_reservation_details;
            GoGreenSureTextView.Text = langReservation.Current_reservation_with_mobile_key_sure;
            GoGreenNoThanksTextView.Text = langReservation.Current_reservation_with_mobile_key_no_thanks;
        }

        /// <summary>
        /// The guest line, from the list that edit guest changes; edit guest asks for it again when it closes over this screen.
        /// </summary>
        public void ShowGuests()
        {
            // Guest names are joined with ", ". For example, guests Ann Lee and Bo Kim give the
            // total-guests label followed by "Ann Lee, Bo Kim".
            GuestsTextView.Text = langReservation.Reservation_details_total_guests + " " + string.Join(", ", SelectedCurrentReservation.Guests.ConvertAll(g => g.FirstName + " " + g.LastName));
        }

        void InitializeData()
        {
            PropertyTextView.Text = SelectedReservation.PropertyName;
            DatesTextView.Text = SelectedReservation.CheckInDisplayDate + " - " + SelectedReservation.CheckOutDisplayDate;
            ConfirmationTextView.Text = langReservation.Checkout_confirmation_number + " " + SelectedReservation.ConfirmationNumber;
            RoomTextView.Text = langReservation.Checkout_room_type + " " + SelectedReservation.ApartmentName;
            ShowGuests();
            // The ready-to-check-in bubble shows only for an upcoming stay that can show it;
            // otherwise the status line is cleared.
            StatusTextView.Text = SelectedReservationType == ReservationType.Upcoming && SelectedReservation.CanShowReadyToCheckInBubble ? SelectedReservation.BubbleMessage : "";
            // The tile list is built once here; UpdateBlueDot later only redraws it.
            ServicesAdapter = new PropertyAmenitiesAdapter(GetServices());
            ServicesAdapter.ItemClick += ServicesAdapter_ItemClick;
            ServicesRecyclerView.SetAdapter(ServicesAdapter);
            if (SelectedReservationType == ReservationType.Upcoming)
            {
                // Upcoming stays ask for the go-green estimate; the block stays as laid out until
                // ShowGoGreen runs.
                DetailViewModel.GetGogreenEstimates();
            }
            else if (SelectedReservationType == ReservationType.Past)
            {
                // Past stays load the bill, which decides whether the mail icon appears.
                LoadBill();
            }
        }

        /// <summary>
        /// The services of an upcoming stay that its property offers, check-in only once the stay
        /// can check in and still has its registration or payment to do; a past stay has its bill.
        /// </summary>
        List<PropertyServices> GetServices()
        {
            var services = new List<PropertyServices>();
            // With no property details, an upcoming stay gets no tiles at all.
            var propertyServices = SelectedCurrentReservation.PropertyDetails?.GetServices() ?? new List<PropertyServices>();
            if (SelectedReservationType == ReservationType.Upcoming)
            {
                // Check-in needs both the bubble flag and a next step of registration or payment.
                // For example, a ready stay whose next screen is some other step gets no check-in
                // tile.
                var canCheckIn = SelectedReservation.CanShowReadyToCheckInBubble
                    && (SelectedReservation.ReservationNavigation == NavigationScreen.RegisterScreen || SelectedReservation.ReservationNavigation == NavigationScreen.PaymentScreen);
                foreach (var service in propertyServices)
                {
                    // Disabled services are skipped whatever their name.
                    if (!service.Enabled)
                    {
                        continue;
                    }
                    // Only these four names become tiles; any other enabled service is dropped.
                    if ((service.ServiceName == "IsCheckinEnabled" && canCheckIn) || service.ServiceName == "IsModifyBookingEnabled"
                        || service.ServiceName == "IsEditGuestEnabled" || service.ServiceName == "IsChatEnabled")
                    {
                        services.Add(service);
                    }
                }
            }
            else if (SelectedReservationType == ReservationType.Past)
            {
                // A past stay always gets exactly one tile, the bill, whatever its property
                // offers.
                services.Add(new PropertyServices { ServiceName = "IsViewBillEnabled", Enabled = true });
            }
            return services;
        }

        async void LoadBill()
        {
            await ReservationDetailViewModel.GetReservationDetailsByResID(SelectedReservation, true);
            // The mail icon is shown or hidden only once the bill has loaded, according to
            // CanShowMailIcon.
            Activity?.RunOnUiThread(() => MailButton.Visibility = ReservationDetailViewModel.CanShowMailIcon ? ViewStates.Visible : ViewStates.Gone);
        }

        void ServicesAdapter_ItemClick(object sender, int position)
        {
            // These names match the ones GetServices produces; a tile with any other name does
            // nothing.
            switch (ServicesAdapter.AmenitiesList[position].ServiceName)
            {
                case "IsCheckinEnabled":
                    StartCheckIn();
                    break;
                case "IsModifyBookingEnabled":
                    OpenManageReservation();
                    break;
                case "IsEditGuestEnabled":
                    AddOverDashboard(new EditGuestFragment(SelectedCurrentReservation));
                    break;
                case "IsChatEnabled":
                    AddOverDashboard(new MsgObmenexGuardListFragment(SelectedCurrentReservation, null, this));
                    break;
                case "IsViewBillEnabled":
                    AddOverDashboard(new ViewBillFragment(SelectedCurrentReservation));
                    break;
            }
        }

        /// <summary>
        /// The registration form first; with the form done and the payment left, the summary of
        /// the charges still due.
        /// </summary>
        async void StartCheckIn()
        {
            var reservations = new List<Reservation> { SelectedReservation };
            // The payment lookup runs only when payment is the next step and a reservations view
            // model was given; otherwise the form opens directly.
            if (SelectedReservation.ReservationNavigation == NavigationScreen.PaymentScreen && ReservationViewModel != null)
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                var paymentStatus = await ReservationViewModel.GetPaymentStatus(reservations);
                DalvirenProgressIndicator.Instance.StopLoader();
                // If the fresh status names any other next screen, or none, nothing opens. For
                // example, a payment settled elsewhere returns here without starting the form.
                if (paymentStatus?.NextScreen != NavigationScreen.PaymentScreen)
                {
                    return;
                }
                // The form activity reads these static fields, so they must be set before
                // StartActivity.
                ReservationRegistrationFormActivity.ReservationCharges = paymentStatus.ReservationCharges;
            }
            ReservationRegistrationFormActivity.SelectedReservations = reservations;
            StartActivity(new Android.Content.Intent(Activity, typeof(ReservationRegistrationFormActivity)));
        }

        async void OpenManageReservation()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // The manage screen opens only after its details are fetched, and this fragment is
            // passed to it as the listener for updates.
            await DetailViewModel.GetManageReservationDetails();
            DalvirenProgressIndicator.Instance.StopLoader();
            AddOverDashboard(new NativeBookingManageReservtionFragment(DetailViewModel, Resource.Id.DASHBOARD_FrameLayout, this));
        }

        void AddOverDashboard(Android.Support.V4.App.Fragment fragment)
        {
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.DASHBOARD_FrameLayout, fragment);
            // The open transition is used, and the back-stack entry lets back remove the added
            // screen.
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        public void ShowGoGreen(GetGoGreenOutput goGreenOutput)
        {
            GoGreenOutput = goGreenOutput;
            Activity?.RunOnUiThread(() =>
            {
                // A null estimate hides the whole go-green block.
                if (goGreenOutput == null)
                {
                    GoGreenLayout.Visibility = ViewStates.Gone;
                    return;
                }
                GoGreenLayout.Visibility = ViewStates.Visible;
                GoGreenMessageTextView.Text = langReservation.GetGoGreenMessageText(goGreenOutput.SkipHousekeeping, goGreenOutput.GoGreenPoints);
                // A read-only estimate shows its message but hides both buttons, so no choice can
                // be made.
                GoGreenSureTextView.Visibility = goGreenOutput.IsReadOnly ? ViewStates.Gone : ViewStates.Visible;
                GoGreenNoThanksTextView.Visibility = goGreenOutput.IsReadOnly ? ViewStates.Gone : ViewStates.Visible;
            });
        }

        public async void YesActionButtonClick(bool IsClickOnSure)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // The choice is sent first, and the local flags change only if the save succeeds.
            var saved = await ReservationManager.GetInstance().SaveGoGreen(SelectedCurrentReservation, IsClickOnSure);
            DalvirenProgressIndicator.Instance.StopLoader();
            if (saved)
            {
                // Both objects are updated, because the converted CurrentReservation can be a
                // separate instance from the one passed in.
                SelectedReservation.GoGreenUserAccepted = IsClickOnSure;
                SelectedCurrentReservation.GoGreenUserAccepted = IsClickOnSure;
                ShowMessage(langReservation.Current_reservation_with_mobile_key_go_green, IsClickOnSure ? langReservation.GetGoGreenSuccessMessage(GoGreenOutput?.TotalNightSkipped) : langReservation.Go_Green_you_would_like_to_opt_out);
                // The estimate is requested again so the block reflects the saved choice.
                DetailViewModel.GetGogreenEstimates();
            }
            else
            {
                ShowMessage(langReservation.Unexpected_error_popup_title, langReservation.Unexpected_error_popup_message);
            }
        }

        public void NoActionButtonClick(bool IsClickOnSure)
        {
        }

        public async void SendEmail()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // The confirmation shows only when the invoice email reports success; otherwise
            // nothing is shown.
            var sent = await ReservationDetailViewModel.EmailInvoice();
            DalvirenProgressIndicator.Instance.StopLoader();
            if (sent)
            {
                ShowMessage(langReservation.Email_popup_invoice_sent, langReservation.Email_popup_you_will_receive_shortly);
            }
        }

        void ShowMessage(string title, string message)
        {
            MessageDialog = new DalvirenSuccessDialog(Activity, title, message, (sender, e) => MessageDialog?.HideDialog());
            MessageDialog.ShowDialog();
        }

        public void GoBackFromCurrentFragment(bool IsFromCancelledReservation = false)
        {
            // Removes this fragment in its own transaction, then pops the back stack.
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Remove(this);
            transaction.Commit();
            Activity.SupportFragmentManager.PopBackStack();
        }

        public void UpdateStatusBarColor()
        {
            // SetStatusBarColor exists only from Lollipop, so older devices keep their color.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.DalvirenColorCocoaBrown)));
        }

        public void UpdateBlueDot()
        {
            // Redraws the existing tiles, such as a chat tile's unread dot, without rebuilding the
            // list.
            ServicesAdapter?.NotifyDataSetChanged();
        }

        /// <summary>
        /// A cancelled booking leaves the upcoming list, which reloads itself; its details close.
        /// </summary>
        public void CallUpdateAfterCancelReservation()
        {
            // Closes these details once the booking is cancelled.
            GoBackFromCurrentFragment(true);
        }
    }
}

/*
 * Shows the stays in progress from the ActiveReservationsViewModel passed in, and tiles for the
 * services of the selected stay's property. The selection lives in the view model as
 * SelectedCurrentReservationIndex, and SelectedReservation reads it back on each use. Tiles, the
 * four shortcut texts and the notification entry points add a screen over DASHBOARD_FrameLayout on
 * the back stack. Feedback, emergency and check-out instead open the web screen, the dialer or the
 * registration host, and check-out hands its outcome over through that activity's static
 * properties. The go-green dialog calls back here to save the choice.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.Events;
using DALVIREN.Droid.Activities.Fragments.HealthDeclaration;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using DALVIREN.Droid.Activities.Fragments.MobileKey;
using DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard;
using DALVIREN.Droid.Activities.Fragments.Registration;
using DALVIREN.Droid.Activities.Fragments.ReportDefect;
using DALVIREN.Droid.Activities.Fragments.RequestService;
using DALVIREN.Droid.Activities.Fragments.SafflokMobileKey;
using DALVIREN.Droid.Activities.Fragments.SocialWall;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    /// <summary>
    /// The current stay tab: the stays in progress (tapping one selects it) and the services of
    /// the selected one as tiles (mobile key, requests, defects, messages with the property,
    /// events, social wall, guests, feedback, bill, health form, go green, check-out), each
    /// opened over the dashboard. Notifications about a stay open the same screens.
    /// </summary>
    public class CurrentReservationFragment : Fragment, IGoGreenConfirmationListener
    {
        /// <summary>
        /// Shared with the caller; it holds the stays, the selection, and the check-out, feedback
        /// and go-green prompts.
        /// </summary>
        ActiveReservationsViewModel reservationViewModel;
        LangReservation langReservation;
        DalvirenCustomTextView requestServiceTextView, reportDefectTextView, messagesTextView, socialWallTextView, selectedStayTextView;
        RecyclerView servicesRecyclerView;
        PropertyAmenitiesAdapter servicesAdapter;
        DalvirenSuccessDialog messageDialog;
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
            adapter.ItemClick += (sender, position) =>
            {
                // The tapped row's position becomes the view model's selection, so adapter
                // positions are taken to match the view model's list of current stays.
                reservationViewModel.SelectedCurrentReservationIndex = position;
                ShowSelectedStay();
            };
            selectedStayTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentSelectedStayTextView);
            servicesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.currentServicesRecyclerView);
            servicesRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            requestServiceTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentRequestServiceTextView);
            reportDefectTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentReportDefectTextView);
            messagesTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentMessagesTextView);
            socialWallTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.currentSocialWallTextView);
            // Uses null-conditional access, so a missing view model or language leaves the texts
            // empty instead of throwing.
            langReservation = reservationViewModel?.Language;
            requestServiceTextView.Text = langReservation?.Request_service_title;
            reportDefectTextView.Text = langReservation?.Report_defect_status_report_defect;
            messagesTextView.Text = langReservation?.Current_reservation_3apartment_help_you;
            socialWallTextView.Text = langReservation?.Notification_all_social_wall;
            requestServiceTextView.Clickable = true;
            // The shortcuts read the selected stay when tapped, not when the view was built.
            requestServiceTextView.Click += (s, e) => MoveToNotificationRequestFragment(null, SelectedReservation);
            reportDefectTextView.Clickable = true;
            reportDefectTextView.Click += (s, e) => MoveToNotificationReportDefectFragment(null, SelectedReservation);
            messagesTextView.Clickable = true;
            messagesTextView.Click += (s, e) => MoveToNotificationPrivateMessagingFragment(null, SelectedReservation);
            socialWallTextView.Clickable = true;
            socialWallTextView.Click += (s, e) => OpenSocialWall(SelectedReservation);
            // Draws the list and the services from what the view model already holds.
            UpdateCurrentReservationListAfterRetrieve(reservationViewModel?.CurrentReservations);
            return view;
        }

        /// <summary>
        /// Evaluated on every use, so it always follows the latest selection in the view model.
        /// </summary>
        CurrentReservation SelectedReservation => reservationViewModel?.GetSelectedCurrentReservationItem();

        /// <summary>
        /// Called with new lists after the stays are fetched again. The selection index is not
        /// touched here.
        /// </summary>
        public void UpdateCurrentReservationListAfterRetrieve(List<CurrentReservation> currentReservations)
        {
            adapter.UpdateList(currentReservations);
            ShowSelectedStay();
        }

        /// <summary>
        /// Another name for the same update, for callers that use it.
        /// </summary>
        public void CurrentReservationListUpdateAfterRetrieve(List<CurrentReservation> currentReservations)
        {
            UpdateCurrentReservationListAfterRetrieve(currentReservations);
        }

        /// <summary>
        /// The selected stay and the services its property offers for it.
        /// </summary>
        void ShowSelectedStay()
        {
            // Before OnCreateView only the adapter gets the list. The stay and its services are
            // drawn once the view is built.
            if (servicesRecyclerView == null)
            {
                return;
            }
            var reservation = SelectedReservation;
            // Joins the property, the room and the confirmation number; for example "Harbour 512
            // (98)". No selected stay gives an empty line.
            selectedStayTextView.Text = reservation == null ? "" : reservation.PropertyName + " " + reservation.RoomNumber + " (" + reservation.ConfirmationNumber + ")";
            // A new adapter is bound on each selection. With no stay, no property details or no
            // services, the tile list is empty.
            servicesAdapter = new PropertyAmenitiesAdapter(reservation?.PropertyDetails?.PropertyServices ?? new List<PropertyServices>());
            servicesAdapter.ItemClick += ServicesAdapter_ItemClick;
            servicesRecyclerView.SetAdapter(servicesAdapter);
        }

        void ServicesAdapter_ItemClick(object sender, int position)
        {
            var service = servicesAdapter.AmenitiesList[position];
            var reservation = SelectedReservation;
            // Disabled tiles, and taps when no stay is selected, do nothing.
            if (!service.Enabled || reservation == null)
            {
                return;
            }
            // The tile is matched on its service name string exactly as spelled here. Names not
            // listed do nothing.
            switch (service.ServiceName)
            {
                case "IsMobileKeyEnabled":
                    // Compares the vendor text with the enum name. Every other vendor value gets
                    // the generic mobile key screen.
                    if (reservation.MobileKeyVendorType == MobileKeyVenderType.Saflok.ToString())
                    {
                        AddOverDashboard(new SafflockMobileKeyRequestFragment(reservation));
                    }
                    else
                    {
                        AddOverDashboard(new MobileKeyUnlockingRequestFragment(reservation));
                    }
                    break;
                case "IsServiceRequestEnabled":
                    MoveToNotificationRequestFragment(null, reservation);
                    break;
                case "IsReportDefectsEnabled":
                    MoveToNotificationReportDefectFragment(null, reservation);
                    break;
                case "IsChatEnabled":
                    MoveToNotificationPrivateMessagingFragment(null, reservation);
                    break;
                case "IsEventsEnabled":
                    AddOverDashboard(new EventsListFragment(reservation));
                    break;
                case "IsSocailWallEnabled":
                    OpenSocialWall(reservation);
                    break;
                case "IsEditGuestEnabled":
                    AddOverDashboard(new EditGuestFragment(reservation));
                    break;
                case "IsViewBillEnabled":
                    AddOverDashboard(new ViewBillFragment(reservation));
                    break;
                case "IsHealthDeclarationEnabled":
                    // The health form for just this stay, wrapped in a one-item list.
                    AddOverDashboard(new HealthDeclarationBaseFragment(new List<Reservation> { reservation }, false));
                    break;
                case "IsinHouseFeedbackEnabled":
                    var feedbackIntent = new Intent(Activity, typeof(RWDActivity));
                    feedbackIntent.PutExtra("ActionBarLabel", langReservation.Checkout_feedback);
                    // The feedback page opens in the web screen under the localized feedback
                    // title.
                    feedbackIntent.PutExtra("LoadUrl", reservationViewModel.GetFeedBackUrl(reservation));
                    StartActivity(feedbackIntent);
                    break;
                case "IsEmergencyEnabled":
                    // ActionDial opens the dialer with the property's emergency number filled in;
                    // the call is not placed automatically.
                    StartActivity(new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + reservation.PropertyDetails.EmergencyHelpNumber)));
                    break;
                case "GoGreeenEnabled":
                    // Passes whether the guest has not accepted go green yet; the answer comes
                    // back through YesActionButtonClick.
                    new GoGreenConfirmationDialog(Activity, this, langReservation, !reservation.GoGreenUserAccepted).ShowDialog();
                    break;
                case "IsCheckOutEnabled":
                    // The view model asks for confirmation first. The check-out runs from its
                    // callback on the UI thread, and not at all once the fragment has no activity.
                    reservationViewModel.ConfirmCheckoutReservation(() => Activity?.RunOnUiThread(() => CheckOut(reservation)));
                    break;
            }
        }

        /// <summary>
        /// A paid stay ends at once and shows the check-out result; a stay with charges due goes to
        /// the summary of charges and pays them first.
        /// </summary>
        async void CheckOut(CurrentReservation reservation)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var checkout = await reservationViewModel.HandleCheckOutClick(reservation);
            DalvirenProgressIndicator.Instance.StopLoader();
            // Outcomes are checked in order: no answer, front desk needed, already finished, then
            // payment due. Any other answer does nothing.
            if (checkout == null)
            {
                reservationViewModel.ShowSomethingWentWrong();
            }
            else if (checkout.ShowFrontDeskAlert)
            {
                reservationViewModel.ShowFrontDeskMessage(null);
            }
            else if (checkout.ShowCheckoutSuccessAlert)
            {
                // The activity's OnCreate reads and clears this static flag, so it must be set
                // before StartActivity. The activity then opens straight on the check-out result.
                ReservationRegistrationFormActivity.CheckoutCompleted = true;
                StartActivity(new Intent(Activity, typeof(ReservationRegistrationFormActivity)));
                // Fetches the stays again after the result screen has been started.
                await reservationViewModel.GetReservations(true);
            }
            else if (checkout.NextScreen == NavigationScreen.PaymentScreen)
            {
                // The charges go through the static property, and the activity opens on the
                // summary of charges with them. Like the flag, the activity clears it in OnCreate.
                ReservationRegistrationFormActivity.ReservationCharges = checkout.ReservationCharges;
                StartActivity(new Intent(Activity, typeof(ReservationRegistrationFormActivity)));
            }
        }

        public async void YesActionButtonClick(bool IsClickOnSure)
        {
            // The stay is read when the answer arrives, not when the dialog was opened.
            var reservation = SelectedReservation;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var saved = await ReservationManager.GetInstance().SaveGoGreen(reservation, IsClickOnSure);
            DalvirenProgressIndicator.Instance.StopLoader();
            if (saved)
            {
                // The stay's flag changes only when the save succeeds, so a failed save leaves its
                // go-green state as it was.
                reservation.GoGreenUserAccepted = IsClickOnSure;
            }
            // A save with yes shows the success text and a save with no shows the opt-out text. A
            // failed save shows the unexpected error text, all under the go-green title.
            messageDialog = new DalvirenSuccessDialog(Activity, langReservation.Current_reservation_with_mobile_key_go_green,
                saved ? (IsClickOnSure ? langReservation.GetGoGreenSuccessMessage(null) : langReservation.Go_Green_you_would_like_to_opt_out) : langReservation.Unexpected_error_popup_message,
                (s, e) => messageDialog?.HideDialog());
            messageDialog.ShowDialog();
        }

        public void NoActionButtonClick(bool IsClickOnSure)
        {
        }

        public void MoveToNotificationReportDefectFragment(string requestId, CurrentReservation currentReservation)
        {
            // With no stay given, the selected one is used; notifications pass their own stay.
            AddOverDashboard(new ReportDefectRootFragment(currentReservation ?? SelectedReservation));
        }

        public void MoveToNotificationRequestFragment(string requestId, CurrentReservation currentReservation)
        {
            AddOverDashboard(new RequestServiceRootFragment(currentReservation ?? SelectedReservation));
        }

        public void MoveToNotificationPrivateMessagingFragment(string requestId, CurrentReservation currentReservation)
        {
            // Passes the request id from the notification on to the messaging list, along with the
            // stay.
            AddOverDashboard(new MsgObmenexGuardListFragment(currentReservation ?? SelectedReservation, requestId, null));
        }

        public void MoveToSocialWallFragment(string postId, CurrentReservation currentReservation, string commentId, string postCommentDeleted)
        {
            // Missing ids become empty strings, the same values OpenSocialWall passes.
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

        /// <summary>
        /// A member who has a nickname on the wall goes straight to its posts; else the welcome
        /// screen asks for one.
        /// </summary>
        void OpenSocialWall(CurrentReservation reservation)
        {
            // Reads the wall user name from the shared app data each time. A missing profile
            // counts as having no name.
            if (string.IsNullOrEmpty(AppSingletonHelper.Current.ObmenexUserData?.ProfileDto?.UserName))
                AddOverDashboard(new SocialWallFragment(reservation));
            else
                AddOverDashboard(new HomeFeedRootFragment(reservation, "", "", ""));
        }

        void AddOverDashboard(Fragment fragment)
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.DASHBOARD_FrameLayout, fragment);
            // Uses the standard fragment-open transition. It is added to the back stack, so back
            // pops it and returns to this tab.
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }
}

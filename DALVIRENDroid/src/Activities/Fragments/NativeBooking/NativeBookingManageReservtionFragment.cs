/*
 * Shows a single upcoming reservation and lets the guest cancel it, modify it, or edit
 * airport-transfer add-on details. The fragment is built from a reservation detail view model, a
 * container id and a listener, all passed to the constructor. OnCreateView finds every view and
 * then fills them from the view model's manageReservationOutput and ReservationDetail, showing or
 * hiding each price and payment row based on that data. Cancel and modify clicks go through chains
 * of popups that call the view model and then add another fragment to the same container on the
 * back stack. The edit-details fragment and the add-ons adapter call back into this fragment's
 * public methods, and the stored add-on position links those calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.Reservations;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Java.Lang;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Implements INativeBookingManageReservtionFragment, so the add-ons adapter and the
    /// airport-transfer edit fragment can call EditDetailsPerItemClick,
    /// UpdateAirportTransferDetails and IsFromModifyConfirmReservation on it.
    /// </summary>
    public class NativeBookingManageReservtionFragment : Android.Support.V4.App.Fragment, INativeBookingManageReservtionFragment
    {
        DalvirenCustomTextView TopBarTileTV;
        DalvirenCustomTextView CancelReservationTV;
        DalvirenCustomTextView ModifyReservationTV;
        DalvirenCustomTextView PaymentDescTV;
        ImageView BackButton;
        ImageView CardImage;
        RecyclerView AirportaddonsRecyclerView;
        DalvirenCustomTextView PropertyNameTV;
        DalvirenCustomTextView PropertyAddressTV;
        DalvirenCustomTextView PropertyNumberTV;
        DalvirenCustomTextView ConfirmationLabelTV;

        DalvirenCustomTextView ConfirmationValueTV;
        DalvirenCustomTextView ChekiInLabelTV;
        DalvirenCustomTextView ChekOutLabelTV;
        DalvirenCustomTextView ChekInValueTV;
        DalvirenCustomTextView ChekOutValueTV;
        DalvirenCustomTextView ChekInTimeTV;
        DalvirenCustomTextView ChekOutTimeTV;
        DalvirenCustomTextView RoomNoLabelTV;
        DalvirenCustomTextView RoomTypeTV;
        DalvirenCustomTextView RoomRatePlanNameTV;
        DalvirenCustomTextView GuestNameLabelTV;
        DalvirenCustomTextView GuestNameValueTV;
        DalvirenCustomTextView TotalGuestsLabelTV;
        DalvirenCustomTextView TotalGuestsValueTV;
        DalvirenCustomTextView AddOnsLabelTextTV;

        DalvirenCustomTextView CancellationPolicylabelTV;
        DalvirenCustomTextView CancellationPolicyTextTV;
        DalvirenCustomTextView MoreDetailsTV;
        DalvirenCustomTextView ApartmentNameLabelTV;
        DalvirenCustomTextView ApartmentRateLabelTV;
        DalvirenCustomTextView AddOnsLabelTV;
        DalvirenCustomTextView AddOnsValueTV;
        DalvirenCustomTextView VoucherRedeemedLabelTV;
        DalvirenCustomTextView VoucherRedeemedRateTV;
        DalvirenCustomTextView PointsRedeemedLabelTV;
        DalvirenCustomTextView PointsRedeemedRateTV;
        DalvirenCustomTextView PointsMatchPromotionLabelTV;
        DalvirenCustomTextView PointsMatchPromotionValueTV;
        DalvirenCustomTextView FeesTaxesValueTV;
        DalvirenCustomTextView FeesTaxesLabelTV;
        DalvirenCustomTextView AmountPaidValueTV;
        DalvirenCustomTextView AmountPaidLabelTextTV;
        DalvirenCustomTextView PrefCurrValueTV;
        DalvirenCustomTextView PreffCurrLabelTextTV;
        DalvirenCustomTextView AlternateCurrLabelTextTV;
        DalvirenCustomTextView EarningLabelTextTV;
        DalvirenCustomTextView SpecialRequestLabelTextTV;
        DalvirenCustomTextView SpecialRequestValueTV;
        DalvirenCustomTextView PaymentInfoLabelTextTV;
        DalvirenCustomTextView CardHolderNameTV;
        DalvirenCustomTextView CardEndingLabelTV;

        LinearLayout topbarLL;
        LinearLayout ParentLayoutLL;
        LinearLayout ConfirmationLL;
        LinearLayout ReservationLL;
        LinearLayout CheckInLL;
        LinearLayout CheckInValueLL;
        LinearLayout CheckInTimevalueLL;
        LinearLayout NoOfRoomLL;
        LinearLayout GuesDetailstLL;
        LinearLayout GuestNameLL;
        LinearLayout TotalGuestsLL;
        LinearLayout TotalGuestsValueLL;
        LinearLayout AddOnsLL;
        LinearLayout CancellationPolicyLL;
        LinearLayout ChargesLL;
        LinearLayout AmountPaidLL;
        LinearLayout EarningLabelBackgroundLL;
        LinearLayout SpecialReqLL;
        LinearLayout PaymentinfoParentLayout;
        LinearLayout CardDetailsLL;
        LinearLayout VoucherRedeemedRL;


        RelativeLayout ApartmentNameRL;
        RelativeLayout AddOnsLabelRL;
        RelativeLayout PointsRedeemedRL;
        RelativeLayout PointsMatchPromotionRL;
        RelativeLayout FeesTaxesRL;
        RelativeLayout AmountPaidRL;
        RelativeLayout PreferrencedCurrencyRL;
        RelativeLayout PaymentRL;

        /// <summary>
        /// Source of all text, amounts and flags shown here, and the object that runs the cancel
        /// and popup-decision calls. It is set only in the constructor.
        /// </summary>
        UpcomingReservationDetailViewModel detailViewModel;

        /// <summary>
        /// True while the cancellation policy text is clipped to two lines. It is set when the
        /// post-layout check finds more than two lines, and flipped on each More Details tap.
        /// </summary>
        bool isTextCollapsed;
        /// <summary>
        /// Kept as a field so the cancel confirmation popup stays referenced while it is on screen.
        /// </summary>
        NativeBookingCancelBookingPopUp nativeBookingCancelBookingPopUp;
        /// <summary>
        /// Id of the layout that hosts this fragment. Every screen opened from here is added into
        /// the same container.
        /// </summary>
        int containerviewId;

        /// <summary>
        /// Holds the most recent error dialog, so OnFailureOkClik hides the one that is currently
        /// shown.
        /// </summary>
        DalvirenSuccessDialog failureDialog;

        /// <summary>
        /// Shared by the modify-reservation popup and the cancel-with-voucher-list popup. Each new
        /// popup replaces the previous reference.
        /// </summary>
        DalvirenSuccessDialog ModifyClickDialog;

        NativeBookingManageReservationAddOnsAdapter adapter;
        /// <summary>
        /// Index of the add-on whose edit screen was last opened. UpdateAirportTransferDetails
        /// reads it later, so it must stay valid until that callback runs.
        /// </summary>
        int AirportAddonPosition;
        /// <summary>
        /// Time of the last accepted Modify click, in milliseconds from
        /// SystemClock.ElapsedRealtime, used to ignore repeated taps.
        /// </summary>
        long mLastClickTime;
        /// <summary>
        /// Informed after a completed change. It is handed to the cancellation-confirmed screen and
        /// called in OnDestroy when the modify-confirm flag is set.
        /// </summary>
        IUpdateUiAfterManageReservation cancelListener;
        /// <summary>
        /// Set through IsFromModifyConfirmReservation. OnDestroy checks it to decide whether to
        /// restore the tab bar and notify cancelListener.
        /// </summary>
        bool IsFromModifyConfirmReservationFragment;
        /// <summary>
        /// Only stores the three arguments. Views are not touched here because they do not exist
        /// until OnCreateView.
        /// </summary>
        public NativeBookingManageReservtionFragment(UpcomingReservationDetailViewModel detailViewModel1, int containerviewId1, IUpdateUiAfterManageReservation cancelListener1)
        {
            detailViewModel = detailViewModel1;
            containerviewId = containerviewId1;
            cancelListener = cancelListener1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The third argument is false, so the inflated layout is not attached to the container
            // here; the fragment manager attaches the returned view.
            var view = inflater.Inflate(Resource.Layout.RootNativeBookingManageReservtionFragment, container, false);
            ChangeStatusBarColor();
            // InitializeView must run before InitializeData, because InitializeData writes to the
            // view fields that InitializeView assigns.
            InitializeView(view);
            InitializeData();
            return view;
        }

        /// <summary>
        /// Looks up every view by id from the inflated layout and wires the back, cancel and modify
        /// click handlers. The More Details handler is attached later in InitializeData.
        /// </summary>
        private void InitializeView(View view)
        {
            topbarLL = view.FindViewById<LinearLayout>(Resource.Id.topbarLL);
            ParentLayoutLL = view.FindViewById<LinearLayout>(Resource.Id.ParentLayoutLL);


            TopBarTileTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TopBarTileTV);
            PropertyNameTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyNameTV);
            PropertyAddressTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyAddressTV);
            PropertyNumberTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyNumberTV);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;

            ConfirmationLL = view.FindViewById<LinearLayout>(Resource.Id.ConfirmationLL);
            ConfirmationLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ConfirmationLabelTV);
            CancelReservationTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CancelReservationTV);
            CancelReservationTV.Clickable = true;
            CancelReservationTV.Click += CancelReservationButton_Click;

            ReservationLL = view.FindViewById<LinearLayout>(Resource.Id.ReservationLL);
            ConfirmationValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ConfirmationValueTV);

            CheckInLL = view.FindViewById<LinearLayout>(Resource.Id.CheckInLL);
            ChekiInLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChekiInLabelTV);
            ChekOutLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChekOutLabelTV);

            CheckInValueLL = view.FindViewById<LinearLayout>(Resource.Id.CheckInValueLL);
            ChekInValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChekInValueTV);
            ChekOutValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChekOutValueTV);

            CheckInTimevalueLL = view.FindViewById<LinearLayout>(Resource.Id.CheckInTimevalueLL);
            ChekInTimeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChekInTimeTV);
            ChekOutTimeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChekOutTimeTV);

            NoOfRoomLL = view.FindViewById<LinearLayout>(Resource.Id.NoOfRoomLL);
            RoomNoLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomNoLabelTV);
            ModifyReservationTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ModifyReservationTV);
            ModifyReservationTV.Clickable = true;
            ModifyReservationTV.Click += ModifyReservationButton_Click;

            RoomTypeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomTypeTV);
            RoomRatePlanNameTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomRatePlanNameTV);

            GuesDetailstLL = view.FindViewById<LinearLayout>(Resource.Id.GuesDetailstLL);
            GuestNameLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GuestNameLabelTV);

            GuestNameLL = view.FindViewById<LinearLayout>(Resource.Id.GuestNameLL);
            GuestNameValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GuestNameValueTV);


            TotalGuestsLL = view.FindViewById<LinearLayout>(Resource.Id.TotalGuestsLL);
            TotalGuestsLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalGuestsLabelTV);

            TotalGuestsValueLL = view.FindViewById<LinearLayout>(Resource.Id.TotalGuestsValueLL);
            TotalGuestsValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalGuestsValueTV);

            AddOnsLL = view.FindViewById<LinearLayout>(Resource.Id.AddOnsLL);
            AddOnsLabelTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AddOnsLabelTextTV);

            // A vertical LinearLayoutManager is set now. The adapter is attached only at the end
            // of InitializeData, after the add-on data has been read.
            AirportaddonsRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.AirportaddonsRecyclerView);
            var layoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity);
            AirportaddonsRecyclerView.SetLayoutManager(layoutManager);


            CancellationPolicyLL = view.FindViewById<LinearLayout>(Resource.Id.CancellationPolicyLL);
            CancellationPolicylabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CancellationPolicylabelTV);
            CancellationPolicyTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CancellationPolicyTextTV);
            MoreDetailsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MoreDetailsTV);

            ChargesLL = view.FindViewById<LinearLayout>(Resource.Id.ChargesLL);

            ApartmentNameRL = view.FindViewById<RelativeLayout>(Resource.Id.ApartmentNameRL);
            ApartmentNameLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ApartmentNameLabelTV);
            ApartmentRateLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ApartmentRateLabelTV);

            AddOnsLabelRL = view.FindViewById<RelativeLayout>(Resource.Id.AddOnsLabelRL);
            AddOnsLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AddOnsLabelTV);
            AddOnsValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AddOnsValueTV);

            VoucherRedeemedRL = view.FindViewById<LinearLayout>(Resource.Id.VoucherRedeemedRL);
            VoucherRedeemedLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherRedeemedLabelTV);
            VoucherRedeemedRateTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherRedeemedRateTV);

            PointsRedeemedRL = view.FindViewById<RelativeLayout>(Resource.Id.PointsRedeemedRL);
            PointsRedeemedLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsRedeemedLabelTV);
            PointsRedeemedRateTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsRedeemedRateTV);

            PointsMatchPromotionRL = view.FindViewById<RelativeLayout>(Resource.Id.PointsMatchPromotionRL);
            PointsMatchPromotionLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsMatchPromotionLabelTV);
            PointsMatchPromotionValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsMatchPromotionValueTV);

            FeesTaxesRL = view.FindViewById<RelativeLayout>(Resource.Id.FeesTaxesRL);
            FeesTaxesLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FeesTaxesLabelTV);
            FeesTaxesValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FeesTaxesValueTV);

            AmountPaidLL = view.FindViewById<LinearLayout>(Resource.Id.AmountPaidLL);
            AmountPaidRL = view.FindViewById<RelativeLayout>(Resource.Id.AmountPaidRL);
            AmountPaidValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidValueTV);
            AmountPaidLabelTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidLabelTextTV);

            PreferrencedCurrencyRL = view.FindViewById<RelativeLayout>(Resource.Id.PreferrencedCurrencyRL);
            PrefCurrValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrefCurrValueTV);
            PreffCurrLabelTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PreffCurrLabelTextTV);
            AlternateCurrLabelTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AlternateCurrLabelTextTV);

            EarningLabelBackgroundLL = view.FindViewById<LinearLayout>(Resource.Id.EarningLabelBackgroundLL);
            EarningLabelTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EarningLabelTextTV);

            SpecialReqLL = view.FindViewById<LinearLayout>(Resource.Id.SpecialReqLL);
            SpecialRequestLabelTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SpecialRequestLabelTextTV);
            SpecialRequestValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SpecialRequestValueTV);

            PaymentinfoParentLayout = view.FindViewById<LinearLayout>(Resource.Id.PaymentinfoParentLayout);
            PaymentInfoLabelTextTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentInfoLabelTextTV);
            PaymentRL = view.FindViewById<RelativeLayout>(Resource.Id.PaymentRL);
            CardImage = view.FindViewById<ImageView>(Resource.Id.CardImage);
            CardDetailsLL = view.FindViewById<LinearLayout>(Resource.Id.CardDetailsLL);
            CardHolderNameTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CardHolderNameTV);
            CardEndingLabelTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CardEndingLabelTV);
            PaymentDescTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentDescTV);

        }


        /// <summary>
        /// Ignores taps that come less than 1000 ms after the last accepted one. For example, taps
        /// at 5000, 5600 and 6200 ms: the second gives 600 &lt; 1000 and is dropped, the third
        /// gives 1200 and is accepted. Only accepted taps update mLastClickTime.
        /// </summary>
        void ModifyReservationButton_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();

            // The view model decides whether a notice must be shown first and where the flow
            // should go. With no popup, only the SearchList target leads anywhere; any other
            // target does nothing.
            ManageReservationVoucherPopUpResponse response = detailViewModel.ShowPopUpOnModifyReservationClick();
            if (response.ShowPopup)
            {
                HandlePopUpBeforeNavigation(response);
            }
            else if (response.NavigationScreen == NavigationScreen.SearchList)
            {
                HandleSearchListNavigation();
            }


        }

        /// <summary>
        /// Shows the view model's title and message with a single OK button. The OK handler moves
        /// to the search list only when the response targets SearchList, so a popup with another
        /// target just closes.
        /// </summary>
        void HandlePopUpBeforeNavigation(ManageReservationVoucherPopUpResponse response)
        {
            ModifyClickDialog = new DalvirenSuccessDialog(Activity, response.PopupTitle, response.PopupMessage, detailViewModel.Language.NB_Booking_Cannot_Be_modified_popup_ok, () =>
            {
                if (response.NavigationScreen == NavigationScreen.SearchList)
                {
                    HandleSearchListNavigation();
                }
            });
            // The dialog is sized to 80% of the screen width, for example 1080 px wide gives 864
            // px. The height wraps its content.
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80); //Use 0.80 for 80% width of the screen

            ModifyClickDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            ModifyClickDialog.ShowDialog();
        }

        /// <summary>
        /// Builds a fresh NativeBookingViewModel seeded from the current reservation and its manage
        /// output, with a progress indicator shown while the async setup runs. A null property
        /// result means the setup failed and leads to the generic error popup instead of
        /// navigation.
        /// </summary>
        async void HandleSearchListNavigation()
        {
            NativeBookingViewModel nativeBookingViewModel = new NativeBookingViewModel(null);
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var selectedProperty = await nativeBookingViewModel.InitializeModifyReserVationData(detailViewModel.ReservationDetail, detailViewModel.manageReservationOutput);
            // The loader is stopped before either branch, so it is dismissed on both the error
            // path and the navigation path.
            DalvirenProgressIndicator.Instance.StopLoader();
            if (selectedProperty == null)
            {
                ShowUnexpectedErrorMessages(detailViewModel.Language.Unexpected_error_popup_title, detailViewModel.Language.Unexpected_error_popup_message);
            }
            else
            {
                GoToNativeBookingSearchListScreen(nativeBookingViewModel, selectedProperty);
            }
        }

        /// <summary>
        /// Copies the current stay's guest numbers into the booking view model and then adds the
        /// search-list fragment in single-property manage-reservation mode for the selected
        /// property, on the back stack.
        /// </summary>
        void GoToNativeBookingSearchListScreen(NativeBookingViewModel nativeBookingViewModel, BookingSearchPropertyList selectedProperty)
        {
            bool isFromBookingFlow = true;
            // Children default to 0 when NoOfChildren is null or empty; otherwise the string must
            // hold an integer for Convert.ToInt32. For example, "1" gives 1.
            nativeBookingViewModel.SelectedNoOfChildrenDroid = string.IsNullOrEmpty(detailViewModel.manageReservationOutput.NoOfChildren)?0: Convert.ToInt32(detailViewModel.manageReservationOutput.NoOfChildren);
            // Room count is fixed at 1 for the modify flow, whatever the original booking holds.
            nativeBookingViewModel.SelectedNoOfRoomsDroid = 1;
            // Adults are taken from MaxOccupancy, defaulting to 2 when it is null or empty; for
            // example, "3" gives 3 adults.
            nativeBookingViewModel.SelectedNoOfAdultsDroid = string.IsNullOrEmpty(detailViewModel.manageReservationOutput.MaxOccupancy)?2: Convert.ToInt32(detailViewModel.manageReservationOutput.MaxOccupancy);

            FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
            // Added rather than replaced, so this screen stays underneath, and Back returns here
            // through the back stack entry.
            ft.Add(containerviewId, new NativeBookingSearchListFragment(containerviewId, nativeBookingViewModel, NativeBookingSearchDestination.ManageReservationSingleProperty, selectedProperty.PropertyCode, selectedProperty.PropertyName, selectedProperty, false , false, null, false ,isFromBookingFlow, null, false));
            ft.AddToBackStack(null);
            ft.Commit();
        }

        /// <summary>
        /// Two paths. With an expired voucher, a yes/no popup goes straight to the cancel call on
        /// yes. Otherwise the cancel popup shows the confirmation number and policy, and its
        /// confirm action first checks for linked reservations through ShowVoucherPopup.
        /// </summary>
        void CancelReservationButton_Click(object sender, EventArgs e)
        {
            // Check if voucher is expired
            if (detailViewModel.manageReservationOutput.IsVoucherExpired)
            {
                // Only the yes handler is supplied; no handler is passed for the second button.
                // The voucher-list check in ShowVoucherPopup is skipped on this path.
                var twoHandlerPopup = new DalvirenTwoHandlersPopUpDialog(Activity, detailViewModel.Language.NB_Cancel_Reservtaion_voucher_expired_popup_title, detailViewModel.Language.NB_Cancel_Reservtaion_voucher_expired_popup_description,
                    () =>
                    {
                        // On Yes button handler
                        HandleCancelreservation();
                    }, null, detailViewModel.Language.NB_Cancel_Reservtaion_voucher_expired_popup_yes, detailViewModel.Language.NB_Cancel_Reservtaion_voucher_expired_popup_no);
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80); //Use 0.80 for 80% width of the screen
                twoHandlerPopup.GetPopUpdialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
                twoHandlerPopup.ShowDialog();
                // Ends the handler after the expired-voucher popup is shown, so the regular cancel
                // popup in the else branch is never shown with it.
                return;
            }
            else
            {
                nativeBookingCancelBookingPopUp = new NativeBookingCancelBookingPopUp(Activity, detailViewModel.Language.NB_Cancel_Reservtaion_popup_title,
                    detailViewModel.Language.NB_Cancel_Reservtaion_popup_confirmation_no, detailViewModel.ReservationDetail.ConfirmationNumber, detailViewModel.Language.NB_Cancel_Reservtaion_popup_cancellation_policy,
                    detailViewModel.manageReservationOutput.DisplayCancellationPolicy, () =>
                    {
                        ShowVoucherPopup();
                    }, null, detailViewModel.Language);


                // Same 80%-of-screen-width sizing as the other popups, with wrap-content height.
                int width = (int)(Resources.DisplayMetrics.WidthPixels * .80);
                nativeBookingCancelBookingPopUp.GetPopUpdialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
                nativeBookingCancelBookingPopUp.ShowDialog();
            }
        }
        /// <summary>
        /// Asks the view model whether cancelling affects other reservations tagged with the same
        /// voucher. For ShowListOnCancel it shows the list in a popup whose OK runs the cancel; for
        /// any other target it cancels at once.
        /// </summary>
        void ShowVoucherPopup()
        {
            ManageReservationVoucherPopUpResponse response = detailViewModel.ShowPopUpOnCancelReservationClick();
            if (response.NavigationScreen == NavigationScreen.ShowListOnCancel)
            {
                ModifyClickDialog = new DalvirenSuccessDialog(Activity, response.PopupTitle, response.PopupMessage, detailViewModel.Language.NB_Booking_Cannot_Be_modified_popup_ok, () =>
                {
                    HandleCancelreservation();
                });
                // The plain PopupMessage given to the dialog constructor is then replaced by the
                // styled text, which puts the reservation list into the message.
                var spannbleTextmessage = CreateSpannableStringForCancellationResListPopup(response.PopupMessage, response.ReservationListMessage);
                ModifyClickDialog.UpdatePopUpDescriptionwithSpannbleText(spannbleTextmessage);
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80); //Use 0.80 for 80% width of the screen

                ModifyClickDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
                ModifyClickDialog.ShowDialog();
            }
            else
            {
                HandleCancelreservation();
            }
        }

        /// <summary>
        /// Builds the popup text by cutting popmessage at the literal "{0}" and putting the bold,
        /// black reservation list between the two pieces, then appends a newline and the continue
        /// question. For example, "Cancel {0} too?" with list "R1, R2" gives "Cancel " + bold "R1,
        /// R2" + " too?" + the question. The message must contain "{0}" because index 1 is read.
        /// </summary>
        SpannableStringBuilder CreateSpannableStringForCancellationResListPopup(string popmessage , string resevationlist)
        {
            SpannableStringBuilder stringBuilder = new SpannableStringBuilder();
            // Split on the string "{0}" returns one element when the marker is absent and more
            // than two when it occurs more than once. Only the first two pieces are used.
            var separatedPopMsg = popmessage.Split("{0}");
            //first part of popup message
            SpannableString partione = new SpannableString(separatedPopMsg[0]);
            stringBuilder.Append(partione);


            //Reservation list in message
            SpannableString partitwo = new SpannableString(resevationlist ?? "");
            // Bold is applied over the whole list with exclusive-exclusive bounds, so text
            // appended later does not inherit the style.
            partitwo.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, partitwo.Length(), SpanTypes.ExclusiveExclusive);
            partitwo.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.Black), 0, partitwo.Length(), 0);
            stringBuilder.Append(partitwo);

            //second part of popup message
            SpannableString partithree = new SpannableString(separatedPopMsg[1]);
            stringBuilder.Append(partithree);

            //fourth part of popup message
            SpannableString partifour = new SpannableString($"\n {detailViewModel.Language.NB_Manage_Reservation_cancel_all_reservations_tagged_with_voucher_do_you_want_to_continue}");
            stringBuilder.Append(partifour);

            return stringBuilder;
        }

        /// <summary>
        /// Runs the view model's cancel call behind a progress indicator and routes on the result.
        /// A null result or an empty Status leads to the generic error, Status exactly "failure"
        /// (case-sensitive) leads to the cancellation-failed popup, and any other status opens the
        /// cancellation-confirmed screen.
        /// </summary>
        async void HandleCancelreservation()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

            var reservationResult = await detailViewModel.HandleCancelReservation();

            DalvirenProgressIndicator.Instance.StopLoader();
            if (reservationResult != null && !string.IsNullOrEmpty(reservationResult.Status))
            {
                if (reservationResult.Status.Equals("failure"))
                {
                    // show failure message
                    string errorMessage = string.IsNullOrEmpty(reservationResult.ErrorMessage)? detailViewModel.Language.Unexpected_error_popup_message : reservationResult.ErrorMessage;

                    // The failure popup text comes from the localized description formatted with a
                    // fixed contact string; the server's error text is not placed in this popup.
                    ShowUnexpectedErrorMessages(detailViewModel.Language.NB_Cancellation_Failed_popup_title, string.Format(detailViewModel.Language.NB_Cancellation_Failed_popup_description, "support@residences-support.example"));
                }
                else
                {
                    //go to confirm cancel reservation page
                    GoToCancellationInfoScreen(reservationResult);
                }
            }
            else
            {
                ShowUnexpectedErrorMessages(detailViewModel.Language.Unexpected_error_popup_title, detailViewModel.Language.Unexpected_error_popup_message);
            }
        }

        /// <summary>
        /// Hands Back to the activity, which pops this fragment's back stack entry like a hardware
        /// back press.
        /// </summary>
        void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// First clears this screen, the upcoming-detail screen and any earlier confirmation
        /// screen, then adds the confirmation fragment with the cancel result and cancelListener,
        /// so Back from the confirmation does not return to the cancelled reservation.
        /// </summary>
        void GoToCancellationInfoScreen(NativeBookingCancelReservationOutput response)
        {
            RemoveFragment();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(containerviewId, new NativeBookingCancellationConfirmedFragment(cancelListener, detailViewModel, response, null, false));
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Finds every fragment in the manager that is this type, an UpcomingDetailFragment or a
        /// NativeBookingCancellationConfirmedFragment. Each one is removed in its own transaction,
        /// and one back stack entry is popped per fragment removed.
        /// </summary>
        void RemoveFragment()
        {
            // RemoveAll  NativeBookingManageReservtionFragment from backstack
            var removeFrag = Activity.SupportFragmentManager.Fragments?.Where(item => item is NativeBookingManageReservtionFragment ||
                  item is Activities.Fragments.Reservations.UpcomingDetailFragment ||
                                              item is NativeBookingCancellationConfirmedFragment)?.ToList();

            // count is a nullable int. When the fragment list is null it is null, the loop
            // comparison is false, and nothing is removed or popped.
            var count = removeFrag?.Count;
            for (int i = 0; i < count; i++)
            {
                var fragment = removeFrag[i];
                FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
                ft.Remove(fragment);
                // Commit and PopBackStack are both queued and run later on the main thread, not
                // when these lines execute, so the transaction added by the caller is queued after
                // these removals.
                ft.Commit();

                Activity.SupportFragmentManager.PopBackStack();
            }
        }

        /// <summary>
        /// Fills every label from the localized strings and every value from the reservation data.
        /// Each optional row is shown only when its data is present: add-ons, voucher, points,
        /// taxes, payment info, preferred currency, earnings, card and bonus points.
        /// </summary>
        private void InitializeData()
        {

            TopBarTileTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_title;



            ConfirmationLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_confirmation_no;
            ChekiInLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_check_in;
            ChekOutLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_check_out;

            GuestNameLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_guest_name;
            TotalGuestsLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_total_guests;

            AddOnsLabelTextTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_add_ons_section_title;

            CancellationPolicylabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_cancellation_policy;
            CancelReservationTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_cancel_reservation;
            ModifyReservationTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_modify_reservation;

            SpecialRequestLabelTextTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_special_request;
            PaymentInfoLabelTextTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_payment_information;


            PropertyNameTV.Text = detailViewModel.ReservationDetail.PropertyDetails.PropertyName;
            PropertyAddressTV.Text = detailViewModel.ReservationDetail.PropertyDetails.Address;
            // The phone row is shown only when an emergency number exists. Otherwise it is removed
            // from layout with Gone, so it takes no space.
            if (!string.IsNullOrEmpty(detailViewModel.ReservationDetail.PropertyDetails.EmergencyHelpNumber))
            {
                PropertyNumberTV.Visibility = ViewStates.Visible;
                PropertyNumberTV.Text = detailViewModel.ReservationDetail.PropertyDetails.EmergencyHelpNumber;
            }
            else
            {
                PropertyNumberTV.Visibility = ViewStates.Gone;
            }
            
            ConfirmationValueTV.Text = detailViewModel.manageReservationOutput.ConfirmationNo;
            ChekInValueTV.Text = detailViewModel.ReservationDetail.CheckInDisplayDate;
            ChekOutValueTV.Text = detailViewModel.ReservationDetail.CheckOutDisplayDate;

            ChekInTimeTV.Text = detailViewModel.ReservationDetail.CheckInDispalyTime.ToString();
            ChekOutTimeTV.Text = detailViewModel.ReservationDetail.CheckOutDisplayTime.ToString();
            // A missing room number shows as room 1. The value fills the localized room-number
            // format string.
            string roomNo = string.IsNullOrEmpty(detailViewModel.manageReservationOutput.RoomNumber) ? "1":detailViewModel.manageReservationOutput.RoomNumber;
            RoomNoLabelTV.Text =  string.Format(detailViewModel.Language.NB_Manage_Reservtaion_room_no, roomNo);
            RoomTypeTV.Text = detailViewModel.ReservationDetail.ApartmentName;
            RoomRatePlanNameTV.Text = detailViewModel.manageReservationOutput.RatePlanName;

            GuestNameValueTV.Text = detailViewModel.manageReservationOutput.FirstName + " " + detailViewModel.manageReservationOutput.LastName;

            // Shows MaxOccupancy followed by the localized adults word. Children are not added to
            // this count.
            TotalGuestsValueTV.Text = detailViewModel.manageReservationOutput.MaxOccupancy + " " + detailViewModel.Language.Reservation_detail_adults;

            // The cancel and modify actions follow the server's IsCancellable and IsModifiable
            // flags, so a hidden action cannot be tapped.
            if (detailViewModel.manageReservationOutput.IsCancellable)
                CancelReservationTV.Visibility = ViewStates.Visible;
            else
                CancelReservationTV.Visibility = ViewStates.Gone;

            if (detailViewModel.manageReservationOutput.IsModifiable)
                ModifyReservationTV.Visibility = ViewStates.Visible;
            else
                ModifyReservationTV.Visibility = ViewStates.Gone;

            // With at least one add-on, the section label and list are shown. With a null or empty
            // list, the whole add-ons block is hidden.
            if (detailViewModel.manageReservationOutput.AddonOutputList != null && detailViewModel.manageReservationOutput.AddonOutputList.Count > 0)
            {
                AddOnsLabelTextTV.Visibility = ViewStates.Visible;
                AirportaddonsRecyclerView.Visibility = ViewStates.Visible;
            }
            else
                AddOnsLL.Visibility = ViewStates.Gone;

            CancellationPolicyTextTV.Text = detailViewModel.manageReservationOutput.DisplayCancellationPolicy;
            MoreDetailsTV.Click += MoreDetailsEXpandCollapse;
            // LineCount is only known after the text view has been laid out, so the check is
            // posted to run after layout. Policies longer than two lines start collapsed to two
            // lines with a More Details toggle; shorter ones hide the toggle.
            CancellationPolicyTextTV.Post(() =>
            {
                var lineCnt = CancellationPolicyTextTV.LineCount;
                if (lineCnt > 2)
                {
                    MoreDetailsTV.Visibility = ViewStates.Visible;
                    isTextCollapsed = true;
                    CancellationPolicyTextTV.SetMaxLines(2);
                    MoreDetailsTV.Text = detailViewModel.Language.NB_Property_Details_more_details;
                    MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.downarrow), null);
                }
                else
                {
                    MoreDetailsTV.Visibility = ViewStates.Gone;
                }
            });

            // To calculate no of nights
            int noOfNights = (CommonUtility.GetDateFromString(detailViewModel.manageReservationOutput.CheckOutDate) - CommonUtility.GetDateFromString(detailViewModel.manageReservationOutput.CheckInDate)).Days;

            // The localized apartment label takes 1 as the apartment count and the night count
            // computed above.
            ApartmentNameLabelTV.Text = string.Format(detailViewModel.Language.NB_Manage_Reservtaion_apartment_x_nights, 1, noOfNights);

            ApartmentRateLabelTV.Text = CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.TotalStayRate, detailViewModel.manageReservationOutput.Currency);

            // The add-ons price row appears only for a positive amount. Amounts are written with
            // the invariant culture before the currency helper formats them.
            if (detailViewModel.manageReservationOutput.AddOnAmount > 0)
            {
                AddOnsLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_add_ons_amount_title;
                AddOnsValueTV.Text = CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.AddOnAmount.ToString(System.Globalization.CultureInfo.InvariantCulture), detailViewModel.manageReservationOutput.Currency);
            }
            else
                AddOnsLabelRL.Visibility = ViewStates.Gone;

            if (!string.IsNullOrEmpty(detailViewModel.manageReservationOutput.VoucherCode))
            {
                VoucherRedeemedLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_voucher_redeemed + "\n(" + detailViewModel.manageReservationOutput.VoucherTitle + ")";
                // For category "discount_rate" the voucher row shows only its title and the amount
                // text is hidden. Other categories show the redeemed amount as a negative, such as
                // "(-" + amount + ")".
                if (detailViewModel.manageReservationOutput.VoucherCategory == "discount_rate")
                {
                    VoucherRedeemedRateTV.Visibility = ViewStates.Gone;
                    VoucherRedeemedRateTV.Text = string.Empty;
                }
                else
                {
                    VoucherRedeemedRateTV.Text = "(-" + CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.VoucherRedemptionAmount.ToString(System.Globalization.CultureInfo.InvariantCulture), detailViewModel.manageReservationOutput.Currency) + ")";
                }
            }
            else
                VoucherRedeemedRL.Visibility = ViewStates.Gone;

            // The points row appears only when PointsRedeemed is above zero. It shows the
            // formatted points in the label and the money value they covered as a negative amount.
            if (detailViewModel.manageReservationOutput.PointsRedeemed > 0)
            {
                PointsRedeemedLabelTV.Text = string.Format(detailViewModel.Language.NB_Manage_Reservtaion_points_redeemed, CommonUtility.GetFormattedPointsString(detailViewModel.manageReservationOutput.PointsRedeemed.ToString()));
                PointsRedeemedRateTV.Text = "(-" + CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.AmountRedeemed.ToString(System.Globalization.CultureInfo.InvariantCulture), detailViewModel.manageReservationOutput.Currency) + ")";
            }
            else
                PointsRedeemedRL.Visibility = ViewStates.Gone;

            // The taxes row depends on TotalTax being a non-empty string. It is shown as given,
            // formatted with the currency.
            if (!string.IsNullOrEmpty(detailViewModel.manageReservationOutput.TotalTax))
            {
                FeesTaxesValueTV.Text = CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.TotalTax.ToString(System.Globalization.CultureInfo.InvariantCulture), detailViewModel.manageReservationOutput.Currency);
                FeesTaxesLabelTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_fees_and_taxes;
            }
            else
                FeesTaxesRL.Visibility = ViewStates.Gone;

            // "guaranteed" reservations label the amount as outstanding and due, and show payment
            // info unless the outstanding amount's string form is exactly "0". All other types
            // label it as already paid and always hide payment info.
            if (detailViewModel.manageReservationOutput.ReservationType == "guaranteed")
            {
                AmountPaidLabelTextTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_outstanding_amount_due_incl_tax;
                if (detailViewModel.manageReservationOutput.OutstandingAmount.ToString() == "0")
                {
                    PaymentinfoParentLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                    PaymentinfoParentLayout.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                AmountPaidLabelTextTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_amount_paid_incl_tax;
                PaymentinfoParentLayout.Visibility = ViewStates.Gone;
            }
            // The same OutstandingAmount value fills the amount row in both cases; only the label
            // above it changes.
            AmountPaidValueTV.Text = CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.OutstandingAmount.ToString(System.Globalization.CultureInfo.InvariantCulture), detailViewModel.manageReservationOutput.Currency);

            // When the stored preferred currency matches the reservation currency, the conversion
            // row and its note are hidden. Otherwise the outstanding amount is also shown in the
            // preferred currency, using OutstandingAmountPrefCurr.
            if (LocalStorageUtility.GetInstance().GetPreferredCurrency() == detailViewModel.manageReservationOutput.Currency)
            {
                PreferrencedCurrencyRL.Visibility = ViewStates.Gone;
                AlternateCurrLabelTextTV.Visibility = ViewStates.Gone;
            }
            else
            {
                PreferrencedCurrencyRL.Visibility = ViewStates.Visible;
                AlternateCurrLabelTextTV.Visibility = ViewStates.Visible;
                AlternateCurrLabelTextTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_alternative_currency_message;

                PreffCurrLabelTextTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_preferred_currency;
                PrefCurrValueTV.Text = CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.OutstandingAmountPrefCurr.ToString(System.Globalization.CultureInfo.InvariantCulture), LocalStorageUtility.GetInstance().GetPreferredCurrency());

            }

            // The earnings banner needs EarnedPoints to be non-empty and not the string "0"; for
            // example "250" shows it and "0" hides it.
            if (!string.IsNullOrEmpty(detailViewModel.manageReservationOutput.EarnedPoints) && detailViewModel.manageReservationOutput.EarnedPoints != "0")
            {
                EarningLabelBackgroundLL.Visibility = ViewStates.Visible;
                EarningLabelTextTV.Text = string.Format(detailViewModel.Language.NB_Manage_Reservtaion_you_will_be_earning_points_text, CommonUtility.GetFormattedPointsString(detailViewModel.manageReservationOutput.EarnedPoints.ToString()));
            }
            else
            {
                EarningLabelBackgroundLL.Visibility = ViewStates.Gone;
            }

            // An empty special request shows the localized "no special request" text instead of a
            // blank field.
            if (!string.IsNullOrEmpty(detailViewModel.manageReservationOutput.SpecialRequest))
            {
                SpecialRequestValueTV.Text = detailViewModel.manageReservationOutput.SpecialRequest;
            }
            else
            {
                SpecialRequestValueTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_no_special_request;
                MoreDetailsTV.Visibility = ViewStates.Gone;
            }
            // Card details fill in only when CardInformation is present. The card code picks the
            // brand icon, and the number is put into the localized "card ending with" text.
            if (detailViewModel.manageReservationOutput.CardInformation != null)
            {
                SetCardTypeImageView(detailViewModel.manageReservationOutput.CardInformation?.CardCode);
                CardHolderNameTV.Text = detailViewModel.manageReservationOutput.CardInformation.CardHolderName;
                CardEndingLabelTV.Text = string.Format(detailViewModel.Language.NB_Manage_Reservtaion_card_ending_with, detailViewModel.manageReservationOutput.CardInformation.CardNumber.ToString());
                PaymentDescTV.Text = detailViewModel.Language.NB_Summary_Payment_cc_guarantee_payment_description;
            }
            // The adapter receives this fragment as its callback, so a tap on an add-on's edit
            // action reaches EditDetailsPerItemClick.
            adapter = new NativeBookingManageReservationAddOnsAdapter(Activity, detailViewModel, this);
            AirportaddonsRecyclerView.SetAdapter(adapter);

            // The bonus-points row needs all three: a non-empty BonusPointsRedeemed that is not
            // "0" and a non-empty BonusAmountRedeemed. Missing any of them hides the row.
            if (!string.IsNullOrEmpty(detailViewModel.manageReservationOutput.BonusPointsRedeemed) && detailViewModel.manageReservationOutput.BonusPointsRedeemed != "0" && !string.IsNullOrEmpty(detailViewModel.manageReservationOutput.BonusAmountRedeemed))
            {
                PointsMatchPromotionRL.Visibility = ViewStates.Visible;
                PointsMatchPromotionLabelTV.Text = string.Format(detailViewModel.Language.NB_Bonus_Points_title, CommonUtility.GetFormattedPointsString(detailViewModel.manageReservationOutput.BonusPointsRedeemed));
                PointsMatchPromotionValueTV.Text = "(-" + CommonUtility.GetAmountStringWithCurrency(detailViewModel.manageReservationOutput.BonusAmountRedeemed, detailViewModel.manageReservationOutput.Currency) + ")";
            }
            else
            {
                PointsMatchPromotionRL.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Maps the card code to a brand icon by exact, case-sensitive string match. Both "American
        /// Express" and "AmericanExpress" give the same icon. Null, empty, "Others" and any unknown
        /// code all fall back to the default icon.
        /// </summary>
        void SetCardTypeImageView(string cardCode)
        {
            if (string.IsNullOrEmpty(cardCode))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconDefault));
            }
            else if (cardCode.Equals("Visa"))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconVisa));
            }
            else if (cardCode.Equals("MasterCard"))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconMasterCard));
            }
            else if (cardCode.Equals("American Express") || cardCode.Equals("AmericanExpress"))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconAmericanExpress));
            }
            else if (cardCode.Equals("Union Pay"))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconUnionPay));
            }
            else if (cardCode.Equals("Diners Club"))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconDinersClub));
            }
            else if (cardCode.Equals("JCB"))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconJCB));
            }
            else if (cardCode.Equals("Others"))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconDefault));
            }
            else
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.nativeBookingPaymentCardIconDefault));
            }
        }

        /// <summary>
        /// Flips between full and two-line policy text, swapping the localized more/less label and
        /// the down/up arrow. The two-line limit matches the one set by the post-layout check in
        /// InitializeData.
        /// </summary>
        void MoreDetailsEXpandCollapse(object sender, EventArgs e)
        {
            if (isTextCollapsed)
            {
                isTextCollapsed = false;
                // Int32.MaxValue removes the line cap, so the whole policy is shown.
                CancellationPolicyTextTV.SetMaxLines(Int32.MaxValue);
                MoreDetailsTV.Text = detailViewModel.Language.NB_Property_Details_less_details;
                MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.uparrow), null);
            } 
            else
            {
                isTextCollapsed = true;
                CancellationPolicyTextTV.SetMaxLines(2);
                MoreDetailsTV.Text = detailViewModel.Language.NB_Property_Details_more_details;
                MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.downarrow), null);
            }
        }

        /// <summary>
        /// Re-applies the status bar style and hides the tab bar each time the fragment resumes,
        /// including when it comes back into view after a fragment added on top is popped.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            if (Activity is DashboardActivity activity)
            {
                activity.HideTabBar();
            }
        }

        /// <summary>
        /// Does nothing below Lollipop, where the status bar colour cannot be set. Otherwise it
        /// turns off the translucent status bar, lets the window draw the bar's background, sets
        /// the light-status-bar look and colours the bar with title_bg.
        /// </summary>
        private void ChangeStatusBarColor()
        {

            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return;
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // Assigning SystemUiVisibility replaces all current system UI flags with just the
            // light-status-bar flag.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.title_bg)));

            if (Activity is DashboardActivity activity)
            {
                activity.HideTabBar();
            }
        }

        /// <summary>
        /// Shows a one-button dialog at 80% screen width. A reference is kept in failureDialog so
        /// OnFailureOkClik can dismiss it.
        /// </summary>
        void ShowUnexpectedErrorMessages(string title, string description)
        {
            failureDialog = new DalvirenSuccessDialog(Activity, title, description, OnFailureOkClik);
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80); //Use 0.80 for 80% width of the screen
            failureDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            failureDialog.ShowDialog();

        }

        /// <summary>
        /// Dismisses the dialog last stored in failureDialog. The null check covers a click
        /// arriving when no dialog has been created.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
                failureDialog.HideDialog();
        }


        /// <summary>
        /// Stores the tapped position and opens the airport-transfer edit screen for
        /// AddonOutputList[position] in the same container, on the back stack. The stored position
        /// is read back when that screen reports the new values.
        /// </summary>
        public void EditDetailsPerItemClick(int position)
        {
            AirportAddonPosition = position;
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();

            transaction.Add(containerviewId, new NativeBookingEditAirportTransferFragment(containerviewId, detailViewModel, this, detailViewModel.manageReservationOutput.AddonOutputList[position]));
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        /// <summary>
        /// Writes the edited flight number and arrival time into DisplayAddOnOutputList at the
        /// stored position and redraws only that row. The position must index the same add-on in
        /// both DisplayAddOnOutputList and AddonOutputList.
        /// </summary>
        public void UpdateAirportTransferDetails(string FlightNo, string ArrivalTime)
        {
            detailViewModel.manageReservationOutput.DisplayAddOnOutputList[AirportAddonPosition].FlightNumber = FlightNo;
            detailViewModel.manageReservationOutput.DisplayAddOnOutputList[AirportAddonPosition].ArrivalTime = ArrivalTime;
            adapter.NotifyItemChanged(AirportAddonPosition);
        }

        /// <summary>
        /// Marks that this screen was shown as part of a completed modify flow, so OnDestroy
        /// restores the tab bar and notifies cancelListener.
        /// </summary>
        public void IsFromModifyConfirmReservation()
        {
            IsFromModifyConfirmReservationFragment = true;
        }

        /// <summary>
        /// Only when the modify-confirm flag is set does teardown show the dashboard tab bar again
        /// and call cancelListener's update. The null-conditional call skips the update when no
        /// listener was given.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (IsFromModifyConfirmReservationFragment)
            {
                if (Activity is DashboardActivity activity)
                {
                    activity.ShowTabBar();
                }
                cancelListener?.CallUpdateAfterCancelReservation();
            }
        }

    }
}

/*
 * Drives the summary-and-payment step of a native booking from one shared NativeBookingViewModel.
 * OnCreateView binds the views, sets their texts, sets the initial payment type and starts
 * LoadPaymentData, which fetches card lists and the data-protection notice and then fills the
 * summary through RefreshSummary. Each section opens a child screen in the same container on the
 * back stack and passes it the view model and often this fragment, whose
 * INativeBookingSummaryPaymentFragment methods recompute prices where needed and redraw.
 * Confirming ends either in the payment web page, whose result returns through OnActivityResult,
 * or directly in MoveToConfirmationScreen.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingPriceBreakDown;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// The booking summary and payment step: the chosen rooms and charges, the voucher and points
    /// of a member, guest details, special request, payment card, cancellation policy and data
    /// protection consent. Confirming starts the reservation (or the change of a booking); one
    /// with an amount to pay opens the payment page and is confirmed with its transaction, the
    /// others are confirmed at once and go to the confirmation screen.
    /// </summary>
    public class NativeBookingSummaryPaymentFragment : Fragment, INativeBookingSummaryPaymentFragment, IViewModelInteraction
    {
        /// <summary>
        /// Request code for the payment web page; OnActivityResult acts only on a result that
        /// carries this value.
        /// </summary>
        const int PaymentRequestCode = 3000;

        /// <summary>
        /// Id of the container that each step of this flow is added to. MoveToConfirmationScreen
        /// also uses it to find which step is on top while popping.
        /// </summary>
        int containerViewId;
        /// <summary>
        /// Handed to every child screen opened from here, so changes they make to its payment and
        /// voucher models appear when this fragment redraws.
        /// </summary>
        NativeBookingViewModel nativebookingviewmodel;
        BookingSearchPropertyList BookingSearchPropertyList;
        INativeBookingSearchListFragment SearchListListener;
        INativeBookingRoomsListingFragment RoomListingListener;
        INativeBookingRoomAddonsFragment AddOnsListener;
        /// <summary>
        /// Optional; when present, GoBack tells it to update its add-on flag before leaving.
        /// </summary>
        IBackButtonClicked BackButtonListener;
        bool IsAddOnsAvailable;
        /// <summary>
        /// Set by LoadPaymentData and handed to the data-protection sheet. It stays null until that
        /// load finishes.
        /// </summary>
        NativeBookingPersonalDataProtectionResponse PdpaResponse;

        ImageView BackButton;
        DalvirenCustomTextView TopBarTitle, BubbleTextView, PropertyNameTV, DatesTV, RoomsTV, ChargesTitleTV, ManageAddOnsTV;
        LinearLayout VoucherLayout, PointsLayout, GuestDetailsLayout, SpecialRequestLayout, PaymentMethodLayout;
        DalvirenCustomTextView VoucherTitleTV, VoucherValueTV, PointsTitleTV, PointsValueTV;
        DalvirenCustomTextView TotalChargesTitleTV, TotalChargesValueTV, ViewBreakdownTV, TotalPayableTitleTV, TotalPayableValueTV;
        DalvirenCustomTextView GuestDetailsTitleTV, GuestDetailsValueTV, SpecialRequestTitleTV, SpecialRequestValueTV;
        DalvirenCustomTextView PaymentMethodTitleTV, PaymentMethodValueTV, PaymentDescriptionTV, CancellationPolicyTV, PdpaTextView;
        CheckBox PdpaCheckBox;
        DalvirenCustomButton ConfirmBookingButton;

        /// <summary>
        /// Only the last two listeners are optional. Without AddOnsListener the manage-add-ons link
        /// is hidden.
        /// </summary>
        public NativeBookingSummaryPaymentFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, BookingSearchPropertyList BookingSearchPropertyList1,
            INativeBookingSearchListFragment SearchListListener1, bool IsAddOnsAvailable1, INativeBookingRoomsListingFragment RoomListingListener1,
            INativeBookingRoomAddonsFragment AddOnsListener1 = null, IBackButtonClicked BackButtonListener1 = null)
        {
            containerViewId = containerViewId1;
            nativebookingviewmodel = nativebookingviewmodel1;
            BookingSearchPropertyList = BookingSearchPropertyList1;
            SearchListListener = SearchListListener1;
            IsAddOnsAvailable = IsAddOnsAvailable1;
            RoomListingListener = RoomListingListener1;
            AddOnsListener = AddOnsListener1;
            BackButtonListener = BackButtonListener1;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.NativeBookingSummaryPaymentFragment, container, false);
            InitializeView(view);
            SetCopyRightLanguage();
            // SetInitialPaymentType runs before LoadPaymentData. That load later calls
            // RefreshSummary, which calls UpdatePaymentMethod and so SetFinalPaymentType.
            nativebookingviewmodel.PaymentInfoModel.SetInitialPaymentType();
            // This is async void and not awaited, so the view is returned at once with only the
            // static texts set. The figures are filled in when the loads complete.
            LoadPaymentData();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            (Activity as DashboardActivity)?.HideTabBar();
        }

        void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.summaryBackButton);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) => GoBack();
            TopBarTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryTopBarTitle);
            BubbleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryBubbleTextView);
            PropertyNameTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPropertyNameTV);
            DatesTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryDatesTV);
            RoomsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryRoomsTV);
            ChargesTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryChargesTitleTV);
            ManageAddOnsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryManageAddOnsTV);
            VoucherLayout = view.FindViewById<LinearLayout>(Resource.Id.summaryVoucherLayout);
            VoucherTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryVoucherTitleTV);
            VoucherValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryVoucherValueTV);
            PointsLayout = view.FindViewById<LinearLayout>(Resource.Id.summaryPointsLayout);
            PointsTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPointsTitleTV);
            PointsValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPointsValueTV);
            TotalChargesTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryTotalChargesTitleTV);
            TotalChargesValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryTotalChargesValueTV);
            ViewBreakdownTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryViewBreakdownTV);
            TotalPayableTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryTotalPayableTitleTV);
            TotalPayableValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryTotalPayableValueTV);
            GuestDetailsLayout = view.FindViewById<LinearLayout>(Resource.Id.summaryGuestDetailsLayout);
            GuestDetailsTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryGuestDetailsTitleTV);
            GuestDetailsValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryGuestDetailsValueTV);
            SpecialRequestLayout = view.FindViewById<LinearLayout>(Resource.Id.summarySpecialRequestLayout);
            SpecialRequestTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summarySpecialRequestTitleTV);
            SpecialRequestValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summarySpecialRequestValueTV);
            PaymentMethodLayout = view.FindViewById<LinearLayout>(Resource.Id.summaryPaymentMethodLayout);
            PaymentMethodTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPaymentMethodTitleTV);
            PaymentMethodValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPaymentMethodValueTV);
            PaymentDescriptionTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPaymentDescriptionTV);
            CancellationPolicyTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryCancellationPolicyTV);
            PdpaCheckBox = view.FindViewById<CheckBox>(Resource.Id.summaryPdpaCheckBox);
            PdpaTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.summaryPdpaTextView);
            ConfirmBookingButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.summaryConfirmBookingButton);

            // Only the screen the add-ons were chosen on can change them again.
            ManageAddOnsTV.Visibility = AddOnsListener != null ? ViewStates.Visible : ViewStates.Gone;
            ManageAddOnsTV.Clickable = true;
            ManageAddOnsTV.Click += (s, e) => GoBack();
            // Any login type other than Guest counts as a member for the voucher and points rows.
            bool isMember = nativebookingviewmodel.LoginType != LoginType.Guest;
            VoucherLayout.Visibility = isMember ? ViewStates.Visible : ViewStates.Gone;
            PointsLayout.Visibility = isMember ? ViewStates.Visible : ViewStates.Gone;
            // Guest details, special request and payment method are clickable for guests as well.
            // Only the voucher and points rows are hidden from guests.
            foreach (var layout in new[] { VoucherLayout, PointsLayout, GuestDetailsLayout, SpecialRequestLayout, PaymentMethodLayout })
            {
                layout.Clickable = true;
            }
            VoucherLayout.Click += (s, e) => AddFragment(new NativeBookingSelectVoucherFragment(containerViewId, nativebookingviewmodel, this));
            PointsLayout.Click += (s, e) => AddFragment(new NativeBookingRedeemPointsFragment(containerViewId, nativebookingviewmodel, this));
            ViewBreakdownTV.Clickable = true;
            ViewBreakdownTV.Click += (s, e) => AddFragment(new NativeBookingPriceBreakDownFragment(containerViewId, nativebookingviewmodel));
            GuestDetailsLayout.Click += (s, e) => AddFragment(new NativeBookingGuestDetailsFragment(containerViewId, nativebookingviewmodel, this));
            SpecialRequestLayout.Click += (s, e) => AddFragment(new NativeBookingSpecialRequestFragment(containerViewId, nativebookingviewmodel, this));
            PaymentMethodLayout.Click += PaymentMethodLayout_Click;
            CancellationPolicyTV.Clickable = true;
            CancellationPolicyTV.Click += (s, e) => AddFragment(new NativeBookingCancellationPolicyFragment(containerViewId, nativebookingviewmodel, this, RoomListingListener, false));
            PdpaTextView.Clickable = true;
            // PdpaResponse is read when the text is tapped, not when the handler is wired, so a
            // tap after LoadPaymentData has finished gets the loaded notice.
            PdpaTextView.Click += (s, e) => AddFragment(new NativeBookingDataProtectionBottomSheet(containerViewId, nativebookingviewmodel, this, PdpaResponse));
            // Ticking or unticking the box re-checks the button. A choice made in the sheet comes
            // back through UpdatePersonalDataConsentSelection.
            PdpaCheckBox.CheckedChange += (s, e) => EnableConfirmButton();
            ConfirmBookingButton.Click += ConfirmBookingButton_Click;
        }

        void SetCopyRightLanguage()
        {
            var language = nativebookingviewmodel.Language;
            TopBarTitle.Text = language.NB_Summary_Payment_title;
            BubbleTextView.Text = language.NB_Summary_Payment_bubble_error_message;
            ChargesTitleTV.Text = language.NB_Summary_Payment_charges_summary;
            ManageAddOnsTV.Text = language.NB_Summary_Payment_manage_add_ons;
            VoucherTitleTV.Text = language.NB_Summary_Payment_voucher;
            // Formatted once here with the points available at creation; RefreshSummary leaves
            // this title as it is.
            PointsTitleTV.Text = string.Format(language.NB_Summary_Payment_you_have_DALVIREN_points, nativebookingviewmodel.PaymentInfoModel.DisplayTotalPointsAvailableToRedeem);
            TotalChargesTitleTV.Text = language.NB_Summary_Payment_total_charges_incl_tax;
            ViewBreakdownTV.Text = language.NB_Summary_Payment_view_breakdown;
            TotalPayableTitleTV.Text = language.NB_Summary_Payment_total_payable_now_incl_tax;
            GuestDetailsTitleTV.Text = language.NB_Summary_Payment_guest_details;
            SpecialRequestTitleTV.Text = language.NB_Summary_Payment_special_request;
            PaymentMethodTitleTV.Text = language.NB_Summary_Payment_payment_method;
            CancellationPolicyTV.Text = language.NB_Booking_Cancellation_Policy_title;
            PdpaTextView.Text = language.NB_Summary_Payment_PDPA_read_and_agree;
            ConfirmBookingButton.Text = language.NB_Summary_Payment_confirm_booking;
        }

        /// <summary>
        /// The cards the property takes, a member's saved cards and the data protection notice are
        /// loaded once, then the summary is filled in.
        /// </summary>
        async void LoadPaymentData()
        {
            // A single loader covers all three calls, and the summary is only drawn once they have
            // all finished.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            await nativebookingviewmodel.GetPropertySupportedCreditcardsList();
            // Saved cards are fetched for members only. Guests rely on the property's supported
            // cards, which PaymentMethodLayout_Click passes to card entry.
            if (nativebookingviewmodel.LoginType != LoginType.Guest)
            {
                await nativebookingviewmodel.GetCreditCardsAsync();
            }
            PdpaResponse = await nativebookingviewmodel.HandlePdpaInfo();
            DalvirenProgressIndicator.Instance.StopLoader();
            RefreshSummary();
        }

        void RefreshSummary()
        {
            var language = nativebookingviewmodel.Language;
            var payment = nativebookingviewmodel.PaymentInfoModel;
            var rooms = nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList;
            PropertyNameTV.Text = nativebookingviewmodel.GetDisplayAprtmentListPageTitle();
            DatesTV.Text = nativebookingviewmodel.GetDisplayPropertyListPageSubTitle();
            // Rooms are numbered from 1. With two rooms the result is '1. Deluxe - Flexible' on
            // one line and '2. Studio - Saver (non-refundable text)' on the next.
            RoomsTV.Text = string.Join("\n", rooms.Select((room, index) => (index + 1) + ". " + room.Key.ApartmentName + " - " + room.Value.RatePlanName
                + (room.Value.NonRefundable ? " (" + language.NB_Summary_Payment_non_refundable + ")" : string.Empty)));

            // With no voucher chosen, the select-or-enter prompt is shown. A chosen voucher shows
            // VoucherTitle, or VoucherEnTitle when VoucherTitle is null.
            VoucherValueTV.Text = nativebookingviewmodel.VoucherInfoModel.SelectedVoucher == null ? language.NB_Summary_Payment_select_or_enter_code
                : nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.VoucherTitle ?? nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.VoucherEnTitle;
            // An empty AmountRedeemedDisplay shows the edit-points prompt instead.
            PointsValueTV.Text = string.IsNullOrEmpty(payment.AmountRedeemedDisplay) ? language.NB_Summary_Payment_edit_points : payment.AmountRedeemedDisplay;
            // The payment model's total is used once it is set; until then the apartment total is
            // shown. Both are formatted in the property's currency.
            TotalChargesValueTV.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(string.IsNullOrEmpty(payment.TotalPropertyCurrencyAmount) ? nativebookingviewmodel.ApartmentInfoModel.TotalAmountPropertyCurrency : payment.TotalPropertyCurrencyAmount);
            // AmountDueDisplay is shown as it is when set. Otherwise
            // TotalPayableAmountPropertyCurrency is formatted in the property's currency.
            TotalPayableValueTV.Text = string.IsNullOrEmpty(payment.AmountDueDisplay) ? nativebookingviewmodel.GetAmountStringWithProprtyCurrency(payment.TotalPayableAmountPropertyCurrency) : payment.AmountDueDisplay;

            // These three calls also recompute the payment type and the confirm button, so every
            // redraw keeps the button in step with the data.
            UpdateGuestDetails();
            UpdateSpecialRequest();
            UpdatePaymentMethod();
        }

        void AddFragment(Fragment fragment)
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Add rather than Replace keeps this summary alive under the child, so its views still
            // exist when the child reports back.
            transaction.Add(containerViewId, fragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        void GoBack()
        {
            // Both the back arrow and manage-add-ons come here. The add-ons screen is told, if one
            // was passed in, before the back press pops this step.
            BackButtonListener?.UpdateAddonFlag(true);
            Activity.OnBackPressed();
        }

        /// <summary>
        /// A member with a saved card the property takes picks one; otherwise a card is entered
        /// for the property's supported card types.
        /// </summary>
        void PaymentMethodLayout_Click(object sender, EventArgs e)
        {
            // Needs a member and at least one saved card with Enabled set. A null list counts as
            // no cards, because null == true is false.
            if (nativebookingviewmodel.LoginType != LoginType.Guest && nativebookingviewmodel.LstCreditCards?.Any(card => card.Enabled) == true)
            {
                AddFragment(new NativeBookingPaymentSelectCardFragment(containerViewId, nativebookingviewmodel, this));
            }
            else
            {
                // Guests, and members without an enabled saved card, go to card entry limited to
                // the supported list loaded earlier.
                AddFragment(new NativeBookingPaymentCardGuaranteeFragment(containerViewId, nativebookingviewmodel, nativebookingviewmodel.LstSupportedCreditCards, this));
            }
        }

        /// <summary>
        /// A card is asked for unless the amount is paid online or the stay is fully redeemed.
        /// </summary>
        bool IsCardNeeded()
        {
            var paymentType = nativebookingviewmodel.PaymentInfoModel.FinalPaymentType;
            // E.g. Prepaid gives false; Guaranteed but fully redeemed gives false; Guaranteed and
            // not fully redeemed gives true.
            return paymentType == NativeBookingRoomPaymentType.Guaranteed && !nativebookingviewmodel.PaymentInfoModel.IsResrvationFullyRedeemed;
        }

        /// <summary>
        /// The booking needs the consent, the guest's name and email as the guest details screen
        /// gives them, and a card when one guarantees it.
        /// </summary>
        void EnableConfirmButton()
        {
            var guest = nativebookingviewmodel.PaymentInfoModel.GuestInformation;
            // If GuestInformation is null, the name check already fails and && stops before
            // Surname is read. E.g. consent ticked, full guest details, a Prepaid stay and no
            // card: the button is enabled.
            ConfirmBookingButton.Enabled = PdpaCheckBox.Checked
                && !string.IsNullOrWhiteSpace(guest?.GivenName) && !string.IsNullOrWhiteSpace(guest.Surname) && !string.IsNullOrWhiteSpace(guest.Email)
                && (!IsCardNeeded() || nativebookingviewmodel.PaymentInfoModel.CardInformation != null);
        }

        async void ConfirmBookingButton_Click(object sender, EventArgs e)
        {
            // Any bubble left from an earlier failed attempt is hidden before the new try.
            BubbleTextView.Visibility = ViewStates.Gone;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // A change of an existing booking is sent as a modification, a new one as a reservation.
            var result = nativebookingviewmodel.IsModifyJourney ? await nativebookingviewmodel.CallModifyReservation() : await nativebookingviewmodel.InitiateReservation();
            DalvirenProgressIndicator.Instance.StopLoader();
            // Item1 carries success. Item2 names the call that failed, and ShowBookingFailed
            // compares it with INITIATE_RESERVATION.
            if (!result.Item1)
            {
                ShowBookingFailed(result.Item2);
                return;
            }
            // A non-empty PaymentURL sends the user to the payment page. A null response or an
            // empty URL goes straight to the confirmation.
            var paymentUrl = nativebookingviewmodel.PaymentInfoModel.IntiateReservationResponse?.PaymentURL;
            if (!string.IsNullOrEmpty(paymentUrl))
            {
                Intent intent = new Intent(Activity, typeof(RWDActivity));
                intent.PutExtra("LoadUrl", paymentUrl);
                intent.PutExtra("ActionBarLabel", "Payment");
                // Started from the fragment, so this fragment's own OnActivityResult receives the
                // outcome.
                StartActivityForResult(intent, PaymentRequestCode);
                return;
            }
            MoveToConfirmationScreen();
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A cancelled result, any other request code, or missing data leaves the screen as it
            // was with no message.
            if (requestCode == PaymentRequestCode && resultCode == (int)Result.Ok && data != null)
            {
                // The transaction id from the payment page is passed on to the confirm call; if
                // the extra is missing, GetStringExtra gives null.
                ConfirmAfterPayment(data.GetStringExtra("TransactionId"));
            }
        }

        async void ConfirmAfterPayment(string transactionId)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var isConfirmed = await nativebookingviewmodel.ConfirmReservation(transactionId);
            DalvirenProgressIndicator.Instance.StopLoader();
            if (isConfirmed)
            {
                MoveToConfirmationScreen();
            }
            else
            {
                // A failed confirmation reuses the summary's bubble text rather than a popup.
                BubbleTextView.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Rooms no longer available or repriced are shown on the summary; any other failure
        /// gets the booking-failed popup.
        /// </summary>
        void ShowBookingFailed(string errorBy)
        {
            var language = nativebookingviewmodel.Language;
            var errorDetail = nativebookingviewmodel.PaymentInfoModel.IntiateReservationResponse?.ErrorDetail;
            // Only a failed initiate call with at least one error detail is treated as a room
            // problem. errorDetail?.Count > 0 is false when the list is null.
            if (errorBy == nativebookingviewmodel.PaymentInfoModel.INITIATE_RESERVATION && errorDetail?.Count > 0)
            {
                BubbleTextView.Visibility = ViewStates.Visible;
                // Redraws the rooms and charges so the changes are visible next to the bubble.
                UpdateSelectedRoomsDetails();
                return;
            }
            // No action is passed, so the popup only shows the failure and the user remains on the
            // summary.
            new DalvirenSuccessDialog(Activity, language.NB_Summary_Payment_booking_failed, language.NB_Summary_Payment_booking_failed_unable_to_proceed_please_try_again_message, language.NB_Summary_Payment_booking_failed_ok).ShowDialog();
        }

        /// <summary>
        /// The confirmation is made first (it marks the booking as reached, which the steps look at as they close), then the
        /// booking's steps down to where it began (the tab, the voucher or the stay being changed) are closed, so that Back to
        /// home from the confirmation goes there.
        /// </summary>
        void MoveToConfirmationScreen()
        {
            var confirmation = new NativeBookingConfirmationScreen(containerViewId, nativebookingviewmodel);
            var manager = Activity.SupportFragmentManager;
            // Pops one step at a time while the container's top fragment is not the
            // manage-reservation screen. The loop stops when the container is empty, that screen
            // is on top, or PopBackStackImmediate finds nothing left to pop.
            while (manager.FindFragmentById(containerViewId) is Fragment step && !(step is NativeBookingManageReservtionFragment) && manager.PopBackStackImmediate())
            {
            }
            var transaction = manager.BeginTransaction();
            transaction.Add(containerViewId, confirmation);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        #region INativeBookingSummaryPaymentFragment
        public void UpdateSpecialRequest()
        {
            var comments = nativebookingviewmodel.PaymentInfoModel.SpecialRequestComments;
            // An empty or null comment shows the no-special-request text.
            SpecialRequestValueTV.Text = string.IsNullOrEmpty(comments) ? nativebookingviewmodel.Language.NB_Summary_Payment_no_special_request : comments;
        }

        public void UpdatePaymentMethod()
        {
            var language = nativebookingviewmodel.Language;
            var card = nativebookingviewmodel.PaymentInfoModel.CardInformation;
            // The final type is recomputed on every call before the description and IsCardNeeded
            // read it below.
            nativebookingviewmodel.PaymentInfoModel.SetFinalPaymentType();
            var paymentType = nativebookingviewmodel.PaymentInfoModel.FinalPaymentType;
            // No card shows the enter-payment prompt; otherwise the card's display name is
            // formatted into the card-ending text.
            PaymentMethodValueTV.Text = card == null ? language.NB_Summary_Payment_enter_your_payment_method : string.Format(language.NB_Summary_Payment_card_ending_with, card.CreditCardDisplayName);
            // Any type other than Prepaid or FullRedeemed, Guaranteed included, gets the
            // card-guarantee description.
            PaymentDescriptionTV.Text = paymentType == NativeBookingRoomPaymentType.Prepaid ? language.NB_Summary_Payment_pre_paid_payment_description
                : paymentType == NativeBookingRoomPaymentType.FullRedeemed ? language.NB_Summary_Payment_fully_redeemed_payment_description
                : language.NB_Summary_Payment_cc_guarantee_payment_description;
            // When no card is needed, the row is hidden and EnableConfirmButton drops its card
            // condition as well.
            PaymentMethodLayout.Visibility = IsCardNeeded() ? ViewStates.Visible : ViewStates.Gone;
            EnableConfirmButton();
        }

        public void UpdateAddOnsSelction()
        {
            // Redraws only; no price call is made here, unlike after a voucher change.
            RefreshSummary();
        }

        public void UpdateGuestDetails()
        {
            var guest = nativebookingviewmodel.PaymentInfoModel.GuestInformation;
            // The given name decides: if it is empty, the prompt shows even when other fields are
            // set. Otherwise the format is 'Given Surname', with the email on a second line.
            GuestDetailsValueTV.Text = string.IsNullOrEmpty(guest?.GivenName) ? nativebookingviewmodel.Language.NB_Summary_Payment_enter_guest_details
                : guest.GivenName + " " + guest.Surname + "\n" + guest.Email;
            EnableConfirmButton();
        }

        public void UpdateSelectedRoomsDetails()
        {
            RefreshSummary();
        }

        public async void UpdateChargesAfterRoomDelete(bool IsAnyRoomDeteled)
        {
            // Prices are recomputed only when a room was removed; otherwise the current figures
            // are simply redrawn.
            if (IsAnyRoomDeteled)
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                await nativebookingviewmodel.PriceDistribution();
                DalvirenProgressIndicator.Instance.StopLoader();
            }
            RefreshSummary();
        }

        public void UpdatePersonalDataConsentSelection(bool isChecked)
        {
            // Setting Checked raises CheckedChange only when the value changes, so the direct call
            // below also covers an unchanged value.
            PdpaCheckBox.Checked = isChecked;
            EnableConfirmButton();
        }

        public void UpdateRedeemSummary()
        {
            RefreshSummary();
        }

        public async void UpdateAfterVoucherSelection(RedeemVoucher vocher)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // Prices are recomputed from the view model before the redraw.
            await nativebookingviewmodel.PriceDistribution();
            DalvirenProgressIndicator.Instance.StopLoader();
            RefreshSummary();
        }

        public async void RemoveVoucherClick(RedeemVoucher vocher)
        {
            // The voucher is discarded first, so the recalculation with true runs without it.
            nativebookingviewmodel.VoucherInfoModel.HandleVoucherDiscarded();
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            await nativebookingviewmodel.PriceDistribution(true);
            DalvirenProgressIndicator.Instance.StopLoader();
            RefreshSummary();
        }

        public void ShowVoucherExceedPopup(string title, string message, string buttontitle)
        {
            // Shows the popup with the texts the caller supplies; no action is passed for OK.
            new DalvirenSuccessDialog(Activity, title, message, buttontitle).ShowDialog();
        }
        #endregion

        public void DidReceiveSuccess()
        {
        }
    }
}

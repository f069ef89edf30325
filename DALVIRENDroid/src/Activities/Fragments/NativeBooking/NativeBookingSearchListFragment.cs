/*
 * Drives the native-booking search confirmation screen. It shows the chosen destination, the
 * dates, room, adult and child counters, a code row, a points row and filters, then sends the user
 * on to property or apartment results. OnCreateView wires the controls and calls CallFiltersApi,
 * which loads the filter data (and, for a voucher entry, the booking search list) and then
 * InitializeData, which fills labels, count limits and inline errors from the shared
 * NativeBookingViewModel. Child screens that this fragment adds (calendar, destination picker,
 * filters, code sheet, sign-in) get `this` and call back through the public interface methods to
 * update that shared state. Every path ends by recomputing the results button from ValidateInput,
 * or by setting it directly for voucher errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingCalender;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Icu.Text;
using Android.Net;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Java.Util;
using DateFormat = Android.Icu.Text.DateFormat;
using Fragment = Android.Support.V4.App.Fragment;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Implements the callback interfaces of the property results, search list, calendar and
    /// continue-as-guest screens. Those screens receive this instance and report their changes
    /// through the public methods below.
    /// </summary>
    public class NativeBookingSearchListFragment : Fragment, INativeBookingPropertyResultFragment, INativeBookingSearchListFragment, NativeBookingCalender.INativeBookingCalenderFragment, INativeBookingContinueAsGuestFragment
    {
        /// <summary>
        /// View references are filled only by InitializeView. Any method that touches them before
        /// OnCreateView has run would hit null.
        /// </summary>
        private DalvirenCustomTextView TopBarTile;
        private DalvirenCustomTextView DestinationTitle;
        private DalvirenCustomTextView DestinationValue;
        private DalvirenCustomTextView DatesTitle;
        private DalvirenCustomTextView DatesValue;
        private DalvirenCustomTextView RoomsGuestTitle;
        private DalvirenCustomTextView DoYouHaveACodeTV;
        private DalvirenCustomTextView FilterTextView;
        private DalvirenCustomTextView RoomsTitle;
        private DalvirenCustomTextView RoomsCountValue;
        private DalvirenCustomTextView AdultsTitle;
        private DalvirenCustomTextView AdultsCountValue;
        private DalvirenCustomTextView ChildrenTitle;
        private DalvirenCustomTextView ChildrenCountValue;
        private DalvirenCustomTextView CodeValueTV;
        private DalvirenCustomTextView InvalidCodeErrorMsg;
        private DalvirenCustomTextView BookWithDalvirenPointsTextview;
        private DalvirenCustomTextView FilterAppliedTextView;
        private DalvirenCustomTextView DestinationErrorTV;
        private DalvirenCustomTextView DatesErrorTV;
        private DalvirenCustomTextView RoomsGuestErrorTV;
        private ImageView DestinationNextButton;
        private ImageView DatesNextButton;
        private ImageView CodeCrossBtn;
        private ImageView FilterNextButtonView;
        private ImageButton RoomsPlusBtn;
        private ImageButton RoomsMinusBtn;
        private ImageButton AdultsPlusBtn;
        private ImageButton AdultsMinusBtn;
        private ImageButton ChildrenPlusBtn;
        private ImageButton ChildrenMinusBtn;
        private ImageView BackButton;
        private ImageView DoYouHaveCodeNextBtn;
        private Switch PointsSwitch;
        private LinearLayout DestinationLayout;
        private LinearLayout DatesLayout;
        private DalvirenCustomButton ShowResultsBtn;
        private LinearLayout DoYouHaveACodeLayout;
        private RelativeLayout FilterLayout;
        /// <summary>
        /// Per-room child limit. It stays 0 until InitializeData reads the booking configuration,
        /// so MaxChildrenAllowed is 0 before then.
        /// </summary>
        private int childrenMaxCountValue;
        /// <summary>
        /// Room maximum. It defaults to 1 and is replaced by the configuration value, then forced
        /// back to 1 for non-cash, non-discount vouchers and post-reservation journeys.
        /// </summary>
        private int roomMaxCountValue = 1;
        /// <summary>
        /// Per-room adult limit, multiplied by the room count to get MaxAdultsAllowed.
        /// </summary>
        private int adultMaxCountValue = 1;
        /// <summary>
        /// Total adults allowed for the current room count, recomputed whenever the room count or
        /// the adult plus button changes.
        /// </summary>
        private int MaxAdultsAllowed;
        /// <summary>
        /// Total children allowed, computed as rooms times childrenMaxCountValue in the same places
        /// as MaxAdultsAllowed.
        /// </summary>
        private int MaxChildrenAllowed;
        /// <summary>
        /// Shared booking state. Counts, codes, dates, journey type and error helpers all live
        /// here, and child screens receive the same instance.
        /// </summary>
        private NativeBookingViewModel nativebookingviewmodel;
        /// <summary>
        /// Chooses between apartment-level behaviour (Address) and property-level behaviour for
        /// filters and navigation.
        /// </summary>
        private NativeBookingSearchDestination SelectedDestinationType;
        /// <summary>
        /// Destination code. Before apartment loads and date checks it is copied into
        /// SelectedPropertyCode.
        /// </summary>
        private string SelectedDestination;
        /// <summary>
        /// Container id that child screens opened from here are added into, passed on so they can
        /// add their own screens there.
        /// </summary>
        private int containerViewId;
        /// <summary>
        /// Text shown for the destination. Empty means no destination has been chosen yet, which
        /// switches the code and filter rows into their prompt state.
        /// </summary>
        private string DisplaySelectedDestination;
        private RelativeLayout BookDalvirenPointsLayout;
        private View BookDALVIRENPointsDivider;
        private string ChildAge;
        private int SelectedCodePosition = -1;
        /// <summary>
        /// Passed to the code bottom sheet as the current code kind. It is reassigned by
        /// UpdateAppliedCodeValues and by GetUserEnteredCodeValue.
        /// </summary>
        private NativeBookingCodeType SelectedCodeType;
        /// <summary>
        /// SystemClock.ElapsedRealtime value of the last accepted code-row tap. Its initial 0 lets
        /// the first tap through.
        /// </summary>
        private long mLastClickTime;

        private BookingPropertyList SelectedProperty;
        /// <summary>
        /// Carried to the results, rooms and calendar screens. It also supplies the external
        /// booking URL for external address destinations.
        /// </summary>
        private BookingSearchPropertyList BookingSearchPropertyList;

        /// <summary>
        /// Last date or destination check from HandleInlineErrorMessage. A true Item1 with a
        /// message marks a destination-level error on the offers journey.
        /// </summary>
        private Tuple<bool, string> ErrorMsgTuple;
        private const string RoomTagError = "RoomTagError";
        private const string GuestTagError = "GuestTagError";

        /// <summary>
        /// Set only by the constructor. When true, previous selections are kept on load and older
        /// search and result screens are trimmed from the stack before new results open.
        /// </summary>
        private bool IsFromOnclcikEdit=false;
        /// <summary>
        /// When true, OnCreateView copies SelectedOffer into the view model before any data is
        /// loaded.
        /// </summary>
        private bool IsFromOffers = false;
        /// <summary>
        /// When true, HandleGotoApartmentScreen skips the new-search confirmation even if rooms are
        /// already selected.
        /// </summary>
        private bool IsfromModifyReservation = false;
        /// <summary>
        /// Set by UpdateDestinationAndFilterData and never cleared here, so every later filter
        /// reload on this instance also keeps the selections.
        /// </summary>
        private bool IsBackFromNoRoomAvailable = false;
        private bool IsFromViewPreviousSelection = false;
        /// <summary>
        /// Decided in OnDestroy from the shape of the fragment list. It chooses whether the tab bar
        /// comes back.
        /// </summary>
        private bool IsNewSearchContinue = false;
        /// <summary>
        /// Records that this screen opened with the cart voucher error, so OnDestroy restores the
        /// tab bar and status bar.
        /// </summary>
        private bool IsFromVoucherCartError;

        private DalvirenOffer SelectedOffer;
        private string CheckInDateSelected;
        private string CheckOutDateSelected;

        /// <summary>
        /// Holds the latest two-button popup, either the new-search confirmation or the
        /// link-voucher prompt.
        /// </summary>
        private DalvirenTwoHandlersPopUpDialog dalvirenTwoHandlersPopUpDialog;

        /// <summary>
        /// Marks an entry from a voucher. CallFiltersApi applies the voucher, and
        /// GetUserEnteredCodeValue clears the flag once no code remains.
        /// </summary>
        private bool IsFromVoucher = false;
        private VoucherModal SelectedVoucherModal;

        /// <summary>
        /// The four fields below hold a guest's code-sheet choice while they sign in.
        /// SuccessfullSignIn replays them through ShowLinkVoucherPopUp.
        /// </summary>
        private string BootomsheetcodeString;
        private NativeBookingCodeType BootomsheetSelectedCode;
        private string BootomsheetEnteredcodevalue;
        private RedeemVoucher BootomsheetSelectedRedeemVoucher;

        /// <summary>
        /// Kept as a field so RemoveVoucherApplied can hide the same dialog it was attached to.
        /// </summary>
        private DalvirenSuccessDialog noLongerAvailableDialog;

        /// <summary>
        /// Main-looper handler used to queue the apartment load. It is created once in OnCreateView
        /// and reused across view recreations.
        /// </summary>
        private Android.OS.Handler GetApartmentListHandler;

        #region Constructor
        /// <summary>
        /// Only stores the arguments. Nothing is loaded until OnCreateView, so the view model and
        /// destination must be valid by the time the fragment is shown.
        /// </summary>
        public NativeBookingSearchListFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, NativeBookingSearchDestination nativebookingpref, string filter, string DisplaySelectedDestination1, BookingSearchPropertyList bookingSearchPropertyList,
                                               bool IsFromOnclcikEdit1 , bool IsFromViewPreviousSelection1 = false , DalvirenOffer SelectedOffer1 = null , bool IsFromOffers1=false, bool IsfromModifyReservation1 = false , VoucherModal voucherModal = null , bool IsFromVoucher1 = false)
        {
            containerViewId = containerViewId1;
            nativebookingviewmodel = nativebookingviewmodel1;
            SelectedDestinationType = nativebookingpref;
            SelectedDestination = filter;
            DisplaySelectedDestination = DisplaySelectedDestination1;
            BookingSearchPropertyList = bookingSearchPropertyList;
            IsFromOnclcikEdit = IsFromOnclcikEdit1;
            IsFromViewPreviousSelection = IsFromViewPreviousSelection1;
            SelectedOffer = SelectedOffer1;
            IsFromOffers = IsFromOffers1;
            IsfromModifyReservation = IsfromModifyReservation1;
            IsFromVoucher = IsFromVoucher1;
            SelectedVoucherModal = voucherModal;

        }

        public NativeBookingSearchListFragment() {
            // The parameterless constructor is used when Android recreates the fragment. It fills
            // in default objects so later code does not dereference null models.
            if (nativebookingviewmodel == null) {
                nativebookingviewmodel = new NativeBookingViewModel(null);
            }
            if (SelectedVoucherModal == null) {
                SelectedVoucherModal = new VoucherModal();
            }
            if (SelectedOffer == null) {
                SelectedOffer = new DalvirenOffer();
            }
        }

        #endregion

        #region Override methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is inflated without attaching, because the fragment manager attaches the
            // returned view itself.
            var view = inflater.Inflate(Resource.Layout.NativeBookingSearchListLayout, container, false);
            ChangeStatusBarColor();
            // The cart voucher error is consumed once here. The local flag later lets OnDestroy
            // restore the tab bar.
            if (nativebookingviewmodel.IsVoucherErrorFromCart) {
                VoucherNoLongerAvailablePopup(nativebookingviewmodel.Language.NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_title , nativebookingviewmodel.Language.NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_description);
                nativebookingviewmodel.IsVoucherErrorFromCart = false;
                IsFromVoucherCartError = true;
            }
            // The offer must be in the view model before CallFiltersApi runs, because the offers
            // journey reads it when setting dates.
            if (IsFromOffers) {
                nativebookingviewmodel.DalvirenOffer = SelectedOffer;
            }
            
            // Views must exist before CallFiltersApi, since its final step, InitializeData, writes
            // into them.
            InitializeView(view);

            if (GetApartmentListHandler == null) {
                GetApartmentListHandler = new Android.OS.Handler();
            }

            // CallFiltersApi is async void, so the view is returned at once while the loader stays
            // up until the filter data arrives.
            CallFiltersApi();

            return view;
        }

        /// <summary>
        /// Only looks up views and attaches click handlers. Texts, counts and limits come later
        /// from InitializeData.
        /// </summary>
        private void InitializeView(View view) {
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButtonId);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;

            DestinationLayout = view.FindViewById<LinearLayout>(Resource.Id.DestinationLayoutId);
            DatesLayout = view.FindViewById<LinearLayout>(Resource.Id.DatesLayoutId);
            FilterLayout = view.FindViewById<RelativeLayout>(Resource.Id.FilterLayoutId);

            TopBarTile = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TopBarTitleId);

            DestinationTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DestinationTitleId);
            DestinationValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DestinationValueId);
            DestinationNextButton = view.FindViewById<ImageView>(Resource.Id.DestinationNextButtonId);

            // The whole destination row is the tap target, so the arrow image needs no handler of
            // its own.
            DestinationLayout.Clickable = true;
            DestinationLayout.Click += DestinationNextButton_Click;

            DatesTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DatesTitleId);
            DatesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DatesValueId);

            FilterAppliedTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FilterAppliedTxtViewId);

            DatesNextButton = view.FindViewById<ImageView>(Resource.Id.DatesNextButtonId);
            // Like the destination row, the dates row opens the calendar when tapped anywhere on
            // it.
            DatesLayout.Clickable = true;
            DatesLayout.Click += DatesNextButton_Click;

            RoomsGuestTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomsGuestsTitleId);

            RoomsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomsTitleId);
            RoomsCountValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomsCountValueId);
            RoomsPlusBtn = view.FindViewById<ImageButton>(Resource.Id.RoomsPlusBtnid);
            RoomsPlusBtn.Clickable = true;
            RoomsPlusBtn.Click += RoomsPlusBtn_Click;

            RoomsMinusBtn = view.FindViewById<ImageButton>(Resource.Id.RoomsMinusBtnId);
            RoomsMinusBtn.Clickable = true;
            RoomsMinusBtn.Click += RoomMinusBtn_Click;

            AdultsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdultsTitleId);

            AdultsCountValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AdultsCountValueId);
            AdultsPlusBtn = view.FindViewById<ImageButton>(Resource.Id.AdultsPlusBtnid);
            AdultsPlusBtn.Clickable = true;
            AdultsPlusBtn.Click += AdultsPlusBtn_Click;

            AdultsMinusBtn = view.FindViewById<ImageButton>(Resource.Id.AdultsMinusBtnId);
            AdultsMinusBtn.Clickable = true;
            AdultsMinusBtn.Click += AdultsMinusBtn_Click;

            ChildrenTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChildrenTitleId);
            // Tapping the children label opens an explanatory tooltip instead of changing a count.
            ChildrenTitle.Clickable = true;
            ChildrenTitle.Click += ChildrenTitle_Click;

            ChildrenCountValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChildrenCountValueId);
            ChildrenPlusBtn = view.FindViewById<ImageButton>(Resource.Id.ChildrenPlusBtnid);
            ChildrenPlusBtn.Clickable = true;
            ChildrenPlusBtn.Click += ChildrenPlusBtn_Click;

            ChildrenMinusBtn = view.FindViewById<ImageButton>(Resource.Id.ChildrenMinusBtnId);
            ChildrenMinusBtn.Clickable = true;
            ChildrenMinusBtn.Click += ChildrenMinusBtn_Click;

            // The plus buttons start off. InitializeData turns them on once the limits are known.
            RoomsPlusBtn.Enabled = false;
            AdultsPlusBtn.Enabled = false;
            ChildrenPlusBtn.Enabled = false;

            DoYouHaveACodeLayout = view.FindViewById<LinearLayout>(Resource.Id.NativeBookingDoYouHaveaCodeLayout);
            DoYouHaveACodeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DoYouHaveAcodeTitleId);
            DoYouHaveCodeNextBtn = view.FindViewById<ImageView>(Resource.Id.CodeNextBtnId);

            BookWithDalvirenPointsTextview = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NBBookwithasrpointsTxtViewId);

            FilterTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FilterTitleId);

            FilterNextButtonView = view.FindViewById<ImageView>(Resource.Id.FilterNextNavigatorBtnId);
            // The filter row can later be made non-clickable by InitializeData for external, empty
            // or post-reservation destinations.
            FilterLayout.Clickable = true;
            FilterLayout.Click += FilterNextButtonView_Click;

            ShowResultsBtn = view.FindViewById<DalvirenCustomButton>(Resource.Id.ShowResultsBtnId);
            ShowResultsBtn.Click += ShowResultsBtn_Click;

            // The code row opens the code bottom sheet. OpenCodeBottomSheetDialog guards it
            // against double taps.
            DoYouHaveACodeLayout.Click += OpenCodeBottomSheetDialog;
            PointsSwitch = view.FindViewById<Switch>(Resource.Id.NBSwitchId);

            CodeValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CodeValueId);

            InvalidCodeErrorMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NBErrorMsgId);

            DestinationErrorTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DestinationErroMsgId);
            DatesErrorTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DatesErrorMsgId);
            RoomsGuestErrorTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomsGuestErrorMsgId);

            // Holds the bottom spacing of the screen.
            var paddingView = view.FindViewById<LinearLayout>(Resource.Id.PaddingId);

            // Guests get no bottom padding.
            if (nativebookingviewmodel?.LoginType == LoginType.GuestUser) {
                paddingView.SetPadding(0, 0, 0, 0);
            }
        }
        private void ChangeStatusBarColor()
        {
            try {
                // Status bar colour and light icons need API 21 or higher.
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                    return;
                // The later assignment replaces this one, so LightStatusBar is the value left on
                // the decor view.
                Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.Primarycolor_70)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception) { }

            // The tab bar stays hidden while this screen is up. OnDestroy decides whether to show
            // it again.
            var activity = (DashboardActivity)Activity;

            activity?.HideTabBar();
        }

        private void VoucherNoLongerAvailablePopup(string title, string description) {
            // RemoveVoucherApplied is the dialog's button handler. Dismissing through it also
            // discards the voucher.
            noLongerAvailableDialog = new DalvirenSuccessDialog(Activity, title, description, RemoveVoucherApplied);

            // Popups are sized to 80% of the screen width.
            var displayWidth = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            noLongerAvailableDialog.GetPopupDialog().Window.SetLayout(displayWidth, WindowManagerLayoutParams.WrapContent);
            noLongerAvailableDialog.ShowDialog();
        }

        /// <summary>
        /// Hides the popup and tells the voucher model to drop the applied voucher. The dialog
        /// field is null-checked in case no popup was created.
        /// </summary>
        private void RemoveVoucherApplied(object sender, EventArgs e) {
            noLongerAvailableDialog?.HideDialog();
            nativebookingviewmodel.VoucherInfoModel.HandleVoucherDiscarded();
        }
        #endregion

        #region Data
        private void ShowResultsBtn_Click(object sender, EventArgs e)
        {
            // When a voucher is active, it is checked against the dates first and then against the
            // counts. The first error found disables the button, and navigation stops.
            if (!string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode)) {
                // The view model's dates are formatted to yyyy-MM-dd, the same format used
                // everywhere this screen checks vouchers.
                var voucherErrorTuple = nativebookingviewmodel.VoucherInfoModel.ShowErrorMesagesForVouchers(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher , CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd"), CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd"), false);
                if (!string.IsNullOrEmpty(voucherErrorTuple.Item2)) {
                    // Item1 selects which inline row shows the message, for example the dates row
                    // for a date error.
                    HandleUIForErrorHandlings(voucherErrorTuple.Item1, voucherErrorTuple);
                    ShowResultsBtn.Enabled = false;
                    return;
                }
                else {
                    // The voucher count check is fed the on-screen label texts, not the view-model
                    // fields, so it sees exactly what the user set.
                    var selectedRoomsAdultsErrorTuple = nativebookingviewmodel.VoucherInfoModel.ShowRoomsAdultsSelectionErrorMesages(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher, this.RoomsCountValue.Text, this.AdultsCountValue.Text, this.ChildrenCountValue.Text);
                    if (string.IsNullOrEmpty(selectedRoomsAdultsErrorTuple.Item2)) {
                        HandleGotoApartmentScreen();
                        return;
                    }
                    else {
                        HandleUIForErrorHandlings(NativeBookingErrorScreen.RoomsAndGuestScreen, selectedRoomsAdultsErrorTuple);
                        ShowResultsBtn.Enabled = false;
                        return;
                    }
                }
            }
            // Without a voucher code no extra checks run; the button was already enabled by
            // ValidateInput.
            HandleGotoApartmentScreen();
        }

        /// <summary>
        /// async void: the popup callback awaits the cart call, and any exception in it is not seen
        /// by the click handler.
        /// </summary>
        private async void HandleGotoApartmentScreen() {
            // Rooms are already in the selection outside modify-reservation. The user must confirm
            // that starting a new search discards them.
            if (IsfromModifyReservation == false && nativebookingviewmodel.ApartmentInfoModel?.DisplaySelectedRoomsList!=null && nativebookingviewmodel.ApartmentInfoModel?.DisplaySelectedRoomsList?.Count > 0) {
                // The confirm action resets apartment state, shows results and trims the stack.
                // The cancel callback is null and the last two strings are the button labels.
                dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(Activity , nativebookingviewmodel.Language.NB_New_search_popup_title , 
                                                                          nativebookingviewmodel.Language.NB_New_search_popup_message ,
                                                                           async () => {
                                                                               // Members have a server-side cart. Local state is
                                                                               // reset and navigation continues only if removing
                                                                               // every cart item succeeded. If it failed, the
                                                                               // screen stays as it is.
                                                                               if (nativebookingviewmodel?.LoginType == LoginType.MemberUser) {
                                                                                   var isCartCleared = await nativebookingviewmodel.NativeBookingCart(NativeBookingCartAction.RemoveAll, null, null, true);
                                                                                   if (isCartCleared) {
                                                                                       nativebookingviewmodel.ApartmentInfoModel.ResetApartmentInfo();
                                                                                       OnClickShowResultsButton();
                                                                                       // The stack is trimmed after results are opened, so
                                                                                       // the newly added screen is not among the fragments
                                                                                       // it removes.
                                                                                       RemoveFragmentsFromStack();
                                                                                   }
                                                                               }
                                                                               else {
                                                                                   nativebookingviewmodel.ApartmentInfoModel.ResetApartmentInfo();
                                                                                   OnClickShowResultsButton();
                                                                                   RemoveFragmentsFromStack();
                                                                               }
                                                                           } , null,
                                                                          nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_all_room_continue,
                                                                          nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_all_room_cancel);
                // Same 80% width rule as the other popups. For example, a 1080-pixel-wide screen
                // gives an 864-pixel dialog.
                var width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
                dalvirenTwoHandlersPopUpDialog.GetPopUpdialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
                dalvirenTwoHandlersPopUpDialog.ShowDialog();
            }
            else {
                // With nothing selected, or in modify-reservation, results open with no
                // confirmation.
                OnClickShowResultsButton();
                RemoveFragmentsFromStack();
            }
        }

        private void RemoveFragmentsFromStack() {
            // The fragment list is read once, before any removals, so the two filtered lists below
            // are snapshots.
            var fragments = Activity.SupportFragmentManager.Fragments;
            var searchListFragments = fragments?.Where(item => item is NativeBookingSearchListFragment)?.ToList();
            // Result, room, add-on and payment screens from an earlier journey all belong to the
            // set removed in edit mode.
            var propertyOrRoomsListFrag = fragments?.Where(item => item is NativeBookingPropertyResultFragment || item is NativeBookingRoomsListingFragment || item is NativeBookingRoomAddonsFragment || item is NativeBookingSummaryPaymentFragment)?.ToList();

            // Only in edit mode is the stack trimmed: the older search screen and every result,
            // room, add-on and payment screen are removed. New results then replace the previous
            // journey instead of stacking on top of it.
            if (IsFromOnclcikEdit) {
                // Index 0 is the earlier search screen. It is removed only when another instance
                // exists, so this screen is never the one removed.
                if (searchListFragments.Count > 1 && searchListFragments[0] != null) {
                    var fragment = searchListFragments[0];
                    var transaction = Activity.SupportFragmentManager.BeginTransaction();
                    transaction.Remove(fragment);
                    // CommitNow removes each fragment immediately, so later code does not see
                    // stale fragments.
                    transaction.CommitNow();
                }

                // Each removal is its own committed transaction, removing the earlier result,
                // room, add-on and payment screens one by one.
                for (int i = 0; i < propertyOrRoomsListFrag.Count; i++) {
                    var fragment = propertyOrRoomsListFrag[i];
                    var transaction = Activity.SupportFragmentManager.BeginTransaction();
                    transaction.Remove(fragment);
                    transaction.CommitNow();
                }
            }
        }

        /// <summary>
        /// The counts are read back from the on-screen text. The labels must always hold plain
        /// integers, or Convert.ToInt32 throws.
        /// </summary>
        private void OnClickShowResultsButton() {
            // The SelectedNoOf values used by the search are set only here, right before
            // navigation. The Droid fields track the counters as they change.
            nativebookingviewmodel.SelectedNoOfRooms =  Convert.ToInt32(this.RoomsCountValue.Text);
            nativebookingviewmodel.SelectedNoOfAdults = Convert.ToInt32(AdultsCountValue.Text);
            nativebookingviewmodel.SelectedNoOfChildren = Convert.ToInt32(this.ChildrenCountValue.Text);

            // An address destination goes straight to its apartments, or to the external booking
            // URL when the property is external. Any other destination type lists properties
            // first.
            if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.Address) {
                if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationIsExternal) {
                    // External properties open their booking URL in an outside app through
                    // ACTION_VIEW.
                    var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(BookingSearchPropertyList.ExternalBookingURL));
                    // The external app receives the URL from BookingSearchPropertyList, so that
                    // object must be set for external destinations.
                    StartActivity(intent);
                }
                else {
                    // Internal address destinations load their apartment list before the rooms
                    // screen opens.
                    CallApartmentDetailsFromScreen();
                }
            }
            else {
                // Non-address destinations such as areas load the property list first.
                CallPropertyListApi();
            }
        }

        /// <summary>
        /// Shows a blocking loader, awaits the property list and then navigates. No result is
        /// checked, so the results screen opens either way.
        /// </summary>
        private async void CallPropertyListApi() {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            await nativebookingviewmodel?.BookingPropertyList();
            DalvirenProgressIndicator.Instance.StopLoader();
            GoToPropertyScreen();
        }

        /// <summary>
        /// Adds rather than replaces, so this screen stays underneath and back returns to it.
        /// `this` is passed so the results screen can call back.
        /// </summary>
        private void GoToPropertyScreen() {
            // The property list call is awaited, so the activity may be gone by now. The commit
            // allows state loss because it can land after state was saved.
            if (Activity != null && !Activity.IsDestroyed) {
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(containerViewId, new NativeBookingPropertyResultFragment(containerViewId, nativebookingviewmodel, this, BookingSearchPropertyList));
                transaction.SetTransition(FragmentTransaction.TransitActivityOpen);
                transaction.AddToBackStack("PropertyListing");
                transaction.CommitAllowingStateLoss();
            }
        }

        /// <summary>
        /// Public entry point that starts the apartment load; it simply delegates to
        /// CallApartmentApi.
        /// </summary>
        public void CallApartmentDetailsFromScreen() {
            CallApartmentApi();
        }

        /// <summary>
        /// The real work runs inside a Runnable posted to GetApartmentListHandler. This method
        /// returns as soon as it is queued.
        /// </summary>
        private async void CallApartmentApi() {
            Java.Lang.Runnable runnable = new Java.Lang.Runnable(async () =>
              {
                  DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                  // The property code is cleared and then set to the chosen destination code,
                  // which GetApartmentList then uses.
                  nativebookingviewmodel.SelectedPropertyCode = "";
                  nativebookingviewmodel.SelectedPropertyCode = SelectedDestination;
                  {
                      String displayMsg;
                      // An empty message means the apartment list loaded. The rate-unavailable
                      // message offers a retry, and any other message is shown as a code error.
                      displayMsg = await nativebookingviewmodel.GetApartmentList(false, false, false, false, 0);
                      // The loader is stopped before any branch, so error messages and the retry
                      // popup appear without it.
                      DalvirenProgressIndicator.Instance.StopLoader();
                      if (string.IsNullOrEmpty(displayMsg)) {
                          // Success opens the rooms screen for an address, and the property list
                          // for anything else.
                          if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.Address) {
                              GoToApartmentScreen();
                          }
                          else {
                              CallPropertyListApi();
                          }
                      }
                      else if (displayMsg == nativebookingviewmodel?.PaymentInfoModel.RATE_UNAVAILABLE) {
                          var ratesUnavailableDialog = new DalvirenTwoHandlersPopUpDialog(Activity , nativebookingviewmodel.Language.NB_Rates_Not_Available_popup_title , nativebookingviewmodel.Language.NB_Rates_Not_Available_popup_desc,
                                                                                     async () => {
                                                                                         DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                                                                                         // The retry passes different flags and mode 1. If it
                                                                                         // succeeds, the voucher-tagged rooms are marked as
                                                                                         // unavailable before navigating.
                                                                                         var result = await nativebookingviewmodel?.GetApartmentList(false , false , false , true, 1);
                                                                                         DalvirenProgressIndicator.Instance.StopLoader();
                                                                                         if (!string.IsNullOrEmpty(result)) {
                                                                                             // A failed retry uses the same code-error row as the
                                                                                             // final else branch.
                                                                                             InvalidCodeErrorMsg.Visibility = ViewStates.Visible;
                                                                                             InvalidCodeErrorMsg.Text = result;
                                                                                             // A visible code error makes ValidateInput fail, so
                                                                                             // this disables the results button.
                                                                                             EnableApplyButton(ValidateInput());
                                                                                         }
                                                                                         else {
                                                                                             // The flag tells the following screens that
                                                                                             // voucher-tagged rooms could not be offered.
                                                                                             nativebookingviewmodel.ApartmentInfoModel.IsVoucherTaggedRoomsUnavailable = true;
                                                                                             if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.Address) {
                                                                                                 GoToApartmentScreen();
                                                                                             }
                                                                                             else {
                                                                                                 CallPropertyListApi();
                                                                                             }
                                                                                         }
                                                                                     } , null,
                                                                                     nativebookingviewmodel.Language.NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_ok,
                                                                                     nativebookingviewmodel.Language.NB_Edit_booking_cancel);
                          // The retry popup uses the same 80% width rule as the other popups.
                          var width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
                          ratesUnavailableDialog.GetPopUpdialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
                          ratesUnavailableDialog.ShowDialog();
                      }
                      else {
                          // Any other message is shown under the code row, and the results button
                          // is turned off through ValidateInput.
                          InvalidCodeErrorMsg.Visibility = ViewStates.Visible;
                          InvalidCodeErrorMsg.Text = displayMsg;
                          EnableApplyButton(ValidateInput());
                      }
                  }
              });
            // A delay of 0 still queues the work on the handler's looper, so it runs after the
            // current UI work finishes.
            GetApartmentListHandler.PostDelayed(runnable, 0);
        }

        /// <summary>
        /// Adds the rooms listing above this screen with the edit and previous-selection flags.
        /// `this` is passed so the rooms screen can call back.
        /// </summary>
        public void GoToApartmentScreen()
        {
            // Checked because callers reach this after awaited network work, when the activity may
            // already be gone.
            if (Activity != null && !Activity.IsDestroyed) {
                var transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(containerViewId, new NativeBookingRoomsListingFragment(containerViewId, nativebookingviewmodel, BookingSearchPropertyList, this , IsFromViewPreviousSelection, IsFromOnclcikEdit));
                transaction.AddToBackStack("RoomsListingFragment");
                transaction.CommitAllowingStateLoss();
            }
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            // Back is handled by the activity, which pops this screen off the back stack.
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Runs when the fragment is destroyed. Activity is still read here, so the tab bar
        /// decision uses the remaining fragment list.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            var activity = (DashboardActivity)Activity;
            // The list still contains this fragment, so the entry at Count - 2 is the one just
            // below it.
            var fragments = Activity.SupportFragmentManager.Fragments;

            // Six fragments with an AccountFragment just below this one counts as returning from a
            // new-search flow. In that case the tab bar and status bar are restored instead of
            // kept hidden.
            if (fragments.Count == 6 && fragments[fragments.Count - 2] is AccountFragment) {
                IsNewSearchContinue = true;
            }

            // Offer journeys keep the tab bar hidden even when a new search or a cart voucher
            // error would otherwise restore it.
            if (IsNewSearchContinue || IsFromVoucherCartError) {
                // Restoring the tab bar means making the status bar transparent again through
                // UpdateBookStatusBar, then showing the tabs.
                if (nativebookingviewmodel.NBJourneyType != NativeBookingJourneyType.BookingFromOffers) {
                    UpdateBookStatusBar();
                    activity?.ShowTabBar();
                    return;
                } 
            }

            // All other cases, including offer journeys, leave the tab bar hidden.
            activity?.HideTabBar();
        }


        /// <summary>
        /// Brings back the transparent, full-bleed status bar used by the booking tab. It is public
        /// so it can be called from OnDestroy or from outside.
        /// </summary>
        public void UpdateBookStatusBar()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;
            // Translucent status is cleared so SetStatusBarColor takes effect; the window must
            // also draw the system bar backgrounds.
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            // This assignment replaces LayoutFullscreen, so only LightStatusBar stays set on the
            // decor view.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        private void FilterNextButtonView_Click(object sender, EventArgs e)
        {
            // Opens the filter screen over this one. `this` is passed so UpdateFilterChangeUi can
            // refresh the applied count.
            var transaction = Activity.SupportFragmentManager.BeginTransaction();

            // Address destinations filter apartments. Other destination types filter properties.
            if (SelectedDestinationType == NativeBookingSearchDestination.Address) {
                // The extra true argument is passed only for address destinations, together with
                // the apartment filter list.
                transaction.Add(containerViewId, new NativeBookingFilterFragment(nativebookingviewmodel, nativebookingviewmodel.ApartmentInfoModel.DestinationFilteredList, this, true));
            }
            else {
                transaction.Add(containerViewId, new NativeBookingFilterFragment(nativebookingviewmodel, nativebookingviewmodel.PropertyInfoModel.DestinationFilteredList, this));
            }

            // A null back-stack name still lets back return here. A plain Commit is enough because
            // this runs from a tap, while state is not saved.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void ChildrenTitle_Click(object sender, EventArgs e) {
            // The tooltip text comes from the view model's language strings.
            ChildrenToolTipDialog childrenToolTipDialog = new ChildrenToolTipDialog(Activity, nativebookingviewmodel.Language);
            var width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            childrenToolTipDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            childrenToolTipDialog.ShowDialog();
        }

        /// <summary>
        /// Sequence: loader on, optional clear, optional voucher apply, filter load,
        /// InitializeData, loader off. It is called on first load and again after each destination
        /// change.
        /// </summary>
        private async void CallFiltersApi()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // Previous selections are cleared only for a fresh search. Edit mode and returning
            // from a no-room-available screen keep them.
            if (!IsFromOnclcikEdit && !IsBackFromNoRoomAvailable) {
                // ClearSelectedData resets the previous choices in the view model. Edit and
                // no-room-available returns skip it so the user's counts and dates survive.
                nativebookingviewmodel.ClearSelectedData();
            }

            // The booking search list is loaded before the voucher is applied, so its
            // configuration and date checks have data to work with.
            if (IsFromVoucher) {
                // The voucher object is built from SelectedVoucherModal before the search list
                // loads, so SelectedVoucherModal must be non-null when IsFromVoucher is true.
                var voucher = nativebookingviewmodel.VoucherInfoModel.GetRedeemVoucherObj(SelectedVoucherModal);
                await nativebookingviewmodel.GetBookingSearchList();
                nativebookingviewmodel.VoucherInfoModel.SelectedVoucher = voucher;
                nativebookingviewmodel.SelectedVoucherCode = voucher.VoucherCode;
                // The voucher check runs here, before InitializeData. InitializeData's own
                // EnableApplyButton call can therefore override the button state set here.
                HandleVoucherApplyButtonAction(voucher , null);
            }

            // The last argument tells the filter load whether this is a new search, which is the
            // inverse of edit mode.
            await nativebookingviewmodel.GetFilterList(SelectedDestinationType, SelectedDestination, DisplaySelectedDestination, !IsFromOnclcikEdit);
            // All labels, limits and errors are filled only after both awaits finish, so the
            // screen shows its layout defaults until then.
            InitializeData();
            DalvirenProgressIndicator.Instance.StopLoader();
        }

        /// <summary>
        /// Fills the texts, reads count limits from the first booking configuration, sets counters
        /// and button states, styles the rows for the destination state and ends with
        /// ValidateInput.
        /// </summary>
        private void InitializeData() {
            TopBarTile.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_title;
            DestinationTitle.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_Destination_title;
            DatesTitle.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_Dates_title;
            RoomsTitle.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_Rooms_title;
            RoomsGuestTitle.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_Rooms_Guests_title;
            AdultsTitle.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_Adults_title;
            DoYouHaveACodeTV.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_DoYouHaveACode_title;
            BookWithDalvirenPointsTextview.Text = nativebookingviewmodel.Language.NB_Search_Criteria_Confirmation_fully_redeem_with_DALVIREN_points;
            FilterTextView.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_Filter_title;
            ShowResultsBtn.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_Show_Results_Btn_text;

            // Null when the search list response is missing. In that case the limits keep their
            // field defaults: 0 children, 1 room, 1 adult.
            BookingConfiguration configuration = nativebookingviewmodel?.BookingSearchListResponse?.BookingConfiguration[0];

            // The code section runs before the inline errors. Both can hide or show error rows,
            // and the later call decides what remains.
            UpdateCodeDataSection();
            HandleInlineErrorMessage();

            // Dates are always shown from the view model, even before the user has changed them.
            DatesValue.Text = nativebookingviewmodel.GetSearchDestinationDisplayDate(nativebookingviewmodel.CheckInDate.ToString(), nativebookingviewmodel.CheckOutDate.ToString());
            if (configuration != null) {
                // The limits come from the first booking configuration. They are parsed with the
                // invariant culture so the server's digits read the same in every locale.
                childrenMaxCountValue = Convert.ToInt32(configuration.MaxNoOfChild, System.Globalization.CultureInfo.InvariantCulture);
                roomMaxCountValue = Convert.ToInt32(configuration.MaxNoOfApartment, System.Globalization.CultureInfo.InvariantCulture);
                adultMaxCountValue = Convert.ToInt32(configuration.MaxNoOfAdult, System.Globalization.CultureInfo.InvariantCulture);

                // A non-cash, non-discount voucher, or the post-reservation journey, overrides the
                // configured apartment maximum with 1.
                if ((SelectedVoucherModal != null && IsFromVoucher && !nativebookingviewmodel.VoucherInfoModel.IsCashOrDiscountVoucher(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.Category)) || nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservation) {
                    roomMaxCountValue = 1;
                }
            }

            ChildrenTitle.Text = nativebookingviewmodel.Language.NB_Search_Criteria_Confirmation_children_age;

            // The count labels are filled from the view model. One room, one adult and zero
            // children are the minimums, so their minus buttons are turned off.
            if (nativebookingviewmodel?.SelectedNoOfRoomsDroid == 1) {
                this.RoomsCountValue.Text = "1";
                this.RoomsMinusBtn.Enabled = false;
            }
            else {
                this.RoomsCountValue.Text = Convert.ToString(nativebookingviewmodel.SelectedNoOfRoomsDroid);
            }

            // Two adults turns the minus button on, one turns it off, and any other count leaves
            // it as InitializeView left it.
            if (nativebookingviewmodel?.SelectedNoOfAdultsDroid == 2) {
                this.AdultsCountValue.Text = "2";
                this.AdultsMinusBtn.Enabled = true;
            }
            else {
                this.AdultsCountValue.Text = Convert.ToString(nativebookingviewmodel.SelectedNoOfAdultsDroid);
                if (nativebookingviewmodel.SelectedNoOfAdultsDroid == 1) {
                    this.AdultsMinusBtn.Enabled = false;
                }
            }

            if ((nativebookingviewmodel?.SelectedNoOfChildrenDroid == 0)) {
                this.ChildrenCountValue.Text = "0";
                this.ChildrenMinusBtn.Enabled = false;
            }
            else {
                this.ChildrenCountValue.Text = Convert.ToString(nativebookingviewmodel.SelectedNoOfChildrenDroid);
            }

            // Guest limits scale with the room count. For example, 2 rooms with an adult limit of
            // 4 allow 8 adults.
            MaxAdultsAllowed = Convert.ToInt32(RoomsCountValue.Text) * adultMaxCountValue;
            MaxChildrenAllowed = Convert.ToInt32(RoomsCountValue.Text) * childrenMaxCountValue;
            // A voucher that is neither cash nor discount is limited to a single room. It keeps
            // the plus button off, even when the configured maximum is higher.
            if (IsFromVoucher && Convert.ToInt32(RoomsCountValue.Text) == 1 && !nativebookingviewmodel.VoucherInfoModel.IsCashOrDiscountVoucher(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.Category)) {
                RoomsPlusBtn.Enabled = false;
                RoomsPlusBtn.Clickable = false;
            }
            else if (roomMaxCountValue > Convert.ToInt32(RoomsCountValue.Text)) {
                RoomsPlusBtn.Enabled = true;
                RoomsPlusBtn.Clickable = true;
            }

            // With the default adult limit of 1 per room and 1 room, one adult already meets the
            // limit, so plus stays off.
            if (MaxAdultsAllowed > Convert.ToInt32(AdultsCountValue.Text)) {
                AdultsPlusBtn.Enabled = true;
                AdultsPlusBtn.Clickable = true;
            }

            if (MaxChildrenAllowed > Convert.ToInt32(ChildrenCountValue.Text)) {
                ChildrenPlusBtn.Enabled = true;
                ChildrenPlusBtn.Clickable = true;
            }

            // An external destination greys out codes, points and filters, because booking happens
            // on the external site.
            if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationIsExternal) { // External
                // The hex colour is the disabled grey used throughout this screen for locked rows.
                BookWithDalvirenPointsTextview.SetTextColor(Color.ParseColor("#B2B2B2"));
                DoYouHaveACodeLayout.Clickable = false;
                FilterLayout.Clickable = false;
                FilterTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                PointsSwitch.Clickable = false;
                FilterAppliedTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                DoYouHaveCodeNextBtn.SetImageResource(Resource.Drawable.ic_next_navigationgray);
                FilterNextButtonView.SetImageResource(Resource.Drawable.ic_next_navigationgray);

                // The destination title is restyled to normal weight, grey and 18 sp, the look
                // used when a value is shown below it.
                SpannableStringBuilder tempSpannableStringBuilderAddress = new SpannableStringBuilder();
                var destinationAddressString = new SpannableString(DestinationTitle.Text);
                destinationAddressString.SetSpan(new StyleSpan(TypefaceStyle.Normal), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                destinationAddressString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#696969")), 0, destinationAddressString.Length(), 0);
                destinationAddressString.SetSpan(new AbsoluteSizeSpan(18, true), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                tempSpannableStringBuilderAddress.Append(destinationAddressString);
                DestinationTitle.SetText(tempSpannableStringBuilderAddress, TextView.BufferType.Spannable);
                DestinationValue.Text = DisplaySelectedDestination;
            }
            else if (string.IsNullOrEmpty(DisplaySelectedDestination)) {
                FilterLayout.Clickable = false;
                FilterLayout.Enabled = false;
                FilterTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                FilterAppliedTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                FilterNextButtonView.SetImageResource(Resource.Drawable.ic_next_navigationgray);

                DoYouHaveACodeLayout.Clickable = true;
                DoYouHaveCodeNextBtn.SetImageResource(Resource.Drawable.ic_next_navigationblack);
                DestinationValue.Visibility = ViewStates.Gone;

                SpannableStringBuilder tempSpannableStringBuilderAddress = new SpannableStringBuilder();
                var destinationString = new SpannableString(DestinationTitle.Text);
                destinationString.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, destinationString.Length(), SpanTypes.ExclusiveExclusive);
                destinationString.SetSpan(new ForegroundColorSpan(Color.Black), 0, destinationString.Length(), 0);
                tempSpannableStringBuilderAddress.Append(destinationString);
                DestinationTitle.SetText(tempSpannableStringBuilderAddress, TextView.BufferType.Spannable);
            }
            else if (nativebookingviewmodel?.NBJourneyType == NativeBookingJourneyType.PostReservation && !string.IsNullOrEmpty(DisplaySelectedDestination)) {
                DestinationValue.Text = DisplaySelectedDestination;

                DestinationLayout.Clickable = false;
                DestinationLayout.Enabled = false;
                DestinationTitle.SetTextColor(Color.ParseColor("#B2B2B2"));
                DestinationValue.SetTextColor(Color.ParseColor("#B2B2B2"));
                DestinationNextButton.SetImageResource(Resource.Drawable.ic_next_navigationgray);

                DoYouHaveACodeLayout.Clickable = false;
                DoYouHaveACodeLayout.Enabled = false;
                DoYouHaveCodeNextBtn.SetImageResource(Resource.Drawable.ic_next_navigationgray);

                RoomsCountValue.Text = "1";

                FilterLayout.Clickable = false;
                FilterLayout.Enabled = false;
                FilterTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                FilterAppliedTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                FilterNextButtonView.SetImageResource(Resource.Drawable.ic_next_navigationgray);
            }
            else if (!string.IsNullOrEmpty(DisplaySelectedDestination)) {
                FilterLayout.Clickable = true;
                FilterLayout.Enabled = true;
                FilterTextView.SetTextColor(Color.Black);
                FilterAppliedTextView.SetTextColor(Color.ParseColor("#696969"));
                FilterNextButtonView.SetImageResource(Resource.Drawable.ic_next_navigationblack);

                DoYouHaveCodeNextBtn.SetImageResource(Resource.Drawable.ic_next_navigationblack);

                SpannableStringBuilder tempSpannableStringBuilderAddress = new SpannableStringBuilder();
                var destinationAddressString = new SpannableString(DestinationTitle.Text);
                destinationAddressString.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Normal), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                destinationAddressString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#696969")), 0, destinationAddressString.Length(), 0);
                destinationAddressString.SetSpan(new AbsoluteSizeSpan(18, true), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                tempSpannableStringBuilderAddress.Append(destinationAddressString);
                DestinationTitle.SetText(tempSpannableStringBuilderAddress, TextView.BufferType.Spannable);
                DestinationValue.Text = DisplaySelectedDestination;
            }

            // The applied-filter count comes from the apartment model for an address, and from the
            // property model otherwise.
            if (SelectedDestinationType == NativeBookingSearchDestination.Address) {
                FilterAppliedTextView.Text = nativebookingviewmodel?.ApartmentInfoModel.GetSelectedFilterCount();
            }
            else {
                FilterAppliedTextView.Text = nativebookingviewmodel?.PropertyInfoModel.GetSelectedFilterCount();
            }

            // The final button state comes from the error rows and label texts left by every step
            // above.
            EnableApplyButton(ValidateInput());
        }

        /// <summary>
        /// Chooses a check by journey type (offers, default or post-reservation without voucher,
        /// voucher journeys, anything else). The result is shown in the destination or dates row,
        /// then the results button is recomputed.
        /// </summary>
        private void HandleInlineErrorMessage() {
            // Dates are passed for checking only when the user changed the defaults, or on the
            // post-reservation journey. Otherwise empty strings mean no dates have been chosen
            // yet.
            if (nativebookingviewmodel.IsDefaultDatesChanged || nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservation) {
                // Dates are passed as yyyy-MM-dd strings, the format the view-model check methods
                // receive everywhere here.
                CheckInDateSelected = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd");
                CheckOutDateSelected = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd");
            }
            else {
                CheckInDateSelected = "";
                CheckOutDateSelected = "";
            }

            // Only the offers journey can lock the dates row. The other branches never change its
            // enabled state.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.BookingFromOffers) {
                if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.Address) {
                    nativebookingviewmodel.SelectedPropertyCode = "";
                    nativebookingviewmodel.SelectedPropertyCode = SelectedDestination;
                }
                else {
                    nativebookingviewmodel.SelectedPropertyCode = "";
                }
                // For offers, the property code is set only for an address destination. The offer
                // then sets its own dates against that code.
                ErrorMsgTuple = nativebookingviewmodel.SetCheckInOutDateFromOffers(CheckInDateSelected, CheckOutDateSelected, nativebookingviewmodel.SelectedPropertyCode);

                // A true Item1 with a message is a destination-level error. The dates row is
                // locked because changing dates cannot fix it.
                if (ErrorMsgTuple.Item1 && !string.IsNullOrEmpty(ErrorMsgTuple.Item2)) {
                    DatesErrorTV.Visibility = ViewStates.Gone;
                    DestinationErrorTV.Visibility = ViewStates.Visible;
                    DestinationErrorTV.Text = ErrorMsgTuple.Item2;
                    DatesLayout.Clickable = false;
                    DatesLayout.Enabled = false;
                    DatesTitle.SetTextColor(Color.ParseColor("#B2B2B2"));
                    DatesValue.SetTextColor(Color.ParseColor("#B2B2B2"));
                    DatesNextButton.SetImageResource(Resource.Drawable.ic_next_navigationgray);
                }
                else if(!ErrorMsgTuple.Item1 && !string.IsNullOrEmpty(ErrorMsgTuple.Item2)) {
                    DestinationErrorTV.Visibility = ViewStates.Gone;
                    DatesErrorTV.Visibility = ViewStates.Visible;
                    DatesErrorTV.Text = ErrorMsgTuple.Item2;
                    DatesLayout.Clickable = true;
                    DatesLayout.Enabled = true;
                    DatesTitle.SetTextColor(Color.ParseColor("#696969"));
                    DatesValue.SetTextColor(Color.Black);
                    DatesNextButton.SetImageResource(Resource.Drawable.ic_next_navigationblack);
                }
                else {
                    DestinationErrorTV.Visibility = ViewStates.Gone;
                    DatesErrorTV.Visibility = ViewStates.Gone;
                    DatesLayout.Clickable = true;
                    DatesLayout.Enabled = true;
                }
            }
            else if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Default || (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservation && string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode))) {
                nativebookingviewmodel.SelectedPropertyCode = SelectedDestination;

                ErrorMsgTuple = nativebookingviewmodel.SelectedDatesErrorMsg(CheckInDateSelected, CheckOutDateSelected);
                // A date error is shown only once a destination name exists. Before that, the
                // destination is what is missing.
                if (!string.IsNullOrEmpty(nativebookingviewmodel.DisplayDestinationName) && ErrorMsgTuple.Item1 && !string.IsNullOrEmpty(ErrorMsgTuple.Item2)) {
                    DatesErrorTV.Visibility = ViewStates.Visible;
                    DatesErrorTV.Text = ErrorMsgTuple.Item2;
                }
                else {
                    DatesErrorTV.Visibility = ViewStates.Gone;
                }
            }
            else if ((nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservationAndVoucher || nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservation) && !string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode)) {
                // Without a voucher model, the current dates are checked whenever they are set.
                // With a voucher model, they are checked only after the user changed the defaults.
                if (SelectedVoucherModal == null && nativebookingviewmodel.CheckInDate != DateTime.MinValue && nativebookingviewmodel.CheckOutDate != DateTime.MinValue) {
                    CheckInDateSelected = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd");
                    CheckOutDateSelected = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd");
                }
                else if (SelectedVoucherModal != null && nativebookingviewmodel.IsDefaultDatesChanged) {
                    CheckInDateSelected = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd");
                    CheckOutDateSelected = CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd");
                }
                else {
                    CheckInDateSelected = "";
                    CheckOutDateSelected = "";
                }

                nativebookingviewmodel.SelectedPropertyCode = SelectedDestination;

                // Item1 of the voucher result chooses the error row, so one voucher error can land
                // on dates, destination, rooms or the code row.
                var tuple_voucher_errors = nativebookingviewmodel.VoucherInfoModel.ShowErrorMesagesForVouchers(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher , CheckInDateSelected , CheckOutDateSelected , false);

                if (!string.IsNullOrEmpty(tuple_voucher_errors.Item2)) {
                    HandleUIForErrorHandlings(tuple_voucher_errors.Item1, tuple_voucher_errors);
                }
                else {
                    // Without a voucher error, the dates and code rows are cleared, but the rooms
                    // and destination rows are left untouched.
                    DatesErrorTV.Visibility = ViewStates.Gone;
                    InvalidCodeErrorMsg.Visibility = ViewStates.Gone;
                }
            }
            else {
                DestinationErrorTV.Visibility = ViewStates.Gone;
                DatesErrorTV.Visibility = ViewStates.Gone;
                DatesLayout.Clickable = true;
                DatesLayout.Enabled = true;
            }

            EnableApplyButton(ValidateInput());
        }

        /// <summary>
        /// On the voucher journey, re-enables results for two voucher room and guest messages. The
        /// max-adults text is rebuilt with string.Format and the voucher's NoOfPax so it can be
        /// compared with the displayed text.
        /// </summary>
        private void ResetShowResultsButton(bool forguesterrorClick)
        {
            // Only on the voucher journey: the results button is re-enabled when the visible error
            // is the one-room or maximum-adults voucher message.
            if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservationAndVoucher && RoomsGuestErrorTV.Visibility==ViewStates.Visible)
            {
                string errorText = RoomsGuestErrorTV.Text;
                if (errorText?.Equals(nativebookingviewmodel.Language.NB_Search_Confirmation_voucher_can_only_book_one_room_with_the_selected_voucher) == true)
                {
                    EnableApplyButton(true);
                }
                else if (errorText?.Equals(string.Format(nativebookingviewmodel.Language.NB_Search_Confirmation_voucher_exceeded_maximum_adults_allowed_for_voucher , nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.NoOfPax))== true)
                {
                    EnableApplyButton(true);
                }
            }
        }

        private void OpenCodeBottomSheetDialog(object sender, EventArgs e)
        {
            // Taps less than 1000 ms after the last accepted tap are ignored, so a double tap
            // cannot open two code bottom sheets.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            // The sheet gets the current code kind and the displayed code value, and reports back
            // through this fragment's interface methods.
            NativeBookingBottomSheetCodeEditText bottomSheetCodeEditText = new NativeBookingBottomSheetCodeEditText(nativebookingviewmodel, SelectedCodeType, CodeValueTV.Text.ToString() , this);
            bottomSheetCodeEditText.Show(Activity.SupportFragmentManager, "Dialog");
        }

        /// <summary>
        /// The minus button is turned off at zero, so taps through it cannot push the count below
        /// zero.
        /// </summary>
        private void ChildrenMinusBtn_Click(object sender, EventArgs e)
        {
            // Counts are read back from the label, so the label is the source of truth for the
            // counters.
            var value = Convert.ToInt32(this.ChildrenCountValue.Text);
            value--;
            this.ChildrenCountValue.Text = value + "";
            // The Droid count in the view model is kept in step with the label after every change.
            nativebookingviewmodel.SelectedNoOfChildrenDroid = Convert.ToInt32(this.ChildrenCountValue.Text);

            // Zero children is the minimum.
            if (value == 0)
            {
                ChildrenMinusBtn.Enabled = false;
                ChildrenMinusBtn.Clickable = false;
                ChildrenPlusBtn.Enabled = true;
                ChildrenPlusBtn.Clickable = true;
            }
            else
            {
                ChildrenMinusBtn.Enabled = true;
                ChildrenMinusBtn.Clickable = true;
                ChildrenPlusBtn.Enabled = true;
                ChildrenPlusBtn.Clickable = true;
            }
            // Voucher-specific error clearing runs after the buttons are set, and may change the
            // results button.
            ChildrenRoomsGuestErrorHandling(value);
        }

        private void ChildrenPlusBtn_Click(object sender, EventArgs e)
        {
            // The limit is recomputed from the current room label first, so a room change made
            // since the last tap is included.
            MaxChildrenAllowed = Convert.ToInt32(RoomsCountValue.Text) * childrenMaxCountValue;
            var value = Convert.ToInt32(this.ChildrenCountValue.Text);
            value++;
            this.ChildrenCountValue.Text = value + "";
            nativebookingviewmodel.SelectedNoOfChildrenDroid = Convert.ToInt32(this.ChildrenCountValue.Text);

            // At rooms times the per-room child limit, the plus button turns off.
            if (MaxChildrenAllowed == value)
            {
                ChildrenMinusBtn.Enabled = true;
                ChildrenMinusBtn.Clickable = true;
                ChildrenPlusBtn.Enabled = false;
                ChildrenPlusBtn.Clickable = false;
            }
            else if (value == 0)
            {
                ChildrenMinusBtn.Enabled = false;
                ChildrenMinusBtn.Clickable = false;
                ChildrenPlusBtn.Enabled = true;
                ChildrenPlusBtn.Clickable = true;
            }
            else
            {
                ChildrenMinusBtn.Enabled = true;
                ChildrenMinusBtn.Clickable = true;
                ChildrenPlusBtn.Enabled = true;
                ChildrenPlusBtn.Clickable = true;
            }
            ChildrenRoomsGuestErrorHandling(value);
        }

        private void AdultsMinusBtn_Click(object sender, EventArgs e)
        {
            // Mirrors the children minus handler, with one adult as the floor instead of zero.
            var value = Convert.ToInt32(this.AdultsCountValue.Text);
            value--;
            this.AdultsCountValue.Text = value + "";
            nativebookingviewmodel.SelectedNoOfAdultsDroid = Convert.ToInt32(this.AdultsCountValue.Text);

            // One adult is the minimum, so the minus button turns off there.
            if (value == 1)
            {
                AdultsMinusBtn.Enabled = false;
                AdultsMinusBtn.Clickable = false;
                AdultsPlusBtn.Enabled = true;
                AdultsPlusBtn.Clickable = true;
            }
            else
            {
                AdultsMinusBtn.Enabled = true;
                AdultsMinusBtn.Clickable = true;
                AdultsPlusBtn.Enabled = true;
                AdultsPlusBtn.Clickable = true;
            }
            // For package-type vouchers, the shared error may clear here when the count matches
            // the voucher's pax count.
            AdultsRoomsGuestErrorHandling(value);
        }

        private void AdultsPlusBtn_Click(object sender, EventArgs e)
        {
            // Recomputed from the room label so room changes are included, just as for children.
            MaxAdultsAllowed =  Convert.ToInt32(RoomsCountValue.Text) * adultMaxCountValue;
            var value = Convert.ToInt32(this.AdultsCountValue.Text);
            value++;
            this.AdultsCountValue.Text = value + "";
            nativebookingviewmodel.SelectedNoOfAdultsDroid = Convert.ToInt32(this.AdultsCountValue.Text);

            // At rooms times the per-room adult limit, the plus button turns off.
            if (MaxAdultsAllowed == value)
            {
                AdultsMinusBtn.Enabled = true;
                AdultsMinusBtn.Clickable = true;
                AdultsPlusBtn.Enabled = false;
                AdultsPlusBtn.Clickable = false;
            }
            else if (value == 1)
            {
                AdultsMinusBtn.Enabled = false;
                AdultsMinusBtn.Clickable = false;
                AdultsPlusBtn.Enabled = true;
                AdultsPlusBtn.Clickable = true;
            }
            else
            {
                AdultsMinusBtn.Enabled = true;
                AdultsMinusBtn.Clickable = true;
                AdultsPlusBtn.Enabled = true;
                AdultsPlusBtn.Clickable = true;
            }
            AdultsRoomsGuestErrorHandling(value);
        }

        private void RoomMinusBtn_Click(object sender, EventArgs e)
        {
            // The minus button is off at one room, so the count stays at one or more through this
            // button.
            var value = Convert.ToInt32(this.RoomsCountValue.Text);
            value--;
            this.RoomsCountValue.Text = value + "";
            nativebookingviewmodel.SelectedNoOfRoomsDroid = Convert.ToInt32(this.RoomsCountValue.Text);

            // One room is the minimum.
            if (value == 1)
            {
                RoomsMinusBtn.Enabled = false;
                RoomsMinusBtn.Clickable = false;
                RoomsPlusBtn.Enabled = true;
                RoomsPlusBtn.Clickable = true;
            }
            else
            {
                RoomsMinusBtn.Enabled = true;
                RoomsMinusBtn.Clickable = true;
                RoomsPlusBtn.Enabled = true;
                RoomsPlusBtn.Clickable = true;
            }

            // The new limit uses the reduced room count, for example 2 rooms times 3 adults per
            // room gives 6.
            MaxAdultsAllowed = value * adultMaxCountValue;
            // Fewer rooms lower the guest limit. Counts above the new limit are clamped down to
            // it. For example, with an adult limit of 3 per room, going from 3 rooms to 2 caps
            // adults at 6, so 8 adults becomes 6.
            if (Convert.ToInt32(AdultsCountValue.Text) >= MaxAdultsAllowed)
            {
                // Only the label is clamped here. SelectedNoOfAdults is read from this label
                // later, when results are requested.
                AdultsCountValue.Text = MaxAdultsAllowed + "";
                AdultsPlusBtn.Enabled = false;
                AdultsPlusBtn.Clickable = false;
            }

            MaxChildrenAllowed = value * childrenMaxCountValue;
            // Children are clamped the same way, to rooms times the per-room child limit.
            if (Convert.ToInt32(ChildrenCountValue.Text) >= MaxChildrenAllowed)
            {
                ChildrenCountValue.Text = MaxChildrenAllowed + "";
                ChildrenPlusBtn.Enabled = false;
                ChildrenPlusBtn.Clickable = false;
            }

            // The voucher room check clears its error only at exactly one room, so removing rooms
            // is how the user fixes it.
            RoomsGuestErrorHandling(value);
        }

        private void RoomsPlusBtn_Click(object sender, EventArgs e)
        {
            // Adds one room. The plus button is turned off at the maximum, so the count stays
            // within roomMaxCountValue.
            var value = Convert.ToInt32(this.RoomsCountValue.Text);
            value++;
            this.RoomsCountValue.Text = value + "";
            nativebookingviewmodel.SelectedNoOfRoomsDroid = Convert.ToInt32(this.RoomsCountValue.Text);

            // At the room maximum, the plus button turns off.
            if (roomMaxCountValue == value)
            {
                RoomsMinusBtn.Enabled = true;
                RoomsMinusBtn.Clickable = true;
                RoomsPlusBtn.Enabled = false;
                RoomsPlusBtn.Clickable = false;
            }
            else if (value == 1)
            {
                RoomsMinusBtn.Enabled = false;
                RoomsMinusBtn.Clickable = false;
                RoomsPlusBtn.Enabled = true;
                RoomsPlusBtn.Clickable = true;
            }
            else
            {
                RoomsMinusBtn.Enabled = true;
                RoomsMinusBtn.Clickable = true;
                RoomsPlusBtn.Enabled = true;
                RoomsPlusBtn.Clickable = true;
            }

            // More rooms raise the limit, so the plus button is re-enabled only while the current
            // count is below the new product. Counts are never raised automatically.
            MaxAdultsAllowed = value * adultMaxCountValue;
            if (Convert.ToInt32(AdultsCountValue.Text) < MaxAdultsAllowed)
            {
                AdultsPlusBtn.Enabled = true;
                AdultsPlusBtn.Clickable = true;
            }

            MaxChildrenAllowed = value * childrenMaxCountValue;
            if ((Convert.ToInt32(ChildrenCountValue.Text) < MaxChildrenAllowed))
            {
                ChildrenPlusBtn.Enabled = true;
                ChildrenPlusBtn.Clickable = true;
            }

            // For package-type vouchers, adding rooms past one keeps the rooms and guests error in
            // place.
            RoomsGuestErrorHandling(value);
        }

        /// <summary>
        /// Sets the spinner's selection to the position that was just picked.
        /// </summary>
        private void CodeSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            var spinner = (Spinner)sender;
            spinner.SetSelection(e.Position);
        }

        private void DatesNextButton_Click(object sender, EventArgs e)
        {
            var isCodeApplied = false;
            // The first booking configuration is passed to the calendar, or null if the search
            // list response is missing.
            BookingConfiguration configuration = nativebookingviewmodel?.BookingSearchListResponse?.BookingConfiguration[0];
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The calendar gets the destination, the configuration and `this`. isCodeApplied is
            // always false from here.
            transaction.Add(containerViewId, new NativeBookingCalenderFragment(containerViewId, this, configuration, nativebookingviewmodel, SelectedDestinationType, SelectedDestination, DisplaySelectedDestination, BookingSearchPropertyList ,isCodeApplied , true));
            transaction.SetTransition(FragmentTransaction.TransitActivityOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        private void DestinationNextButton_Click(object sender, EventArgs e)
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The destination picker receives `this` plus the voucher flag and model, so it can
            // report the new destination through the interface methods.
            transaction.Add(containerViewId, new NativeBookingSearchDestinationFragment(containerViewId, false , null , false , this , nativebookingviewmodel , null , IsFromVoucher , SelectedVoucherModal));
            transaction.SetTransition(FragmentTransaction.TransitActivityOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        void UpdateDateRange(Calendar checkindate, Calendar checkoutDate)
        {

        }

        /// <summary>
        /// Formats both calendar values for display and for storage, writes the display text, then
        /// stores the dates in the view model as DateTime values.
        /// </summary>
        void UpdateDateUi(Calendar checkindate, Calendar checkoutDate)
        {
            // One format is for display and the other, yyyy-MM-dd, is for storing the dates. Both
            // use the app's current locale.
            var simpleDateFormat = new SimpleDateFormat("EEE, d MMM", LocalStorageUtility.CurrentLocacle);
            var dateFormat = new SimpleDateFormat("yyyy-MM-dd", LocalStorageUtility.CurrentLocacle);
            System.String stringCheckInDate = simpleDateFormat.Format(checkindate.Time);
            System.String stringCheckInDateToPost = dateFormat.Format(checkindate.Time);
            System.String stringCheckOutDate = simpleDateFormat.Format(checkoutDate.Time);
            System.String stringCheckOutDateToPost = dateFormat.Format(checkoutDate.Time);
            var checkOutDateString = stringCheckOutDateToPost.ToString();
            var checkInDateString = stringCheckInDateToPost.ToString();

            // Display text is set before the try block, so the label changes even if converting
            // the stored dates fails.
            DatesValue.Text = stringCheckInDate + " - " + stringCheckOutDate;

            try
            {
                Java.Util.Date formattedDate = dateFormat.Parse(checkOutDateString);
                CommonUtility commonUtility = new CommonUtility();
                // The view-model dates come from the yyyy-MM-dd strings through
                // CommonUtility.GetConvertedDate and Convert.ToDateTime.
                nativebookingviewmodel.CheckInDate = Convert.ToDateTime(commonUtility.GetConvertedDate(stringCheckInDateToPost, "yyyy-MM-dd"));
                nativebookingviewmodel.CheckOutDate = Convert.ToDateTime(commonUtility.GetConvertedDate(stringCheckOutDateToPost, "yyyy-MM-dd"));
                System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
                DateTime parsedCheckInDate = Convert.ToDateTime(stringCheckInDateToPost, provider);
                long milliSecDate = formattedDate.Time;
                Java.Util.Date reparsedCheckOutDate = dateFormat.Parse(checkOutDateString);
                long reparsedMilliSecDate = reparsedCheckOutDate.Time;
            }
            catch (Exception ex)
            {
                // Conversion failures are logged and otherwise ignored, leaving the view-model
                // dates unchanged.
                DALVIRENLoger.Write(ex.Message);
            }
            // The button is recomputed after a date change, but HandleInlineErrorMessage is not
            // re-run by this method.
            EnableApplyButton(ValidateInput());
        }

        private void EnableApplyButton(bool enabled)
        {
            this.ShowResultsBtn.Enabled = enabled;
        }

        /// <summary>
        /// Only ViewStates.Visible counts as an error. Gone or Invisible error labels do not block
        /// the search.
        /// </summary>
        private bool ValidateInput()
        {
            // Any visible inline error, or an empty dates or destination value, blocks the search.
            // Every enable decision that goes through here follows this rule.
            if (DestinationErrorTV.Visibility == ViewStates.Visible || DatesErrorTV.Visibility == ViewStates.Visible ||
            RoomsGuestErrorTV.Visibility == ViewStates.Visible || InvalidCodeErrorMsg.Visibility == ViewStates.Visible)
            {
                return false;
            }
            if ((string.IsNullOrEmpty(this.DatesValue.Text)))
            {
                return false;
            }
            if ((string.IsNullOrEmpty(this.DestinationValue.Text)))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Refreshes the applied-filter count from the model that matches the destination type.
        /// Errors are logged, not thrown.
        /// </summary>
        public void ReloadPropertiesUI()
        {
            try
            {
                if (SelectedDestinationType == NativeBookingSearchDestination.Address) {
                    FilterAppliedTextView.Text = nativebookingviewmodel.ApartmentInfoModel.GetSelectedFilterCount();
                }
                else {
                    FilterAppliedTextView.Text = nativebookingviewmodel.PropertyInfoModel.GetSelectedFilterCount();
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine(e.StackTrace);
            }
        }

        public void UpdateSortingOtion(PropertyListSortingOptions propertyListSorting,  bool IsTotalStayBottomSheet)
        {
        }
        #endregion

        #region INativeBookingSearchListFragment

        /// <summary>
        /// Receives a newly chosen destination, clears the property filters, updates the count and
        /// reloads everything through CallFiltersApi.
        /// </summary>
        public void UpdateDestinationSelection(NativeBookingSearchDestination nativebookingpref, string filter , string DisplaySelectedDestination1, BookingSearchPropertyList bookingSearchPropertyList)
        {
            this.SelectedDestinationType = nativebookingpref;
            this.SelectedDestination = filter;
            this.DisplaySelectedDestination = DisplaySelectedDestination1;
            // A new destination invalidates the old filters, so they are cleared before the
            // filters are reloaded.
            nativebookingviewmodel.PropertyInfoModel.SelectedFilters?.Clear();
            FilterAppliedTextView.Text = nativebookingviewmodel?.PropertyInfoModel.GetSelectedFilterCount();
            this.BookingSearchPropertyList = bookingSearchPropertyList;
            // The reload clears previous selections unless this screen was opened in edit mode or
            // after a no-room-available return.
            CallFiltersApi();
        }

        public void UpdateFilterChangeUi()
        {
            // A filter change only needs the applied count refreshed.
            ReloadPropertiesUI();
        }

        /// <summary>
        /// Updates destination type, display text and code from a no-room-available return, then
        /// reloads filters while keeping the user's selections.
        /// </summary>
        public void UpdateDestinationAndFilterData(NativeBookingSearchDestination nativebookingpref, string selectedDestination , string selectedDestinationCode)
        {
            SelectedDestinationType = nativebookingpref;
            DisplaySelectedDestination = selectedDestination;
            SelectedDestination = selectedDestinationCode;
            // Keeps the current selections when filters are reloaded after a no-room-available
            // return.
            IsBackFromNoRoomAvailable = true;
            CallFiltersApi();
        }

        public void UpdateCalenderCheckInChekoutDate()
        {
            // DatesValue is null-checked because this can be called before the view exists.
            // HandleInlineErrorMessage below still uses view fields.
            if (this.DatesValue != null)
            {
                DatesValue.Text = nativebookingviewmodel.GetSearchDestinationDisplayDate(nativebookingviewmodel.CheckInDate.ToString(), nativebookingviewmodel.CheckOutDate.ToString());
            }
            HandleInlineErrorMessage();
        }

        public void UpdateAppliedCodeValues(NativeBookingCodeType UserSelectedCodeType, string EnteredCodeValue , RedeemVoucher redeemVoucher=null , Tuple<NativeBookingErrorScreen , string> errortuple=null)
        {
            // The stored kind is provisional. UpdateCodeDataSection calls GetUserEnteredCodeValue,
            // which derives it again from the view-model codes.
            SelectedCodeType = UserSelectedCodeType;

            // Exactly one kind of code stays active. Each case clears the other two, and every
            // case recomputes the apartment maximum.
            switch (SelectedCodeType)
            {
                case NativeBookingCodeType.PromotionalCode:
                    // Switching to a promotional code discards any voucher before the other codes
                    // are cleared.
                    nativebookingviewmodel.VoucherInfoModel?.HandleVoucherDiscarded();
                    nativebookingviewmodel.ApartmentInfoModel.SetMaxNoOfApartment();
                    nativebookingviewmodel.SelectedPromotionCode = EnteredCodeValue;
                    nativebookingviewmodel.SelectedCorporateCode = string.Empty;
                    nativebookingviewmodel.SelectedVoucherCode = string.Empty;
                    break;
                case NativeBookingCodeType.CorporateCode:
                    nativebookingviewmodel.VoucherInfoModel?.HandleVoucherDiscarded();
                    nativebookingviewmodel.ApartmentInfoModel.SetMaxNoOfApartment();
                    nativebookingviewmodel.SelectedPromotionCode = string.Empty;
                    nativebookingviewmodel.SelectedCorporateCode = EnteredCodeValue;
                    nativebookingviewmodel.SelectedVoucherCode = string.Empty;
                    break;
                case NativeBookingCodeType.Voucher:
                    // Applying a voucher switches the journey type, which later decides which
                    // error checks run.
                    nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.PostReservationAndVoucher;
                    nativebookingviewmodel.SelectedPromotionCode = string.Empty;
                    nativebookingviewmodel.SelectedCorporateCode = string.Empty;
                    nativebookingviewmodel.SelectedVoucherCode = EnteredCodeValue;
                    nativebookingviewmodel.VoucherInfoModel.SelectedVoucher = redeemVoucher;
                    // Voucher errors are shown and the button is set here, before the room maximum
                    // is recomputed.
                    HandleVoucherApplyButtonAction(redeemVoucher , errortuple);
                    nativebookingviewmodel.ApartmentInfoModel.SetMaxNoOfApartment();
                    break;
                case NativeBookingCodeType.none:
                    // Choosing none clears all three codes and discards any voucher.
                    nativebookingviewmodel.VoucherInfoModel?.HandleVoucherDiscarded();
                    nativebookingviewmodel.SelectedVoucherCode = string.Empty;
                    nativebookingviewmodel.SelectedPromotionCode = string.Empty;
                    nativebookingviewmodel.SelectedCorporateCode = string.Empty;
                    nativebookingviewmodel.ApartmentInfoModel.SetMaxNoOfApartment();
                    break;
            }
            // The code row is redrawn from the new codes, and the results button is recomputed at
            // its end.
            UpdateCodeDataSection();
        }

        public void UpdateCodeDataSection()
        {
            // GetUserEnteredCodeValue has side effects: it can reset the journey to Default,
            // restore the room maximum and re-run the inline checks.
            CodeValueTV.Text = GetUserEnteredCodeValue();
            // Each redraw starts with the code error hidden, so an earlier invalid-code message
            // does not stay on screen.
            InvalidCodeErrorMsg.Visibility = ViewStates.Gone;

            // Any active code on a non-post-reservation journey shows the code value. On the
            // default journey it also unlocks the dates row and clears destination and date
            // errors.
            if (nativebookingviewmodel.NBJourneyType != NativeBookingJourneyType.PostReservation && (!string.IsNullOrEmpty(nativebookingviewmodel.SelectedPromotionCode) || !string.IsNullOrEmpty(nativebookingviewmodel.SelectedCorporateCode) || !string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode))) {
                // Only the default journey unlocks the dates row here. Offers and voucher journeys
                // keep whatever the inline checks set.
                if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Default) {
                    DatesLayout.Clickable = true;
                    DatesLayout.Enabled = true;
                    DatesTitle.SetTextColor(Color.ParseColor("#696969"));
                    DatesValue.SetTextColor(Color.Black);
                    DatesNextButton.SetImageResource(Resource.Drawable.ic_next_navigationblack);

                    DatesErrorTV.Visibility = ViewStates.Gone;
                    DestinationErrorTV.Visibility = ViewStates.Gone;
                }
                CodeValueTV.Visibility = ViewStates.Visible;

                // With a code shown, the title is demoted to grey, normal weight and 20 sp above
                // the code value.
                SpannableStringBuilder tempSpannableStringBuilderAddress = new SpannableStringBuilder();
                var destinationAddressString = new SpannableString(DoYouHaveACodeTV.Text);
                destinationAddressString.SetSpan(new StyleSpan(TypefaceStyle.Normal), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                destinationAddressString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#696969")), 0, destinationAddressString.Length(), 0);
                destinationAddressString.SetSpan(new AbsoluteSizeSpan(20, true), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                tempSpannableStringBuilderAddress.Append(destinationAddressString);
                DoYouHaveACodeTV.SetText(tempSpannableStringBuilderAddress, TextView.BufferType.Spannable);
            }
            else if (string.IsNullOrEmpty(DisplaySelectedDestination))
            {
                CodeValueTV.Visibility = ViewStates.Gone;
                SpannableStringBuilder tempSpannableStringBuilderAddress = new SpannableStringBuilder();
                var destinationAddressString = new SpannableString(DoYouHaveACodeTV.Text);
                destinationAddressString.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                destinationAddressString.SetSpan(new ForegroundColorSpan(Color.Black), 0, destinationAddressString.Length(), 0);
                tempSpannableStringBuilderAddress.Append(destinationAddressString);
                DoYouHaveACodeTV.SetText(tempSpannableStringBuilderAddress, TextView.BufferType.Spannable);
            }
            else if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservation && !string.IsNullOrEmpty(DisplaySelectedDestination))
            {
                DoYouHaveACodeTV.Enabled = false;
                DoYouHaveACodeLayout.Clickable = false;
                DoYouHaveACodeTV.SetTextColor(Color.ParseColor("#B2B2B2"));
                // The journey type is already PostReservation in this branch. The code row is
                // greyed out and cannot be changed.
                nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.PostReservation;
                // A code already carried into the post-reservation journey stays visible, but in
                // grey.
                if (!string.IsNullOrEmpty(CodeValueTV.Text))
                {
                    CodeValueTV.Visibility = ViewStates.Visible;
                    CodeValueTV.SetTextColor(Color.ParseColor("#B2B2B2"));
                }
                else
                {
                    CodeValueTV.Visibility = ViewStates.Gone;
                }

            }
            else if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationIsExternal) { // External
                CodeValueTV.Visibility = ViewStates.Gone;
                SpannableStringBuilder tempSpannableStringBuilderAddress = new SpannableStringBuilder();
                var destinationAddressString = new SpannableString(DoYouHaveACodeTV.Text);
                destinationAddressString.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                destinationAddressString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#B2B2B2")), 0, destinationAddressString.Length(), 0);
                tempSpannableStringBuilderAddress.Append(destinationAddressString);
                DoYouHaveACodeTV.SetText(tempSpannableStringBuilderAddress, TextView.BufferType.Spannable);
            }
            else
            {
                CodeValueTV.Visibility = ViewStates.Gone;
                SpannableStringBuilder tempSpannableStringBuilderAddress = new SpannableStringBuilder();
                var destinationAddressString = new SpannableString(DoYouHaveACodeTV.Text);
                destinationAddressString.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, destinationAddressString.Length(), SpanTypes.ExclusiveExclusive);
                destinationAddressString.SetSpan(new ForegroundColorSpan(Color.Black), 0, destinationAddressString.Length(), 0);
                tempSpannableStringBuilderAddress.Append(destinationAddressString);
                DoYouHaveACodeTV.SetText(tempSpannableStringBuilderAddress, TextView.BufferType.Spannable);
                DestinationErrorTV.Visibility = ViewStates.Gone;
                // On the default journey, an existing date error stays visible while every other
                // inline error is cleared.
                if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Default && DatesErrorTV.Visibility == ViewStates.Visible) {
                    DatesErrorTV.Visibility = ViewStates.Visible;
                }
                else {
                    DatesErrorTV.Visibility = ViewStates.Gone;
                }
                RoomsGuestErrorTV.Visibility = ViewStates.Gone;
                InvalidCodeErrorMsg.Visibility = ViewStates.Gone;
            }

            EnableApplyButton(ValidateInput());
        }

        /// <summary>
        /// Shows a voucher date error, or checks the view model's room and guest counts against the
        /// voucher, and sets the results button directly.
        /// </summary>
        private void HandleVoucherApplyButtonAction(RedeemVoucher redeemVoucher=null , Tuple<NativeBookingErrorScreen, string> errortuple=null) {
            var voucherErrorTuple = errortuple;
            // Errors are recomputed from the current check-in and check-out dates.
            voucherErrorTuple = nativebookingviewmodel.VoucherInfoModel.ShowErrorMesagesForVouchers(redeemVoucher, CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd"), CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd"), false);
            // A date error from the voucher is shown on its own. Otherwise the room and guest
            // counts are checked against the voucher.
            if (voucherErrorTuple.Item1 == NativeBookingErrorScreen.DataAndTimeScreen && !string.IsNullOrEmpty(voucherErrorTuple.Item2)) { // Date Screen
                DatesErrorTV.Visibility = ViewStates.Visible;
                DatesErrorTV.Text = voucherErrorTuple.Item2;
                RoomsGuestErrorTV.Visibility = ViewStates.Gone;
                DestinationErrorTV.Visibility = ViewStates.Gone;
                ShowResultsBtn.Enabled = false;
            }
            else {
                // Counts come from the view model's Droid fields, which the counter handlers keep
                // in step with the labels.
                var selectedRoomsAdultsErrorTuple = nativebookingviewmodel.VoucherInfoModel.ShowRoomsAdultsSelectionErrorMesages(redeemVoucher, nativebookingviewmodel.SelectedNoOfRoomsDroid.ToString(), nativebookingviewmodel.SelectedNoOfAdultsDroid.ToString(), nativebookingviewmodel.SelectedNoOfChildrenDroid.ToString());

                if (!string.IsNullOrEmpty(selectedRoomsAdultsErrorTuple.Item2)) {
                    // A count error disables the button without showing text in this method.
                    // Callers such as HandleNavigationToLinkVoucher show the error row.
                    ShowResultsBtn.Enabled = false;
                }
                else {
                    ShowResultsBtn.Enabled = true;
                }
            }
        }

        private string GetUserEnteredCodeValue()
        {
            // When more than one code is set, corporate wins over promotional, and promotional
            // over voucher. SelectedCodeType is updated as a side effect.
            if (!string.IsNullOrEmpty(nativebookingviewmodel.SelectedCorporateCode)) {
                SelectedCodeType = NativeBookingCodeType.CorporateCode;
                return nativebookingviewmodel.SelectedCorporateCode;
            }
            else if (!string.IsNullOrEmpty(nativebookingviewmodel.SelectedPromotionCode)) {
                SelectedCodeType = NativeBookingCodeType.PromotionalCode;
                return nativebookingviewmodel.SelectedPromotionCode;
            }
            else if(!string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode)) {
                SelectedCodeType = NativeBookingCodeType.Voucher;
                return nativebookingviewmodel.SelectedVoucherCode;
            }
            else {
                SelectedCodeType = NativeBookingCodeType.none;
                // Clearing the code after entering from a voucher restores the configured room
                // maximum and drops the voucher context.
                if (IsFromVoucher) {
                    // The maximum is read again from the first configuration, so a response with
                    // no configuration would fail at this point.
                    roomMaxCountValue = Convert.ToInt32(nativebookingviewmodel?.BookingSearchListResponse?.BookingConfiguration[0].MaxNoOfApartment, System.Globalization.CultureInfo.InvariantCulture);
                    RoomsPlusBtn.Enabled = true;
                    RoomsPlusBtn.Clickable = true;
                    // Clearing the flag and model means a later InitializeData no longer forces a
                    // single room.
                    IsFromVoucher = false;
                    SelectedVoucherModal = null;
                }
                // Removing the voucher drops the journey back to Default. The inline errors are
                // then rechecked under the default rules.
                if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.PostReservationAndVoucher) {
                    nativebookingviewmodel.NBJourneyType = NativeBookingJourneyType.Default;
                    // SetMaxNoOfApartment is called both before and after the inline checks, so
                    // the view model's maximum is current on both sides of them.
                    nativebookingviewmodel.ApartmentInfoModel.SetMaxNoOfApartment();
                    HandleInlineErrorMessage();
                    nativebookingviewmodel.ApartmentInfoModel.SetMaxNoOfApartment();
                }
                // An empty string hides the code value in UpdateCodeDataSection.
                return "";
            }
        }

        /// <summary>
        /// Opens guest sign-in over this screen. On success, the sign-in screen is expected to call
        /// SuccessfullSignIn through this instance.
        /// </summary>
        public void NavigateToSignInPage() {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(containerViewId, new NativeBookingGuestSignInFragment(containerViewId, nativebookingviewmodel, this));
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        public void SuccessfullSignIn()
        {
            // Replays the code choice stored before sign-in. No sheet is left to dismiss.
            ShowLinkVoucherPopUp(BootomsheetcodeString, BootomsheetSelectedCode, BootomsheetEnteredcodevalue, BootomsheetSelectedRedeemVoucher , null , null);
        }

        public void HandleNavigationToLinkVoucher(String codeString , NativeBookingCodeType SelectedCode, String Enteredcodevalue, RedeemVoucher SelectedRedeemVoucher , Action DismissActionSheetAction , Tuple<NativeBookingErrorScreen, string> errortuple)
        {
            // Members can link the voucher right away. Guests first close the sheet, and their
            // choice is stored until sign-in succeeds.
            if (nativebookingviewmodel.LoginType == LoginType.MemberUser) {
                // A member's pending error is shown before the link prompt, so it is already
                // visible when the code is applied.
                if (errortuple != null) {
                    HandleUIForErrorHandlings(errortuple.Item1, errortuple);
                }
                ShowLinkVoucherPopUp(codeString, SelectedCode, Enteredcodevalue, SelectedRedeemVoucher ,
                                    DismissActionSheetAction , errortuple);
            }
            else {
                // The guest path calls the dismiss action without a null check, so callers must
                // supply it for guests.
                DismissActionSheetAction();
                BootomsheetcodeString = codeString;
                BootomsheetSelectedCode = SelectedCode;
                BootomsheetEnteredcodevalue = Enteredcodevalue;
                BootomsheetSelectedRedeemVoucher = SelectedRedeemVoucher;
                // Sign-in opens after the sheet closes. The stored choice waits in the fields
                // above until sign-in succeeds.
                NavigateToSignInPage();
            }
        }

        public void ShowLinkVoucherPopUp(String codeString, NativeBookingCodeType SelectedCode, String Enteredcodevalue, RedeemVoucher SelectedRedeemVoucher, Action DismissActionSheetAction , Tuple<NativeBookingErrorScreen, string> errortuple)
        {
            // The link prompt appears only when the voucher belongs to a different member id. Both
            // answers still apply the code. Linking is started without being awaited.
            if (!nativebookingviewmodel.User.profile.memberId.Equals(SelectedRedeemVoucher.MemberId))
            {
                dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(Activity, nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_title,
                                                    nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_desc, async () => {
                                                        // The link call is started and its task is not
                                                        // awaited, so the code is applied whatever the
                                                        // linking outcome.
                                                        Task<bool> task = nativebookingviewmodel.VoucherInfoModel.LinkRedeemableVoucherAsync(codeString);
                                                        UpdateAppliedCodeValues(SelectedCode, Enteredcodevalue, SelectedRedeemVoucher, errortuple);
                                                        DismissActionSheetAction?.Invoke();
                                                    }, () => {
                                                        // Declining dismisses first and then applies, the
                                                        // reverse of the accept order. Both end with the
                                                        // code applied.
                                                        DismissActionSheetAction?.Invoke();
                                                        UpdateAppliedCodeValues(SelectedCode, Enteredcodevalue, SelectedRedeemVoucher, errortuple);
                                                    },
                                                        nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_yes, nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_no);
                var width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
                dalvirenTwoHandlersPopUpDialog.GetPopUpdialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
                dalvirenTwoHandlersPopUpDialog.ShowDialog();
            }
            else {
                // A voucher already owned by this member is applied at once with no prompt.
                UpdateAppliedCodeValues(SelectedCode, Enteredcodevalue, SelectedRedeemVoucher, errortuple);
                DismissActionSheetAction?.Invoke();
            }
        }

        /// <summary>
        /// All inline errors are hidden first, so at most one of them is visible after this call.
        /// </summary>
        private void HandleUIForErrorHandlings(NativeBookingErrorScreen nativeBookingErrorScreen , Tuple<NativeBookingErrorScreen , string> error) {
            DestinationErrorTV.Visibility = ViewStates.Gone;
            DatesErrorTV.Visibility = ViewStates.Gone;
            RoomsGuestErrorTV.Visibility = ViewStates.Gone;
            InvalidCodeErrorMsg.Visibility = ViewStates.Gone;
            // Three error kinds (rooms and guests, voucher rooms and nights, voucher maximum
            // adults) share the rooms and guests row.
            if (nativeBookingErrorScreen == NativeBookingErrorScreen.RoomsAndGuestScreen) {
                RoomsGuestErrorTV.Visibility = ViewStates.Visible;
                RoomsGuestErrorTV.Text = error.Item2;
            }
            else if (nativeBookingErrorScreen == NativeBookingErrorScreen.VoucherRoomsandNightsErrorScreen) {
                RoomsGuestErrorTV.Visibility = ViewStates.Visible;
                RoomsGuestErrorTV.Text = error.Item2;
            }
            else if (nativeBookingErrorScreen == NativeBookingErrorScreen.VoucherMaxAdultsErrorScreen) {
                RoomsGuestErrorTV.Visibility = ViewStates.Visible;
                RoomsGuestErrorTV.Text = error.Item2;
            }
            else if (nativeBookingErrorScreen == NativeBookingErrorScreen.DataAndTimeScreen) {
                DatesErrorTV.Visibility = ViewStates.Visible;
                DatesErrorTV.Text = error.Item2;
            }
            else if (nativeBookingErrorScreen == NativeBookingErrorScreen.NativeCodeErrorScree) {
                InvalidCodeErrorMsg.Visibility = ViewStates.Visible;
                InvalidCodeErrorMsg.Text = error.Item2;
            }
            else if (nativeBookingErrorScreen == NativeBookingErrorScreen.VoucherDestinationErrorScreen) {
                DestinationErrorTV.Visibility = ViewStates.Visible;
                DestinationErrorTV.Text = error.Item2;
            }
        }

        /// <summary>
        /// For vouchers that are not package-like nothing happens here, so the results button keeps
        /// whatever state it had.
        /// </summary>
        void ChildrenRoomsGuestErrorHandling(int childrencurrentcount) {
            // Package-type vouchers: an existing rooms and guests error is cleared only when
            // children reach 0.
            if (nativebookingviewmodel.VoucherInfoModel.SelectedVoucher != null && nativebookingviewmodel.VoucherInfoModel.IsPackageOrSimilarVoucher(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.Category)) {
                if (RoomsGuestErrorTV.Visibility == ViewStates.Visible) {
                    if (childrencurrentcount == 0) {
                        RoomsGuestErrorTV.Visibility = ViewStates.Gone;
                        // The button is turned on directly rather than through ValidateInput, so
                        // another visible error row does not stop it here.
                        EnableApplyButton(true);

                    }
                    else {
                        EnableApplyButton(false);
                    }
                }
                else {
                    EnableApplyButton(ValidateInput());
                }
            }
        }

        void AdultsRoomsGuestErrorHandling(int adultscurrentcount) {
            if (nativebookingviewmodel.VoucherInfoModel.SelectedVoucher != null && nativebookingviewmodel.VoucherInfoModel.IsPackageOrSimilarVoucher(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.Category)) {
                if (RoomsGuestErrorTV.Visibility == ViewStates.Visible) {
                    // For package-type vouchers, the error clears only when the adult count equals
                    // the voucher's pax count.
                    if (adultscurrentcount ==nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.NoOfPax) {
                        RoomsGuestErrorTV.Visibility = ViewStates.Gone;
                        EnableApplyButton(true);

                    }
                    else {
                        EnableApplyButton(false);
                    }
                }
                else {
                    EnableApplyButton(ValidateInput());
                }
            }
        }

        /// <summary>
        /// Same pattern as the adult and child handlers, with exactly one room as the clearing
        /// condition for package-type vouchers.
        /// </summary>
        void RoomsGuestErrorHandling(int roomscurrentcount) {
            if (nativebookingviewmodel.VoucherInfoModel.SelectedVoucher != null && nativebookingviewmodel.VoucherInfoModel.IsPackageOrSimilarVoucher(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.Category)) {
                if (RoomsGuestErrorTV.Visibility == ViewStates.Visible) {
                    // For package-type vouchers, the error clears only at exactly one room.
                    if (roomscurrentcount == 1) {
                        RoomsGuestErrorTV.Visibility = ViewStates.Gone;
                        EnableApplyButton(true);

                    }
                    else {
                        EnableApplyButton(false);
                    }
                }
                else {
                    // With no rooms and guests error visible, the usual ValidateInput rule decides
                    // the button.
                    EnableApplyButton(ValidateInput());
                }
            }
        }
        #endregion
    }
}

/*
 * Shows one collapsible section per selected room, each with a RecyclerView of that room's
 * add-ons, and add-on and booking totals taken from the view model's add-on info. Tapping an
 * add-on goes through CallAddOnsDetailsFromScreen: a selected add-on is reset in place, and an
 * unselected one opens an airport, cleaning or daily breakfast detail fragment in the same
 * container. That detail fragment calls back through the implemented interfaces, and the room
 * sections are then removed and re-inflated from the view model, with each section's open state
 * kept in IsDropDownOpened by room index. Next either goes back when opened from the summary
 * screen, or runs voucher and modify-booking steps and then price distribution before adding the
 * summary payment fragment. When opened from the summary screen, destruction reprices and notifies
 * the summary listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using static Android.Widget.CompoundButton;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns
{
    public class NativeBookingRoomAddonsFragment : Fragment, NativeBookingSelectionAddonsListItemAdapter.INativeBookingAddOnsAdapter, IBreakfastAddOnsFragment, ICleaningAddOnsFragment, INativeBookingAirportAddonsFragment, INativeBookingRoomAddonsFragment, IBackButtonClicked
    {
        DalvirenCustomTextView TitletextView;
        DalvirenCustomTextView ClearAlltextView;
        DalvirenCustomTextView SelectRoomTitleTextView;
        DalvirenCustomTextView TotalAddOnsChargesTitle;
        DalvirenCustomTextView TotalAddOnsAmount;
        DalvirenCustomTextView TotalAddOnsSelected;
        DalvirenCustomTextView TotalCurrencyType;
        DalvirenCustomTextView TotalAmountValue;
        DalvirenCustomTextView TotalBookingTV;

        ImageView BackButton;
        LinearLayout reclerviewmainlayout;
        DalvirenCustomButton NextButton;
        NativeBookingViewModel nativeBookingViewModel;
        CardView cardViewLayout;
        ImageView ExpandImageView;
        private int containerViewId;
        BookingSearchPropertyList BookingSearchPropertyList;
        /// <summary>
        /// Open or closed state of each room section, keyed by the room's position in
        /// DisplaySelectedRoomsList. InitializeData fills it and the arrow click handler updates
        /// it. AddaddonsData indexes it directly, so every position being built must already have a
        /// key.
        /// </summary>
        private Dictionary<int, bool> IsDropDownOpened;
        private INativeBookingSummaryPaymentFragment SummaryPaymentListener;
        /// <summary>
        /// When true, Next only goes back, and OnDestroy reprices and notifies
        /// SummaryPaymentListener.
        /// </summary>
        private bool IsFromSummaryScreen;
        private INativeBookingRoomsListingFragment RoomListingListener;
        private bool _isManageAddons;
        private INativeBookingSearchListFragment SearchListListener;
        NestedScrollView nestedScrollView;
        private DalvirenSuccessDialog ModifyClickDialog;
        /// <summary>
        /// Elapsed realtime of the last accepted Next tap. It starts at zero, so the first tap
        /// passes unless the device booted less than a second ago.
        /// </summary>
        private long mLastClickTime;

        /// <summary>
        /// containerViewId is the container that receives the detail and summary fragments this
        /// screen adds on top of itself.
        /// </summary>
        public NativeBookingRoomAddonsFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel1, BookingSearchPropertyList BookingSearchPropertyList1, INativeBookingSearchListFragment SearchListListener1, bool IsFromSummaryScreen1 ,INativeBookingSummaryPaymentFragment SummaryPaymentListener1, INativeBookingRoomsListingFragment RoomListingFragment1, bool isManageAddons)
        {
            containerViewId     = containerViewId1;
            nativeBookingViewModel = nativeBookingViewModel1;
            BookingSearchPropertyList = BookingSearchPropertyList1;
            SearchListListener  = SearchListListener1;
            IsFromSummaryScreen = IsFromSummaryScreen1;
            SummaryPaymentListener = SummaryPaymentListener1;
            RoomListingListener = RoomListingFragment1;
            _isManageAddons = isManageAddons;
        }

        /// <summary>
        /// All fields start null in a fresh instance, so both ?? operators always take the
        /// right-hand side here. The view model is built with a null argument.
        /// </summary>
        public NativeBookingRoomAddonsFragment()
        {
            nativeBookingViewModel = nativeBookingViewModel ?? new NativeBookingViewModel(null);
            BookingSearchPropertyList = BookingSearchPropertyList ?? new BookingSearchPropertyList();
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // InitializeView must run before InitializeData, because InitializeData writes into
            // the views that InitializeView finds.
            View view = inflater.Inflate(Resource.Layout.native_booking_add_on_rooms_list_view, container, false);
            InitializeView(view);
            InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {
            nestedScrollView = view.FindViewById<NestedScrollView>(Resource.Id.nestedScrollView);
            cardViewLayout = view.FindViewById<CardView>(Resource.Id.cardView);
            TitletextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.titleview);
            ClearAlltextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.clearAll);
            ClearAlltextView.Click += ClearAlltextView_Click;
            BackButton = view.FindViewById<ImageView>(Resource.Id.backButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            SelectRoomTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.select_room_title_tv);
            TotalAddOnsChargesTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_addons_charges_title);
            TotalAddOnsAmount = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_addons_amount_tv);
            TotalAddOnsSelected = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_addons_selected_tv);
            reclerviewmainlayout = view.FindViewById<LinearLayout>(Resource.Id.reclerviewroommainlay);
            NextButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.nextButton);
            NextButton.Click += NextButton_Click;
            LinearLayout totalAddonsLayout = view.FindViewById<LinearLayout>(Resource.Id.totalAddonsLayout);
            // Guest logins get the totals layout with its padding removed.
            if (nativeBookingViewModel?.LoginType == LoginType.Guest)
            {
                totalAddonsLayout.SetPadding(0, 0, 0, 0);
            }
            ExpandImageView = view.FindViewById<ImageView>(Resource.Id.expandImageView);
            ExpandImageView.Click += ExpandImageView_Click;
            TotalCurrencyType = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_amount_currency_tv);
            TotalAmountValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_amount_value_tv);
            TotalBookingTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_booking_title_tv);
        }
        /// <summary>
        /// Stores the flag for later recalculations in InitializeData and UpdateViews and
        /// recalculates totals now. The text views are only refreshed when UpdateViews runs.
        /// </summary>
        public void UpdateAddonFlag(bool isManageAddons) 
        {
            _isManageAddons = isManageAddons;
            nativeBookingViewModel.AddOnsInfoModel.HandleAddOnSelection(_isManageAddons);
        }
        private void ExpandImageView_Click(object sender, EventArgs e)
        {
            // Open all the CollapsableLayout which isn't expanded
            ExpandImageView.Visibility = ViewStates.Gone;
            // A section whose RecyclerView is Gone counts as collapsed. Clicking its arrow runs
            // the toggle handler from AddaddonsData, which opens the section, records it and calls
            // ShowExpandImageView. That call can make this button visible again if the content
            // still does not scroll.
            int childCount = reclerviewmainlayout.ChildCount;
            for (int i = 0; i < childCount; i++)
            {
                View view = reclerviewmainlayout.GetChildAt(i);
                ImageView DropDownArrowImageView = view?.FindViewById<ImageView>(Resource.Id.dropDownArrow);
                RecyclerView recyclerView = view?.FindViewById<RecyclerView>(Resource.Id.recyclerview);
                if (recyclerView?.Visibility == ViewStates.Gone)
                {
                    // Open CollapsableLayout
                    DropDownArrowImageView?.PerformClick();
                }
            }
        }
        /// <summary>
        /// HandleAddOnSelection runs first, so the totals read below reflect _isManageAddons.
        /// </summary>
        private void InitializeData(bool clearallflag = false)
        {
            nativeBookingViewModel.AddOnsInfoModel.HandleAddOnSelection(_isManageAddons);
            TitletextView.Text = nativeBookingViewModel.Language.NB_Add_On_select_add_ons;
            ClearAlltextView.Text = nativeBookingViewModel.Language.NB_Add_On_clear_all;
            TotalAddOnsChargesTitle.Text = nativeBookingViewModel.Language.NB_Add_On_total_add_ons_incl_tax;
            TotalAddOnsAmount.Text = nativeBookingViewModel.AddOnsInfoModel.DisplayTotalAmountForAddOnsWithCurrency;
            TotalAddOnsSelected.Text = nativeBookingViewModel.AddOnsInfoModel.NoOfAddOnsSelected;
            // Only the first room starts open. For three rooms this gives {0:true, 1:false,
            // 2:false}. It must be filled before InitializeAddonsData, because AddaddonsData reads
            // it.
            IsDropDownOpened = new Dictionary<int, bool>();
            for (int index = 0; index < nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count; index++)
            {
                if (index == 0) IsDropDownOpened.Add(index, true);
                else IsDropDownOpened.Add(index, false);
            }
            InitializeAddonsData();
            // Currency comes from local storage with a trailing space and is shown separately from
            // the amount text.
            TotalCurrencyType.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency() + " ";
            TotalAmountValue.Text = nativeBookingViewModel.AddOnsInfoModel.TotalAmount;

            // Clear all is enabled as soon as any room has a selected add-on. Otherwise the last
            // pass leaves it disabled. With no rooms the loop does not run, and the view keeps its
            // layout state.
            for (var i = 0; i < nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count; i++)

            {
                int addOnCount = nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnsCount;
                if (addOnCount > 0)
                {
                    ClearAlltextView.Enabled = true;
                    ClearAlltextView.Clickable = true;
                    break;
                }
                else
                {
                    ClearAlltextView.Enabled = false;
                    ClearAlltextView.Clickable = false;
                }
            }
            TotalBookingTV.Text = nativeBookingViewModel.Language.NB_Add_On_total_booking_incl_tax;
            NextButton.Text = nativeBookingViewModel.Language.NB_Add_On_next;
            EnableDisableNextButton();
        }
        private void InitializeAddonsData()
        {
            for (int index = 0; index < nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count; index++)
            {
                AddaddonsData(index);
            }
        }

        /// <summary>
        /// Builds one room section and appends it to reclerviewmainlayout. It is called once per
        /// room, in order, so child index matches room position.
        /// </summary>
        private void AddaddonsData(int pos)
        {
            var inflater = LayoutInflater.From(Activity);
            // Inflated with no parent, so the section only joins the screen through the AddView
            // call below.
            var view = inflater.Inflate(Resource.Layout.native_booking_addon_room_item_list, null);

            RecyclerView recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview);
            DalvirenCustomTextView roomNoTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.roomNoTextView);
            DalvirenCustomTextView roomNameTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.roomNameTextView);
            DalvirenCustomTextView addOnsCountTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.addonsCountTextView);
            ImageView DropDownArrowImageView = view.FindViewById<ImageView>(Resource.Id.dropDownArrow);

            // The room number is 1-based, so position 0 is formatted as room 1.
            roomNoTextView.Text = string.Format(nativeBookingViewModel.Language.NB_Add_On_room_number, pos + 1);
            roomNameTextView.Text = nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[pos].Key.ApartmentName;
            var roomInfo = nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[pos].Value;
            // The count is null when the room info or its add-on list is null. Null > 0 is false,
            // so the badge then stays Invisible and keeps its space.
            int? selectedRoomAddOnsCount = roomInfo?.AddOnList?.Where(item => item.IsAddOnSelected).ToList().Count;
            if (selectedRoomAddOnsCount > 0)
            {
                addOnsCountTextView.Visibility = ViewStates.Visible;
                addOnsCountTextView.Text = selectedRoomAddOnsCount.ToString();
            }
            else
            {
                addOnsCountTextView.Visibility = ViewStates.Invisible;
            }

            DropDownArrowImageView.Clickable = true;
            // Each section's handler captures its own pos, RecyclerView and arrow. It flips
            // visibility, icon and the IsDropDownOpened entry together, then re-checks whether the
            // expand-all button is needed.
            DropDownArrowImageView.Click += (a, c) =>
            {
                if (recyclerView.Visibility == ViewStates.Visible)
                {
                    IsDropDownOpened[pos] = false;
                    recyclerView.Visibility = ViewStates.Gone;
                    DropDownArrowImageView.SetImageResource(Resource.Drawable.LandingPageDropDownArrow);
                }
                else
                {
                    IsDropDownOpened[pos] = true;
                    recyclerView.Visibility = ViewStates.Visible;
                    DropDownArrowImageView.SetImageResource(Resource.Drawable.ExpandedArrow);
                }
                ShowExpandImageView();
            };
            // Set up your RecyclerView with your data and adapter
            recyclerView.NestedScrollingEnabled = false;
            LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            var journeyType = nativeBookingViewModel.NBJourneyType;
            // The adapter receives the room's own AddOnList objects, the same ones ResetAddOn
            // changes, plus MaxOccupancy as a string and this fragment as its callback.
            var recyclerListAdapter = new NativeBookingSelectionAddonsListItemAdapter(Activity, nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[pos].Value.AddOnList, nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[pos].Key.MaxOccupancy.ToString(), this, journeyType);
            recyclerView.SetAdapter(recyclerListAdapter);
            reclerviewmainlayout.AddView(view);
            // PerformClick runs the toggle handler above from the freshly inflated visibility, so
            // stored state is applied through the same path as a user tap.
            if (IsDropDownOpened[pos])
            {
                DropDownArrowImageView.PerformClick();
            }
        }
        /// <summary>
        /// The expand-all button is shown only when the content cannot scroll in either direction.
        /// Errors are logged and leave the button as it was.
        /// </summary>
        private void ShowExpandImageView()
        {
            try
            {
                if (NestedScrolViewCanScroll())
                {
                    ExpandImageView.Visibility = ViewStates.Gone;
                }
                else
                {
                    ExpandImageView.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }
        private bool NestedScrolViewCanScroll()
        {
            try
            {
                // Direction 1 tests downward scrolling and -1 tests upward scrolling. A thrown
                // exception counts as not scrollable, which makes the expand-all button visible.
                return nestedScrollView.CanScrollVertically(1) || nestedScrollView.CanScrollVertically(-1);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Drops every room section and re-inflates all of them from current view model data. Open
        /// state is restored from IsDropDownOpened, not from the old views.
        /// </summary>
        private void UpdateAllTheViews()
        {
            bool isFirstItemDropDownOpened = false;
            try
            {
                var firstItem = reclerviewmainlayout?.GetChildAt(0);
                var firstRecyclerView = firstItem?.FindViewById<RecyclerView>(Resource.Id.recyclerview);
                if (firstRecyclerView?.Visibility == ViewStates.Visible)
                {
                    isFirstItemDropDownOpened = true;
                }
            }
            catch (Exception) { }
            reclerviewmainlayout.RemoveAllViews();
            InitializeAddonsData();
        }
        private void ClearAlltextView_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count; i++)
            {
                List<AddOnList> addonlist = nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.AddOnList;
                // Iterates a copy, so the loop is not broken if ResetAddOn changes the room's
                // list. Each ResetAddOn also rebuilds every section and recalculates totals, so
                // clearing N add-ons does N rebuilds.
                foreach (AddOnList item in addonlist.ToList())
                {
                    ResetAddOn(item);
                }
            }
        }

        /// <summary>
        /// Async void handler. Taps at 5000 ms and then 5600 ms give a gap of 600, so the second is
        /// ignored. A tap at 6100 ms gives a gap of 1100 and passes.
        /// </summary>
        private async void NextButton_Click(object sender, EventArgs e)
        {
            // Double-click prevention, using threshold of 1000 ms
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000) { return; }
            // Only accepted taps update the stamp, so ignored taps do not extend the window.
            mLastClickTime = SystemClock.ElapsedRealtime();

            if (IsFromSummaryScreen)
            {
                GoBack();
            }
            else
            {
                var journeyType = nativeBookingViewModel.NBJourneyType;
                if (journeyType == NativeBookingJourneyType.ModifyBooking)
                {
                    // In modify booking, the booking details are refreshed only when a cash
                    // discount voucher is applied. The loader surrounds that optional await.
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                    if (nativeBookingViewModel.VoucherInfoModel.IsCashDiscountVoucherCodeApplied)
                    {
                        await nativeBookingViewModel.CallModifiedBookingDetails();
                    }
                    DalvirenProgressIndicator.Instance.StopLoader();
                    // The view model's response decides whether a popup is shown and whether to
                    // continue to payment.
                    ManageReservationVoucherPopUpResponse response = nativeBookingViewModel.ShowPopUpOnModifyReservationClick();
                    if (response.ShowPopup)
                    {
                        var clickListener = new Action(() =>
                        {
                            // Confirming the popup navigates only when the response asks for the
                            // payment screen. Otherwise the user stays here.
                            if (response.NavigationScreen == NavigationScreen.PaymentScreen) GoToSummaryPaymentScreen();
                        });
                        ModifyClickDialog = new DalvirenSuccessDialog(Activity, response.PopupTitle, response.PopupMessage, nativeBookingViewModel.Language.Go_green_ok, clickListener);
                        // The dialog is 80% of the screen width. For example, 1080 px gives 864
                        // px.
                        int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
                        ModifyClickDialog.GetPopupDialog().Window.SetLayout(width, LinearLayout.LayoutParams.WrapContent);
                        ModifyClickDialog.ShowDialog();
                    }
                    else if (response.NavigationScreen == NavigationScreen.PaymentScreen) GoToSummaryPaymentScreen();
                }
                else 
                {
                    // The deals flow, or any selected voucher, goes through the voucher path
                    // before the summary screen.
                    if (nativeBookingViewModel.NBJourneyType == NativeBookingJourneyType.DealsFlow || nativeBookingViewModel.VoucherInfoModel.SelectedVoucher != null)
                    {
                        HandleBookingFromVouchersOnNextClick();
                    }
                    else
                    {
                        GoToSummaryPaymentScreen();
                    }
                }
            }
        }

        private async void HandleBookingFromVouchersOnNextClick()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // The voucher is revalidated only for a cash discount. The flow then continues to the
            // summary screen either way.
            if (nativeBookingViewModel.VoucherInfoModel.IsCashDiscountVoucherCodeApplied)
            {
                RedeemVoucher response = await nativeBookingViewModel.VoucherInfoModel.ValidateRedeemableVoucherAsync(nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.VoucherCode, true);
            }
            DalvirenProgressIndicator.Instance.StopLoader();
            GoToSummaryPaymentScreen();
        }

        private async void GoToSummaryPaymentScreen()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // Prices are distributed before the summary fragment is created, so it is built after
            // the recalculated prices are in place.
            await nativeBookingViewModel.PriceDistribution(false);
            DalvirenProgressIndicator.Instance.StopLoader();
            Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
            // Add, rather than replace, keeps this fragment underneath. The back stack entry lets
            // back return here. This fragment is passed twice as a listener.
            ft.Add(containerViewId, new NativeBookingSummaryPaymentFragment(containerViewId, nativeBookingViewModel, BookingSearchPropertyList, SearchListListener, true, RoomListingListener, this, this));
            ft.AddToBackStack(null);
            ft.Commit();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            GoBack();
        }

        private void GoBack()
        {
            // Delegates to the activity's back handling, which pops the top fragment back stack
            // entry when there is one.
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Async void, so its awaits finish after destruction while still using Activity. When
        /// opened from summary, the voucher or booking details are refreshed as needed, prices are
        /// redistributed, and then the summary listener refreshes its add-ons.
        /// </summary>
        public override async void OnDestroy()
        {
            base.OnDestroy();
            if (IsFromSummaryScreen)
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
                if (nativeBookingViewModel.NBJourneyType == NativeBookingJourneyType.DealsFlow && nativeBookingViewModel.VoucherInfoModel.IsCashDiscountVoucherCodeApplied)
                {
                    await nativeBookingViewModel.VoucherInfoModel.ValidateRedeemableVoucherAsync(nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.VoucherCode, true);
                }
                if (nativeBookingViewModel.NBJourneyType == NativeBookingJourneyType.ModifyBooking)
                {
                    DalvirenProgressIndicator.Instance.StartLoader();
                    if (nativeBookingViewModel.VoucherInfoModel.IsCashDiscountVoucherCodeApplied)
                    {
                        await nativeBookingViewModel.CallModifiedBookingDetails();
                    }
                    DalvirenProgressIndicator.Instance.StopLoader();
                }
                await nativeBookingViewModel.PriceDistribution(false);
                DalvirenProgressIndicator.Instance.StopLoader();
                SummaryPaymentListener.UpdateAddOnsSelction();
            }
            // This runs after any awaits above. The cast requires a DashboardActivity host,
            // because ?. only covers a null Activity.
            var activity = (DashboardActivity)Activity;
            activity?.HideTabBar();
        }

        /// <summary>
        /// Routes by pricing type. OneTimePerBooking with an airport grouping key goes to airport
        /// details. OneTimePerBooking without one, or OneItemPerBooking, goes to cleaning. Every
        /// other pricing type goes to daily breakfast with the occupancy string.
        /// </summary>
        public void CallAddOnsDetailsFromScreen(AddOnList addOnList, int index, string MaxOccupancyCount)
        {

            var maxOccupancy = MaxOccupancyCount;

            if (addOnList.PricingType == AddOnsPricingType.OneTimePerBooking && !string.IsNullOrEmpty(addOnList.AirportTransferGroupingKey))
            {
                NavigatetoAirportAddOnDetails(addOnList);
            }
            else if (
                addOnList.PricingType == AddOnsPricingType.OneTimePerBooking 
                || addOnList.PricingType == AddOnsPricingType.OneItemPerBooking
               )
            {
                NavigatetoCleaningAddOns(addOnList);
            }
            else
            {
                NavigatetoDailyBreakfastAddOns(addOnList, maxOccupancy);
            }
        }

        /// <summary>
        /// A selected add-on is deselected at once. An unselected one opens the breakfast fragment
        /// on top, which reports back through this fragment's interfaces.
        /// </summary>
        private void NavigatetoDailyBreakfastAddOns(AddOnList addOnList, string maxOccupancy)
        {
            if (addOnList.IsAddOnSelected)
            {
                ResetAddOn(addOnList);
            }
            else
            {
                Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
                ft.Add(containerViewId, new NativeBookingDailyBreakfastAddonsFragment(containerViewId, nativeBookingViewModel, addOnList, maxOccupancy, this));
                ft.AddToBackStack(null);
                ft.Commit();
            }
        }
        /// <summary>
        /// Same toggle rule as breakfast: reset if selected, otherwise open the airport detail
        /// fragment on top.
        /// </summary>
        private void NavigatetoAirportAddOnDetails(AddOnList addOnList)
        {
            if (addOnList.IsAddOnSelected)
            {
                ResetAddOn(addOnList);
            }
            else
            {
                Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
                ft.Add(containerViewId, new NativeBookingAirportAddonsFragment(containerViewId, nativeBookingViewModel, addOnList, this));
                ft.AddToBackStack(null);
                ft.Commit();
            }
        }
        /// <summary>
        /// Same toggle rule: reset if selected, otherwise open the cleaning service fragment on
        /// top.
        /// </summary>
        private void NavigatetoCleaningAddOns(AddOnList addOnList)
        {
            if (addOnList.IsAddOnSelected)
            {
                ResetAddOn(addOnList);
            }
            else
            {
                Android.Support.V4.App.FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
                ft.Add(containerViewId, new NativeBookingCleaningServiceAddonsFragment(containerViewId, nativeBookingViewModel, addOnList, this));
                ft.AddToBackStack(null);
                ft.Commit();
            }
        }

        /// <summary>
        /// Callback from detail fragments. Sections are rebuilt first, which refreshes per-room
        /// badges from IsAddOnSelected, and then totals are recalculated.
        /// </summary>
        public void updateAddonsFragment(string totalAmount)
        {
            UpdateAllTheViews();
            UpdateViews();
        }

        /// <summary>
        /// Recalculates with the current _isManageAddons flag, refreshes the three totals and
        /// applies the same clear-all rule as InitializeData.
        /// </summary>
        public void UpdateViews()
        {
            nativeBookingViewModel.AddOnsInfoModel.HandleAddOnSelection(_isManageAddons);
            TotalAddOnsAmount.Text = nativeBookingViewModel.AddOnsInfoModel.DisplayTotalAmountForAddOnsWithCurrency;
            TotalAddOnsSelected.Text = nativeBookingViewModel.AddOnsInfoModel.NoOfAddOnsSelected;
            TotalAmountValue.Text = nativeBookingViewModel.AddOnsInfoModel.TotalAmount;
            for (var i = 0; i < nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count; i++)
            {

                int addOnCount = nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnsCount;
                if (addOnCount > 0)
                {
                    ClearAlltextView.Enabled = true;
                    ClearAlltextView.Clickable = true;
                    break;
                }
                else
                {
                    ClearAlltextView.Enabled = false;
                    ClearAlltextView.Clickable = false;
                }
            }
        }
        /// <summary>
        /// Same as UpdateViews, but always recalculates with true regardless of _isManageAddons.
        /// </summary>
        public void UpdateViewsAfterRoomDelete()
        {
            nativeBookingViewModel.AddOnsInfoModel.HandleAddOnSelection(true);
            TotalAddOnsAmount.Text = nativeBookingViewModel.AddOnsInfoModel.DisplayTotalAmountForAddOnsWithCurrency;
            TotalAddOnsSelected.Text = nativeBookingViewModel.AddOnsInfoModel.NoOfAddOnsSelected;
            TotalAmountValue.Text = nativeBookingViewModel.AddOnsInfoModel.TotalAmount;
            for (var i = 0; i < nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count; i++)
            {
                int addOnCount = nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.SelectedAddOnsCount;
                if (addOnCount > 0)
                {
                    ClearAlltextView.Enabled = true;
                    ClearAlltextView.Clickable = true;
                    break;
                }
                else
                {
                    ClearAlltextView.Enabled = false;
                    ClearAlltextView.Clickable = false;
                }
            }
        }
        public void UpdateAirportAddons(string totalAmount)
        {
            UpdateAllTheViews();
            UpdateViews();
        }

        /// <summary>
        /// In modify booking, an add-on carrying an unavailability message is deleted through the
        /// view model from the first room's list, and Next is re-checked. Indexing [0] needs at
        /// least one room, because the ?. operators only guard nulls. Otherwise the add-on is
        /// unselected and both amount strings are set to "0".
        /// </summary>
        private void ResetAddOn(AddOnList addOnList)
        {
            if (nativeBookingViewModel.NBJourneyType == NativeBookingJourneyType.ModifyBooking && !string.IsNullOrEmpty(addOnList.AddOnNotAvailableErrMsg))
            {
                nativeBookingViewModel.AddOnsInfoModel.DeleteAddOn(nativeBookingViewModel?.ApartmentInfoModel?.DisplaySelectedRoomsList[0].Value?.AddOnList, addOnList);
                EnableDisableNextButton();
            }
            else
            {
                addOnList.IsAddOnSelected = false;
                addOnList.AddOnLineItemAmount = "0";
                addOnList.AddOnLineItemAmountPropertyCurrency = "0";
            }
            // Every reset ends with a full rebuild and a totals refresh, so badges, totals and
            // clear all stay in step.
            UpdateAllTheViews();
            UpdateViews();
        }

        /// <summary>
        /// Called after a room is deleted. IsDropDownOpened keeps its old keys, which still cover
        /// the smaller room count.
        /// </summary>
        public void RefreshAddOnsSelectionData()
        {
            UpdateAllTheViews();
            UpdateViewsAfterRoomDelete();
        }

        /// <summary>
        /// Only touched in modify booking. In other journeys Next keeps whatever state it has.
        /// </summary>
        private void EnableDisableNextButton()
        {
            if (nativeBookingViewModel.NBJourneyType == NativeBookingJourneyType.ModifyBooking)
            {
                if (IsAddOnErrorExistInList())
                {
                    NextButton.Enabled = false;
                }
                else NextButton.Enabled = true;
            }
        }

        /// <summary>
        /// Checks only the first room's add-ons. A list like [ok, "not available"] returns true and
        /// disables Next. The == true turns a null model or list into false.
        /// </summary>
        public bool IsAddOnErrorExistInList()
        {
            return nativeBookingViewModel?.ApartmentInfoModel?.DisplaySelectedRoomsList[0].Value?.AddOnList?.Any(p => !string.IsNullOrEmpty(p.AddOnNotAvailableErrMsg)) == true;
        }
    }
}

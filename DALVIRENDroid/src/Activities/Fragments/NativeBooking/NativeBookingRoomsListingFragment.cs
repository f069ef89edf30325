/*
 * Shows the rooms of one property from a booking search and lets the user pick rate plans and room
 * counts before moving on to add-ons or to summary and payment. OnCreateView binds the views, sets
 * the status bar, starts the filter fetch without awaiting it, and fills the screen from the view
 * model's ApartmentInfoModel. Picking a rate goes through RatePlanButtonSelected, then guest and
 * voucher checks, then a room-count bottom sheet, then RatePlanRoomSelectedDoneButton, which may
 * update the cart, records the selection, reloads the adapter row and refreshes the bottom card.
 * Booking goes through BookButton_Click, CallAddonsApi and ShowAllNpNbRatePopUpWhenVoucherJourney,
 * and ends in GotoNextScreen. The one view model instance is handed to every child fragment and
 * bottom sheet, so their changes show up here when this fragment rebuilds its UI.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using FFImageLoading;
using FFImageLoading.Work;
using Java.Lang;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Acts as the callback target for the rooms adapter, the bottom sheets and the child fragments
    /// it opens, which is why `this` is passed to most of them.
    /// </summary>
    public class NativeBookingRoomsListingFragment : Android.Support.V4.App.Fragment, INativeBookingRoomsListingAdapter, INativeBookingPropertyResultFragment, INativeBookingRoomsListingFragment
    {
       
        /// <summary>
        /// The first entry of the search result's PropertyList, or an empty BookingPropertyList
        /// when that list is missing or empty. It drives the title, the thumbnail, the
        /// announcements and the property details screen.
        /// </summary>
        private BookingPropertyList SelectedProperty;
        /// <summary>
        /// Used only as the title fallback when SelectedProperty has no name and the destination
        /// type is not an address.
        /// </summary>
        private BookingPropertyList AdapterItemSelectedProperty;

        RecyclerView RoomsList;
        RecyclerView.LayoutManager mLayoutManager;

        ImageView BackButton;
        ImageView EditDataButton;
        NativeBookingViewModel nativebookingviewmodel;
        int containerViewId;

        public DalvirenCustomTextView ShowPricePerTV;
        public DalvirenCustomTextView PropertyFoundTextView;
        DalvirenCustomTextView TopBarTitle;
        DalvirenCustomTextView TopBarDesciptionTitle;
        DalvirenCustomTextView TitlePropertyName;

        ImageView PropertyThumbnailImageview;

        ImageView SortSelectedImageview;

        RelativeLayout SortyRelLayout;
        RelativeLayout FilterRelLayout;
        RelativeLayout BookLayout;

        DalvirenCustomTextView FilterCountTextView;

        DalvirenCustomButton BookButton;

        DalvirenCustomTextView ViewSelectionTextView;

        DalvirenCustomTextView BookPropertySelectionCountText;

        DalvirenCustomTextView NoRoomAvailableErrorMsg;

        DalvirenCustomTextView CardCurrencyText;
        DalvirenCustomTextView CardAmountValue;
        DalvirenCustomTextView NoDataForAppliedFilterTV;

        LinearLayout BookingInfoTopBarLayout;
        LinearLayout NoDataForAppliedFilter;

        DalvirenSuccessDialog successDialog;

        RelativeLayout AnnouncementParentLayout;
        RelativeLayout SelectedPropertyLayout;
        DalvirenCustomTextView AnnouncemntDescTextView;
        DalvirenCustomTextView AnnouncemntCountTextView;
        ImageView AnnouncemntDropdownView;
        /// <summary>
        /// Set to true when the delete confirmation popup is built, and passed on as
        /// IsFromOnClickDelete1 so RatePlanRoomSelectedDoneButton can tell a delete-popup removal
        /// from a removal picked in the bottom sheet.
        /// </summary>
        bool IsFromOnClickDelete = false;

        NestedScrollView nestedScrollView;
        CardView BottomBookLayout;

        /// <summary>
        /// Not read here; it is passed on to the search list, add-ons and summary fragments.
        /// </summary>
        BookingSearchPropertyList BookingSearchPropertyList;
       
        /// <summary>
        /// Told about filter changes and about a discarded voucher. ReloadPropertiesUI checks it
        /// for null before use.
        /// </summary>
        INativeBookingSearchListFragment SearchListListener;

        /// <summary>
        /// Recomputed on each CallAddonsApi call. It decides whether price distribution is fetched
        /// on this screen and whether GotoNextScreen opens the add-ons fragment or the summary
        /// fragment.
        /// </summary>
        bool IsAddOnsAvailable;
        /// <summary>
        /// Together with IsViaEditButtonClick, decides in OnDestroy whether the tab bar comes back.
        /// It is also passed to the search list fragment when editing.
        /// </summary>
        bool IsViewPreviousSelection;
        bool IsEditButtonClicked;
        bool IsViaEditButtonClick;
        /// <summary>
        /// Takes index 0 of the search result's property list as the selected property. For
        /// example, three returned properties give the first one, while a null or empty list gives
        /// a new empty instance, so later PropertyName and Announcements checks see empty values
        /// instead of failing on a null object.
        /// </summary>
        public NativeBookingRoomsListingFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, BookingSearchPropertyList BookingSearchPropertyList1, INativeBookingSearchListFragment SearchListListener1, bool IsPreviousSelection1 = false,
            bool IsViaEditButtonClick1 = false, BookingPropertyList AdapterItemSelectedProperty1 = null)
        {
            containerViewId = containerViewId1;
            nativebookingviewmodel = nativebookingviewmodel1;
            if (nativebookingviewmodel?.ApartmentInfoModel?.BookingSearchResultResponse?.PropertyList is List<BookingPropertyList> list && list.Count > 0)
            {
                SelectedProperty = nativebookingviewmodel?.ApartmentInfoModel?.BookingSearchResultResponse?.PropertyList[0];
            }
            else
            {
                SelectedProperty = new BookingPropertyList();
            }
            BookingSearchPropertyList = BookingSearchPropertyList1;
            SearchListListener = SearchListListener1;
            IsViewPreviousSelection = IsPreviousSelection1;
            IsViaEditButtonClick = IsViaEditButtonClick1;
            AdapterItemSelectedProperty = AdapterItemSelectedProperty1;
        }

        /// <summary>
        /// Builds a default view model with a null argument and an empty search list.
        /// SelectedProperty is left null and containerViewId stays 0, so methods that rely on ?.
        /// checks still run but navigation has no real container id.
        /// </summary>
        public NativeBookingRoomsListingFragment()
        {
            if (nativebookingviewmodel == null)
            {
                nativebookingviewmodel = new NativeBookingViewModel(null);
            }

            if (BookingSearchPropertyList == null)
            {
                BookingSearchPropertyList = new BookingSearchPropertyList();
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// InitializeView must come first because every later step uses the view fields it assigns.
        /// CallFiltersApi is async void and is not awaited, so InitializeData and
        /// InitializeAnnouncementData run at once with the lists the view model already holds.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.NativeBookingRoomsListing, container, false);

            ChangeStatusBarColor();
            InitializeView(view);
            CallFiltersApi();
            InitializeData();
            InitializeAnnouncementData();
            return view;
        }

        /// <summary>
        /// Created in InitializeData only when the filtered list is non-empty.
        /// UpdateAprtmentAdpaterUi repeats the same count check before using it, so an empty list
        /// never reaches a null adapter.
        /// </summary>
        NativeBookingRoomsListingAdapter adapter;
        void InitializeView(View view)
        {
            nestedScrollView = view.FindViewById<NestedScrollView>(Resource.Id.fragmentScrollView);
            TopBarTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.textview_top_bar_subtitle);
            TopBarDesciptionTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TxtViewTopBarTitle);
            TitlePropertyName = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyName);
            PropertyThumbnailImageview = view.FindViewById<ImageView>(Resource.Id.PropertyThumbImageview);
            SelectedPropertyLayout = view.FindViewById<RelativeLayout>(Resource.Id.SelectedPropertyLayout);

            BackButton = view.FindViewById<ImageView>(Resource.Id.backButton);
            BackButton.Clickable = true;
            // Handlers are attached once here. Only InitializeData attaches a handler again, and
            // it removes that handler first.
            BackButton.Click += BackButton_Click;

            RoomsList = view.FindViewById<RecyclerView>(Resource.Id.RoomsList);
            // With its own scrolling turned off, the list scrolls together with the enclosing
            // NestedScrollView, which InitializeData scrolls to the list's top edge.
            RoomsList.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(Activity);
            RoomsList.SetLayoutManager(mLayoutManager);
            // With no item animator, rows reloaded by ReloadAdapter after each selection are
            // redrawn without the default change animation.
            RoomsList.SetItemAnimator(null);

            EditDataButton = view.FindViewById<ImageView>(Resource.Id.EditDataButton);
            EditDataButton.Clickable = true;
            EditDataButton.Click += EditDataButton_Click;

            BookingInfoTopBarLayout = view.FindViewById<LinearLayout>(Resource.Id.bookingInfoTopBarLayout);
            // The top info bar shares the edit handler, so tapping either the bar or the edit icon
            // opens the search list fragment.
            BookingInfoTopBarLayout.Click += EditDataButton_Click;

            RelativeLayout SeachBarMainLayout = view.FindViewById<RelativeLayout>(Resource.Id.SeachBarMainLayout);
            // The search bar padding is cleared only for guest logins. Other login types keep the
            // layout's own padding.
            if (nativebookingviewmodel?.LoginType == LoginType.Guest)
            {
                SeachBarMainLayout.SetPadding(0, 0, 0, 0);
            }

            SortSelectedImageview = view.FindViewById<ImageView>(Resource.Id.SortSelectedImageview);

            SortyRelLayout = view.FindViewById<RelativeLayout>(Resource.Id.SortyRelLayout);
            SortyRelLayout.Clickable = true;
            SortyRelLayout.Click += SortyRelLayout_Click;

            FilterRelLayout = view.FindViewById<RelativeLayout>(Resource.Id.FilterRelLayout);
            FilterCountTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FilterCountTextView);
            FilterRelLayout.Clickable = true;
            FilterRelLayout.Click += FilterRelLayout_Click;

            ShowPricePerTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ShowPricePerTV);
            // The price-display text opens the same bottom sheet as sort, but with the total-stay
            // flag set to true. Sort passes false.
            ShowPricePerTV.Click += OpenPriceDisplayBottomDialog;

            PropertyFoundTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyFoundTextView);

            BottomBookLayout = view.FindViewById<CardView>(Resource.Id.BottomBookLayout);

            BookButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.book_button);
            BookButton.Click += BookButton_Click;

            ViewSelectionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ViewSelectionTextView);
            ViewSelectionTextView.Clickable = true;
            ViewSelectionTextView.Click += ViewSelectionTextView_Click;

            BookPropertySelectionCountText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertySelectionCountText);

            CardCurrencyText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CardCurrencyText);
            CardAmountValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CardAmountValue);

            NoRoomAvailableErrorMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoRoomAvailableErrorMsg);

            BookLayout = view.FindViewById<RelativeLayout>(Resource.Id.BookLayout);

            AnnouncementParentLayout = view.FindViewById<RelativeLayout>(Resource.Id.announcement_parent_layout);
            AnnouncemntDescTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AnnouncmentDescview);
            AnnouncemntCountTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AnnouncemntCountview);
            AnnouncemntDropdownView = view.FindViewById<ImageView>(Resource.Id.AnnouncemntDropdownView);
            AnnouncemntDropdownView.Clickable = true;
            AnnouncemntDropdownView.Click += AnnouncemntDropdownView_Click;

            NoDataForAppliedFilter = view.FindViewById<LinearLayout>(Resource.Id.NoDataForAppliedFilter);
            NoDataForAppliedFilterTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoDataForAppliedFilterTV);
        }

        /// <summary>
        /// When the property has no name, the title falls back to the display destination name for
        /// address searches and to the adapter item's property name otherwise, and the header is
        /// made non-clickable. InitializeData attaches the click handler before calling this.
        /// Android's click listener marks a view clickable, so this order leaves Clickable false in
        /// the fallback case.
        /// </summary>
        void InitializePropertyName()
        {
            if (string.IsNullOrEmpty(SelectedProperty?.PropertyName))
            {
                if (nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.address)
                {
                    TitlePropertyName.Text = nativebookingviewmodel.DisplayDestinationName;
                }
                else
                {
                    TitlePropertyName.Text = AdapterItemSelectedProperty?.PropertyName;
                }

                SelectedPropertyLayout.Clickable = false;
                return;
            }
            TitlePropertyName.Text = SelectedProperty.PropertyName;
        }

        /// <summary>
        /// When CheckMaxAllowedPersons returns true, a confirm popup is shown first, and its
        /// proceed action calls the same CallAddonsApi that runs directly in the other case.
        /// </summary>
        void BookButton_Click(object sender, EventArgs e)
        {
            if (nativebookingviewmodel.ApartmentInfoModel.CheckMaxAllowedPersons() == true)
            {
                ShowMaxRoomSelectionPopup();
            }
            else
            {
                CallAddonsApi();
            }
        }

        /// <summary>
        /// Has three paths: a voucher is selected; there is no voucher and the journey is manage
        /// reservation; or there is no voucher and the journey is anything else. Price distribution
        /// is fetched here only when CallAddonsApi found no add-ons. The method is async void, so
        /// callers carry on before it finishes.
        /// </summary>
        async void ShowAllNpNbRatePopUpWhenVoucherJourney()
        {
            if (nativebookingviewmodel.VoucherInfoModel.SelectedVoucher != null)
            {
                if (!IsAddOnsAvailable)
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

                    bool apiResponseSuccessBooking;
                    // For cash-discount vouchers, a manage-reservation journey fetches the
                    // modified booking details again, and a deeplink journey, or any journey with
                    // a voucher, validates the voucher code again with the flag true. Neither
                    // result is checked before the price distribution call below.
                    if (nativebookingviewmodel.VoucherInfoModel.IsCashDiscountVoucherCodeApplied)
                    {
                        if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.ManageReservation)
                        {
                            apiResponseSuccessBooking = await nativebookingviewmodel.CallModifiedBookingDetails();
                        }
                        else if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Deeplinking || nativebookingviewmodel.VoucherInfoModel.SelectedVoucher != null)
                        {
                            var voucherValidationResponse = await nativebookingviewmodel.VoucherInfoModel.ValidateRedeemableVoucherAsync(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.VoucherCode, true);
                        }
                    }
                    // Runs for every voucher case without add-ons, whichever cash-discount branch
                    // ran first.
                    bool apiResponseSuccessPriceDistribution = await nativebookingviewmodel.PriceDistribution(false);
                    DalvirenProgressIndicator.Instance.StopLoader();
                }

                // When every selected rate is NP/NB, a popup is shown whose button discards the
                // voucher and then moves on. Otherwise the flow continues with the voucher still
                // applied.
                if (nativebookingviewmodel.ApartmentInfoModel.IsAllSelectedRatesNPNB == true)
                {
                    allNpNbrateDialog = new DalvirenSuccessDialog(Activity,
                                                        nativebookingviewmodel.Language.NB_Voucher_not_applicable_for_all_NBNP_popup_title,
                                                        nativebookingviewmodel.Language.NB_Voucher_not_applicable_for_all_NBNP_popup_description,
                                                        BtnAllNpNbrateAction);

                    // The popup is 80 percent of the screen width. For example, a width of 1080 px
                    // gives (int)(1080 * 0.8) = 864 px, and the height wraps its content.
                    int popupwidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                    allNpNbrateDialog.GetPopupDialog().Window.SetLayout(popupwidth, WindowManagerLayoutParams.WrapContent);
                    allNpNbrateDialog.ShowDialog();
                }
                else
                {
                    if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.ManageReservation)
                    {
                        ShowPopInManageReservationJourney();
                    }
                    else
                    {
                        GotoNextScreen();
                    }
                }
            }
            else if (nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.ManageReservation)
            {
                ShowPopInManageReservationJourney();
            }
            else
            {
                if (!IsAddOnsAvailable)
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                    bool apiResponseSuccess = await nativebookingviewmodel.PriceDistribution(false);
                    DalvirenProgressIndicator.Instance.StopLoader();
                }
                GotoNextScreen();
            }
        }

        /// <summary>
        /// The view model decides whether a popup is needed and which screen comes next. If add-ons
        /// exist, the popup is skipped and GotoNextScreen runs at once. Without add-ons, the
        /// popup's OK navigates only when the target is PriceDetails. With no popup, PriceDetails
        /// fetches price distribution and then navigates, and any other target leaves the user on
        /// this screen.
        /// </summary>
        private async void ShowPopInManageReservationJourney()
        {
            var response = nativebookingviewmodel.ShowPopUpOnModifyReservationClick();
            if (response.ShowPopup)
            {
                if (IsAddOnsAvailable)
                {
                    GotoNextScreen();
                }
                else
                {
                    ModifyClickDialog = new DalvirenSuccessDialog(Activity, response.PopupTitle, response.PopupMessage, nativebookingviewmodel.Language.Go_green_ok, () =>
                    {
                        if (response.NavigationScreen == NavigationScreen.PriceDetails)
                        {
                            GotoNextScreen();
                        }
                    });

                    int popupwidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                    ModifyClickDialog.GetPopupDialog().Window.SetLayout(popupwidth, WindowManagerLayoutParams.WrapContent);
                    ModifyClickDialog.ShowDialog();
                }
            }
            else
            {
                if (response.NavigationScreen == NavigationScreen.PriceDetails)
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                    bool apiResponseSuccessPrice = await nativebookingviewmodel.PriceDistribution(false);
                    DalvirenProgressIndicator.Instance.StopLoader();
                    GotoNextScreen();
                }
            }
        }

        DalvirenSuccessDialog allNpNbrateDialog;
        DalvirenSuccessDialog ModifyClickDialog;
        /// <summary>
        /// Hides the dialog, discards the voucher in the view model, clears the applied code shown
        /// on the search list with NativeBookingCodeType.Empty, and then continues to the next
        /// screen without the voucher.
        /// </summary>
        private void BtnAllNpNbrateAction(object sender, EventArgs e)
        {
            if (allNpNbrateDialog != null)
            {
                allNpNbrateDialog.HideDialog();
            }

            nativebookingviewmodel.VoucherInfoModel.HandleVoucherDiscarded();
            SearchListListener.UpdateAppliedCodeValues(NativeBookingCodeType.Empty, null, null, null);
            GotoNextScreen();
        }

        /// <summary>
        /// Uses Add rather than Replace, so this fragment stays underneath, and the back stack
        /// entry lets the back button return here. This fragment is passed to the next one as its
        /// callback.
        /// </summary>
        private void GotoNextScreen()
        {
            if (IsAddOnsAvailable)
            {
                Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
                fragmentTx.Add(containerViewId, new NativeBookingRoomAddonsFragment(containerViewId, nativebookingviewmodel, BookingSearchPropertyList, SearchListListener, false, null, this, false));
                fragmentTx.AddToBackStack(null);
                fragmentTx.Commit();
            }
            else
            {
                Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
                fragmentTx.Add(containerViewId, new NativeBookingSummaryPaymentFragment(containerViewId, nativebookingviewmodel, BookingSearchPropertyList, SearchListListener, IsAddOnsAvailable, this));
                fragmentTx.AddToBackStack(null);
                fragmentTx.Commit();
            }
        }

        void OpenPriceDisplayBottomDialog(object sender, EventArgs e)
        {
            OpenBottomSheet(true);
        }

        /// <summary>
        /// The filter fragment gets the view model's destination filtered list and this fragment as
        /// its listener, and is stacked on top with a back stack entry.
        /// </summary>
        void FilterRelLayout_Click(object sender, EventArgs e)
        {
            Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTx.Add(containerViewId, new NativeBookingFilterFragment(nativebookingviewmodel, nativebookingviewmodel.ApartmentInfoModel.DestinationFilteredList, this, true));
            fragmentTx.AddToBackStack(null);
            fragmentTx.Commit();
        }

        private void SortyRelLayout_Click(object sender, EventArgs e)
        {
            OpenBottomSheet(false);
        }

        /// <summary>
        /// The flag picks the sheet's mode: true for the total-stay price display, false for
        /// sorting. The last argument is always true from this fragment.
        /// </summary>
        void OpenBottomSheet(bool IsTotalStayBottomSheet)
        {
            var bottomSheet = new NativeBookingSortByBottomSheet(Activity, this, nativebookingviewmodel, IsTotalStayBottomSheet, true);
            bottomSheet.ShowBootomSheetDialog();
        }

        /// <summary>
        /// Shows the full announcement list of the selected property. The dropdown can only be
        /// reached when InitializeAnnouncementData has made the layout visible, which needs at
        /// least one announcement.
        /// </summary>
        private void AnnouncemntDropdownView_Click(object sender, EventArgs e)
        {
            var bottomSheet = new NativeBookingAnnouncementBottomSheet(Activity, SelectedProperty.Announcements, this, nativebookingviewmodel.Language);
            bottomSheet.ShowBootomSheetDialog();
        }

        /// <summary>
        /// IsEditButtonClicked is set before the search list fragment is built so that fragment
        /// receives true. The flag is not reset afterwards.
        /// </summary>
        void EditDataButton_Click(object sender, EventArgs e)
        {
            IsEditButtonClicked = true;
            Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTx.Add(containerViewId, new NativeBookingSearchListFragment(containerViewId, nativebookingviewmodel, nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType,
                nativebookingviewmodel.SelectedPropertyCode, nativebookingviewmodel.DisplayDestinationName, BookingSearchPropertyList, IsEditButtonClicked, IsViewPreviousSelection));
            fragmentTx.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            fragmentTx.AddToBackStack(null);
            fragmentTx.Commit();
        }


        /// <summary>
        /// Each return to this fragment puts back the status bar color and hides the tab bar. The
        /// direct cast needs a DashboardActivity host, and a null Activity gives null, which is
        /// skipped.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
                dashboardActivity.HideTabBar();
        }
        /// <summary>
        /// Returns early below Lollipop (API 21). Otherwise it takes the color from a resource. The
        /// last SystemUiVisibility assignment replaces the one before it, leaving only
        /// LightStatusBar, which draws dark status bar icons.
        /// </summary>
        void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.Visible | SystemUiFlags.LayoutFullscreen);
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.NewCircleActionColor)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar);
        }
        /// <summary>
        /// Rebuilds the whole screen from the view model: titles, header, sort marker, result
        /// count, list or empty state, filter badge and bottom card. It runs once from OnCreateView
        /// and again on each ReloadPropertiesUI, and each run creates a new adapter.
        /// </summary>
        void InitializeData()
        {
            TopBarTitle.Text = nativebookingviewmodel.GetDisplayAprtmentListPageTitle();
            TopBarDesciptionTitle.Text = nativebookingviewmodel.GetDisplayPropertyListPageSubTitle();
            // The handler is removed before it is added, so repeated calls of InitializeData keep
            // a single attachment.
            SelectedPropertyLayout.Click -= GoToProprtyDetailsFragment;
            // Removing the handler before adding it keeps exactly one attachment across repeated
            // calls.
            SelectedPropertyLayout.Click += GoToProprtyDetailsFragment;

            ShowPricePerTV.Text = nativebookingviewmodel.ApartmentInfoModel.DisplayApartmentSelectedStayOption();
            ViewSelectionTextView.Text = nativebookingviewmodel.Language.NB_View_Room_Selection_view_selection;
            BookButton.Text = nativebookingviewmodel.Language.NB_View_Room_Selection_book;

            InitializePropertyName();
            LoadPropertyThumbnailImage();

            // The sort marker is shown whenever any sort option for rooms is set, whichever option
            // it is.
            if (nativebookingviewmodel?.ApartmentInfoModel.SelectedSortOptionForRooms != null)
                SortSelectedImageview.Visibility = ViewStates.Visible;
            else
                SortSelectedImageview.Visibility = ViewStates.Gone;


            // A null list is passed as 0 rather than null. For example, 5 filtered apartments pass
            // 5, and a null or empty list passes 0.
            PropertyFoundTextView.Text = nativebookingviewmodel.DisplaypopertyFoundWithCount(nativebookingviewmodel.ApartmentInfoModel.FilteredApartmentsList?.Count > 0 ?
                                                                                                        nativebookingviewmodel.ApartmentInfoModel.FilteredApartmentsList.Count : 0);

            // A non-empty list shows the scroll area, the count and the book card. An empty list
            // hides them and shows the no-results message for the applied filters instead.
            if (nativebookingviewmodel?.ApartmentInfoModel.FilteredApartmentsList?.Count > 0)
            {
                BottomBookLayout.Visibility = ViewStates.Visible;
                nestedScrollView.Visibility = ViewStates.Visible;
                NoDataForAppliedFilter.Visibility = ViewStates.Gone;
                NoDataForAppliedFilterTV.Visibility = ViewStates.Gone;
                PropertyFoundTextView.Visibility = ViewStates.Visible;
                
                // This fragment is passed twice because it fills two of the adapter's callback
                // parameters.
                adapter = new NativeBookingRoomsListingAdapter(Activity, nativebookingviewmodel.ApartmentInfoModel.FilteredApartmentsList, this, nativebookingviewmodel, this, null);
                
                
                RoomsList.SetAdapter(adapter);
                // Posting the scroll defers it until after layout, so RoomsList.Top holds the
                // list's laid-out position rather than 0.
                RoomsList.Post(new Runnable(() =>
                {
                    nestedScrollView.SmoothScrollTo(0, RoomsList.Top);
                }));
            }
            else
            {
                BottomBookLayout.Visibility = ViewStates.Gone;
                nestedScrollView.Visibility = ViewStates.Gone;
                PropertyFoundTextView.Visibility = ViewStates.Gone;
                NoDataForAppliedFilter.Visibility = ViewStates.Visible;
                NoDataForAppliedFilterTV.Visibility = ViewStates.Visible;
                NoDataForAppliedFilterTV.Text = nativebookingviewmodel.Language.NB_Filter_no_results_found_change_filters_msg;
            }

            // The badge shows how many filters are selected, for example "2" for two filters. It
            // is hidden when there are none or the list is null.
            if (nativebookingviewmodel.ApartmentInfoModel.SelectedFilters?.Count > 0)
            {
                FilterCountTextView.Text = nativebookingviewmodel.ApartmentInfoModel.SelectedFilters?.Count.ToString() ?? "";
                FilterCountTextView.Visibility = ViewStates.Visible;
            }
            else
                FilterCountTextView.Visibility = ViewStates.Gone;

            // The bottom card is refreshed on every rebuild, so totals and the book button state
            // follow the view model after sorting or filtering.
            UpdateCardDataAfterSelection();
        }
        /// <summary>
        /// ClipToOutline clips the image to the view's outline. A thumbnail path is escaped, added
        /// to a fixed base address, and loaded with loading and error placeholders. Without a path,
        /// the unavailable image is shown. The gradient background is set last in both cases.
        /// </summary>
        private void LoadPropertyThumbnailImage()
        {
            PropertyThumbnailImageview.ClipToOutline = true;
            PropertyThumbnailImageview.SetScaleType(ImageView.ScaleType.FitXy);
            
            if (!string.IsNullOrEmpty(SelectedProperty?.NewPropertyThumbnail))
            {
                // EscapeUriString percent-encodes characters such as spaces, so "/img/a b.jpg"
                // becomes "/img/a%20b.jpg" before it is added to the base address.
                string thumbnailPath = System.Uri.EscapeUriString(SelectedProperty?.NewPropertyThumbnail);
                ImageService.Instance.LoadUrl("https://www.stays.example" + thumbnailPath)
                    .LoadingPlaceholder("NB_placeholder_image", ImageSource.CompiledResource)
                    .ErrorPlaceholder("native_booking_default_image", ImageSource.CompiledResource)
                    .Into(PropertyThumbnailImageview);
            }
            else
            {
                PropertyThumbnailImageview.SetImageDrawable(Context.GetDrawable(Resource.Drawable.native_booking_unavailable_image));
            }

            PropertyThumbnailImageview.Background = Activity.GetDrawable(Resource.Drawable.gradient_class_black);
        }

        /// <summary>
        /// Only the first announcement is shown inline, with its title, or its description when the
        /// title is empty. The counter always starts at 1, so 3 announcements show "(1/3)". No
        /// announcements, or a null list, hides the whole section.
        /// </summary>
        void InitializeAnnouncementData()
        {
            if (SelectedProperty?.Announcements?.Count > 0)
            {
                AnnouncementParentLayout.Visibility = ViewStates.Visible;
                if (!string.IsNullOrEmpty(SelectedProperty.Announcements[0].DisplayAnnouncementTitle))
                {
                    AnnouncemntDescTextView.Text = SelectedProperty.Announcements[0].DisplayAnnouncementTitle;
                }
                else
                {
                    AnnouncemntDescTextView.Text = SelectedProperty.Announcements[0].DisplayAnnouncementDescription;
                }
                AnnouncemntCountTextView.Text = "(1/" + SelectedProperty.Announcements.Count.ToString() + ")";

            }
            else
            {
                AnnouncementParentLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Failures are only logged. The loader is stopped whether or not the call succeeds.
        /// </summary>
        async void CallFiltersApi()
        {
            try
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                // Always fetches by the address destination type with the selected property code
                // and display name, whatever destination type the user searched by.
                await nativebookingviewmodel.GetFilterList(NativeBookingSearchDestination.address, nativebookingviewmodel.SelectedPropertyCode, nativebookingviewmodel.DisplayDestinationName, false);
                DalvirenProgressIndicator.Instance.StopLoader();
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.WriteLine(e.StackTrace);
                DalvirenProgressIndicator.Instance.StopLoader();
            }
        }

        /// <summary>
        /// The details fragment receives SelectedProperty and this fragment. The handler is
        /// attached in InitializeData, but InitializePropertyName turns clicks off when there is no
        /// property name.
        /// </summary>
        void GoToProprtyDetailsFragment(object sender, EventArgs e)
        {
            Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTx.Add(containerViewId, new NativeBookingPropertyDetailsFragment(containerViewId, nativebookingviewmodel, SelectedProperty, this));
            fragmentTx.AddToBackStack(null);
            fragmentTx.Commit();
        }

        /// <summary>
        /// The amenity list is rearranged in the view model before the details fragment is built,
        /// so the new fragment reads the rearranged order.
        /// </summary>
        public void GoToRoomsDetailsFragment(Apartments SelectedApartment)
        {
            nativebookingviewmodel.RerrangeApartmentAmenityList(SelectedApartment);
            Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTx.Add(containerViewId, new NativeBookingRoomDetailsFragment(containerViewId, nativebookingviewmodel, SelectedApartment));
            fragmentTx.AddToBackStack(null);
            fragmentTx.Commit();
        }

        void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// The tab bar comes back, with a transparent status bar, only when the screen was opened
        /// to view a previous selection and not through the edit button. In every other case it
        /// stays hidden.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (IsViewPreviousSelection == true)
            {
                if (!IsViaEditButtonClick)
                {
                    UpdateBookStatusBar();
                    if (dashboardActivity != null)
                        dashboardActivity.ShowTabBar();
                }
                else
                {
                    if (dashboardActivity != null)
                        dashboardActivity.HideTabBar();
                }
            }
            else
            {
                if (dashboardActivity != null)
                    dashboardActivity.HideTabBar();
            }       
        }

        /// <summary>
        /// Like ChangeStatusBarColor, but the status bar color is the platform's transparent color.
        /// It is also public for callers outside this file.
        /// </summary>
        public void UpdateBookStatusBar()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.Visible | SystemUiFlags.LayoutFullscreen);
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar);
        }

        /// <summary>
        /// The view model sorts and then filters its apartment list, the search list is told about
        /// the filter change, and only then does InitializeData rebuild the screen from the updated
        /// FilteredApartmentsList. This order matters because InitializeData reads that list.
        /// </summary>
        public void ReloadPropertiesUI()
        {
            nativebookingviewmodel.ApartmentInfoModel.SortingApartmentList();
            nativebookingviewmodel.ApartmentInfoModel.FilterApartmentList();
            if (SearchListListener != null)
            {
                SearchListListener.UpdateFilterChangeUi();
            }
            InitializeData();
        }

        public void UpdateSortingOtion(PropertyListSortingOptions propertyListSorting, bool IsTotalStayBottomSheet)
        {
           
        }



        /// <summary>
        /// Shows the policies of the given rate plan in a bottom sheet, with the view model's
        /// language strings.
        /// </summary>
        public void OpenRateDescriptionBottomSheet(RatePlan selectedrateplan)
        {
            var bottomSheet = new NativeBookingRoomPoliciesBottomSheet(Activity, selectedrateplan, nativebookingviewmodel.Language);
            bottomSheet.ShowBootomSheetDialog();
        }
        

        /// <summary>
        /// Saved by RatePlanButtonSelected and later passed to ReloadAdapter so only that row is
        /// redrawn. SelectedRatePosition is stored but not read in this file.
        /// </summary>
        int SelectedRoomPosition;
        int SelectedRatePosition;
        /// <summary>
        /// The per-room rate limit is checked first, and a popup with the remaining unit count
        /// stops the flow. Guests may then be sent to the continue-as-guest fragment, and every
        /// other case goes to the room-count bottom sheet.
        /// </summary>
        public void RatePlanButtonSelected(RatePlan selectedrateplan, Apartments apartments, int roomposition, int rateposition)
        {
            SelectedRoomPosition = roomposition;
            SelectedRatePosition = rateposition;

            var checkMaxRatesAllowedOption = nativebookingviewmodel.ApartmentInfoModel.CheckMaxRatesCanSelectForRoom(apartments, selectedrateplan);
            if (checkMaxRatesAllowedOption == true)
            {
                ShowPopups(nativebookingviewmodel.Language.NB_Exceeds_Rooms_Available_message, string.Format(nativebookingviewmodel.Language.NB_Exceeds_Rooms_Available_we_have_n_rooms_left, apartments.NoOfUnitRemaining));
                return;
            }

            if (nativebookingviewmodel.LoginType == LoginType.Guest)
            {
                bool isContinueAsGuestChange = false;
                // The template name is compared exactly and case-sensitively with a fixed string.
                // Any other name, including a null one, gives false.
                if (selectedrateplan.RatePlanTemplateName == "DALVIREN Member Rate")
                {
                    isContinueAsGuestChange = true;
                }
                else
                {
                    isContinueAsGuestChange = false;
                }

                // && binds tighter than ||, so this branch runs whenever the member-rate flag is
                // true and IsJoinAndBook is false, whatever IsContinueAsGuest is. The fragment
                // receives the flag as true.
                if (isContinueAsGuestChange == true && nativebookingviewmodel.ApartmentInfoModel.IsJoinAndBook == false || (isContinueAsGuestChange == true && nativebookingviewmodel.ApartmentInfoModel.IsJoinAndBook == false && nativebookingviewmodel.ApartmentInfoModel.IsContinueAsGuest == true))
                {
                    Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
                    fragmentTx.Add(containerViewId, new NativeBookingContinueAsGuestFragment(containerViewId, nativebookingviewmodel, selectedrateplan, apartments, isContinueAsGuestChange, this));
                    fragmentTx.AddToBackStack(null);
                    fragmentTx.Commit();
                }
                else if (isContinueAsGuestChange == false && nativebookingviewmodel.ApartmentInfoModel.IsJoinAndBook == false && nativebookingviewmodel.ApartmentInfoModel.IsContinueAsGuest == false)
                {
                    Android.Support.V4.App.FragmentTransaction fragmentTx = Activity.SupportFragmentManager.BeginTransaction();
                    fragmentTx.Add(containerViewId, new NativeBookingContinueAsGuestFragment(containerViewId, nativebookingviewmodel, selectedrateplan, apartments, isContinueAsGuestChange, this));
                    fragmentTx.AddToBackStack(null);
                    fragmentTx.Commit();
                }
                else
                {
                    HandleApartmentRoomSelectionBottomSheet(selectedrateplan, apartments, roomposition, rateposition);
                }
            }
            else
            {
                HandleApartmentRoomSelectionBottomSheet(selectedrateplan, apartments, roomposition, rateposition);
            }

        }

        /// <summary>
        /// The extra check applies only to deeplink journeys, or to manage-reservation journeys
        /// with a voucher code. In those, an NP or NB rate, matched by case-insensitive comparison
        /// with the enum names, shows a voucher warning first if none of its rooms are selected
        /// yet. Every other case opens the room-count sheet at once.
        /// </summary>
        void HandleApartmentRoomSelectionBottomSheet(RatePlan selectedrateplan, Apartments apartments, int roomposition, int rateposition)
        {
           if(nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.Deeplinking || (string.IsNullOrEmpty(nativebookingviewmodel.SelectedVoucherCode) == false && nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.ManageReservation))
            {
                if (string.IsNullOrEmpty(selectedrateplan.RatePlanIdentifier) == false && 
                    (selectedrateplan.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase)
                        || selectedrateplan.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase)))
                {
                    // Convert.ToInt16 turns a null string into 0 and "0" into 0, but throws
                    // FormatException for text that is not a number.
                    if (Convert.ToInt16(selectedrateplan.SelectedRoomsCount) == 0)
                    {
                        ShowPopupForNpNbRateSelection(selectedrateplan, apartments, roomposition, rateposition);
                    }
                    else
                    {
                        ShowBootomSheetForRoomSelection(selectedrateplan, apartments, roomposition, rateposition);
                    }
                }
                else
                {
                    ShowBootomSheetForRoomSelection(selectedrateplan, apartments, roomposition, rateposition);
                }
            }
            else
            {
                ShowBootomSheetForRoomSelection(selectedrateplan, apartments, roomposition, rateposition);
            }
        }

        /// <summary>
        /// The view model builds RoomSelectionOptions for this apartment first, because the sheet
        /// reads that list when it is constructed.
        /// </summary>
        private void ShowBootomSheetForRoomSelection(RatePlan selectedrateplan, Apartments apartments, int roomposition, int rateposition)
        {
            nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelectionOptionList(apartments);
            var bottomSheet = new ApartmentRoomSelectionBottomSheet(apartments, Activity, nativebookingviewmodel.ApartmentInfoModel.RoomSelectionOptions, selectedrateplan, this, nativebookingviewmodel.Language);
            bottomSheet.ShowBootomSheetDialog();
        }
       
        DalvirenTwoHandlersPopUpDialog npnbrateslectionpopup;

        /// <summary>
        /// Confirming opens the room-count sheet for the same rate. The second action is null, and
        /// the popup is kept in a field for the dialog's lifetime.
        /// </summary>
        private void ShowPopupForNpNbRateSelection(RatePlan selectedrateplan, Apartments apartments, int roomposition, int rateposition)
        {
            npnbrateslectionpopup = new DalvirenTwoHandlersPopUpDialog(Activity, nativebookingviewmodel.Language.NB_Voucher_not_applicable_on_room_selection_popup_title,
                                                                                nativebookingviewmodel.Language.NB_Voucher_not_applicable_on_room_selection_popup_description,
                                                                                () => { ShowBootomSheetForRoomSelection(selectedrateplan, apartments, roomposition, rateposition); }, null,
                                                                                nativebookingviewmodel.Language.NB_Voucher_not_applicable_on_room_selection_popup_yes_btn,
                                                                                nativebookingviewmodel.Language.NB_Voucher_not_applicable_on_room_selection_popup_Select_Other_Rates_btn);

            int popupwidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            npnbrateslectionpopup.GetPopUpdialog().Window.SetLayout(popupwidth, WindowManagerLayoutParams.WrapContent);
            npnbrateslectionpopup.ShowDialog();
        }

        /// <summary>
        /// The dialog is kept in successDialog so BtnSuccessOkClick can hide it. Each call replaces
        /// the field with the newest dialog.
        /// </summary>
        private void ShowPopups(string title, string message)
        {
            successDialog = new DalvirenSuccessDialog(Activity, title, message, BtnSuccessOkClick);
            int popupwidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            successDialog.GetPopupDialog().Window.SetLayout(popupwidth, WindowManagerLayoutParams.WrapContent);
            successDialog.ShowDialog();
        }

        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
            {
                successDialog.HideDialog();
            }
        }
        /// <summary>
        /// roomcount is either a count string from the sheet or the localized remove label. Null
        /// does nothing. Guest and manage-reservation journeys change additions only locally, while
        /// other journeys send additions and removals through the cart first.
        /// </summary>
        public async void RatePlanRoomSelectedDoneButton(Apartments SelectedApartment, RatePlan selectedrateplan, string roomcount,bool IsFromOnClickDelete1)
        {
            if (roomcount != null)
            {
                if (nativebookingviewmodel.LoginType == LoginType.Guest || nativebookingviewmodel.NBJourneyType == NativeBookingJourneyType.ManageReservation)
                {
                    // Removal is recognised by comparing with the localized remove label, so any
                    // other string is treated as a room count.
                    if (roomcount?.Equals(nativebookingviewmodel.Language.NB_Appartment_List_Remove_Selected_Rooms) == true)
                    {
                        if (IsFromOnClickDelete1)
                        {
                            nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelection(SelectedApartment, selectedrateplan, true);
                        }
                        else
                        {
                            // A removal chosen in the sheet calls the cart, and the count is set
                            // to "0" and the selection cleared only when that call succeeds. A
                            // removal confirmed from the delete popup is handled locally without a
                            // cart call.
                            bool isCartupdate = await nativebookingviewmodel.NativeBookingCart(NativeBookingCartAction.Remove, SelectedApartment, selectedrateplan);
                            if (isCartupdate)
                            {
                                selectedrateplan.SelectedRoomsCount = "0";
                                nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelection(SelectedApartment, selectedrateplan, true, true);
                            }
                        }

                        UpdateAprtmentAdpaterUi(SelectedApartment);
                        UpdateCardDataAfterSelection();
                    }
                    else
                    {
                        // The tuple's first flag means the units remaining would be exceeded, and
                        // the second means the total room limit is reached. The first is checked
                        // first, and either one stops the flow before the count is stored.
                        var checkMaxRatesAllowedOption = nativebookingviewmodel.ApartmentInfoModel.CheckTotalAllowedRoomsSelection(SelectedApartment, selectedrateplan, roomcount);

                        if (checkMaxRatesAllowedOption.Item1)
                        {
                            ShowPopups(nativebookingviewmodel.Language.NB_Exceeds_Rooms_Available_message, string.Format(nativebookingviewmodel.Language.NB_Exceeds_Rooms_Available_we_have_n_rooms_left, SelectedApartment.NoOfUnitRemaining));
                            return;
                        }
                        else if (checkMaxRatesAllowedOption.Item2)
                        {
                            ShowPopups(nativebookingviewmodel.Language.NB_Max_Room_Selection_selected_maxinum_number_of_rooms_msg, nativebookingviewmodel.Language.NB_Max_Room_Selection_remove_other_selection_to_select_this_room_msg);
                            return;
                        }

                        // In this journey the chosen count is stored and the selection recorded
                        // locally, with no cart call.
                        selectedrateplan.SelectedRoomsCount = roomcount;
                        nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelection(SelectedApartment, selectedrateplan, false);
                        UpdateAprtmentAdpaterUi(SelectedApartment);
                        UpdateCardDataAfterSelection();
                    }
                }
                else
                {
                    // In other journeys every change goes through the cart before the local
                    // selection is updated.
                    bool isCartRemoved = false;
                    if (roomcount?.Equals(nativebookingviewmodel?.Language?.NB_Appartment_List_Remove_Selected_Rooms) == true)
                    {
                        if (IsFromOnClickDelete1)
                        {
                            // A delete-popup removal calls the cart with the extra true flag and
                            // clears the selection only on success. The adapter row and the card
                            // are refreshed either way.
                            isCartRemoved = await nativebookingviewmodel.NativeBookingCart(NativeBookingCartAction.Remove, SelectedApartment, selectedrateplan, true);
                            if (isCartRemoved)
                            {
                                nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelection(SelectedApartment, selectedrateplan, true);
                            }
                        }
                        else
                        {
                            // Here the count is set to "0" before the cart call, so it is already
                            // "0" whatever the call returns.
                            selectedrateplan.SelectedRoomsCount = "0";
                            bool isCartupdate = await nativebookingviewmodel.NativeBookingCart(NativeBookingCartAction.Remove, SelectedApartment, selectedrateplan);
                            if (isCartupdate)
                            {
                                nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelection(SelectedApartment, selectedrateplan, true, true);
                            }
                        }
                        
                        UpdateAprtmentAdpaterUi(SelectedApartment);
                        UpdateCardDataAfterSelection();
                    }
                    else
                    {
                        var checkMaxRatesAllowedOption = nativebookingviewmodel.ApartmentInfoModel.CheckTotalAllowedRoomsSelection(SelectedApartment, selectedrateplan, roomcount);

                        if (checkMaxRatesAllowedOption.Item1)
                        {
                            ShowPopups(nativebookingviewmodel.Language.NB_Exceeds_Rooms_Available_message, string.Format(nativebookingviewmodel.Language.NB_Exceeds_Rooms_Available_we_have_n_rooms_left, SelectedApartment.NoOfUnitRemaining));
                            return;
                        }
                        else if (checkMaxRatesAllowedOption.Item2)
                        {
                            ShowPopups(nativebookingviewmodel.Language.NB_Max_Room_Selection_selected_maxinum_number_of_rooms_msg, nativebookingviewmodel.Language.NB_Max_Room_Selection_remove_other_selection_to_select_this_room_msg);
                            return;
                        }

                        // The count is set on the rate plan before the cart Add call, but the
                        // selection, the adapter row and the card are updated only when the cart
                        // reports success.
                        selectedrateplan.SelectedRoomsCount = roomcount;
                        bool isCartupdate = await nativebookingviewmodel.NativeBookingCart(NativeBookingCartAction.Add, SelectedApartment, selectedrateplan);
                        if (isCartupdate)
                        {
                            nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelection(SelectedApartment, selectedrateplan, false);
                            UpdateAprtmentAdpaterUi(SelectedApartment);
                            UpdateCardDataAfterSelection();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// roomcount is not used. The delete popup always receives the remove label, so confirming
        /// it follows the removal path.
        /// </summary>
        public void DeleteOptionButton(Apartments SelectedApartment, RatePlan selectedrateplan, string roomcount)
        {
            ShowPopUpForRatePlanDelete(SelectedApartment, selectedrateplan, nativebookingviewmodel?.Language?.NB_Appartment_List_Remove_Selected_Rooms);
        }

        /// <summary>
        /// The currency gets a trailing space, and the total and room count are shown as the view
        /// model gives them. The book button is enabled only when at least one room is selected and
        /// every selected room is still available. For example, two selected rooms with one
        /// unavailable show the error and disable booking.
        /// </summary>
        void UpdateCardDataAfterSelection()
        {
            CardCurrencyText.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency() + " ";
            CardAmountValue.Text = nativebookingviewmodel.ApartmentInfoModel.TotalAmount;
            BookPropertySelectionCountText.Text = nativebookingviewmodel.ApartmentInfoModel.NoOfRoomSelected;
            if (nativebookingviewmodel.ApartmentInfoModel?.DisplaySelectedRoomsList?.Count > 0)
            {
                ViewSelectionTextView.Visibility = ViewStates.Visible;
                ViewSelectionTextView.Enabled = true;
                ViewSelectionTextView.SetTextColor(Color.ParseColor("#87674F"));
                var checkIfNoRoomAvailabel = nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList.FindAll(x => x.Value.IsCartRoomAvailable == false);
                if (checkIfNoRoomAvailabel.Count > 0)
                {
                    NoRoomAvailableErrorMsg.Visibility = ViewStates.Visible;
                    NoRoomAvailableErrorMsg.Text = nativebookingviewmodel.Language.NB_Shopping_Cart_room_you_selected_is_no_longer_available_message;
                    BookButton.Enabled = false;
                }
                else
                {
                    NoRoomAvailableErrorMsg.Visibility = ViewStates.Gone;
                    BookButton.Enabled = true;
                }
                
            }
            else
            {
                NoRoomAvailableErrorMsg.Visibility = ViewStates.Gone;
                ViewSelectionTextView.Visibility = ViewStates.Gone;
                BookButton.Enabled = false;
            }
        }

        /// <summary>
        /// Reloads only the apartment at SelectedRoomPosition. The count check guards against the
        /// case where InitializeData never created an adapter.
        /// </summary>
        void UpdateAprtmentAdpaterUi(Apartments SelectedApartment)
        {
            if (nativebookingviewmodel?.ApartmentInfoModel.FilteredApartmentsList?.Count > 0)
            {
                adapter.ReloadAdapter(SelectedApartment, SelectedRoomPosition);
            }
        }

        /// <summary>
        /// Opens the sheet listing the current selection. The text is hidden when nothing is
        /// selected.
        /// </summary>
        void ViewSelectionTextView_Click(object sender, EventArgs e)
        {
            var bottomSheet = new NativeBookingRoomSelectionBottomSheet(Activity, nativebookingviewmodel, this);
            bottomSheet.ShowBootomSheetDialog();
        }

        /// <summary>
        /// IsFromOnClickDelete is set before the lambda is built, so confirming calls
        /// RatePlanRoomSelectedDoneButton with the remove label and true, which takes the
        /// delete-popup branches.
        /// </summary>
        void ShowPopUpForRatePlanDelete(Apartments SelectedApartment, RatePlan selectedrateplan, string roomcount)
        {
            IsFromOnClickDelete = true;
            dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(Activity, nativebookingviewmodel.Language.NB_Room_Deletion_are_you_sure,
                                        nativebookingviewmodel.Language.NB_Room_Deletion_selected_rooms_will_be_removed, () => RatePlanRoomSelectedDoneButton(SelectedApartment, selectedrateplan, nativebookingviewmodel?.Language?.NB_Appartment_List_Remove_Selected_Rooms, IsFromOnClickDelete), null,
                                        nativebookingviewmodel.Language.NB_Room_Deletion_confirm,
                                        nativebookingviewmodel.Language.NB_Room_Deletion_cancel);

            int popupwidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            dalvirenTwoHandlersPopUpDialog.GetPopUpdialog().Window.SetLayout(popupwidth, WindowManagerLayoutParams.WrapContent);
            dalvirenTwoHandlersPopUpDialog.ShowDialog();
        }

       
        /// <summary>
        /// Proceeding runs the same CallAddonsApi that BookButton_Click calls when the guest check
        /// passes.
        /// </summary>
        void ShowMaxRoomSelectionPopup()
        {
            dalvirenTwoHandlersMaxRoomDialog = new DalvirenTwoHandlersPopUpDialog(Activity, nativebookingviewmodel.Language.NB_Room_not_enough_to_accommodate_guest_are_you_sure,
                                        nativebookingviewmodel.Language.NB_Room_not_enough_to_accommodate_guest_message, () => CallAddonsApi(), null,
                                        nativebookingviewmodel.Language.NB_Room_not_enough_to_accommodate_guest_proceed,
                                        nativebookingviewmodel.Language.NB_Room_not_enough_to_accommodate_guest_cancel);
            int popupwidth = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            dalvirenTwoHandlersMaxRoomDialog.GetPopUpdialog().Window.SetLayout(popupwidth, WindowManagerLayoutParams.WrapContent);
            dalvirenTwoHandlersMaxRoomDialog.ShowDialog();
        }
        DalvirenTwoHandlersPopUpDialog dalvirenTwoHandlersPopUpDialog;
        DalvirenTwoHandlersPopUpDialog dalvirenTwoHandlersMaxRoomDialog;

        /// <summary>
        /// True hides the announcement section and false shows it, whether or not the property has
        /// any announcements.
        /// </summary>
        public void DismissAnnouncementLayout(bool dismissLayout)
        {
            if (dismissLayout)
            {
                AnnouncementParentLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                AnnouncementParentLayout.Visibility = ViewStates.Visible;
            }
        }


        /// <summary>
        /// CallFiltersApi is not awaited, so ReloadPropertiesUI sorts, filters and rebuilds at once
        /// from the lists the view model holds now.
        /// </summary>
        public void RefreshOnDeleteSelectedRooms()
        {
            CallFiltersApi();
            ReloadPropertiesUI();
        }

        /// <summary>
        /// Public entry point that reloads the header image from SelectedProperty's current
        /// thumbnail path.
        /// </summary>
        public void ReloadPropertyThumbnailImage()
        {
            LoadPropertyThumbnailImage();
        }

        public void UpdateTabsAfterSignIn()
        {

        }

		/// <summary>
		/// Add-on availability is read from the selected rooms after GetAddOns. IsAddOnsAvailable
		/// is reset on each call and set to true when any selected room has add-ons.
		/// </summary>
		private async void CallAddonsApi()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var apiSuccessResponse = await nativebookingviewmodel?.GetAddOns();
            IsAddOnsAvailable = false;

            // The loop stops at the first selected room with a non-empty add-on list, and a null
            // list counts as none. For example, rooms with add-on counts 0, null and 2 set the
            // flag at the third room.
            for (int i=0;i< nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList.Count;i++)
            {
                if(nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.AddOnList != null)
                {
                    if((nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.AddOnList.Count > 0))
                    {
                        IsAddOnsAvailable = true;
                        break;
                    } 
                }
            }

            // A manage-reservation journey without add-ons fetches the modified booking details
            // here, before the loader stops.
            if(!IsAddOnsAvailable && nativebookingviewmodel?.NBJourneyType == NativeBookingJourneyType.ManageReservation)
            {
                bool apiResponseSuccessBooking = await nativebookingviewmodel.CallModifiedBookingDetails();
            }

            DalvirenProgressIndicator.Instance.StopLoader();
            // Called after the loader stops. It is async void, so this method returns before the
            // voucher and navigation steps finish.
            ShowAllNpNbRatePopUpWhenVoucherJourney();
      
        }
        void SetContentScroll()
        {
            nestedScrollView.SmoothScrollTo(0, RoomsList.Top);
        }
    }
}

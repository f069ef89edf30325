/*
 * Lists the cancellation policy of each selected room and lets the user remove rooms from the
 * booking, keeping the shared booking view model and the sibling booking screens in step. The
 * constructor receives the view model and two listener interfaces. OnCreateView inflates the
 * layout, wires the views and binds an adapter to the view model's displayed selected-rooms list.
 * A delete tap opens a confirmation dialog whose action removes the room, locally for guests or
 * through the cart call for logged-in users, and then recomputes the price distribution. Removing
 * the last remaining room instead tears down the booking-flow fragments and pops back, and
 * OnDestroy tells the payment summary to update its charges if a room was deleted here.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingAddOns;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingCancellationPolicyFragment : Fragment
    {
        private DalvirenCustomTextView TopBarTitle;
        private ImageView BackButton;
        private RecyclerView RoomsRecyclerViewList;
        private LinearLayoutManager mLayoutManager;
        NativeBookingViewModel nativebookingviewmodel;
        private int containerViewId;
        private DalvirenTwoHandlersPopUpDialog dalvirenTwoHandlersPopUpDialog;
        NativeBookingCancellationPolicyAdapter adapter;
        INativeBookingSummaryPaymentFragment SummaryPaymentListener;
        INativeBookingRoomsListingFragment RoomListingListener;
        /// <summary>
        /// Set only when a room is removed in the multi-room branch; OnDestroy reads it to decide
        /// whether the summary screen must recompute charges.
        /// </summary>
        bool IsAnyRoomDeleted = false;
        bool IsRoomError = false;
        /// <summary>
        /// All dependencies arrive here, including the listeners that the delete flow calls to
        /// refresh the rooms listing and the payment summary.
        /// </summary>
        public NativeBookingCancellationPolicyFragment(int containerViewId, NativeBookingViewModel nativebookingviewmodel, INativeBookingSummaryPaymentFragment SummaryPaymentListener, INativeBookingRoomsListingFragment RoomListingListener, bool IsRoomError)
        {
            this.containerViewId = containerViewId;
            this.nativebookingviewmodel = nativebookingviewmodel;
            this.SummaryPaymentListener = SummaryPaymentListener;
            this.RoomListingListener = RoomListingListener;
            this.IsRoomError = IsRoomError;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.NativeBookingCancellationPolicyFragment, container, false);
            // The status bar is recoloured here and again in OnResume, so returning to this screen
            // restores the colour.
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            return view;
        }
        private void InitializeView(View view)
        {
            TopBarTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.topBar_title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.topBar_back_button);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            RoomsRecyclerViewList = view.FindViewById<RecyclerView>(Resource.Id.NativeBookingRoomInfoMenuRV);
            // Nested scrolling is turned off so the list scrolls with its parent layout rather
            // than on its own.
            RoomsRecyclerViewList.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(Activity);
            RoomsRecyclerViewList.SetLayoutManager(mLayoutManager);
            var Lay = view.FindViewById<LinearLayout>(Resource.Id.NativeBookingAddonParent);
            // Guest users get zero padding on the add-on parent layout; other login types keep the
            // layout's own padding.
            if (nativebookingviewmodel?.LoginType == Core.Configurations.LoginType.GUEST)
            {
                Lay.SetPadding(0, 0, 0, 0);
            }
        }
        private void InitializeData()
        {
            // set the header text
            TopBarTitle.Text = nativebookingviewmodel.Language.NB_Booking_Cancellation_Policy_title;
            RefreshRoomsAdapter();
        }
        private void RefreshRoomsAdapter()
        {
            // A new adapter is built from the current selected-rooms list each time, so after a
            // deletion the rows match the updated list; the click handler is attached to each new
            // adapter and receives the tapped row's position.
            adapter = new NativeBookingCancellationPolicyAdapter(Activity, nativebookingviewmodel, nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList);
            RoomsRecyclerViewList.SetAdapter(adapter);
            adapter.ItemClick += OnClickDeleteIcon;
        }
        private void OnClickDeleteIcon(object sender, int e)
        {
            // The number of rooms chooses the dialog: with 3 rooms the single-room dialog is
            // shown, while with 1 room the remove-all dialog is shown and confirming it leaves the
            // booking flow.
            if (nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList.Count > 1)
            {
                dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(Activity, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_single_room_are_you_sure, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_single_room_message, async () =>
                {
                    if (nativebookingviewmodel?.LoginType == Core.Configurations.LoginType.GUEST)
                    {
                        // Guests are removed from the local selection only, with no cart call.
                        nativebookingviewmodel?.ApartmentInfoModel.HandleRoomSelection(nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Key, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Value, true, isRemoveOnGuestUser: true);
                        IsAnyRoomDeleted = true;
                    }
                    else
                    {
                        // For logged-in users the cart REMOVE call runs first, and the local
                        // selection changes only if it reports success, so a failed call leaves
                        // the list as it was.
                        bool isDataUpdated = await nativebookingviewmodel.NativeBookingCart(Core.Configurations.NativeBookingCartAction.REMOVE, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Key, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Value);
                        if (isDataUpdated)
                        {
                            nativebookingviewmodel?.ApartmentInfoModel.HandleRoomSelection(nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Key, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Value, true, isRemoveOnGuestUser: true); // do remove without the api call
                            IsAnyRoomDeleted = true;
                            // Voucher revalidation is started without being awaited, so it runs
                            // alongside the refresh and pricing steps below.
                            CallApisForVoucherHandling();
                        }
                    }
                    // These listener refreshes run after either branch, whatever the cart call
                    // returned.
                    RoomListingListener.RefreshOnDeleteSelectedRooms();
                    SummaryPaymentListener.UpdateSelectedRoomsDetails();
                    // Price Distribution Changes
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
                    // Pricing is recomputed under a progress indicator, and the adapter is rebuilt
                    // only afterwards.
                    await nativebookingviewmodel.PriceDistribution(false);
                    RefreshRoomsAdapter();
                    DalvirenProgressIndicator.Instance.StopLoader();
                }, null, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_single_room_continue, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_single_room_cancel);
                // The dialog is sized to 80% of the screen width; for example, 1080 pixels gives
                // 864.
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                dalvirenTwoHandlersPopUpDialog.GetPopUpdialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                dalvirenTwoHandlersPopUpDialog.ShowDialog();
            }
            else
            {
                dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(Activity, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_all_room_are_you_sure, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_all_room_message, async () =>
                {
                    if (nativebookingviewmodel?.LoginType == Core.Configurations.LoginType.GUEST)
                    {
                        nativebookingviewmodel?.ApartmentInfoModel.HandleRoomSelection(nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Key, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Value, true, isRemoveOnGuestUser: true);
                    }
                    else
                    {
                        bool isDataUpdated = await nativebookingviewmodel.NativeBookingCart(Core.Configurations.NativeBookingCartAction.REMOVE, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Key, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Value);
                        if (isDataUpdated)
                        {
                            nativebookingviewmodel?.ApartmentInfoModel.HandleRoomSelection(nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Key, nativebookingviewmodel?.ApartmentInfoModel.DisplaySelectedRoomsList[e].Value, true, isRemoveOnGuestUser: true);
                        }
                    }
                    // Price Distribution Changes
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
                    await nativebookingviewmodel.PriceDistribution(false);
                    DalvirenProgressIndicator.Instance.StopLoader();
                    // Navigation out of the flow happens only after pricing has finished and the
                    // loader has stopped.
                    GoBackToSearchListingFragment();
                }, null, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_all_room_continue, nativebookingviewmodel.Language.NB_Booking_Cancellation_remove_all_room_cancel);
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                dalvirenTwoHandlersPopUpDialog.GetPopUpdialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                dalvirenTwoHandlersPopUpDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Only a selected voucher whose category counts as cash or discount is revalidated; with
        /// no selected voucher, or any other category, nothing happens.
        /// </summary>
        private async void CallApisForVoucherHandling()
        {
            if (nativebookingviewmodel.VoucherInfoModel.SelectedVoucher != null)
            {
                if (nativebookingviewmodel.VoucherInfoModel.IsCashOrDiscountVoucher(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher?.Category)) // Cash Voucher / Promo Code
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
                    await nativebookingviewmodel.VoucherInfoModel.ValidateRedeemableVoucherAsync(nativebookingviewmodel.VoucherInfoModel.SelectedVoucher.VoucherCode, true);
                    DalvirenProgressIndicator.Instance.StopLoader();
                }
            }
        }
        private void GoBackToSearchListingFragment()
        {
            // Collects every fragment of the four booking-flow types currently held by the
            // fragment manager.
            var Fragments = Activity.SupportFragmentManager.Fragments.Where(item =>
                        item is NativeBookingRoomAddonsFragment ||
                        item is NativeBookingSummaryPaymentFragment ||
                        item is NativeBookingRoomsListingFragment ||
                        item is NativeBookingPropertyResultFragment
                        )?.ToList();
            var cnt = Fragments?.Count;
            for (int i = 0; i < cnt; i++)
            {
                var fragment = Fragments[i];
                // Each fragment is removed in its own transaction that is committed immediately,
                // and one back-stack pop is queued for each.
                var fragTransaction = Activity.SupportFragmentManager.BeginTransaction();
                fragTransaction.Remove(fragment);
                fragTransaction.CommitNow();
                Activity.SupportFragmentManager.PopBackStack();
            }
            // The rooms listing is refreshed, then a final immediate pop leaves this screen.
            RoomListingListener.RefreshOnDeleteSelectedRooms();
            Activity.SupportFragmentManager.PopBackStackImmediate();
        }
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            // The tab bar stays hidden while this screen is shown; OnDestroy hides it again.
            DashboardActivity dashboardActivity = Activity as DashboardActivity;
            dashboardActivity?.HideTabBar();
        }
        private void ChangeStatusBarColor()
        {
            // Before Lollipop the window has no status bar colour call, so the method returns
            // without changes.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            Activity.Window.DecorView.SystemUiVisibility = ((StatusBarVisibility)SystemUiFlags.Visible);
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.colorPrimary)));
            // This assignment replaces the one above; the light status bar flag gives dark icons
            // over the primary-coloured bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
        private void BackButton_Click(object sender, System.EventArgs e)
        {
            Activity.OnBackPressed();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (IsAnyRoomDeleted)
            {
                // The summary screen recomputes charges only when a room was actually removed from
                // this screen.
                SummaryPaymentListener.UpdateChargesAfterRoomDelete(IsAnyRoomDeleted);
            }
            DashboardActivity dashboardActivity = Activity as DashboardActivity;
            dashboardActivity?.HideTabBar();
        }
    }
}

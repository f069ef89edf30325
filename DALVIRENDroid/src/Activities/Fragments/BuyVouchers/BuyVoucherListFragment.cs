/*
 * Shows a paged, searchable voucher list with a horizontal category strip, sort and reset-filter
 * dialogs, and a cart badge. The fragment creates its own BuyVoucherViewModel, passing itself so
 * the model can report back through DidReceiveSearchMetaData, DidReceiveSuccess and
 * DidReceiveFailure; those callbacks build or refresh the adapters, switch between list and
 * empty-state layouts, and stop the progress indicator. IsLazyLoadingStarted is shared by the
 * initial load, the scroll-to-end listener and both result callbacks, so a scroll does not start
 * another request while one is pending. Detail, search and cart screens are added over this
 * fragment in ContainerViewId on the back stack, and this fragment is passed to them as a
 * listener.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    /// <summary>
    /// Implements the listener and view-interaction interfaces so the view model, dialogs and child
    /// fragments can call back into this screen.
    /// </summary>
    public class BuyVoucherListFragment : DalvirenBaseFragment, IBuyVoucherListener,
        Core.ViewModels.BuyModule.IBuyVoucherViewInteraction, Core.ViewModels.Base.IViewModelInteraction, IUdapteCartIconData
    {
        private RecyclerView VoucherTypeRecyclerView;
        private RecyclerView VoucherList;

        private LinearLayoutManager HorizontalLayoutManager;
        private LinearLayoutManager VerticalLayoutManager;
        /// <summary>
        /// Notified through ComeBackFromBuyPoints each time the fragment stops.
        /// </summary>
        private IUpdateComeBackBuyPoints mListener;

        /// <summary>
        /// Container id where detail, search and cart fragments are added, and which is handed on
        /// to them.
        /// </summary>
        private int ContainerViewId;
        private BuyVoucherViewModel buyVoucherViewModel;
        /// <summary>
        /// True while a voucher load is pending. It is set by CallGetVouchersListApi and the scroll
        /// listener and cleared only by DidReceiveSuccess or DidReceiveFailure.
        /// </summary>
        bool IsLazyLoadingStarted;

        /// <summary>
        /// While null, the next DidReceiveSuccess builds a new adapter; once set, later results
        /// only notify it. SimilarVoucherSelectionClicked resets it to null.
        /// </summary>
        private BuyVouchersListAdapter mAdapter;
        private BuyVoucherTypeAdapter categoryAdpater;
        private DalvirenCustomTextView SearchEditText;
        private DalvirenSuccessDialog failureDialog;

        private LinearLayout NodataLayout;
        private DalvirenCustomTextView NodataTextView;
        private LinearLayout RecyclerViewLayout;
        private DalvirenCustomTextView TitleView;

        private ImageView BackButton;
        private ImageView RefreshButton;
        private ImageView SortButton;

        private BuyVouchersResetFilterDialog resetFilterDialog;
        private RelativeLayout CartIconLayout;
        private DalvirenCustomTextView CartCount;
        private ImageView DotImageView;
        /// <summary>
        /// Elapsed-realtime milliseconds of the last accepted search tap; starting at 0 lets the
        /// first tap through.
        /// </summary>
        private long mLastClickTime = 0;

        public BuyVoucherListFragment(IUpdateComeBackBuyPoints listener, int containerViewId)
        {
            mListener = listener;
            ContainerViewId = containerViewId;
            // Built in the constructor, not in OnCreateView, because InitializeView already reads
            // LoginType from it.
            buyVoucherViewModel = new BuyVoucherViewModel(this);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Buy_vouchers_browse_layout, container, false);
            ChangeStatusBarColor();
            // Must run first, since SetCopyRightLanguage and CallGetVouchersListApi both write to
            // SearchEditText.
            InitializeView(view);
            SetCopyRightLanguage();
            CallGetVouchersListApi(true);
            InitializeData();

            return view;
        }

        /// <summary>
        /// As an async void method, exceptions from the view model calls are not returned to the
        /// caller. Passing true also loads metadata such as categories and sort options first;
        /// OnVoucherClearFilterSelection passes false and only searches again.
        /// </summary>
        private async void CallGetVouchersListApi(bool fetchMetaData)
        {
            // Set before the first await so that a scroll-to-end during this load cannot start a
            // second page request. DidReceiveSuccess or DidReceiveFailure clears it again.
            IsLazyLoadingStarted = true;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // Empties the search box on every full reload; OnSearchListitemSelection fills it
            // again from the view model after a successful result.
            SearchEditText.Text = string.Empty;
            if (fetchMetaData)
            {
                await buyVoucherViewModel?.GetVoucherMetaDataAsync();
            }
            await buyVoucherViewModel?.SearchVouchersAsync(true, true);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Child screens may have changed the cart and sort state, so the badge and sort dot
            // are refreshed each time the fragment resumes.
            UpdateCartAndDots();
            UpdateCartText();
            ChangeStatusBarColor();
            (Activity as DashboardActivity)?.HideTabBar();
        }

        private void ChangeStatusBarColor()
        {
            try
            {
                // Status bar colouring is skipped below Lollipop, and the empty catch stops any
                // styling failure from breaking view creation.
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                    return;
                Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.OtherPageTabBg)));
                // Assigning instead of combining replaces the earlier Visible value, leaving only
                // the light-status-bar flag so the status bar icons draw dark.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception)
            {
            }
        }

        private void InitializeView(View view)
        {
            VoucherTypeRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.vouchertypeRecyclerView);
            VoucherList = view.FindViewById<RecyclerView>(Resource.Id.voucherrecyclerViewMain);
            SearchEditText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SearchEditText);
            SearchEditText.Clickable = true;
            SearchEditText.Click += SearchEditText_Click;
            RecyclerViewLayout = view.FindViewById<LinearLayout>(Resource.Id.RecyclerViewLayout);
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.nodatalayout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NodataTextView);
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            CartCount = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CartCount);
            BackButton.Clickable = true;
            BackButton.Click += (a, c) =>
            {
                Activity.OnBackPressed();
            };

            RefreshButton = view.FindViewById<ImageView>(Resource.Id.RefreshButton);
            RefreshButton.Clickable = true;
            RefreshButton.Click += RefreshButton_Click;

            SortButton = view.FindViewById<ImageView>(Resource.Id.SortButton);
            SortButton.Clickable = true;
            SortButton.Click += SortButton_Click;
            CartIconLayout = view.FindViewById<RelativeLayout>(Resource.Id.CartIconLayout);
            CartIconLayout.Clickable = true;
            CartIconLayout.Click += CartIconLayout_Click;
            DotImageView = view.FindViewById<ImageView>(Resource.Id.DotImageView);
            var headerLayout = view.FindViewById<RelativeLayout>(Resource.Id.relLtopupCategory);
            // For users who are not logged in, all padding is removed from the category header.
            if (buyVoucherViewModel?.LoginType == Core.Configurations.LoginType.NonLoggedIn)
            {
                headerLayout.SetPadding(0, 0, 0, 0);
            }
        }

        private void CartIconLayout_Click(object sender, EventArgs e)
        {
            FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
            // Add, not Replace, keeps this fragment alive under the cart; this is passed as the
            // IUdapteCartIconData implementer.
            ft.Add(ContainerViewId, new BuyVoucherCartFragment(ContainerViewId, this));
            ft.AddToBackStack(null);
            ft.Commit();
        }

        private void SortButton_Click(object sender, EventArgs e)
        {
            // The sort dialog opens only when metadata supplied at least one option; a null list
            // compares false and the tap does nothing.
            if (buyVoucherViewModel?.LstVoucherSortOptions?.Count > 0)
            {
                BuyVoucherSortDialog dialog = new BuyVoucherSortDialog(Activity, buyVoucherViewModel?.LstVoucherSortOptions, this);
                dialog.ShowDialog();
            }
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
            resetFilterDialog = new BuyVouchersResetFilterDialog(Activity, buyVoucherViewModel.Language, this);
            resetFilterDialog.ShowDialog();
        }

        private void SearchEditText_Click(object sender, EventArgs e)
        {
            GotoSearchListScreen();
        }

        private void InitializeData()
        {
            // Horizontal manager for the category strip, vertical for vouchers; only the vertical
            // one drives paging.
            HorizontalLayoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);
            VerticalLayoutManager = new LinearLayoutManager(Activity);
            VoucherTypeRecyclerView.SetLayoutManager(HorizontalLayoutManager);
            VoucherList.SetLayoutManager(VerticalLayoutManager);
            AddRecyclerScrollListeners();
            TitleView.Text = buyVoucherViewModel?.Language.Buy_vouchers_browse_vouchers;
            UpdateCartText();
        }

        /// <summary>
        /// The indicator shown here is stopped by DidReceiveSuccess or DidReceiveFailure once the
        /// view model reports the result.
        /// </summary>
        private void Voucher_Category_Adapter_ItemClick(object sender, int selectedindex)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            buyVoucherViewModel?.VoucherCategorySelectionChanged(selectedindex);
        }

        private void AddRecyclerScrollListeners()
        {
            var xamarinRecyclerViewOnScrollListener = new XamarinRecyclerViewOnScrollListener(VerticalLayoutManager);
            // The listener can fire repeatedly near the end of the list; the flag check makes
            // extra events do nothing until the pending load finishes.
            xamarinRecyclerViewOnScrollListener.LoadMoreEvent += (sender, e) =>
            {
                if (!IsLazyLoadingStarted)
                {
                    IsLazyLoadingStarted = true;
                    CallEndlessScrollData();
                }
            };
            VoucherList.AddOnScrollListener(xamarinRecyclerViewOnScrollListener);
        }

        private async void CallEndlessScrollData()
        {
            // Called only from LoadMoreEvent and passes false for both flags, unlike the full
            // reload; IsLazyLoadingStarted stays true until a result callback clears it.
            await buyVoucherViewModel.SearchVouchersAsync(false, false);
        }

        private void Itemlistadpter_ItemClick(object sender, int e)
        {
            // The clicked position indexes straight into LstVoucher. The detail fragment gets the
            // same view model instance and this fragment as listener.
            BuyVoucher item = buyVoucherViewModel?.LstVoucher[e];
            FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
            ft.Add(ContainerViewId, new BuyVoucherDetailFragment(item, this.ContainerViewId, this.buyVoucherViewModel, this));
            ft.AddToBackStack(null);
            ft.Commit();
        }

        public override void SetCopyRightLanguage()
        {
            SearchEditText.Hint = buyVoucherViewModel.Language.Buy_vouchers_input_keyword;
        }

        public override void OnStop()
        {
            mListener?.ComeBackFromBuyPoints();
            (Activity as DashboardActivity)?.ShowTabBar();
            base.OnStop();
        }

        public void OnVoucherTypeSelection(List<string> selectedvoucherItems)
        {
        }

        public void DidReceiveSearchMetaData()
        {
            if (buyVoucherViewModel?.LstVoucherCategorys?.Count > 0)
            {
                // The adapter is created and ItemClick is subscribed only once, so the handler is
                // never attached twice; later metadata only signals a change on the existing
                // adapter.
                if (categoryAdpater == null)
                {
                    categoryAdpater = new BuyVoucherTypeAdapter(buyVoucherViewModel?.LstVoucherCategorys, this);
                    VoucherTypeRecyclerView.SetAdapter(categoryAdpater);
                    categoryAdpater.ItemClick += Voucher_Category_Adapter_ItemClick;
                }
                else
                {
                    categoryAdpater.NotifyDataSetChanged();
                }
            }
        }

        private void GotoSearchListScreen()
        {
            // mis-clicking prevention, using threshold of 1000 ms
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }

            // The timestamp moves only when a tap is accepted. Taps at 5000 and 5600 ms: 600 <
            // 1000, so the second is ignored; a tap at 6100 ms gives 1100 and opens the search
            // list.
            mLastClickTime = SystemClock.ElapsedRealtime();

            FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
            // The search list gets this fragment's view model instance rather than a new one.
            ft.Add(ContainerViewId, new BuyVoucherSearchList(ContainerViewId, buyVoucherViewModel, this));
            ft.SetTransition(FragmentTransaction.TransitFragmentOpen);
            ft.AddToBackStack(null);
            ft.Commit();
        }

        public void DidReceiveVoucherDetails()
        {
        }

        public void DidReceiveSuccess()
        {
            // Four cases. With no adapter and items, the list is shown and the adapter is created;
            // with no adapter and no items, only the empty-state text is shown, so a later
            // non-empty result still builds the adapter. With an adapter, items are either
            // refreshed in place or hidden behind the empty state.
            if (mAdapter == null)
            {
                if (buyVoucherViewModel?.LstVoucher?.Count > 0)
                {
                    RecyclerViewLayout.Visibility = ViewStates.Visible;
                    NodataLayout.Visibility = ViewStates.Gone;
                    mAdapter = new BuyVouchersListAdapter(buyVoucherViewModel?.LstVoucher, this, buyVoucherViewModel?.Language, buyVoucherViewModel);
                    VoucherList.SetAdapter(mAdapter);
                    mAdapter.ItemClick += Itemlistadpter_ItemClick;
                }
                else
                {
                    RecyclerViewLayout.Visibility = ViewStates.Gone;
                    NodataLayout.Visibility = ViewStates.Visible;
                    SetNodataTextView();
                }
            }
            else
            {
                if (buyVoucherViewModel?.LstVoucher?.Count > 0)
                {
                    RecyclerViewLayout.Visibility = ViewStates.Visible;
                    NodataLayout.Visibility = ViewStates.Gone;
                    mAdapter.NotifyDataSetChanged();
                }
                else
                {
                    RecyclerViewLayout.Visibility = ViewStates.Gone;
                    NodataLayout.Visibility = ViewStates.Visible;
                    SetNodataTextView();
                }
            }

            // Categories are also refreshed after every search, using the same
            // create-once-then-notify rule as DidReceiveSearchMetaData.
            if (buyVoucherViewModel?.LstVoucherCategorys?.Count > 0)
            {
                if (categoryAdpater == null)
                {
                    categoryAdpater = new BuyVoucherTypeAdapter(buyVoucherViewModel?.LstVoucherCategorys, this);
                    VoucherTypeRecyclerView.SetAdapter(categoryAdpater);
                    categoryAdpater.ItemClick += Voucher_Category_Adapter_ItemClick;
                }
                else
                {
                    categoryAdpater.NotifyDataSetChanged();
                }
            }
            UpdateCartAndDots();
            OnSearchListitemSelection();
            DalvirenProgressIndicator.Instance.StopLoader();
            // The paging flag is released last, after the adapters and indicator are updated, so
            // scrolling can only request more once this result is shown.
            IsLazyLoadingStarted = false;
        }

        private void SetNodataTextView()
        {
            SpannableStringBuilder stringBuilder = new SpannableStringBuilder();
            SpannableString noMatchText = new SpannableString(buyVoucherViewModel.Language.Buy_vouchers_no_vouchers_match_your_search);
            // Only the first message is bolded; the second is appended as plain text on a new
            // line.
            noMatchText.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, noMatchText.Length(), SpanTypes.ExclusiveExclusive);
            stringBuilder.Append(noMatchText);
            SpannableString searchAgainText = new SpannableString(buyVoucherViewModel.Language.Buy_vouchers_search_again_using_other_keyword);
            stringBuilder.Append("\n" + searchAgainText);
            NodataTextView.SetText(stringBuilder, TextView.BufferType.Spannable);
        }

        public void DidReceiveFailure(string errorCode)
        {
            DalvirenProgressIndicator.Instance.StopLoader();
            // Releasing the flag lets a later scroll to the end retry the load.
            IsLazyLoadingStarted = false;
            ShowFailureDialog();
        }
        private void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, buyVoucherViewModel.Language.Unexpected_error_popup_title,
                 buyVoucherViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            // The dialog takes 80% of screen width; for example, 1080 px gives (int)(1080 × 0.8) =
            // 864 px, with height wrapping its content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            // Hides whichever dialog ShowFailureDialog created most recently.
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        public void OnSearchListitemSelection()
        {
            // Keeps the search box in step with the view model's selected search text, and clears
            // it when there is none.
            if (!string.IsNullOrEmpty(buyVoucherViewModel?.SearchResponse?.SelectedSearchText))
            {
                SearchEditText.Text = buyVoucherViewModel.SearchResponse.SelectedSearchText;
            }
            else
            {
                SearchEditText.Text = "";
            }
        }

        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
        }

        public void OnVoucherSortingChanged(int index)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            buyVoucherViewModel?.VoucherSortingChanged(index);
        }

        public void OnVoucherClearFilterSelection()
        {
            // The filter text is cleared before reloading; passing false skips the metadata
            // request, and the reload also empties the search box.
            buyVoucherViewModel.SearchResponse.FilterText = "";
            CallGetVouchersListApi(false);
        }

        private void UpdateCartAndDots()
        {
            // FindLastIndex gives -1 when nothing is selected, and ?? gives -1 when the model or
            // list is null. The dot is shown only when the selected option is not the first: with
            // options [A, B, C] and C selected the index is 2 and the dot shows; with A selected
            // it is 0 and the dot is hidden.
            int selectedSortIndex = buyVoucherViewModel?.LstVoucherSortOptions?.FindLastIndex(p => p.IsSelected == true) ?? -1;
            if (selectedSortIndex != -1 && selectedSortIndex != 0)
            {
                DotImageView.Visibility = ViewStates.Visible;
            }
            else
            {
                DotImageView.Visibility = ViewStates.Gone;
            }
        }

        private void UpdateCartText()
        {
            // A null view model makes the comparison false and hides the badge; a count of 3 shows
            // "3".
            if (buyVoucherViewModel?.CartItemCount > 0)
            {
                CartCount.Visibility = ViewStates.Visible;
                CartCount.Text = buyVoucherViewModel.CartItemCount.ToString() ?? "";
            }
            else
            {
                CartCount.Visibility = ViewStates.Gone;
            }
        }

        public void UpdateCartIconData()
        {
            // Called from child screens; any exception is logged with its stack trace instead of
            // being raised to the caller.
            try
            {
                UpdateCartAndDots();
                UpdateCartText();
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }

        public async void SimilarVoucherSelectionClicked(string vouchercategory)
        {
            try
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                // Clearing the adapter makes the next DidReceiveSuccess build a new adapter for
                // the similar-voucher results instead of notifying the old one.
                mAdapter = null;
                await buyVoucherViewModel?.SearchSimilarVouchersAsync(vouchercategory);
                DalvirenProgressIndicator.Instance.StopLoader();
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.Message, false);
            }
        }
    }
}

/*
 * Drives the member dashboard: on view creation it inflates the layout, loads localized text and
 * stored account data into the header views, and starts an offers fetch on a thread-pool thread.
 * When the offers view model calls DidReceiveSuccess, the main-thread handler runs RefreshData,
 * which rebuilds the vertical offers pager on the UI thread. Each time the fragment becomes
 * visible, SetMenuVisibility re-reads points and tier and resets the status bar. Taps open booking
 * search, profile edit, the shop sheet, buy points and buy vouchers by adding fragments over
 * fragmentContainer with a back stack entry. Several taps are debounced to one per second using
 * SystemClock timestamps held in fields.
 */
using System;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.DataModel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Activities.Fragments.BuyPoints;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Besides being a fragment, it listens to pager page changes and is handed to the offers view
    /// model, shop sheet and buy-points flow as their callback target through the implemented
    /// interfaces.
    /// </summary>
    public class BookFragment : Fragment, ViewPager.IOnPageChangeListener, IViewModelInteraction, IShopBottomSheet, IUpdateComeBackBuyPoints
    {
        LocalStorageUtility localStorage;
        DalvirenCustomTextView dalvirenTierTextView;
        DalvirenCustomTextView dalvirenPointsTextView;
        DalvirenCustomTextView rwdNavigationText;
        DalvirenCustomTextView helloTextView;
        DalvirenCustomTextView joinNowTextView;
        DalvirenVerticalViewPager VerticalPager;
        AccountPageDataModel accountPageModel;
        LangDashboard langDashboard;
        ImageButton dropDownButton;
        RelativeLayout ShopButtonRel;
        DalvirenCustomTextView ShopButtonTextView;
        private LangBookView langBookView;
        OffersViewModel offersViewModel;
        /// <summary>
        /// Created in OnCreateView on the UI thread, so it is bound to the main looper and
        /// runnables posted to it from DidReceiveSuccess run there.
        /// </summary>
        Handler BookFragmentHandler;
        UserProfile userProfile;
        DalvirenSuccessDialog BookingRestrictedPopup;
        private ImageView EditIcon;
        bool IsFromDL = false;
        string DeepLinkOfferTitle = string.Empty;
        DalvirenSuccessDialog noOfferAvailable;
        /// <summary>
        /// Last accepted tap times, in SystemClock.ElapsedRealtime milliseconds, used to ignore
        /// repeat taps within one second on the shop, edit, buy points and buy vouchers actions.
        /// </summary>
        private long mLastClickTime = 0;
        long editLastClick = 0;
        DalvirenSuccessDialog BuyPointsFailureDialog;
        private long mLastBuyPointsClickTime = 0;
        private long mLastBuyVouchersClickTime;

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so this must
        /// stay even though it does nothing.
        /// </summary>
        public BookFragment() { } // Do not Remove

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // OnCreateView relies on localStorage being set here before any view is built.
            localStorage = LocalStorageUtility.GetInstance();
            langDashboard = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard()) as LangDashboard;
            accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);
        }
        public void ChangeStatusBarColor()
        {
            try
            {
                UpdateBookStatusBar();
            }
            catch (System.Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }

        }
        public void UpdateBookStatusBar()
        {
            //Bar change as per logo
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }
            // Clearing translucency and enabling system bar background drawing is required for
            // SetStatusBarColor to take effect.
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            // This assignment replaces the flags written two lines above, so the decor view ends
            // with just LightStatusBar, which draws dark status-bar icons over the transparent
            // bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_member_dashboard, null);

            langBookView = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangBookView()) as LangBookView;
            langDashboard = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard()) as LangDashboard;
            // The handler survives view recreation and is only created once per fragment instance.
            if (BookFragmentHandler == null)
            {
                BookFragmentHandler = new Handler();
            }
            // A new view model is built for each created view, with this fragment as its
            // interaction target.
            offersViewModel = new OffersViewModel(this, true);
            userProfile = localStorage.GetUserInfo()?.profile;
            // Order matters: views must be found before InitializeData and SetCopyRightLanguage
            // write to them, and offersViewModel must exist because InitializeCacheOffersData
            // reads its offer list.
            InitializeViews(view);
            InitializeData();
            SetCopyRightLanguage();

            // The fetch runs off the UI thread, which is why results come back through
            // DidReceiveSuccess and RefreshData switches to the UI thread before touching the
            // pager.
            System.Threading.ThreadPool.QueueUserWorkItem(o => InitializeGetOffers());

            return view;
        }
        /// <summary>
        /// Being async void, any exception from the fetch is not returned to the queuing lambda.
        /// </summary>
        private async void InitializeGetOffers()
        {
            await offersViewModel.GetOffersAsync(true);
        }
        private void InitializeViews(View view)
        {
            rwdNavigationText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.rwdNavigationText);
            rwdNavigationText.Click += GotoSelectDestinationScreen;
            helloTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.helloTextView);
            joinNowTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.joinNowTextView);
            dalvirenTierTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.dalvirenTierTextView);
            dalvirenPointsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.dalvirenPointsTextView);
            VerticalPager = view.FindViewById<DalvirenVerticalViewPager>(Resource.Id.VerticalPager);
            dropDownButton = view.FindViewById<ImageButton>(Resource.Id.dropDownDashboardButton);
            dropDownButton.Click += delegate { ChangeViewPagerItem(); };
            ShopButtonRel = view.FindViewById<RelativeLayout>(Resource.Id.ShopButtonRel);
            ShopButtonTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ShopButtonTextView);
            EditIcon = view.FindViewById<ImageView>(Resource.Id.EditIcon);
        }
        public void SetCopyRightLanguage()
        {
            langBookView = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangBookView()) as LangBookView;
            langDashboard = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard()) as LangDashboard;
            accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);

            // With no stored user name, the greeting shows alone and the edit icon is offered so
            // the user can open the personal information form.
            if (string.IsNullOrEmpty(localStorage.GetUserName()))
            {
                helloTextView.Text = langBookView.HelloText;
                EditIcon.Visibility = ViewStates.Visible;
                EditIcon.Clickable = true;
                EditIcon.Click += EditIcon_Click;
            }
            else
            {
                helloTextView.Text = langBookView.HelloText + " " + localStorage.GetUserName();
                EditIcon.Visibility = ViewStates.Gone;
            }
            rwdNavigationText.Text = langBookView.PlaceholderText;
            rwdNavigationText.ContentDescription = Activity.Resources.GetString(Resource.String.talkback_prefix_text_field_button) + langBookView.PlaceholderText;
            // If accountPageModel is null the points part concatenates as empty, leaving only a
            // space and the points label.
            dalvirenPointsTextView.Text = accountPageModel?.DALVIRENPoints + " " + langBookView.Book_points;
            dalvirenTierTextView.Text = accountPageModel?.TierName;
            ShopButtonTextView.Text = langDashboard.Dashboard_member_shop;
            // Company representatives see a representative label in place of their tier name.
            if (accountPageModel.IsCompanyRepresentative())
            {
                dalvirenTierTextView.Text = offersViewModel.Language.Comp_rep_account;
            }
        }
        /// <summary>
        /// A true value is treated as the dashboard becoming the visible page, which triggers
        /// analytics tracking and a refresh of account data.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            Log.Info("SetMenuVisibility  Book fragment ", "menuVisible ==  " + menuVisible.ToString());
            if (menuVisible)
            {
                try
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.dashboard);
                    localStorage = LocalStorageUtility.GetInstance();
                    UpdateAfterForegrounded();
                }
                catch (System.Exception ex)
                {
                    CommonUtility.ReportLog(ex, this.GetType()?.Name);
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                }
            }
        }
        void InitializeData()
        {
            accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);
            // When the name is empty this leaves a trailing space, but SetCopyRightLanguage runs
            // right after InitializeData and rewrites the greeting.
            helloTextView.Text = langBookView.HelloText + " " + localStorage.GetUserName();
            joinNowTextView.Text = "";
            dalvirenPointsTextView.Text = accountPageModel?.DALVIRENPoints + " " + langBookView.Book_points;
            dalvirenTierTextView.Text = accountPageModel?.TierName;
            ShopButtonRel.Clickable = true;
            ShopButtonRel.Click += ShopButtonTextView_Click;
            // Mutate gives this view its own drawable state, so recoloring does not change other
            // views sharing the same background; the cast assumes the background is a
            // GradientDrawable.
            var gradientDrawable = (GradientDrawable)dalvirenTierTextView.Background.Mutate();
            // The stored tier color is cast to an int ARGB value for the badge fill.
            gradientDrawable.SetColor((int)localStorage.GetTierColor());
            gradientDrawable.InvalidateSelf();

            if (accountPageModel.IsCompanyRepresentative())
            {
                dalvirenTierTextView.Text = langDashboard.Comp_rep_account;
                // Company representatives get a fixed gunmetal badge instead of the tier color.
                gradientDrawable.SetColor(ContextCompat.GetColor(dalvirenTierTextView.Context, Resource.Color.dalviren_gunmetalLight));
                gradientDrawable.InvalidateSelf();
            }
            // Fills the pager from whatever offers the view model already holds, before the
            // background fetch finishes.
            InitializeCacheOffersData();

        }
        void InitializeCacheOffersData()
        {
            // A null view model makes the comparison false, and an empty list leaves the pager
            // without an adapter until RefreshData runs.
            if (offersViewModel?.LstDalvirenOffer.Count > 0)
            {
                VerticalPager.Adapter = new MemeberVerticalPagerAdapter(ChildFragmentManager, offersViewModel?.LstDalvirenOffer, offersViewModel);
                VerticalPager.AddOnPageChangeListener(this);

                // With a single offer there is no next page, so the arrow that advances the pager
                // is hidden.
                if (offersViewModel?.LstDalvirenOffer.Count == 1)
                {
                    dropDownButton.Visibility = ViewStates.Gone;
                }
                else
                {
                    dropDownButton.Visibility = ViewStates.Visible;
                }
            }
        }
        public void UpdateAfterForegrounded()
        {
            try
            {
                ChangeStatusBarColor();
                localStorage = LocalStorageUtility.GetInstance();
                langDashboard = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard()) as LangDashboard;
                // Points or tier may have changed while another screen was shown, so the model is
                // read again from storage.
                accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);
                // langBookView is not reloaded here and keeps the text loaded in OnCreateView or
                // SetCopyRightLanguage.
                dalvirenPointsTextView.Text = accountPageModel?.DALVIRENPoints + " " + langBookView.Book_points;
                dalvirenTierTextView.Text = accountPageModel?.TierName;
                if (accountPageModel.IsCompanyRepresentative())
                {
                    dalvirenTierTextView.Text = offersViewModel.Language.Comp_rep_account;
                    if (dalvirenTierTextView != null && dalvirenTierTextView.Background != null)
                    {
                        GradientDrawable gradientDrawable = (GradientDrawable)dalvirenTierTextView.Background.Mutate();
                        if (gradientDrawable != null)
                        {
                            gradientDrawable.SetColor(ContextCompat.GetColor(dalvirenTierTextView.Context, Resource.Color.dalviren_gunmetalLight));
                            gradientDrawable.InvalidateSelf();
                        }

                    }

                }
                else if (dalvirenTierTextView != null && dalvirenTierTextView.Background != null)
                {
                    GradientDrawable gradientDrawable = (GradientDrawable)dalvirenTierTextView.Background.Mutate();
                    if (gradientDrawable != null)
                    {
                        gradientDrawable.SetColor((int)localStorage.GetTierColor());
                        gradientDrawable.InvalidateSelf();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only logged, leaving the header with whatever text was set before
                // the exception.
                DALVIRENLoger.Write(ex.StackTrace);
            }
        }
        void GotoSelectDestinationScreen(object sender, EventArgs args)
        {
            // Company representatives cannot book; they get the restriction popup and no search
            // screen opens. userProfile is read once in OnCreateView.
            if (userProfile.IsCompanyRepresentative)
            {
                BookingRestrictedPopup = new DalvirenSuccessDialog(Activity, langBookView.NB_Company_Representative_Booking_Restriction_popup_title, langBookView.NB_Company_Representative_Booking_Restriction_popup_desc, langBookView.NB_Company_Representative_Booking_Restriction_popup_Ok);
                // The popup is 80% of the screen width, e.g. 864 px on a 1080 px wide screen, and
                // its height follows the content.
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
                BookingRestrictedPopup.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                BookingRestrictedPopup.ShowDialog();
                return;
            }
            // When the failover flag is on, booking goes to RWDActivity instead of the native
            // search fragment; a missing config counts as off.
            if (AppConfigHelper.Current?.FailoverSwitchForRWDNavigation ?? false)
            {
                AddRwdActivity();
                return;
            }
            // Add rather than Replace keeps the dashboard underneath, and the back stack entry
            // lets Back remove the search screen.
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.fragmentContainer, new NativeBookingSearchDestinationFragment(Resource.Id.fragmentContainer, false, this, true));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void AddRwdActivity()
        {
            var intent = new Intent(Activity, typeof(RWDActivity));
            intent.PutExtra("ActionBarLabel", nameof(BookFragment));
            StartActivity(new Intent(intent));
        }

        void ChangeViewPagerItem()
        {
            // Advances one offer with a smooth scroll; OnPageSelected then decides whether the
            // arrow stays visible.
            VerticalPager.SetCurrentItem(VerticalPager.CurrentItem + 1, true);
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            // Index of the last page. For example, with 3 offers it is 2, so selecting page 2
            // hides the arrow and pages 0 and 1 show it.
            int countNumberOfManageOffer = VerticalPager.Adapter.Count - 1;
            int currentPageIndex = VerticalPager.CurrentItem;

            if (countNumberOfManageOffer == currentPageIndex)
            {
                dropDownButton.Visibility = ViewStates.Gone;
            }
            else
            {
                dropDownButton.Visibility = ViewStates.Visible;
            }
        }

        private void RefreshData()
        {
            try
            {
                if (Activity != null)
                {
                    // Called from a handler runnable, but the Activity check and RunOnUiThread
                    // keep pager updates on the UI thread and skip them when the fragment is
                    // detached.
                    Activity.RunOnUiThread(() =>
                    {
                        // A fresh adapter is built so the pager shows the offer list as the view
                        // model now holds it after the fetch.
                        VerticalPager.Adapter = new MemeberVerticalPagerAdapter(ChildFragmentManager, offersViewModel.LstDalvirenOffer, offersViewModel);
                        VerticalPager.AddOnPageChangeListener(this);

                        if (offersViewModel?.LstDalvirenOffer.Count == 1)
                        {
                            dropDownButton.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            dropDownButton.Visibility = ViewStates.Visible;
                        }
                    });
                }
            }
            catch (System.Exception ex)
            {
                DALVIRENLoger.Write(ex);
            }
        }

        // ApiCall after grounded
        public async void UpdateApiCallAfterGrounded()
        {
        }

        public void DidReceiveSuccess()
        {
            // Wraps RefreshData in a Java Runnable so it can be posted to the main-thread handler.
            Runnable runnable = new Runnable(() =>
            {
                RefreshData();
            });

            // A zero delay still queues the refresh behind messages already waiting on the main
            // looper rather than running it inline.
            BookFragmentHandler.PostDelayed(runnable, 0);
        }

        private void ShopButtonTextView_Click(object sender, EventArgs e)
        {
            // Debounce example: a tap accepted at 5000 ms sets the timestamp; a tap at 5600 ms
            // differs by 600 and is ignored, while one at 6100 ms is accepted.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            var shopBottomSheetDialog = new CustomRenderers.ShopBottomSheetDialog(Activity, this);
            shopBottomSheetDialog.ShowBootomSheetDialog();
        }

        private void EditIcon_Click(object sender, System.EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - editLastClick < 1000)
            {
                return;
            }
            editLastClick = SystemClock.ElapsedRealtime();
            bool isFromFML = true;
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The edit form is added over the dashboard, with a back stack entry so Back returns
            // here.
            transaction.Add(Resource.Id.fragmentContainer, new PersonalInformationEditFragment(null, isFromFML));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Invoked through the shop sheet interface; checks with the buy-points view model whether
        /// a purchase form may open before showing it.
        /// </summary>
        public async void OpenBuypointsFragment()
        {
            if (SystemClock.ElapsedRealtime() - mLastBuyPointsClickTime < 1000)
            {
                return;
            }
            // The timestamp is set before the await, so repeat taps within one second of the first
            // are ignored even while the verification call is still running.
            mLastBuyPointsClickTime = SystemClock.ElapsedRealtime();
            var response = await BuyPointViewModel.Current.VerifyPointsPurchasedAsync();

            // Only an explicit true opens the form; error code "326" shows the maximum-points
            // dialog, and every other outcome, including a null response, shows the generic error
            // dialog.
            if (response?.CanGoToForm == true)
            {
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                // The buy-points fragment receives this fragment, which implements
                // IUpdateComeBackBuyPoints, as its callback target.
                transaction.Add(Resource.Id.fragmentContainer, new BuyPointsBaseFragment(this, Resource.Id.fragmentContainer));
                transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                transaction.AddToBackStack(null);
                transaction.Commit();
            }
            else if (response?.ErrorCode == "326")
            {
                var buyPointLanguage = BuyPointViewModel.Current.Language;
                BuyPointsFailureDialog = new DalvirenSuccessDialog(Activity, buyPointLanguage.Buy_points_title, buyPointLanguage.Buy_points_reached_max_points, BuyPointsFailureOk_Click);
                // Same 80% width sizing as the booking restriction popup.
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
                BuyPointsFailureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                BuyPointsFailureDialog.ShowDialog();
            }
            else
            {
                BuyPointsFailureDialog = new DalvirenSuccessDialog(Activity, langDashboard.Unexpected_error_popup_title, langDashboard.Unexpected_error_popup_message, BuyPointsFailureOk_Click);
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
                BuyPointsFailureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                BuyPointsFailureDialog.ShowDialog();
            }
        }
        private void BuyPointsFailureOk_Click(object sender, EventArgs e)
        {
            // Null check covers the OK handler firing before any failure dialog was created.
            if (BuyPointsFailureDialog != null)
            {
                BuyPointsFailureDialog.HideDialog();
            }
        }

        public void ComeBackFromBuyPoints()
        {
            // Restores the dashboard status bar styling when the buy-points flow returns here.
            ChangeStatusBarColor();
        }
        public void OpenBuyVoucherFragment()
        {
            if (SystemClock.ElapsedRealtime() - mLastBuyVouchersClickTime < 1000)
            {
                return;
            }
            mLastBuyVouchersClickTime = SystemClock.ElapsedRealtime();
            // Unlike the other navigations, no open transition is set, so the voucher list appears
            // without that animation.
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.fragmentContainer, new BuyVoucherListFragment(this, Resource.Id.fragmentContainer));
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
    }

}

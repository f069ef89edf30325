/*
 * Shows a vertically paged list of offers, with a shop button, a destination search entry and a
 * drop-down arrow that steps to the next offer. On view creation it loads language strings, builds
 * the offers view model with this fragment as its callback target, wires the views, and shows any
 * offers the model already holds. A thread-pool work item then starts a fresh fetch behind a
 * progress indicator. When the model reports success through DidReceiveSuccess, a posted runnable
 * rebuilds the pager adapter on the UI thread. Shop, buy-points, buy-voucher and destination
 * screens are added on top in the activity's reservation frame, each with a back-stack entry.
 */
using System;
using DALVIREN.Droid.CustomRenderers;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using Exception = System.Exception;
using Android.Support.V4.View;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.Activities.Fragments.BuyPoints;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using Android.Support.V4.App;
using Android.Graphics;
using System.Threading;
using DALVIREN.Core.Helpers;
using Java.Lang;
using DALVIREN.Core;
using Microsoft.AppCenter.Crashes;
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// The page-change listener hides the arrow on the last page, and the other interfaces let the
    /// view model, the shop sheet and child screens call back into this fragment.
    /// </summary>
    public class BookParentFragment : Android.Support.V4.App.Fragment,
        ViewPager.IOnPageChangeListener, IViewModelInteraction, IShopBottomSheet, IUpdateComeBackBuyPoints, IReplaceBookParentFragment
        
    {
        DalvirenVerticalViewPager VerticalPager;
        DalvirenCustomTextView rwdNavigationText, helloTextView, joinNowTextView;
        Button backButton;
        ImageButton dropDownButton;
        LangGuestAccount langGuestAccount;

        private OffersViewModel offersViewModel;
        /// <summary>
        /// Created on the first OnCreateView and kept while this fragment instance lives;
        /// view-model success callbacks are posted through it.
        /// </summary>
        private Handler BookFragmentHandler;

        RelativeLayout ShopButtonRel;
        DalvirenCustomTextView ShopButtonTextView;
        LangDashboard langDashboard;
        /// <summary>
        /// Elapsed-realtime milliseconds of the last accepted shop tap; starting at zero lets the
        /// first tap through.
        /// </summary>
        long mLastClickTime = 0;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.book_part_layout, null);
            langGuestAccount = (LangGuestAccount)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangGuestAccount());
            langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());

            // Built on the thread running OnCreateView, so runnables posted to it run on that
            // thread's looper.
            if (BookFragmentHandler == null)
            { BookFragmentHandler = new Handler(); }

            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.Current_Member_Activity_Offer);
            // The order matters: the view model must exist before InitializeData reads its cached
            // list, and the views must be found before any text is written to them.
            offersViewModel = new OffersViewModel(this, false);
            InitializeViews(view);
            InitializeData();
            SetCopyRightLanguage();

            // The fetch starts off the UI thread; only the progress indicator is marshalled back,
            // and the results arrive through DidReceiveSuccess.
            ThreadPool.QueueUserWorkItem(o => { InitializeGetOffers(); });
            return view;
        }
        public void InitializeViews(View view)
        {
            VerticalPager = view.FindViewById<DalvirenVerticalViewPager>(Resource.Id.VerticalViewpager);
            rwdNavigationText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.rwdNavigationText);
            rwdNavigationText.Click += GotoSelectDestinationScreen;
            backButton = view.FindViewById<Button>(Resource.Id.backButton);
            helloTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.helloTextView);
            joinNowTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.JoinNowTextView);
            dropDownButton = view.FindViewById<ImageButton>(Resource.Id.dropDownButton);
            dropDownButton.Click += delegate { ChangeViewPagerItem(); };
            ShopButtonRel = view.FindViewById<RelativeLayout>(Resource.Id.shopbuttonRel);
            ShopButtonTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.shopButtonTextView);
        }

        public void SetCopyRightLanguage()
        {
            helloTextView.Text = langGuestAccount.Guest_home_book_title;
            rwdNavigationText.Text = langGuestAccount.Guest_home_book_place_placeholder;
            // For screen readers, a resource string is prefixed to the placeholder text.
            rwdNavigationText.ContentDescription = Activity.Resources.GetString(Resource.String.book_your_stay) + langGuestAccount.Guest_home_book_place_placeholder;
            ShopButtonTextView.Text = langDashboard.Dashboard_member_shop;
        }

        public void ChangeStatusBarColor()
        {
            try
            {
                // SetStatusBarColor exists only from Lollipop on, so older devices return without
                // change.
                if(Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                // Sets a fullscreen flag and a transparent status bar; any exception is logged and
                // sent to crash tracking rather than thrown.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Fullscreen;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }
            }
        private async void InitializeGetOffers()
        {
            // Activity is null-checked because this runs on a pool thread and the fragment may be
            // detached by then; the fetch still proceeds.
            Activity?.RunOnUiThread(() => { DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true); });
            await offersViewModel.GetOffersAsync(true);
        }
        public void InitializeData()
        {
            helloTextView.Text = langGuestAccount.Guest_home_book_title;


            backButton.Click += (sender, args) => {
                Activity.OnBackPressed();
            };
            ShopButtonRel.Clickable = true;
            ShopButtonRel.Click += ShopButtonTextView_Click;

            // Fills the pager from offers already held by the view model, so it isn't empty while
            // the fresh fetch runs.
            InitializeCacheOffersData();
        }
        private void ShopButtonTextView_Click(object sender, EventArgs e)
        {
            // Debounce: taps within 1000 ms of the last accepted one are ignored. With a last tap
            // at 5000, a tap at 5800 is dropped (800 < 1000), and one at 6100 is accepted and
            // becomes the new mark.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            ShopBottomSheetDialog shopBottomSheet = new ShopBottomSheetDialog(base.Activity, this);
            shopBottomSheet.ShowBootomSheetDialog();
        }

        private void InitializeCacheOffersData()
        {
            // A missing list makes the null-conditional count null, and null > 0 is false, so a
            // null or empty list leaves the pager untouched.
            if (offersViewModel?.LstDalvirenOffer?.Count > 0)
            {
                VerticalPager.Adapter = new MemeberVerticalPagerAdapter(ChildFragmentManager, offersViewModel?.LstDalvirenOffer, offersViewModel);
                VerticalPager.AddOnPageChangeListener(this);
                // With a single offer there is no next page, so the arrow is hidden.
                if(offersViewModel?.LstDalvirenOffer?.Count == 1)
                {dropDownButton.Visibility = ViewStates.Gone;}
                else
                {dropDownButton.Visibility = ViewStates.Visible;}
            }
        }

        void GotoSelectDestinationScreen(object sender, EventArgs args)
        {
                // A missing config or flag counts as false, which picks the native search
                // fragment.
                if(AppConfigHelper.Current?.FailoverSwitchForRWDNavigation ?? false)
                {                
                    AddRwdActivity();
                }
                else
                { 
                    FragmentTransaction fragMentTransaction = Activity.SupportFragmentManager.BeginTransaction();
                    // Added rather than replaced, so this fragment stays underneath; the
                    // back-stack entry lets Back remove the search screen.
                    fragMentTransaction.Add(Resource.Id.ReservationFrameHolder, new NativeBookingSearchDestinationFragment(Resource.Id.ReservationFrameHolder, false, this, true, null, null, this));
                    fragMentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                    fragMentTransaction.AddToBackStack(null);
                    fragMentTransaction.Commit();                
                }
        }

        void AddRwdActivity()
        {
            string Url = "";
            string device_lang = DALVIRENApplication.Current.GetDeviceLanguage();
            // The device language serves as both folder and file name: "en" gives
            // "/en/en.small.html", which is appended to the base address.
            string extention = string.Format("/{0}/{0}.small.html", device_lang);
            Url = "https://www.stays-portal.example" + extention;
            Intent intent = new Android.Content.Intent(Activity, typeof(RWDActivity));
            // The page address reaches the web activity under the "LoadUrl" extra key.
            intent.PutExtra("LoadUrl", Url);
            StartActivity(intent);
        }

        void ChangeViewPagerItem()
        {
            // ViewPager clamps the index to the adapter's range, and OnPageSelected hides the
            // arrow on the last page.
            VerticalPager.SetCurrentItem(VerticalPager.CurrentItem + 1, true);
            System.Diagnostics.Debug.WriteLine("Current GO " + VerticalPager.CurrentItem);
        }

        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {

        }

        public void OnPageSelected(int position)
        {
            // The arrow shows on every page but the last. With 3 offers, lastNumber is 2:
            // selecting page 2 hides it, while pages 0 and 1 show it.
            int lastNumber = VerticalPager.Adapter.Count - 1;
            int currentItem = VerticalPager.CurrentItem;

            if (lastNumber == currentItem)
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
                // The adapter and views must be changed on the UI thread, so all work is
                // marshalled there; the loader started in InitializeGetOffers is stopped first.
                Activity?.RunOnUiThread(() => {
                    DalvirenProgressIndicator.Instance.StopLoader();
                    VerticalPager.Adapter = new MemeberVerticalPagerAdapter(ChildFragmentManager, offersViewModel.LstDalvirenOffer, offersViewModel);
                    // Keeping as many offscreen pages as there are offers keeps every offer page
                    // alive; a null list gives 0.
                    VerticalPager.OffscreenPageLimit = offersViewModel.LstDalvirenOffer == null ? 0 : offersViewModel.LstDalvirenOffer.Count;
                    VerticalPager.AddOnPageChangeListener(this);
                    if (offersViewModel?.LstDalvirenOffer?.Count == 1) { dropDownButton.Visibility = ViewStates.Gone; }
                    else { dropDownButton.Visibility = ViewStates.Visible; }
            });
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine("RefreshData BookParentFragment" + ex.Message);
            }
        }
        public async void UpdateApiCallAfterGrounded()
        {
        }
        public void DidReceiveSuccess()
        {

            // Posting with zero delay queues the refresh on the handler's looper after the current
            // message, instead of running it inline from the view model's callback.
            var myAction = new Java.Lang.Runnable(() => {
                RefreshData();
            });

            BookFragmentHandler.PostDelayed(myAction, 0);
        }

        public void OpenBuypointsFragment()
        {
            FragmentTransaction fragMentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            fragMentTransaction.Add(Resource.Id.ReservationFrameHolder, new BuyPointsBaseFragment(this, Resource.Id.ReservationFrameHolder));
            fragMentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragMentTransaction.AddToBackStack(null);
            fragMentTransaction.Commit();
        }


        public void OpenBuyVoucherFragment()
        {
            FragmentTransaction fragMentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            fragMentTransaction.Add(Resource.Id.ReservationFrameHolder, new BuyVoucherListFragment(this, Resource.Id.ReservationFrameHolder));
            fragMentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragMentTransaction.AddToBackStack(null);
            fragMentTransaction.Commit();
        }
        public void ComeBackFromBuyPoints()
        {
            // Reapplies the fullscreen, transparent status bar after the buy-points screen is
            // closed.
            ChangeStatusBarColor();
        }

        /// <summary>
        /// Runs when the host shows or hides this fragment; on becoming visible it tracks the
        /// screen again and restores the status bar styling.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            Android.Util.Log.Info("SetMenuVisibility  Reservation Root fragment ", "menuVisible ==  " + menuVisible.ToString());
            if (menuVisible)
            {

                try
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.Current_Member_Activity_Offer);
                    ChangeStatusBarColor();
                }
                catch (Exception ex)
                {
                    CommonUtility.ReportLog(ex, this.GetType()?.Name);
                    Crashes.TrackError(ex);
                }
            }
        }

        public void ReplaceBookParentFragment()
        {
            // Asks the dashboard activity to refresh its UI after sign-in; the null-conditional
            // skips the call when the fragment has no activity.
            var activity = (DashboardActivity)Activity;
            activity?.UpdateUiAfterSignInPageDone();
        }
    }
}

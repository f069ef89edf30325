/*
 * Shows a guest prompt with join, sign-in and shop actions, and reports an analytics screen each
 * time the fragment becomes visible. OnCreateView styles the status bar, finds the views, wires
 * the click handlers and then fills in localized text, so the handler and text steps depend on the
 * fields that InitializeView sets first. Taps are debounced with SystemClock timestamps: the shop
 * and sign-in actions share one timestamp and join now has its own. The buy points and buy voucher
 * methods fulfil the shop sheet interface by adding their fragments over the dashboard container
 * with a back stack entry, and ComeBackFromBuyPoints restores the light status bar.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using Android.Support.V4.App;
using DALVIREN.Droid.Activities.Fragments.BuyPoints;
using Android.Graphics;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using DALVIREN.Core.Helpers;
using Microsoft.AppCenter.Crashes;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Guest prompt to join or sign in. The same fragment backs several tabs, and ScreenType picks
    /// which analytics screen is reported.
    /// </summary>
    public class JoinNowFragment : Android.Support.V4.App.Fragment, IShopBottomSheet, IUpdateComeBackBuyPoints
    {
        DalvirenCustomButton JoinNowButton;
        DalvirenCustomTextView SignIntextView;
        LangGuestAccount langGuestAccount;
        LangDashboard langDashboard;
        DalvirenCustomTextView titleText;
        DalvirenCustomTextView descText;
        DalvirenCustomTextView alreadyText;

        RelativeLayout ShopButtonRel;
        DalvirenCustomTextView ShopButtonTextView;
        /// <summary>
        /// This stays 0 when the parameterless constructor is used, which includes recreation by
        /// the fragment manager. In that case analytics falls to the wishlist branch.
        /// </summary>
        int ScreenType;
        /// <summary>
        /// Milliseconds since boot of the last accepted shop or sign-in tap. The starting value of
        /// 0 lets the first tap through once the device has been up for more than a second.
        /// </summary>
        long mLastClickTime = 0;
        /// <summary>
        /// Kept apart from mLastClickTime so that a recent shop or sign-in tap does not block
        /// account creation.
        /// </summary>
        long mLastJoinNowClickTime = 0;

        public JoinNowFragment()
        {

        }
        /// <summary>
        /// Only 1 and 2 change the analytics result. Any other index behaves like the parameterless
        /// constructor.
        /// </summary>
        public JoinNowFragment(int index)
        {
            ScreenType = index;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // With a null root, the layout's root layout attributes are not resolved against the
            // container. The fragment manager attaches the returned view itself.
            View view = inflater.Inflate(Resource.Layout.shopperJoinNowFragment, null);
            langGuestAccount = (LangGuestAccount)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangGuestAccount());
            langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
            // This runs before the views are found because it only touches the host activity's
            // window, which is available once OnCreateView is called.
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            SetCopyRightLanguage();
            return view;
        }
        void InitializeView(View view)
        {
            JoinNowButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.joinNowButton);
            SignIntextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.singInTextView);
            titleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.titleText);
            descText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.descTextView);
            alreadyText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.alreadyText);
            // This sends an accessibility click event for screen readers. It does not perform a
            // click, and no handler is attached yet.
            SignIntextView.SendAccessibilityEvent(Android.Views.Accessibility.EventTypes.ViewClicked);
            ShopButtonRel = view.FindViewById<RelativeLayout>(Resource.Id.shopbuttonRel);
            ShopButtonTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.shopButtonTextView);
        }
        void SetCopyRightLanguage()
        {
            JoinNowButton.Text = langGuestAccount.Guest_reservation_join ;
            SignIntextView.Text = langGuestAccount.Guest_reservation_sign_in;
            titleText.Text = langGuestAccount.Guest_reservation_title;
            descText.Text = langGuestAccount.Guest_reservation_detail;
            alreadyText.Text = langGuestAccount.Guest_reservation_have_account;
            SignIntextView.ContentDescription = "Sign in here link"; 
            ShopButtonTextView.Text = langDashboard.Dashboard_member_shop;
        }
        public void ChangeStatusBarColor()
        {
            try
            {
                // Below API 21 the window is left untouched.
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                // Translucent status must be cleared and system bar drawing enabled for the light
                // status bar flag to take effect. The flag gives dark icons on a light bar.
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                // Assigning SystemUiVisibility replaces every earlier flag. This includes the
                // Fullscreen flag that BookParentFragment sets on the same window.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception ex)
            {
                // A failure, such as a null Activity after detaching, is logged and reported
                // rather than rethrown.
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }
        }

        void InitializeData()
        {
            SignIntextView.Clickable = true;
            SignIntextView.Click += SignIntextView_Click;
            JoinNowButton.Click += JoinNowButton_Click;
            ShopButtonRel.Clickable = true;
            ShopButtonRel.Click += ShopButtonTextView_Click;
        }

        private void ShopButtonTextView_Click(object sender, EventArgs e)
        {
            // For example, with the last tap at 5000 ms, a tap at 5600 gives 600, which is under
            // 1000 and is ignored. A tap at 6000 gives 1000 and is accepted.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            ShopBottomSheetDialog shopBottomSheet = new ShopBottomSheetDialog(base.Activity, this);
            shopBottomSheet.ShowBootomSheetDialog();
        }
        /// <summary>
        /// This shares mLastClickTime with the shop button. A shop tap therefore also suppresses a
        /// sign-in tap within 1000 ms, and the reverse holds too.
        /// </summary>
        private void SignIntextView_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            // The application context only names the target component. The fragment's
            // StartActivity launches it through the host activity.
            StartActivity(new Android.Content.Intent(Android.App.Application.Context, typeof(SignInPageScreen)));
        }

        private void JoinNowButton_Click(object sender, EventArgs e)
       {
            if (SystemClock.ElapsedRealtime() - mLastJoinNowClickTime < 1000)
            {
                return;
            }
            mLastJoinNowClickTime = SystemClock.ElapsedRealtime();
            Intent intent = new Intent(Activity, typeof(CreateAccountScreen));
            // NewTask starts the account screen in a separate task from the host activity.
            intent.SetFlags(ActivityFlags.NewTask);
            StartActivity(intent);
        }

        public void OpenBuypointsFragment()
        {
            FragmentTransaction fragMentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            // The container has to be a view in the host activity's layout, or the commit fails with
            // no view found.
            fragMentTransaction.Add(Resource.Id.DASHBOARD_FrameLayout, new BuyPointsBaseFragment(this, Resource.Id.DASHBOARD_FrameLayout));
            fragMentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragMentTransaction.AddToBackStack(null);
            fragMentTransaction.Commit();
        }
        public void ComeBackFromBuyPoints()
        {
            try
            {
                // This reapplies the same window flags that OnCreateView set.
                ChangeStatusBarColor();
            }
            catch(Exception ex)
            {
                // Only the stack trace is logged here. ChangeStatusBarColor already catches and
                // reports its own exceptions.
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }

        public override void SetMenuVisibility(bool menuVisible)
        {

            // The base call runs first, so the fragment's visibility state updates whether or not
            // a screen is tracked.
            base.SetMenuVisibility(menuVisible);
            if (menuVisible)
            {
                // Branch 1 reports the wishlist screen and branch 2 the trips screen. Any other
                // value, including the default 0, also reports the wishlist screen.
                if(ScreenType==1)//MyWishList
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.Current_Member_Activity_Wishlist);                    
                }
                else if(ScreenType == 2)//Trips
                { 
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.Current_Member_Activity_Trips);
                }
                else
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.Current_Member_Activity_Wishlist);
                }
            }
        }

        public void OpenBuyVoucherFragment()
        {
            FragmentTransaction fragMentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            // This uses the same dashboard container as buy points, so the voucher list stacks
            // over the current layout, and Back removes it.
            fragMentTransaction.Add(Resource.Id.DASHBOARD_FrameLayout,
                new BuyVoucherListFragment(this, Resource.Id.DASHBOARD_FrameLayout));
            fragMentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            fragMentTransaction.AddToBackStack(null);
            fragMentTransaction.Commit();
        }
    }
}

/*
 * Shows a guest prompt asking a visitor to join or sign in, plus a shop button, and records an
 * analytics screen view when the fragment becomes visible. OnCreateView loads the guest-account
 * and dashboard text sets, adjusts the status bar, finds the views, wires the click handlers and
 * only then fills in the text. Each click handler ignores repeat taps within one second, then
 * opens the sign-in screen, the account creation screen or the shop bottom sheet.
 * OpenBuypointsFragment and OpenBuyVoucherFragment stack a purchase fragment into the activity's
 * frame_fragment_container and put it on the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.Accessibility;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Activities.Fragments.BuyPoints;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using DALVIREN.Droid.CustomRenderers;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace DALVIREN.Droid.Activities.Fragments
{
	public class AccountJoinNowFragment : Android.Support.V4.App.Fragment, IShopBottomSheet, IUpdateComeBackBuyPoints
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
        /// Time of the last accepted tap, in SystemClock.ElapsedRealtime milliseconds. The shop and
        /// sign-in handlers share it, so a tap on either one blocks both for one second.
        /// </summary>
        private long mLastClickTime = 0;
        /// <summary>
        /// Picks the analytics screen name in SetMenuVisibility: 2 tracks Points, while 1, 0 (left
        /// by the parameterless constructor) or any other value tracks Vouchers.
        /// </summary>
        int ScreenType = 0;
        public AccountJoinNowFragment()
        {
		}

        public AccountJoinNowFragment(int index)
        {
            this.ScreenType = index;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                          Bundle savedInstanceState)
        {
            // Inflates without a parent, so the view is not attached to container here; the
            // framework attaches the view that is returned.
            var view = inflater.Inflate(Resource.Layout.account_join_now_layout, null);
            // Both text sets have to be loaded before SetCopyRightLanguage reads their fields.
            langGuestAccount = (DALVIREN.Core.Models.CopyWrite.LangGuestAccount)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangGuestAccount());
            langDashboard = (DALVIREN.Core.Models.CopyWrite.LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
            ChangeStatusBarColor();
            InitializeView(view);
            InitializeData();
            // Runs last because it writes into the views that InitializeView found; calling it
            // earlier would hit null fields.
            SetCopyRightLanguage();
            return view;
        }

        void InitializeView(View view)
        {
            JoinNowButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.buttonJoinNow);
            SignIntextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.buttonSignIn);
            titleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.joinTitleTextView);
            descText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.descTextView);
            alreadyText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.alreadyTextView);
            SignIntextView.SendAccessibilityEvent(EventTypes.ViewClicked);
            ShopButtonRel = view.FindViewById<RelativeLayout>(Resource.Id.shopRel);
            ShopButtonTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.shopTxt);
        }

        //Copy Right Language Characters
        void SetCopyRightLanguage()
        {
            JoinNowButton.Text = langGuestAccount.Guest_reservation_join;
            SignIntextView.Text = langGuestAccount.Guest_reservation_sign_in;
            titleText.Text = langGuestAccount.Guest_reservation_title;
            descText.Text = langGuestAccount.Guest_reservation_detail;
            alreadyText.Text = langGuestAccount.Guest_reservation_have_account;
            SignIntextView.ContentDescription= "Sign in here link";
            ShopButtonTextView.Text = langDashboard.Dashboard_member_shop;
        }

        public void ChangeStatusBarColor()
        {
            try
            {
                // Below Android 5.0 the window setup below is skipped and the status bar is left
                // as it is.
                if(Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                {
                    return;
                }
                // Translucent status is cleared and system-bar backgrounds are enabled so the
                // window paints the status bar itself. Assigning SystemUiVisibility then replaces
                // any earlier visibility flags with only the light-status-bar flag.
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception ex)
            {
                // Failures are logged and sent to App Center rather than thrown, so view creation
                // carries on without the status bar change.
                DALVIREN.Core.Helpers.CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
        #region InitializeData

        private void InitializeData()
        {
            SignIntextView.Clickable = true;
            SignIntextView.Click += SignIntextView_Click;
            JoinNowButton.Click += JoinNowButton_Click;
            ShopButtonRel.Clickable = true;
            ShopButtonRel.Click += ShopButtonTextView_Click;
        }

        #endregion

        #region Event

        private void ShopButtonTextView_Click(object sender, EventArgs e)
        {
            // Example: a tap at 5,000 ms after one accepted at 4,400 ms gives 600 < 1000 and is
            // ignored; a tap at 5,500 ms gives 1,100 and goes through.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            // The dialog is given the host activity and this fragment.
            var shopSheetDialog = new ShopBottomSheetDialog(Activity, this);
            shopSheetDialog.ShowBootomSheetDialog();
        }

        /// <summary>
        /// Separate throttle clock for the join button, so taps on sign-in or shop do not block it.
        /// </summary>
        private long mLastJoinNowClickTime= 0;
        private void SignIntextView_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            StartActivity(new Intent(Application.Context, typeof(SignInPageScreen)));
        }

        private void JoinNowButton_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - mLastJoinNowClickTime < 1000)
            {
                return;
            }
            mLastJoinNowClickTime = SystemClock.ElapsedRealtime();
            var intent = new Intent(Activity, typeof(CreateAccountScreen));
            // The NewTask flag starts the account creation activity as a new task.
            intent.SetFlags(ActivityFlags.NewTask);
            StartActivity(intent);
        }



        #endregion

        #region Event Override

        public void OpenBuypointsFragment()
        {
            // Add keeps this fragment in the container underneath instead of replacing it. The
            // back-stack entry lets Back pop the purchase fragment and show this one again.
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // The purchase fragment receives this fragment and the id of the container it is
            // placed in.
            transaction.Add(Resource.Id.frame_fragment_container, new BuyPointsBaseFragment(this, Resource.Id.frame_fragment_container));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        /// <summary>
        /// Reapplies the status bar setup on return from the points purchase flow. Any error here
        /// goes only to the app log, not to App Center.
        /// </summary>
        public void ComeBackFromBuyPoints()
        {
            try
            {
                ChangeStatusBarColor();
            }
            catch (Exception ex)
            {
                DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }
        /// <summary>
        /// Called with true when the fragment becomes the shown page, for example inside a pager.
        /// Each such call records one analytics screen view.
        /// </summary>
        public override void SetMenuVisibility(bool menuVisible)
        {
            base.SetMenuVisibility(menuVisible);
            if ( menuVisible)
            {
                if (this.ScreenType == 1 )
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.Vouchers);
                }
                else if (this.ScreenType == 2)
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.Points);
                }
                else
                {
                    AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.Vouchers);
                }
                
            }
        }
        public void OpenBuyVoucherFragment()
        {
            // Uses the same add-and-back-stack pattern as OpenBuypointsFragment, but sets no open
            // transition.
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.frame_fragment_container, new BuyVoucherListFragment(this,Resource.Id.frame_fragment_container));
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        #endregion

    }
}

/*
 * Entry screen offering sign in, account creation and guest access, which also routes the user
 * away when a deep link or a stored profile applies. OnCreate fetches the storage instance,
 * inflates the layout, records the screen view, loads localized text, wires the views and then
 * runs HandleScreenNavigation. That navigation reads deep-link state from the application object
 * and the user profile flag from local storage. InitializeViews must run before
 * SetCopyRightLanguage, which writes text into the views it finds.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.PlatformHelper;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Android.Content.PM;

namespace DALVIREN.Droid.Activities
{
    [Activity(Label = "", Theme ="@style/MyTheme.MainSignInPage",ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainPageScreen : DalvirenBaseActivity
    {
        DalvirenCustomButton signInbutton;
        Button createAccountButton;
        DalvirenCustomTextView signTextView;
         LocalStorageUtility localStorage;
        LangAppEntryScreen langAppEntry;
        bool IsFromDeepLink;
        string DeepLinkValue;
        string ReferralCode;
        DalvirenCustomTextView icpTextView;
        Handler InitializeViewHandler;
        DalvirenSuccessDialog JpushDialog;
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Assigned first because HandleScreenNavigation, which can run inside the delayed
            // branch below, calls IsUserProfileAvailable on it.
            localStorage=LocalStorageUtility.GetInstance();
            // With the IsFromTnC extra set, navigation runs between two 2-second waits. If it
            // finished this activity, setup stops here; otherwise the UI is built and navigation
            // is evaluated a second time at the end.
            if(Intent?.Extras?.GetBoolean("IsFromTnC")==true)
            {
                await  Task.Delay(2000);
                HandleScreenNavigation();
                await Task.Delay(2000);
                // In the shown code only OpenDashboardScreen calls Finish, so the create-account
                // deep-link path still continues into building this screen.
                if (IsFinishing)
                {
                    return;
                }
                
            }   
            SetContentView(Resource.Layout.SignInPage);

            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.PWACreateAccountAndSigninPage);

            // The returned object is cast back to LangAppEntryScreen; SetCopyRightLanguage later
            // reads its sign-in, create-account and guest texts.
            langAppEntry = (LangAppEntryScreen)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAppEntryScreen());
            ChangeStatusBarColor();
            InitializeViews();
            SetCopyRightLanguage();
            HandleScreenNavigation();
               
        }

        void ChangeStatusBarColor()
        {
            // Status bar flags and colour are only applied from Lollipop on; older devices keep
            // the theme's bar.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop) {
                return;
            }

            Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.SetStatusBarColor(new Android.Graphics.Color(GetColor(Android.Resource.Color.Transparent)));
        }

        void InitializeViews()
        {
            signInbutton = FindViewById<DalvirenCustomButton>(Resource.Id.signInButton);
            signInbutton.Click += SignInClicked;

            createAccountButton = FindViewById<Button>(Resource.Id.createButton);
            createAccountButton.Click += CreateAccountClicked;

            signTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.signTextView);
            signTextView.Click += MovetoDashBoard;

            icpTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.ICPTextView);
            icpTextView.Click += icpClickEvent;

            // A non-empty config text is shown underlined as a tappable link; an empty one hides
            // the view with Gone, so it takes no layout space.
            var appInputDetails= AppConfigHelper.Current.GetLocalAppConfig();
            if(!string.IsNullOrEmpty(appInputDetails.ICP))
            {
                icpTextView.Visibility = ViewStates.Visible;
                icpTextView.Text = appInputDetails.ICP;
                icpTextView.PaintFlags =PaintFlags.UnderlineText;
            }
            else
            {
                icpTextView.Visibility =ViewStates.Gone;
            }

            // The click handler is attached, but the button is hidden here, so the dialog opens
            // only if the button becomes visible.
            var btn = FindViewById<DalvirenCustomButton>(Resource.Id.floatingButton);
            btn.Click += FloatingButton_Click;            
            btn.Visibility = ViewStates.Gone;
            btn.Visibility = ViewStates.Gone;

        }

        void icpClickEvent(object sender, EventArgs e)
        {
            var uri = Android.Net.Uri.Parse("https://beian.miit.gov.cn");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        private void FloatingButton_Click(object sender, EventArgs e)
        {
            var deviceToken= LocalStorageUtility.GetInstance().GetFirebaseDeviceToken(DashboardActivity.JPUSH_TOKEN_TYPE_KEY);
            // The dialog is kept in a field so OnJpushOkClik can hide it, and its title is made
            // selectable so the token text can be copied.
            JpushDialog = new DalvirenSuccessDialog(this, "Jpush RegistrationId == " + deviceToken, "", OnJpushOkClik);
            JpushDialog.titleText.SetTextIsSelectable(true);
            JpushDialog.ShowDialog();
        }

        private void OnJpushOkClik(object sender, EventArgs e)
        {
            // Guards against the OK handler running before any dialog has been created.
            if(JpushDialog!=null)
            {
                JpushDialog.HideDialog();
            }
        }

        void SetCopyRightLanguage()
        {
            signInbutton.Text = langAppEntry.SignInText;
            createAccountButton.Text = langAppEntry.CreateAccountText;
            signTextView.Text = langAppEntry.ContinueAsGuestText;
        }
        
        
        private void SignInClicked(object sender, EventArgs args)
        {                        
            GuestAnalytics.GetAnalyticsInstance().TrackGenericCTAScreen("Sign In", AdobeAnalytics.ScreenNames.OpenScreen);
            
            StartActivity(new Intent(Android.App.Application.Context, typeof(SignInPageScreen)));

        }

        private async void CreateAccountClicked(object sender, EventArgs args)
        {            
            // The progress indicator covers the await for marketing consent and is stopped before
            // tracking and navigating to account creation.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this, true);
            await AppConfigHelper.Current?.GetMarketingConsent();
            DalvirenProgressIndicator.Instance.StopLoader();            
            GuestAnalytics.GetAnalyticsInstance().TrackGenericCTAScreen("Create Account", AdobeAnalytics.ScreenNames.OpenScreen);                
            StartActivity(new Intent(Android.App.Application.Context, typeof(CreateAccountScreen)));
      
        }

        /// <summary>
        /// Unlike OpenDashboardScreen this does not call Finish, so Back from the dashboard returns
        /// to this screen.
        /// </summary>
        private async void MovetoDashBoard(object sender, EventArgs args)
        {
            GuestAnalytics.GetAnalyticsInstance().TrackGenericCTAScreen("Continue as Guest", AdobeAnalytics.ScreenNames.OpenScreen);
            StartActivity(new Intent(Android.App.Application.Context, typeof(DashboardActivity)));
         
        }
        /// <summary>
        /// Finish removes this screen from the back stack after starting the dashboard.
        /// </summary>
        private void OpenDashboardScreen()
        {
            StartActivity(new Intent(Android.App.Application.Context, typeof(DashboardActivity)));
            Finish();
        }

        /// <summary>
        /// Values are copied from the application only when set there, so a flag or value captured
        /// in an earlier call stays in the field after the application's copy is cleared.
        /// </summary>
        public void HandleScreenNavigation()
        {
            if (DALVIRENApplication.Current.IsFromDeepLink)
            {
                IsFromDeepLink = true;
            }
            if(!string.IsNullOrEmpty(DALVIRENApplication.Current.DeepLinkValue))
            {
                DeepLinkValue=DALVIRENApplication.Current.DeepLinkValue;
            }
            if (!string.IsNullOrEmpty(DALVIRENApplication.Current.ReferralCode))
            {
                ReferralCode = DALVIRENApplication.Current.ReferralCode;
            }

 
            // Example: deep link flag true, value "signup" and no stored profile opens
            // CreateAccountScreen. Both flags are cleared first, so the second call from OnCreate
            // skips this branch and only the profile check can apply.
            if (IsFromDeepLink && !string.IsNullOrEmpty(DeepLinkValue) && DeepLinkValue == "signup")
            {
                IsFromDeepLink = false;
                DALVIRENApplication.Current.IsFromDeepLink = false;
                if (localStorage.IsUserProfileAvailable())
                {
                    OpenDashboardScreen();
                }
                else
                {
                    var intent = new Intent(this, typeof(CreateAccountScreen));
                    if(!string.IsNullOrEmpty(ReferralCode))
                    {
                        // The referral code travels as the DeepLinkReferralCode extra only when
                        // one was captured.
                        intent.PutExtra("DeepLinkReferralCode", ReferralCode);
                    }
                    StartActivity(intent);
                }
            }
            // This check runs only when the deep-link branch was not taken, so OpenDashboardScreen
            // is reached at most once in one call.
            else if(localStorage.IsUserProfileAvailable())
            {
                OpenDashboardScreen();
            }
        }
    
    }
}

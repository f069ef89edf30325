/*
 * Shows the terms-and-conditions screen, lists the configured terms entries and lets the user
 * accept or refuse them. OnCreate loads localized strings and builds the views. It then ties the
 * Accept button's enabled state to network availability and to the locally cached app config, and
 * connectivity events keep re-evaluating that state while the activity lives. Accepting saves the
 * choice and closes the screen; on a first-time acceptance it also opens the main page when no
 * profile exists and starts the SDKs. Refusing ends the process. The "UpdatedData" intent extra
 * switches to the updated-terms variant, which changes the title and skips the first-run steps.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Java.Lang;
using Refractored.Controls;
using Xamarin.Essentials;
using static Android.Support.V7.Widget.RecyclerView;
using Console = System.Console;

namespace DALVIREN.Droid.Activities
{
    [Activity(Label = "DalvirenTermsActivity",ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/MyTheme.NotitleBar")]
    public class DalvirenTermsActivity : DalvirenBaseActivity
    {
        private LocalStorageUtility localStorage;
        private DalvirenCustomTextView TermsTextView;
        private DalvirenCustomTextView StartRewardsTextView;
        private DalvirenCustomTextView PageTitleTextView;
        private string TitleText;
        private DalvirenCustomTextView PageContentTextView;
        /// <summary>
        /// Localized strings for this screen, loaded once in OnCreate; the popup text, title,
        /// content and button labels all read from it, so it must be set before any of them run.
        /// </summary>
        private LangTermsNCondition langTermsModel;
        /// <summary>
        /// True when the launching intent carried any "UpdatedData" extra, regardless of its value.
        /// It selects the updated title and suppresses the main-page redirect and SDK start-up on
        /// accept.
        /// </summary>
        private bool HasUpdatedData;
        private Button AcceptButton;
        private DalvirenCustomTextView DontAllowTextView;
        private Android.Support.V7.Widget.RecyclerView TnCRecyclerview;
        private Android.Support.V7.Widget.LinearLayoutManager mLayoutManager;
        private DalvirenTnCAdapter TnCAdapter;
        private DalvirenDontAllowDialog dontAllowDialog;
        /// <summary>
        /// Locally cached app config. The adapter, the Accept button rule and item clicks all read
        /// the same TncConfigList, so item positions index straight into it.
        /// </summary>
        private AppConfigOutput TncConfigOutput;
        private DalvirenSuccessDialog JpushDialog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            localStorage = LocalStorageUtility.GetInstance();
            // The layout must be inflated before InitializeViews, because every FindViewById there
            // depends on it.
            SetContentView(Resource.Layout.DalvirenTermsActivity);

            if (Intent.GetStringExtra("UpdatedData") != null)
            {
                HasUpdatedData =  true;
            }
            // Loaded before InitializeViews and SetCopyRightLanguage because both the offline
            // popup and the text setup dereference it.
            langTermsModel = (LangTermsNCondition)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangTermsNCondition());
            ChangeStatusBarColor();
            InitializeViews();
            SetCopyRightLanguage();
            // At start-up InitializeViews has already disabled the button when offline; this call
            // adds the no-internet popup.
            if (!(DalvirenConnectivityHelper.Current?.IsNetworkAvailable ?? false))
            {
                UpdateAcceptButtonStatus();
            }
            // This runs on every connectivity change until the screen is destroyed. Each offline
            // change disables Accept and shows the popup again.
            DalvirenConnectivityHelper.Current.NetworkConnectionChanged += OnNetworkConnectionChanged;
        }
        private void OnNetworkConnectionChanged(object sender, object e)
        {
            UpdateAcceptButtonStatus();
        }

        protected override void OnDestroy()
        {
            DalvirenConnectivityHelper.Current.NetworkConnectionChanged -= OnNetworkConnectionChanged;
            base.OnDestroy();
        }
        protected override void OnStart()
        {
            base.OnStart();
            // POST_NOTIFICATIONS is a runtime permission only from API 33, so older devices skip
            // the prompt; it is re-checked on every OnStart until granted.
            string[] permissions = new string[] { Android.Manifest.Permission.PostNotifications };
            if ((int)Android.OS.Build.VERSION.SdkInt >= 33 && CheckSelfPermission(Android.Manifest.Permission.PostNotifications) != Android.Content.PM.Permission.Granted)
            {
                RequestPermissions(permissions, 2023);
            }
        }
        private void UpdateAcceptButtonStatus()
        {
            // Without network the button is disabled and the popup shown; with network the button
            // follows the terms entries in the config.
            if (!(DalvirenConnectivityHelper.Current?.IsNetworkAvailable ?? false))
            {
                AcceptButton.Enabled = false;
                DalvirenPopupDialog noInternetDialog = null;
                try
                {
                    // The popup is recreated on each offline event, so repeated disconnects show a
                    // fresh dialog each time.
                    noInternetDialog = new DalvirenPopupDialog(this, langTermsModel.Tnc_galrerel_no_internet_error_title, langTermsModel.Tnc_galrerel_no_internet_error_message);
                    // The dialog takes 90% of screen width, e.g. 1080 px wide gives (int)(972.0) =
                    // 972 px, with height fitted to content.
                    int Width = (int)(Resources.DisplayMetrics.WidthPixels * 0.9);
                    noInternetDialog.GetPopupDialog().Window.SetLayout(Width, ViewGroup.LayoutParams.WrapContent);
                    noInternetDialog.ShowDialog();
                }
                catch (WindowManagerBadTokenException e)
                {
                    //Catch exception when popupdialog window is already closed and user minimises and restores app 
                }
            }
            else
            {
                // A null config or null list makes the comparison null > 0, which is false, so the
                // button stays disabled; one entry or more enables it.
                AcceptButton.Enabled = TncConfigOutput?.TncConfigList?.Count > 0;
            }
        }
        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            var window = Window;
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.SetStatusBarColor(new Android.Graphics.Color(GetColor(Resource.Color.generic02blue)));
        }

        private void InitializeViews()
        {
            AcceptButton = FindViewById<Button>(Resource.Id.btnAcceptNTearms);
            AcceptButton.Click += AcceptButtonClicked;

            TnCRecyclerview = FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.TnCRecyclerview);
            mLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(this);
            TnCRecyclerview.SetLayoutManager(mLayoutManager);
            TncConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();

            // The adapter shares TncConfigOutput, so the list shown and the Accept rule are based
            // on the same entries.
            this.TnCAdapter = new DalvirenTnCAdapter(this, TncConfigOutput, true);
            TnCRecyclerview.SetAdapter(TnCAdapter);
            TnCAdapter.ItemClick += TnCAdapter_ItemClick;

            // Same rule as UpdateAcceptButtonStatus, applied without the popup: Accept needs
            // network and at least one terms entry.
            if (!(DalvirenConnectivityHelper.Current?.IsNetworkAvailable ?? false) || TncConfigOutput?.TncConfigList == null || TncConfigOutput.TncConfigList.Count == 0)
            {
                AcceptButton.Enabled = false;
            }
            else
            {
                AcceptButton.Enabled = true;
            }

            PageTitleTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.pageTitleTextView);
            // Whatever is set here is replaced by SetCopyRightLanguage, which runs right after
            // InitializeViews in OnCreate.
            if (TitleText != null && !TitleText.Equals(""))
            {
                PageTitleTextView.Text = TitleText;
            }
			PageContentTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.pageContentTextView);

			DontAllowTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.dontAllowTextView);
            DontAllowTextView.Clickable = true;
            DontAllowTextView.Click += DontAllowTextView_Click;
            DontAllowTextView.Visibility = ViewStates.Visible;

            DalvirenCustomButton floatingButton = FindViewById<DalvirenCustomButton>(Resource.Id.floatingbtn);
            floatingButton.Click += FloatingButton_Click;
            // The debug button is wired but hidden, so its handler can only fire if the visibility
            // is changed elsewhere.
            floatingButton.Visibility = ViewStates.Gone;
        }

        private void TnCAdapter_ItemClick(object sender, int e)
        {
            // The int argument is the tapped row position, used directly as an index into
            // TncConfigList; the URL opens in whatever app handles ACTION_VIEW.
            var uri = Android.Net.Uri.Parse(TncConfigOutput.TncConfigList[e].Url);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }

        private void FloatingButton_Click(object sender, EventArgs e)
        {
            string devToken = LocalStorageUtility.GetInstance().GetFirebaseDeviceToken(DashboardActivity.JPUSH_TOKEN_TYPE_KEY);

            JpushDialog = new DalvirenSuccessDialog(this, "Jpush RegistrationId == " + devToken, "", OnJpushOkClik);
            // Selectable title text lets the shown registration id be copied from the dialog.
            JpushDialog.titleText.SetTextIsSelectable(true);
            JpushDialog.ShowDialog();
        }

        private void DontAllowTextView_Click(object sender, EventArgs e)
        {
            dontAllowDialog = new DalvirenDontAllowDialog(this,DontAllowYesClicked);
            // 80% of screen width, e.g. 1080 px gives 864 px.
            int Width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            dontAllowDialog.GetPopupDialog().Window.SetLayout(Width, ViewGroup.LayoutParams.WrapContent);
            dontAllowDialog.ShowDialog();
        }

        private void DontAllowYesClicked(object sender, EventArgs args)
        {
            dontAllowDialog.HideDialog();
            // Exit(0) terminates the whole process after finishing the activity, so refusing the
            // terms leaves the app entirely rather than returning to a previous screen.
            Finish();
            Java.Lang.JavaSystem.Exit(0);
        }
        private void OnJpushOkClik(object sender, EventArgs e)
        {
                JpushDialog?.HideDialog();
        }
        void SetCopyRightLanguage()
        {
            PageTitleTextView.Text = langTermsModel.TitleText;
            if (HasUpdatedData)
            {
                // The updated-terms title overrides the default one only when the screen was
                // opened with the "UpdatedData" extra.
                PageTitleTextView.Text = langTermsModel.UpdatedTitleText;
            }
            PageContentTextView.Text = langTermsModel.DescriptionText;
            AcceptButton.Text = langTermsModel.AcceptButtonText;
            DontAllowTextView.Text = langTermsModel.Tnc_galrerel_dont_accept;
        }
        private void AcceptButtonClicked(object sender, EventArgs args)
        {
			DALVIRENApplication.Current.InitialiseAppsFlyer(this);
            // Acceptance is recorded in three places (preference helper, local storage and the
            // in-memory config flag) so that each reader sees it.
            PreferenceDataHelper.Instance.SetBoolFor("AndroidTnC", true);
            localStorage.SaveTermsAcceptedPreferences(true);
            AppConfigHelper.Current.TermsAndConditionsAccepted = true;
            DALVIRENApplication.IsTncActivityVisible = false;
            // Finish only schedules the close; the code below still runs, so the follow-up
            // activity and tracking happen after this call.
            Finish();
            if (!HasUpdatedData)
            {
                // A first-time acceptance with no stored profile goes to the main page flagged as
                // coming from the terms screen; otherwise nothing is started here.
                if (!localStorage.IsUserProfileAvailable())
                {
                    Intent intent = new Intent(this, typeof(MainPageScreen));
                    intent.PutExtra("IsFromTnC", true);
                    StartActivity(intent);
                }
            }
            AdobeAnalytics.GetInstance().TrackScreen(5);

            if (!HasUpdatedData)
            {
                // SDK start-up happens only on first acceptance; for updated terms the SDKs are
                // not started here.
                DALVIRENApplication.Current.IntializeMobileSdkAfterAcceptedTerms();
                DALVIRENApplication.Current.InitializeJPushSdk();
            }
        }
        private void TermsRedirection()
        {
            Intent intent = new Intent(this, typeof(RWDActivity));
            // When a cached config exists its tncURL is used as is, even if empty; the
            // language-based fallback applies only without a config.
            AppConfigOutput appConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();
            if (appConfigOutput != null)
            {
                intent.PutExtra("LoadUrl", appConfigOutput.tncURL);
            }
            else
            {
                string lang = DALVIRENApplication.Current.GetDeviceLanguage();
                string url = "https://www.stay-rewards.example/en/privacy-policy.html";
                // A stored profile's preferred language takes precedence over the device language.
                if (localStorage.IsUserProfileAvailable())
                {
                    lang = localStorage.GetPreferredLanguage();
                }
                if (lang.ToLower().Equals("chinese") || lang.ToLower().Equals("zh"))
                {
                    url = "https://www.stay-rewards.example/zh/privacy-policy.html";
                }
				url = "https://www.stay-rewards.example/zh/terms-of-use.html";
				intent.PutExtra("LoadUrl", url);
            }
            intent.PutExtra("ActionBarLabel", langTermsModel.TitleText);
            StartActivity(intent);
        }
        private void PrivacyPolicyRedirection()
        {
            AppConfigOutput appConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();
            // Opens the in-app page only when the config has non-empty terms content; otherwise
            // the tap does nothing.
            if (appConfigOutput != null && !string.IsNullOrEmpty(appConfigOutput.appTncContent))
            {
                Intent intent = new Intent(this, typeof(RWDActivity));
                intent.PutExtra("ActionBarLabel", "TncContentDialog");
                StartActivity(intent);
            }
        }

		private void OpenTermsRwdPage(object sender, EventArgs args)
		{
			// Chinese-language users get an external browser page under the live base domain;
			// others go through the in-app terms page.
			if (CopyWriteHelper.Instance().IsLangChinese)
			{
                var uri = Android.Net.Uri.Parse(DalvirenConfig.BaseLiveDomain + "/cn-app-terms-of-use");
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
			}
			else
                TermsRedirection();
		}
		private void OpenRewardsRwdPage(object sender, EventArgs args)
		{
			// Same split as OpenTermsRwdPage: Chinese language opens the external privacy page,
			// otherwise the in-app content route is used.
			if (CopyWriteHelper.Instance().IsLangChinese)
			{
                var uri = Android.Net.Uri.Parse(DalvirenConfig.BaseLiveDomain +"/cn-app-privacy-policy");
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
			}
			else
                PrivacyPolicyRedirection();
		}
    }
}

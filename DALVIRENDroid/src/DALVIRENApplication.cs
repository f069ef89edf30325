/*
 * Application subclass that sets up the process on start: it publishes itself as Current,
 * registers the alert view and analytics with TinyIoC, registers itself with AppConfigHelper and
 * starts the app config fetch on a worker thread. AppConfigHelper calls back through the
 * IAppConfigHelperInteraction members to show terms, force an update, block a rooted device or log
 * out. PlannedMessageViewModel reports banners through PlannedMessageResult. Screens also use the
 * application as a shared holder for services, view models passed between activities and deep-link
 * values.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Com.Adobe.Marketing.Mobile;
using Com.Appsflyer;
using CN.Jpush.Android.Api;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Interface;
using DALVIREN.Core.Interface.Core;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.PlatformServices;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.PlannedMessage;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.MobileKeys.AssaAbloy;
using DALVIREN.Droid.PlatformHelper;
using DALVIREN.Helper;
using Plugin.CurrentActivity;
using TinyIoC;

namespace DALVIREN.Droid
{
    /// <summary>
    /// The app's process: the services the screens share, the platform side of the Core's app
    /// configuration (terms, forced update, rooted device, logout) and the deep-link state the
    /// splash hands to the main page.
    /// </summary>
    [Application]
    public class DALVIRENApplication : Application, IAppConfigHelperInteraction, IPlannedMessageInteraction
    {
        /// <summary>
        /// Set at the start of OnCreate and null before it; screens and dialogs reach the shared
        /// services through it.
        /// </summary>
        public static DALVIRENApplication Current { get; private set; }

        /// <summary>
        /// True while the terms screen is open, so the splash does not open a second one.
        /// </summary>
        public static bool IsTncActivityVisible { get; set; }

        /// <summary>
        /// Each read returns CopyWriteHelper.Instance(); the application keeps no copy of its own.
        /// </summary>
        public CopyWriteHelper LanguageHelper => CopyWriteHelper.Instance();
        public IValidation ValidationService { get; } = new ValidationManager();
        public IRestService RestService => APIHelper.GetInstance().RestService;
        public CommonUtility commonUtilityHelper { get; } = new CommonUtility();

        public AssaMobiKeys assaMobiKeys;
        public AssaMobiKeyApi assaMobiKeyApi;

        public PlannedMessageViewModel PlannedMessageInstance { get; private set; }

        // View models handed from a screen to the activity it starts.
        public ReservationDetailViewModel PriceBreakDownViewmodel { get; set; }
        public ReservationDetailViewModel AccountActivityeservationDetailView { get; set; }

        // Deep link state, set by the AppsFlyer listener and read by the main page.
        public bool IsFromDeepLink { get; set; }
        public string DeepLinkValue { get; set; }
        public string ReferralCode { get; set; }

        bool bannerDismissed;
        BannerPopupWindow banner;

        /// <summary>
        /// Locations of su binaries and of a Superuser app; any one of them existing counts as a
        /// rooted device.
        /// </summary>
        static readonly string[] SuPaths = { "/system/app/Superuser.apk", "/sbin/su", "/system/bin/su", "/system/xbin/su", "/data/local/xbin/su", "/data/local/bin/su", "/system/sd/xbin/su", "/system/bin/failsafe/su", "/data/local/su", "/su/bin/su" };

        public DALVIRENApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Current is set first so that code run by the following steps can already reach the
            // application.
            Current = this;
            TinyIoCContainer.Current.Register<IASRAlertView, DalvirenAlertView>();
            TinyIoCContainer.Current.Register<IASRAnallytics, AdobeAnalytics>();
            // Registers this object as the platform side of the app config, with version "1.0" and
            // platform "Android"; the config callbacks further down arrive through this
            // registration.
            AppConfigHelper.RegisterSingleton(this, "1.0", "Android");
            PlannedMessageInstance = new PlannedMessageViewModel(this);
            // The discard only reads Instance, which creates the mobile key helper and its vendor
            // service now rather than on first use.
            _ = DALVIREN.Droid.MobileKeys.AndroidMobileKeyHelper.Instance;
            // Not awaited: OnCreate returns before the config arrives, and any callback the config
            // triggers may run on a worker thread.
            Task.Run(() => AppConfigHelper.Current.GetLatestAppConfigAsync());
        }

        public void MoveToTnC()
        {
            IsTncActivityVisible = true;
            var intent = new Intent(this, typeof(DalvirenTermsActivity));
            // NewTask is needed because the activity is started from the application context, not
            // from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            StartActivity(intent);
        }

        public bool IsCurrentDeviceRooted()
        {
            // Returns true at the first path that exists; only the presence of these files is
            // checked.
            foreach (var path in SuPaths)
            {
                if (new Java.IO.File(path).Exists())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A rooted device gets a popup it cannot pass; OK closes the app.
        /// </summary>
        public void MoveToRootedScreenUpdate()
        {
            var lang = (LangForceUpdate)LanguageHelper.getLanguageData(new LangForceUpdate());
            // OK ends the process with exit code 0.
            ShowBlockingPopup(lang.Model_rooted_device_title, lang.Model_rooted_device_Message, lang.ButtonText, () => Java.Lang.JavaSystem.Exit(0));
        }

        public void InitialiseAppsFlyer(DalvirenTermsActivity activity)
        {
            AppsFlyerLib.Instance.SubscribeForDeepLink(new DeepLinkListener(activity));
            AppsFlyerLib.Instance.Init("APPSFLYER_DEV_KEY", new ConversionListener(activity), activity);
            AppsFlyerLib.Instance.Start(activity, "APPSFLYER_DEV_KEY");
        }

        public void IntializeMobileSdkAfterAcceptedTerms()
        {
            ACPCore.Start(new AdobeCallback());
        }

        public void InitializeJPushSdk()
        {
            JPushInterface.Init(this);
        }

        /// <summary>
        /// Clears the member's data (a forced logout sends no logout request) and opens the main
        /// page as a new task.
        /// </summary>
        public void LogoutApplication(bool forceLogout = false)
        {
            PreferenceDataHelper.Instance.ClearUserData(forceLogout);
            var intent = new Intent(this, typeof(MainPageScreen));
            // NewTask together with ClearTask removes every activity of the task, leaving the main
            // page as the only one, so Back cannot return to the member's screens.
            intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            StartActivity(intent);
        }

        public void ChangeLanguage(string language)
        {
            LanguageHelper.SetUpLanguageBundle(language);
            // Screens subscribed to LangModel reload their texts; if GetInstance gives null,
            // nothing is published.
            DALVIRENMessenger.GetInstance()?.Publish<LangModel>();
        }

        /// <summary>
        /// The device's language code in lower case, e.g. "en".
        /// </summary>
        public string GetDeviceLanguage()
        {
            // For example, a default locale of "en_US" gives "en", and "fr" alone gives "fr".
            return Java.Util.Locale.Default.ToString().Split('_')[0].ToLower();
        }

        /// <summary>
        /// An id for this installation, made on first use and kept in the preferences.
        /// </summary>
        public string GetDeviceId()
        {
            // The id is kept under the key "DeviceUniqueId". An empty or missing value makes a new
            // random UUID, which is stored before it is returned, so later calls give the same id.
            var deviceId = PreferenceDataHelper.Instance.GetStringFor("DeviceUniqueId");
            if (string.IsNullOrEmpty(deviceId))
            {
                deviceId = Java.Util.UUID.RandomUUID().ToString();
                PreferenceDataHelper.Instance.SetStringFor("DeviceUniqueId", deviceId);
            }
            return deviceId;
        }

        public string GetSafflokDeviceId()
        {
            // The same id without hyphens: a 36-character UUID becomes 32 hex digits.
            return GetDeviceId().Replace("-", string.Empty);
        }

        /// <summary>
        /// Null when no banner has been shown or when the banner's response has no url.
        /// </summary>
        public string PlannedMessageUrl => banner?._PlannedMessageResponse?.Url;

        public void DimissBannerCurrentForegound(bool dismissed)
        {
            // While this is true, PlannedMessageResult shows no banner; it stays set until this
            // method is called with false.
            bannerDismissed = dismissed;
        }

        public void UpdateEndpointAfterSuccessCheckout()
        {
            // Does nothing until assaMobiKeys has been set.
            assaMobiKeys?.UpdateEndpoint();
        }

        #region IAppConfigHelperInteraction
        public void ShowUpdatedTermsAndConditions()
        {
            // This check shares IsTncActivityVisible with MoveToTnC, so a second request while the
            // terms screen is open is dropped.
            if (IsTncActivityVisible)
            {
                return;
            }
            IsTncActivityVisible = true;
            var intent = new Intent(this, typeof(DalvirenTermsActivity));
            intent.AddFlags(ActivityFlags.NewTask);
            // Terms accepted before are shown again as updated terms.
            if (PreferenceDataHelper.Instance.GetBoolFor("AndroidTnC"))
            {
                intent.PutExtra("UpdatedData", "UpdatedData");
            }
            StartActivity(intent);
        }

        public void ShowForceApplicationUpdate()
        {
            var lang = (LangForceUpdate)LanguageHelper.getLanguageData(new LangForceUpdate());
            ShowBlockingPopup(lang.Force_update_title, lang.Force_update_desription, lang.ButtonText, () =>
            {
                // A market: link to this app's own package id, which opens its store page.
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + PackageName));
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            });
        }

        public void LogoutUser(bool forceLogout)
        {
            LogoutApplication(forceLogout);
        }

        public void AppConfigSuccess()
        {
        }

        public string LocalDeviceLanguage()
        {
            return GetDeviceLanguage();
        }

        public string LocalDeviceLocation()
        {
            var parts = Java.Util.Locale.Default.ToString().Split('_');
            // For example, "en_US" gives "US"; a locale with no country part, such as "en", gives
            // null.
            return parts.Length > 1 ? parts[1] : null;
        }

        public bool IsDeviceJailBroken()
        {
            return IsCurrentDeviceRooted();
        }

        public void ShowJailbrokenPopup()
        {
            MoveToRootedScreenUpdate();
        }

        public void NotificationStatusUpdated(bool status)
        {
        }

        public string GetDeviceModelName()
        {
            return Build.Model;
        }

        public string GetOSDetails()
        {
            return "Android " + Build.VERSION.Release;
        }
        #endregion

        public void PlannedMessageResult(bool canShowAnnouncement, PlannedMessageResponse response)
        {
            // A banner needs permission to show, no dismissal, a response and a current activity
            // that implements IBannerPopupWindow; if any of these is missing, the result is
            // dropped.
            var activity = CrossCurrentActivity.Current.Activity;
            if (!canShowAnnouncement || bannerDismissed || response == null || activity == null || !(activity is IBannerPopupWindow listener))
            {
                return;
            }
            activity.RunOnUiThread(() =>
            {
                // Any previous banner is hidden before the new one replaces it, so only one shows
                // at a time.
                banner?.HideDialog();
                banner = BannerPopupWindow.GetInstance(activity);
                banner.ShowAlert(response, listener);
                banner.ShowDialog();
            });
        }

        void ShowBlockingPopup(string title, string message, string buttonText, Action onButton)
        {
            // The popup is posted to the main looper so it can be requested from any thread,
            // including the config fetch started in OnCreate.
            new Handler(Looper.MainLooper).Post(() =>
            {
                // Falls back to the application itself when no activity is current.
                var context = (Context)CrossCurrentActivity.Current.Activity ?? this;
                // The dialog is not cancelable, so Back does not close it and the button is the
                // only way out.
                var dialog = new AlertDialog.Builder(context).SetCancelable(false).Create();
                dialog.SetTitle(title);
                dialog.SetMessage(message);
                dialog.SetButton((int)DialogButtonType.Positive, buttonText, (s, e) => onButton());
                dialog.Show();
            });
        }
    }
}

/*
 * Hosts an in-app web view that opens member pages of the rewards site, picking what to load from
 * the intent extras. OnCreate reads the extras into fields, builds a progress dialog, sets up the
 * web view and then the toolbar. A label extra chooses the loader. Most loaders fill a hidden
 * login form with the stored token, member id and a target path, and the page posts it to the
 * login exchange URL. It also shows a banner on network changes, offers back and forward buttons
 * for the web history, and returns an empty result when leaving a payment page.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using DALVIREN.Core;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;

using Xamarin.Essentials;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// Portrait is locked for this screen through the activity attribute.
    /// </summary>
    [Activity(Label = "Galrerel",
   Theme = "@style/MyTheme.SignInPage",
   ScreenOrientation = ScreenOrientation.Portrait)]

    public class RWDActivity : DalvirenBaseActivity, RWDActivityInterface
    {
        /// <summary>
        /// Chooses the page loader in InitializeView and the exit path in OnBackPressed; it falls
        /// back to "Galrerel" when the extra is missing, so it is never null.
        /// </summary>
        private string ActionBarLabel;
        private string LoadUrlStr;
        private string ConfirmationNo;
        private string VoucherSelectedCode;
        private string PropCodes;
        private string forceAppDownload;
        private string displayToChannel;
        private string BuyPointsTitleLabel;

        private AlertDialog mProgress;
        /// <summary>
        /// Starts empty so the hotel parameter of the offer query is blank, not null, when the
        /// extra is absent.
        /// </summary>
        private string LoadLoggedInOfferPropertiesList = "";
        #region UserControls
        private LinearLayout MoveButtonsLayout;
        private ImageView MoveBackButton, MoveForwardButton;
        private WebView RwdWebView;
        private LocalStorageUtility localStorage;
        #endregion UserControls
        private LangModel langModel;
        private ProgressBar activityProgressBar;
        /// <summary>
        /// A random id set in OnCreate and shared with the web view client, so log entries for this
        /// screen can be grouped.
        /// </summary>
        private string MessageIdForLogs = "";
        #region Toolbar UserControl
        private DalvirenCustomTextView ActionBarTitleText;
        private ImageView ActionBarBackButton;
        private RelativeLayout ActionBarBackground;
        #endregion
        #region No internet connection UserControl
        LinearLayout NoInternetLinearLayout;
        DalvirenCustomTextView NoInternetCustomTextView;
        private Handler NoInternetHandler;
        #endregion
        /// <summary>
        /// A self-submitting login form. The braced placeholders are swapped for the token, member
        /// id and target path before loading. The script posts the form on load, so the exchange
        /// URL receives the credentials and can go on to the action path.
        /// </summary>
        private string htmlData =@"<!DOCTYPE html>" +
            "<html lang=\"en\">" +
            "<head>" +
            "<meta charset=\"UTF-8\">" +
            " <title>Logging in</title>" +
            "</head>" +
            "<body>" +
            "<form method=\"POST\" id=\"dalviren-login-form\" action=\"" + DalvirenConfig.LoginExchangeUrl + "\">" +
            "<input type=\"text\" name=\"auth-token\" hidden=\"hidden\" value=\"{auth-token}\"/>" +
            "<input type=\"text\" name=\"member-id\" hidden=\"hidden\" value=\"{member-id}\"/>" +
            "<input type=\"text\" name=\"app-identifier\" hidden=\"hidden\" value=\"dalviren-mobile-application\"/>" +
            "<input type=\"text\" name=\"action-url\" hidden=\"hidden\" value=\"{action-url}\"/>" +
            "</form>" +
            "<script type=\"text/javascript\">" +
            "var form=window.document.getElementById(\"dalviren-login-form\");" +
            "form.submit();" +
            " </script>" +
            "</body>" +
            "</html>";

        /// <summary>
        /// The order of steps matters. mProgress must exist before InitializeView passes it to both
        /// web clients. InitializeView picks the loader from fields read from the extras. The
        /// network banner code uses the toolbar views, so it runs only after InitializeToolbar.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RwdActivity);
            langModel = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangModel());
            localStorage = LocalStorageUtility.GetInstance();
            MessageIdForLogs = DALVIRENLoger.RequestWebViewRandomString();
            if (Intent.GetStringExtra("ActionBarLabel") != null)
            {
                ActionBarLabel = Intent.GetStringExtra("ActionBarLabel");
            }
            else
            {
                ActionBarLabel = "Galrerel";
            }
            // LoadUrl takes precedence over ReservationNo. With neither, the home page for the
            // current language is used; for example "EN" gives a path segment "en/".
            if (Intent.GetStringExtra("LoadUrl") != null && !Intent.GetStringExtra("LoadUrl").Equals(""))
            {
                LoadUrlStr = Intent.GetStringExtra("LoadUrl");
            }
            else if (Intent.GetStringExtra("ReservationNo") != null && !Intent.GetStringExtra("ReservationNo").Equals(""))
            {
                ConfirmationNo = Intent.GetStringExtra("ReservationNo");
            }
            else
            {
                string currentLanguage = CopyWriteHelper.Instance().CurrentLanguage;
                LoadUrlStr = "https://www.stay-rewards.example/" + currentLanguage.ToLower() + "/";
            }

            //Voucher Details
            if (Intent.GetStringExtra("VoucherSelectedCode") != null && !Intent.GetStringExtra("VoucherSelectedCode").Equals(""))
            {
                VoucherSelectedCode = Intent.GetStringExtra("VoucherSelectedCode");
                PropCodes = Intent.GetStringExtra("PropCodes");
            }

            string homeScreenWebData;
            //Term Condition
            if (Intent.GetStringExtra("DalvirenTermsLoadingHtmlContent") != null)
            {
                homeScreenWebData = Intent.GetStringExtra("DalvirenTermsLoadingHtmlContent");
            }

            //LoadLoggedinOffer Feature Flag
            if (Intent.GetStringExtra("LoadLoggedinOfferPropertiesCodeList") != null && !Intent.GetStringExtra("LoadLoggedinOfferPropertiesCodeList").Equals(""))
            {
                LoadLoggedInOfferPropertiesList = Intent.GetStringExtra("LoadLoggedinOfferPropertiesCodeList");
            }

            if (Intent.GetStringExtra("forceAppDownload") != null && !Intent.GetStringExtra("forceAppDownload").Equals(""))
            {
                forceAppDownload = Intent.GetStringExtra("forceAppDownload");
            }
            else
            {
                forceAppDownload = "No";
            }

            if (Intent.GetStringExtra("displayToChannel") != null && !Intent.GetStringExtra("displayToChannel").Equals(""))
            {
                displayToChannel = Intent.GetStringExtra("displayToChannel");
            }

            if (Intent.GetStringExtra("BuypointsNavigation") != null && !Intent.GetStringExtra("BuypointsNavigation").Equals(""))
            {
                BuyPointsTitleLabel = Intent.GetStringExtra("BuypointsNavigation");
            }

            //For Continued Guest Learn More
            if (Intent.GetStringExtra("ContinueGuestLearnMore") != null && !Intent.GetStringExtra("ContinueGuestLearnMore").Equals(""))
            {
                string LoadLoggedInOfferStrPropList = Intent.GetStringExtra("ContinueGuestLearnMore");
                string currentLanguage = CopyWriteHelper.Instance().CurrentLanguage;
                LoadUrlStr = "https://www.stay-rewards.example" + string.Format("/{0}/{0}.small.html?", currentLanguage.ToLower());
                LoadUrlStr = LoadUrlStr + "discountCodeType=1&hotel=" + LoadLoggedInOfferPropertiesList + "&displayToChannel=" + displayToChannel + "&forceAppDownload=" + forceAppDownload;
            }
            ChangeStatusBarColor();
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetCancelable(false);
            builder.SetView(Resource.Layout.progress_bar);
            mProgress = builder.Create();
            mProgress.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            InitializeView();
            InitializeToolbar();
            // A missing connectivity helper counts as offline here, so the offline banner shows at
            // start.
            if (!(DalvirenConnectivityHelper.Current?.IsNetworkAvailable ?? false))
                UiForUnavailableInternetConnection();
            // This subscribes to an event on a shared helper, so the helper keeps a reference to
            // this activity until OnDestroy removes it.
            DalvirenConnectivityHelper.Current.NetworkConnectionChanged += OnNetworkConnectionChanged;

        }
        private void OnNetworkConnectionChanged(object sender, object e)
        {
            UiForUnavailableInternetConnection();
        }

        protected override void OnDestroy()
        {
            // Unsubscribing here lets the finished activity be freed and stops later network
            // changes from touching its views.
            DalvirenConnectivityHelper.Current.NetworkConnectionChanged -= OnNetworkConnectionChanged;
            base.OnDestroy();
        }

        /// <summary>
        /// Runs at start when offline and on every connectivity change. It shows a banner for the
        /// new state and hides it 3000 ms later. The delayed hide checks visibility first, so an
        /// earlier timer only hides a banner that is still on screen.
        /// </summary>
        public void UiForUnavailableInternetConnection()
        {
            if (NoInternetHandler == null)
            {
                // Created lazily and reused, so all delayed hides go to the same handler.
                NoInternetHandler = new Handler();
            }
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                NoInternetCustomTextView.Text = langModel?.Application_No_internet_connection;
                NoInternetLinearLayout.Visibility = ViewStates.Visible;
                NoInternetCustomTextView.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(Resource.Drawable.wifi_off), null, null, null);
                var runnable = new Java.Lang.Runnable(() =>
                {
                    if (NoInternetLinearLayout.Visibility == ViewStates.Visible)
                    {
                        NoInternetLinearLayout.Visibility = ViewStates.Gone;
                    }
                });
                NoInternetHandler.PostDelayed(runnable, 3000);
            }
            else
            {
                // When the network is back, this resets the toolbar title, colors and back button
                // to the values InitializeToolbar set. A buy points label still wins over the
                // default title.
                ActionBarTitleText.Text = langModel.web_view_title_galrerel_star_rewards;
                if (!string.IsNullOrEmpty(BuyPointsTitleLabel))
                {
                    ActionBarTitleText.Text = BuyPointsTitleLabel;
                }
                ActionBarBackButton.Visibility = ViewStates.Visible;
                this.Window.SetStatusBarColor(new Color(GetColor(Resource.Color.dalviren_red)));
                ActionBarTitleText.SetTextColor(new Color(GetColor(Resource.Color.dalvirenBurgundy)));
                ActionBar.SetBackgroundDrawable(new ColorDrawable(Color.White));
                ActionBarTitleText.SetBackgroundColor(new Color(GetColor(Resource.Color.dalviren_red)));

                NoInternetCustomTextView.Text = "Your internet connection is restored";
                NoInternetLinearLayout.Visibility = ViewStates.Visible;
                NoInternetCustomTextView.SetCompoundDrawablesWithIntrinsicBounds(GetDrawable(Resource.Drawable.wifi_on), null, null, null);
                var runnable = new Java.Lang.Runnable(() =>
                {
                    if (NoInternetLinearLayout.Visibility == ViewStates.Visible)
                    {
                        NoInternetLinearLayout.Visibility = ViewStates.Gone;
                    }
                });
                NoInternetHandler.PostDelayed(runnable, 3000);
            }
        }

        private void ChangeStatusBarColor()
        {
            // Setting the status bar color needs API 21 or later, so older devices keep the theme
            // color.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }
            Window window = Window;
            // The bar background is drawn by the window only with this flag. Clearing the
            // translucent flag lets the color show.
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            window.SetStatusBarColor(new Color(GetColor(Resource.Color.dalviren_red)));
        }


        /// <summary>
        /// Replaces the action bar with a custom view. The title is the localized default, or the
        /// buy points label when one was passed.
        /// </summary>
        private void InitializeToolbar()
        {
            ActionBar.SetBackgroundDrawable(new ColorDrawable(Color.White));
            var inflator = LayoutInflater.From(this);
            var actionBarView = inflator.Inflate(Resource.Layout.WebViewActionBar, null);
            ActionBar.DisplayOptions = ActionBarDisplayOptions.ShowCustom;
            ActionBar.CustomView = actionBarView;

            ActionBarBackground = actionBarView.FindViewById<RelativeLayout>(Resource.Id.dalvirenActionBarLayout);
            ActionBarTitleText = actionBarView.FindViewById<DalvirenCustomTextView>(Resource.Id.dalvirenActionBarTitle);
            ActionBarTitleText.Text = langModel.web_view_title_galrerel_star_rewards;
            if (!string.IsNullOrEmpty(BuyPointsTitleLabel))
            {
                ActionBarTitleText.Text = BuyPointsTitleLabel;
            }
            ActionBarBackButton = actionBarView.FindViewById<ImageView>(Resource.Id.rwdBackButton);

            ActionBarBackButton.SetImageDrawable(GetDrawable(Resource.Drawable.Back_Button_Red));
            ActionBarBackButton.Clickable = true;
            // The toolbar back button goes through OnBackPressed, so the payment rule applies
            // there too.
            ActionBarBackButton.Click += (object sender, EventArgs e) =>
            {
                OnBackPressed();
            };
        }

        /// <summary>
        /// On a payment page, leaving returns Ok with an empty TransactionId to the caller instead
        /// of the default back action; other labels use the default.
        /// </summary>
        public override void OnBackPressed()
        {
            if (ActionBarLabel.Equals("Payment"))
            {
                Intent intent = new Intent();
                intent.PutExtra("TransactionId", "");
                SetResult(Result.Ok, intent);
                Finish();
            }

            else
            {
                base.OnBackPressed();
            }
        }

        /// <summary>
        /// Sets up the web view and both clients, then loads content by label: six known labels
        /// each have a loader, and any other label loads LoadUrlStr directly. The history buttons
        /// start hidden until OnWebViewMoveBackForward shows them.
        /// </summary>
        private void InitializeView()
        {
            activityProgressBar = FindViewById<ProgressBar>(Resource.Id.activityIndicatorPb);
            NoInternetLinearLayout = FindViewById<LinearLayout>(Resource.Id.no_internet_linear_layout);
            NoInternetCustomTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.no_internet_innerText);

            RwdWebView = FindViewById<WebView>(Resource.Id.rwdWV);
            RwdWebView.Settings.JavaScriptEnabled = true;
            RwdWebView.Settings.LoadWithOverviewMode = true;
            RwdWebView.Settings.UseWideViewPort = true;
            // The page gets a custom user agent string in place of the default one.
            RwdWebView.Settings.UserAgentString = "DALVIREN-Mobile-RWD";
            RwdWebView.Settings.DomStorageEnabled = true;
            RwdWebView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            RwdWebView.Settings.SetPluginState(WebSettings.PluginState.On);
            RwdWebView.SetLayerType(LayerType.Hardware, null);
            RwdWebView.SetWebViewClient(new DALVIRENWebViewClient(activityProgressBar, mProgress, ActionBarLabel, this, this, MessageIdForLogs));
            RwdWebView.SetWebChromeClient(new DALVIRENWebViewChromClient(mProgress, ActionBarLabel, this));
            // With multiple windows on, links that open a new window go to the chrome client's
            // OnCreateWindow and leave the app.
            RwdWebView.Settings.SetSupportMultipleWindows(true);

            MoveButtonsLayout = FindViewById<LinearLayout>(Resource.Id.moveButtonsLayout);
            MoveBackButton = FindViewById<ImageView>(Resource.Id.pageMoveLeftButton);
            MoveForwardButton = FindViewById<ImageView>(Resource.Id.pageMoveRightButton);
            MoveBackButton.Clickable = true;
            MoveBackButton.Click += (object sender, EventArgs e) =>
            {
                RwdWebView.GoBack();
            };
            MoveForwardButton.Clickable = true;
            MoveForwardButton.Click += (object sender, EventArgs e) =>
            {
                RwdWebView.GoForward();
            };

            activityProgressBar.Visibility = ViewStates.Visible;

            if (ActionBarLabel.Equals("BookFragment"))
            {
                LoadBookWebView();
            }
            else if (ActionBarLabel.Equals("ModifyBooking"))
            {
                LoadModifyBookingWebView();
            }
            else if (ActionBarLabel.Equals("VoucherFragment"))
            {
                LoadVoucherData();
            }
            else if (ActionBarLabel.Equals("TncContentDialog"))
            {
                LoadTncContentData();
            }
            else if (ActionBarLabel.Equals("LoadLoggedinOffer"))
            {
                LoadLoggedInOfferData();
            }
            else if (ActionBarLabel.Equals("BenefitsLoginExchange"))
            {
                LoadBenefitsPage();
            }
            else
            {
                DALVIRENLoger.LogWebViewInformation(LoadUrlStr, MessageIdForLogs, DALVIRENLoger.Status.SUCCESS, "");
                RwdWebView.LoadUrl(LoadUrlStr);
            }

            MoveButtonsLayout.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Posts to the reservation page for ConfirmationNo. For example, with language "en" and
        /// number 123 the path is /en/booking/property-listing/manage-reservation?confirmNo=123.
        /// </summary>
        private void LoadModifyBookingWebView()
        {
            UserInfo userInfo = localStorage.GetUserInfo();
            // The first Replace removes each placeholder. Only one loader runs per OnCreate, so
            // the template is filled once.
            htmlData = htmlData.Replace("{auth-token}", userInfo.token);
            htmlData = htmlData.Replace("{member-id}", userInfo.profile.memberId);
            string currentLanguage = CopyWriteHelper.Instance().CurrentLanguage.ToLower();
            var urlData = string.Format("/{0}/booking/property-listing/manage-reservation?confirmNo={1}", currentLanguage, ConfirmationNo);
            htmlData = htmlData.Replace("{action-url}", string.Format("{0}", urlData));

            // The token is masked before logging so it does not reach the log. The unmasked form
            // goes to the web view.
            DALVIRENLoger.LogWebViewInformation(HideAuthToken(htmlData, userInfo.token), MessageIdForLogs, DALVIRENLoger.Status.SUCCESS, "");
            RwdWebView.LoadData(htmlData, "text/html", "UTF-8");
        }

        /// <summary>
        /// Posts to the booking page for the current language, for example /en/en.small.html.
        /// </summary>
        private void LoadBookWebView()
        {
            localStorage = LocalStorageUtility.GetInstance();
            UserInfo userInfo = localStorage.GetUserInfo();
            htmlData = htmlData.Replace("{auth-token}", userInfo.token);
            htmlData = htmlData.Replace("{member-id}", userInfo.profile.memberId);
            string currentLanguage = CopyWriteHelper.Instance().CurrentLanguage.ToLower();
            htmlData = htmlData.Replace("{action-url}", string.Format("/{0}/{0}.small.html", currentLanguage));

            DALVIRENLoger.LogWebViewInformation(HideAuthToken(htmlData, userInfo.token), MessageIdForLogs, DALVIRENLoger.Status.SUCCESS, "");
            RwdWebView.LoadData(htmlData, "text/html", "UTF-8");
        }

        /// <summary>
        /// Opens the booking page with a voucher discount. It adds a hotel filter only when
        /// PropCodes is set and not empty, for example
        /// /en/en.small.html?discountCodeType=5&amp;discountCode=V1&amp;hotel=H1.
        /// </summary>
        private void LoadVoucherData()
        {
            localStorage = LocalStorageUtility.GetInstance();
            UserInfo userInfo = localStorage.GetUserInfo();
            htmlData = htmlData.Replace("{auth-token}", userInfo.token);
            htmlData = htmlData.Replace("{member-id}", userInfo.profile.memberId);
            string currentLanguage = CopyWriteHelper.Instance().CurrentLanguage.ToLower();

            if (PropCodes != null && PropCodes.Length != 0)
            {
                htmlData = htmlData.Replace("{action-url}", string.Format("/{0}/{0}.small.html?discountCodeType=5&discountCode={1}&hotel={2}", currentLanguage, VoucherSelectedCode, PropCodes));
            }
            else
            {
                htmlData = htmlData.Replace("{action-url}", string.Format("/{0}/{0}.small.html?discountCodeType=5&discountCode={1}", currentLanguage, VoucherSelectedCode));
            }

            DALVIRENLoger.LogWebViewInformation(HideAuthToken(htmlData, userInfo.token), MessageIdForLogs, DALVIRENLoger.Status.SUCCESS, "");
            RwdWebView.LoadData(htmlData, "text/html", "UTF-8");
        }

        /// <summary>
        /// Opens the booking page with the offer hotels, channel and download flag as query values;
        /// a missing extra gives an empty value.
        /// </summary>
        private void LoadLoggedInOfferData()
        {
            localStorage = LocalStorageUtility.GetInstance();
            UserInfo userInfo = localStorage.GetUserInfo();
            htmlData = htmlData.Replace("{auth-token}", userInfo.token);
            htmlData = htmlData.Replace("{member-id}", userInfo.profile.memberId);
            string currentLanguage = CopyWriteHelper.Instance().CurrentLanguage.ToLower();
            htmlData = htmlData.Replace("{action-url}", string.Format("/{0}/{0}.small.html?discountCodeType=1&hotel={1}&displayToChannel={2}&forceAppDownload={3}", currentLanguage, LoadLoggedInOfferPropertiesList, displayToChannel, forceAppDownload));

            DALVIRENLoger.LogWebViewInformation(HideAuthToken(htmlData, userInfo.token), MessageIdForLogs, DALVIRENLoger.Status.SUCCESS, "");
            RwdWebView.LoadData(htmlData, "text/html", "UTF-8");
        }

        /// <summary>
        /// Posts to the member benefits page for the current language.
        /// </summary>
        private void LoadBenefitsPage()
        {
            localStorage = LocalStorageUtility.GetInstance();
            UserInfo userInfo = localStorage.GetUserInfo();
            htmlData = htmlData.Replace("{auth-token}", userInfo.token);
            htmlData = htmlData.Replace("{member-id}", userInfo.profile.memberId);
            string currentLanguage = CopyWriteHelper.Instance().CurrentLanguage.ToLower();
            htmlData = htmlData.Replace("{action-url}", string.Format("/{0}/member/benefits.html", currentLanguage));

            DALVIRENLoger.LogWebViewInformation(HideAuthToken(htmlData, userInfo.token), MessageIdForLogs, DALVIRENLoger.Status.SUCCESS, "");
            RwdWebView.LoadData(htmlData, "text/html", "UTF-8");

        }

        /// <summary>
        /// Shows terms text from the locally stored app config, not from the network.
        /// </summary>
        private void LoadTncContentData()
        {
            AppConfigOutput appConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();
            string content = appConfigOutput.appTncContent;

            string data = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Strict//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-strict.dtd\"> <html xmlns=\"http://www.w3.org/1999/xhtml\" xml:lang=\"en\" lang=\"en\"> <head> <meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" /> <meta name=\"viewport\" content=\"width=device-width, initial-scale=0.1, maximum-scale=0.1,target-densityDpi=device-dpi\" /> <link rel=\"stylesheet\" type=\"text/css\" href=\"style.css\" /> </head> <body>" + content + "</body> </html>";
            // The viewport pins the scale at 1.0 and turns off user zoom.
            data = "<html>\r\n<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' ></head>\r\n<body>" + content + "</body </html>";
            // With a null base URL, relative links in the content have no site to resolve against.
            RwdWebView.LoadDataWithBaseURL(null, data, "text/html", "UTF-8", null);
        }

        /// <summary>
        /// Every occurrence of the token becomes "***". A null or empty token returns the data
        /// unchanged, since string.Replace throws on a null or empty old value.
        /// </summary>
        private string HideAuthToken(string data, string token)
        {
            return string.IsNullOrEmpty(token) ? data : data.Replace(token, "***");
        }

        /// <summary>
        /// Part of the activity's interface, so it can be called from outside. It hides the history
        /// bar when the page can go neither way, and otherwise shows it. Each button is then
        /// enabled, with its active or disabled icon, by whether that direction is possible.
        /// </summary>
        public void OnWebViewMoveBackForward()
        {
            bool removeBothButtons = false;
            if (!RwdWebView.CanGoBack() && !RwdWebView.CanGoForward())
            {
                MoveButtonsLayout.Visibility = ViewStates.Gone;
                removeBothButtons = true;
            }
            else
            {

                MoveButtonsLayout.Visibility = ViewStates.Visible;
            }

            if (RwdWebView.CanGoForward())
            {
                MoveForwardButton.Enabled = true;
                MoveForwardButton.SetImageResource(Resource.Drawable.icon_chevron_right);
            }
            else
            {
                MoveForwardButton.Enabled = false;
                MoveForwardButton.SetImageResource(Resource.Drawable.icon_chevron_right_disabled);

            }
            if (RwdWebView.CanGoBack())
            {
                MoveBackButton.Enabled = true;
                MoveBackButton.SetImageResource(Resource.Drawable.icon_chevron_left);


            }
            else
            {
                MoveBackButton.Enabled = false;
                MoveBackButton.SetImageResource(Resource.Drawable.icon_chevron_left_disabled);

            }
        }

        public void ShowPopupsonActivity(string data)
        {
            ShowPopUps(data);
        }

        /// <summary>
        /// Shows the text in a dialog whose message can be selected and copied.
        /// </summary>
        private void ShowPopUps(string data)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetMessage(data);
            builder.SetTitle("Selectable text");
            builder.SetCancelable(true);
            builder.SetPositiveButton("Ok", (c, ev) =>
            {
                builder.Dispose();
            });
            AlertDialog alert = builder.Create();
            alert.Show();
            try
            {
                // The message view exists only after Show builds the dialog, so the lookup comes
                // after it. If the lookup fails, the error is ignored and the dialog stays with
                // plain text.
                View messageView = alert.FindViewById(global::Android.Resource.Id.Message);
                if (messageView is TextView messageText)
                {
                    messageText.SetTextIsSelectable(true);
                }
            }
            catch (Exception)
            {
             
            }
        }
    }
}

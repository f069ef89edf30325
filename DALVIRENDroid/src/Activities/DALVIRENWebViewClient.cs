/*
 * Drives an Android WebView that hosts booking pages, keeping it hidden behind a progress bar
 * while a page loads, except on payment gateway pages. When a payment callback URL is reached, it
 * ends the hosting activity and passes that URL back as the result. When a page finishes, it logs
 * the URL, injects JavaScript chosen by URL substring, dismisses the progress dialog, shows the
 * view and notifies the activity interface. The constructor must supply every object these
 * callbacks read later.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Webkit;
using Android.Widget;
using Android.Views;
using Android.Content;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities
{
    public class DALVIRENWebViewClient : WebViewClient
    {
        /// <summary>
        /// Optional dialog, dismissed in OnPageFinished only when it is non-null and showing.
        /// </summary>
        AlertDialog mProgress;
        /// <summary>
        /// Must be non-null whenever a started URL contains transaction_id, since Equals is called
        /// on it there.
        /// </summary>
        string ActionBarLabel;
        Activity activity;
        ProgressBar ActivityProgressBar;
        /// <summary>
        /// Script that builds a style element with fixed rules for the search residence block and
        /// appends it to document.head.
        /// </summary>
        public static string jsheader = "var style = document.createElement('style'); style.innerHTML = '.dft-booking-scroll-search .search-residence { height: 41px;padding-top: 10px;background-color: #526766;font-family: Playfair Display;font-weight: 700;line-height: 20px;text-align: center;}'; document.head.appendChild(style);";
        /// <summary>
        /// Static field, so this concatenation runs once at type initialization; it is read only by
        /// injectCSS.
        /// </summary>
        public static string evalJSWebviews = jsheader + RWDJsHelper.GetInstance().FAQ_Benifit_TnC;
        /// <summary>
        /// Notified once at the end of every OnPageFinished call.
        /// </summary>
        RWDActivityInterface rwdinterface;
        /// <summary>
        /// Message id attached to each success log entry.
        /// </summary>
        string LogsMessageId;
        /// <summary>
        /// Every SSL error cancels the load, so no page with a certificate error is ever shown.
        /// </summary>
        public override void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error)
        {
            handler.Cancel();
        }
        public DALVIRENWebViewClient(ProgressBar activityProgressBar, AlertDialog progressDialog, string actionBarLabel, Activity activity, RWDActivityInterface rwdinterface, string messagelogsid)
        {
            mProgress = progressDialog;
            ActionBarLabel = actionBarLabel;
            this.activity = activity;
            ActivityProgressBar = activityProgressBar;
            this.rwdinterface = rwdinterface;
            LogsMessageId = messagelogsid;
        }

        public override void OnPageStarted(WebView view, string url, Bitmap favicon)
        {

            base.OnPageStarted(view, url, favicon);

            // Gateway pages are visible while loading; any other page stays hidden until
            // OnPageFinished makes it visible.
            if (url != null && url.Contains("reddotpayment.com"))
            {
                view.Visibility = ViewStates.Visible;
                ActivityProgressBar.Visibility = ViewStates.Invisible;
            }
            else
            {
                view.Visibility = ViewStates.Invisible;
                ActivityProgressBar.Visibility = ViewStates.Visible;
            }
            if (url != null)
            {
                // All three conditions must hold. For example, a URL with lodging/odx/mobile/ and
                // transaction_id under the label "Payment" ends the activity with Result.Ok and
                // puts the full URL under "TransactionId". The same URL under another label just
                // loads.
                if (url.Contains("transaction_id") && ActionBarLabel.Equals("Payment") && url.Contains("lodging/odx/mobile/"))
                {
                    Intent intent = new Intent();
                    intent.PutExtra("TransactionId", url);
                    activity.SetResult(Result.Ok, intent);
                    ActivityProgressBar.Visibility = ViewStates.Gone;
                    activity.Finish();
                }
            }

        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            // Success is logged for each finished URL except gateway and callback pages.
            if (url != null && !url.Contains("reddotpayment.com") && !url.Contains("lodging/odx/mobile/"))
            {
                DALVIRENLoger.LogWebViewInformation("", LogsMessageId, DALVIRENLoger.Status.Success, url);
            }
            // From API level 19, scripts run through EvaluateJavascript. On older levels, some
            // scripts are passed to LoadUrl instead.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 19)
            {
                // Branches are tested in order and the first match wins, with case-sensitive
                // matching. A URL containing both property-listing and cancel-reservation skips
                // the listing branch and gets the cancel script.
                if (url.Contains("/en.small.html") || url.Contains("zh.small.html"))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                }
                else if (url.Contains("booking-journey"))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                    string js = RWDJsHelper.GetInstance().getRoomListJs() + RWDJsHelper.GetInstance().getPayment() + RWDJsHelper.GetInstance().getPaymentConfirm();
                    view.EvaluateJavascript(js, null);
                }
                else if (url.Contains("property-listing") && !url.Contains("cancel-reservation"))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getRoomListJs(), null);
                }
                else if (url.Contains("manage-reservation"))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                }
                else if (url.Contains("cancel-reservation".ToLower()))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getCancelBookingJs(), null);
                }
                else if (url.Contains("booking-confirmation".ToLower()))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getBookingConfirm() + RWDJsHelper.GetInstance().getSerachJs(), null);
                }
                else if (url.Contains("member/buy-points".ToLower()))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getBenefitsFAQJS(), null);
                }
                else
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                }
            }
            else
            {
                // Unlike the branch above, only the English small page is matched here; a
                // zh.small.html URL falls through.
                if (url.Contains("/en.small.html"))
                {
                    view.LoadUrl(RWDJsHelper.GetInstance().getSerachJs());
                }
                else if (url.Contains("booking-journey"))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                    string js = RWDJsHelper.GetInstance().getRoomListJs() + RWDJsHelper.GetInstance().getPayment() + RWDJsHelper.GetInstance().getPaymentConfirm();
                    view.LoadUrl(js);
                }
                else if (url.Contains("property-listing") && !url.Contains("cancel-reservation"))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                    view.LoadUrl(RWDJsHelper.GetInstance().getRoomListJs());
                }
                else if (url.Contains("manage-reservation"))
                {
                    view.LoadUrl(RWDJsHelper.GetInstance().getSerachJs());
                }
                else if (url.Contains("cancel-reservation".ToLower()))
                {
                    view.LoadUrl(RWDJsHelper.GetInstance().getCancelBookingJs());
                }
                else if (url.Contains("booking-confirmation".ToLower()))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getBookingConfirm() + RWDJsHelper.GetInstance().getSerachJs(), null);
                }
                // This is a separate if, not part of the chain above. So every page that is not
                // buy-points also gets the search script: a cancel-reservation page runs the
                // cancel script and then the search script.
                if (url.Contains("member/buy-points".ToLower()))
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getBenefitsFAQJS(), null);
                }
                else
                {
                    view.EvaluateJavascript(RWDJsHelper.GetInstance().getSerachJs(), null);
                }
            }

            // Cleanup runs after script injection, whichever branch ran.
            if (mProgress != null && mProgress.IsShowing)
            {
                mProgress.Dismiss();
            }
            view.Visibility = ViewStates.Visible;
            ActivityProgressBar.Visibility = ViewStates.Gone;
            // Called only after the view is made visible and the progress bar is removed.
            rwdinterface.OnWebViewMoveBackForward();
        }

        /// <summary>
        /// Defers only to the base implementation.
        /// </summary>
        public override void OnLoadResource(WebView view, string url)
        {
            base.OnLoadResource(view, url);
        }


        /// <summary>
        /// Loads the combined style-and-helper script through LoadUrl; the url argument is not
        /// read.
        /// </summary>
        private void injectCSS(WebView view, String url)
        {
            view.LoadUrl(evalJSWebviews);
        }




    }
}

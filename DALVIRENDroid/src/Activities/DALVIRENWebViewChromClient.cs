/*
 * Hands links that a page in the web view tries to open in a new window to another app. It reads
 * the URL from the last hit test on the web view, opens it with a view intent and logs the stack
 * trace of any failure.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace DALVIREN.Droid.Activities
{
    public class DALVIRENWebViewChromClient : WebChromeClient
    {
        private AlertDialog mProgress;
        private string ActionBarLabel;
        private Activity activity;
        public DALVIRENWebViewChromClient(AlertDialog progressDialog, string actionBarLabel, Activity activity)
        {
            mProgress = progressDialog;
            ActionBarLabel = actionBarLabel;
            this.activity = activity;
        }
        /// <summary>
        /// Every branch returns false, so the web view never builds a new window. A link with an
        /// empty or missing URL, or one that no app can open, does nothing beyond the log.
        /// </summary>
        public override bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Android.OS.Message resultMsg)
        {
            // The hit test result belongs to the element the user last tapped, so its Extra holds
            // a link URL only when the tap was on a link.
            WebView.HitTestResult result = view.GetHitTestResult();
            string url = result?.Extra;
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                    activity.StartActivity(intent);
                    return false;
                }
                catch (Exception ex)
                {
                    Core.Helpers.DALVIRENLoger.WriteLine(ex.StackTrace);
                    return false;
                }
            }
            return false;
        }
    }
}

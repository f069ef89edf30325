/*
 * Handles AppsFlyer deep-link results and records usable links on the application object. The
 * result status is checked first. Not-found and error results are only logged. For a found link,
 * it reads the optional deep_link_sub1 referral code from the click event and logs the link and
 * whether it was deferred. Then it publishes the link value and referral code to
 * DALVIRENApplication.Current. The terms-activity and main-page fields are not read in the code
 * shown.
 */
using System;
using Android.Util;
using DALVIREN.Droid.Activities;
using Com.Appsflyer.Deeplink;
using Org.Json;

namespace DALVIREN.Droid
{
    public class DeepLinkListener : Java.Lang.Object, IDeepLinkListener
    {
        private SplashScreenActivity splashScreenActivity;
        private DalvirenTermsActivity dalviRenTermsActivity;
        private MainPageScreen mainPageScreenActivity;
        /// <summary>
        /// This is an instance field only written when sub1 is present, so a later link on the same
        /// listener without sub1 keeps the earlier code.
        /// </summary>
        private string ReferralCode;
        public DeepLinkListener(SplashScreenActivity activity)
        {
            splashScreenActivity = activity;
        }
        public DeepLinkListener(DalvirenTermsActivity activity)
        {
            dalviRenTermsActivity = activity;
        }
        public void OnDeepLinking(DeepLinkResult deepLinkResult)
        {
            DeepLinkResult.Status dlStatus = deepLinkResult.GetStatus();

            if (dlStatus == DeepLinkResult.Status.Found)
            {
                Log.Info("TAG", "Deep link found");
            }
            else if (dlStatus == DeepLinkResult.Status.NotFound)
            {
                Log.Info("TAG", "Deep link not found");
                return;
            }
            else
            {
                // dlStatus == DeepLinkResult.Status.Error
 
               var dlError = deepLinkResult.GetError();
               Log.Info("TAG", "There was an error getting Deep Link data: " + dlError);
                return;
            }
            // Deep link object
            Com.Appsflyer.Deeplink.DeepLink dl = deepLinkResult.DeepLink;

            JSONObject clickEvent = dl.ClickEvent;
               if(clickEvent.Has("deep_link_sub1"))
                {

                    ReferralCode = dl.GetStringValue("deep_link_sub1");
                    Log.Info("TAG", "The deep_link_sub1 value is" + ReferralCode);

                } else
                {
                    Log.Info("TAG", "TThe deep_link_sub1 value is NOT FOUND");
                }
     
            // If formatting the link throws, the handler logs and returns before any application
            // state is set.
            try
            {
               Log.Info("TAG", "The DeepLink data is: " + dl.ToString());
            }
            catch (System.Exception)
            {
                Log.Info("TAG", "DeepLink data came back null");
                return;
            }

            bool isDeferred = (bool)dl.IsDeferred();
            if (isDeferred == true)
            {
                Log.Info("TAG", "This is a deferred deep link");
            }
            else
            {
                Log.Info("TAG", "This is a direct deep link");
            }

            // The three application properties are set together only when a non-empty link value
            // exists. ReferralCode may still be null here.
            if (!string.IsNullOrEmpty(dl.DeepLinkValue))
            {
                DALVIRENApplication.Current.IsFromDeepLink = true;
                DALVIRENApplication.Current.DeepLinkValue = dl.DeepLinkValue;
                DALVIRENApplication.Current.ReferralCode = ReferralCode;
            }
        }
    }
}

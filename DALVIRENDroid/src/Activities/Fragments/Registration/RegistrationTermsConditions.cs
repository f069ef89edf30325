/*
 * Shows a block of HTML terms in a web view inside the registration form activity and swaps the
 * activity's action bar title while the terms are on screen. OnCreateView sets the bar to the
 * terms title, binds the web view and loads the trimmed HTML. OnDestroy puts the registration form
 * title back. InitializeViews must run before InitializeData, because loading needs the web view
 * field that InitializeViews assigns.
 */
using System;

using Android.OS;
using Android.Support.V4.App;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Models;
using Android.Content;
using DALVIREN.Core.Configurations;
using Android.Views;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    public class RegistrationTermsConditions : Fragment
    {
        private WebView ContentTextWebView;
        private string VoucherTermsContent, TopbarTitle;
        private string RegistrationFormTitle;
        private ReservationRegistrationFormActivity RegistrationFormActivity;

        /// <summary>
        /// The HTML and both titles are held only in fields of this instance.
        /// </summary>
        public RegistrationTermsConditions(string htmlContent, ReservationRegistrationFormActivity reservationRegistrationFormActivity, string TncTitle, string RegistrationFormTitle)
        {
            this.VoucherTermsContent = htmlContent;
            this.RegistrationFormActivity = reservationRegistrationFormActivity;
            this.TopbarTitle = TncTitle;
            this.RegistrationFormTitle = RegistrationFormTitle;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflating with a null parent means no layout params from a container are applied to
            // the root view.
            View view = inflater.Inflate(Resource.Layout.info_modal_fragment_layout, null);
            
            
                // Without a host activity reference, the title change is skipped and the content
                // still loads.
                if (RegistrationFormActivity != null)
                {
                    RegistrationFormActivity.ChangeActionBarForRedemed(TopbarTitle);
                }
            InitializeViews(view);
            InitializeData();

            return view;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            RegistrationFormActivity?.ChangeActionBarForRegistraionForm(RegistrationFormTitle); 
        }

        private void InitializeViews(View view)
        {
            ContentTextWebView = view.FindViewById<WebView>(Resource.Id.web_view);
        }

        /// <summary>
        /// Null content leaves the web view blank. Otherwise the field is overwritten with its
        /// trimmed form and then loaded as UTF-8 HTML with no base URL and no history URL.
        /// </summary>
        private void InitializeData()
        {
            if (VoucherTermsContent != null)
            {
                VoucherTermsContent = VoucherTermsContent.Trim();
                ContentTextWebView.LoadDataWithBaseURL(null, VoucherTermsContent, "text/html", "UTF-8", null);
            }
        }
    }
}

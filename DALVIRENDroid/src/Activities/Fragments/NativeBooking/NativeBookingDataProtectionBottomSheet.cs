/*
 * Shows the personal data protection notice and asks the user to agree to it. The title, checkbox
 * message and OK label come from the view model's Language strings, and the notice itself is HTML
 * from GetPdpaContent loaded into a WebView. OK starts disabled and follows the checkbox; pressing
 * it reports the checkbox state to the summary and payment listener and leaves the screen. The
 * cross leaves without reporting. The status bar is made transparent while this screen shows and
 * set back to the primary colour when it is destroyed.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using Java.Lang;
using Plugin.CurrentActivity;
using Refractored.Controls;
using System.Diagnostics;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// dataprotectionbottom sheet
    /// </summary>
    public class NativeBookingDataProtectionBottomSheet : Android.Support.V4.App.Fragment
    {
        #region Private Fields

        /// <summary>
        /// close button 
        /// </summary>
        private ImageView DialogCrossButton;

        private DalvirenCustomTextView DataProtectionTitle, CheckBoxMsgTV;

        private Context mContext;

        // CHECK BOX TO AGREE TO PDPA POLICY
        private CheckBox AgreeCheckBox;

        private DalvirenCustomButton OkButton;

        /// <summary>
        /// Renders the HTML notice; its content is loaded in InitializeData.
        /// </summary>
        private Android.Webkit.WebView DescriptionWV;

        /// <summary>
        /// Receives the consent result through UpdatePersonalDataConsentSelection when OK is
        /// pressed.
        /// </summary>
        private INativeBookingSummaryPaymentFragment SummaryListener;

        // VIEW MODEL FOR FETCHING DATA TO THIS SCREEN
        NativeBookingViewModel nativebookingviewmodel;

        private int containerViewId;

        private NativeBookingPersonalDataProtectionResponse response;

        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the arguments; the views are bound in OnCreateView.
        /// </summary>
        public NativeBookingDataProtectionBottomSheet(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, INativeBookingSummaryPaymentFragment summaryPaymentListener, NativeBookingPersonalDataProtectionResponse response1)
        {
            this.nativebookingviewmodel = nativebookingviewmodel1;
            this.containerViewId = containerViewId1;
            this.SummaryListener = summaryPaymentListener;
            this.response = response1;
        }
        #endregion

        #region OnCreate Override
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        #endregion

        #region On Create View
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.data_protection_screen, container, false);

            // InitializeData must follow InitializeView because it writes into the views found
            // there.
            InitializeView(view);

            InitializeData();

            ChangeStatusBarColor();

            return view;
        }
        #endregion

        #region Initializations
        private void InitializeView(View view)
        {
            // CROSS BUTTON LISTENER
            DialogCrossButton = view.FindViewById<ImageView>(Resource.Id.cross_button);
            DialogCrossButton.Clickable = true;
            DialogCrossButton.Click += CloseButton_Click;

            // TITLE TEXT
            DataProtectionTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.data_protection_title);

            // CONTENT OF THE DATA PROTECTION NOTICE
            DescriptionWV = view.FindViewById<Android.Webkit.WebView>(Resource.Id.data_protection_wv);

            // CHECK BOX MESSAGE
            CheckBoxMsgTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.check_box_message);

            // CHECK BOX AGRREMNT
            AgreeCheckBox = view.FindViewById<CheckBox>(Resource.Id.agree_checkbox);
            // Grey message text is the unticked look, matching the else branch of
            // AgreeCheckBox_CheckedChange.
            CheckBoxMsgTV.SetTextColor(Color.ParseColor("#696969"));

            // OK BUTTON 
            OkButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ok_button);
            OkButton.Click += OkButton_Click;
            // Starts disabled so consent cannot be confirmed until the box is ticked.
            OkButton.Enabled = false;

        }

        private void InitializeData() 
        {
            // SET TEXT VIA VIEW MODEL
            OkButton.Text = nativebookingviewmodel.Language.NB_PDPA_ok;
            DataProtectionTitle.Text = nativebookingviewmodel.Language.NB_PDPA_personal_data_protection_notice_and_consent;
            CheckBoxMsgTV.Text = nativebookingviewmodel.Language.NB_PDPA_checkbox_message;

            // A transparent background lets the sheet's own background show behind the HTML.
            DescriptionWV.SetBackgroundColor(Color.Transparent);

            // GET PDPA CONTENT
            string html = nativebookingviewmodel.GetPdpaContent();
            // The HTML string is loaded directly with a null base URL, so relative links or images
            // in it have no base to resolve against.
            DescriptionWV.LoadDataWithBaseURL(null, html, "text/html", "UTF-8", null);
            
            DescriptionWV.Visibility = ViewStates.Visible;

            // SET CHECK CHANGED LISTENER
            AgreeCheckBox.CheckedChange += AgreeCheckBox_CheckedChange;

            // DEFAULT BACK GRAUND DRAWABLE OF THE NO BG CHECKBOX
            AgreeCheckBox.Background = Activity.GetDrawable(Resource.Drawable.package_select_no_shadow);
        }
        #endregion

        #region Button Listener 
        /// <summary>
        /// Keeps three things in step with the checkbox: whether OK is enabled and clickable, the
        /// message colour (black when ticked, grey when not) and the checkbox background drawable.
        /// Both branches set all three, so any toggle leaves a consistent screen. Since a disabled
        /// button takes no clicks, OK only reports while the box is ticked.
        /// </summary>
        private void AgreeCheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (AgreeCheckBox.Checked)
            {
                // MAKE OK BUTTON ENABLED
                OkButton.Clickable = true;
                OkButton.Enabled = true;

                CheckBoxMsgTV.SetTextColor(Color.Black);
                // TICKED BACK GROUND DRAWALBE OF THE BG CHECKBOX
                AgreeCheckBox.Background = Activity.GetDrawable(Resource.Drawable.package_select_green_shd);               
            }
            else
            {
                // MAKE OK BUTTON DISABLED
                OkButton.Clickable = false;
                OkButton.Enabled = false;
                CheckBoxMsgTV.SetTextColor(Color.ParseColor("#696969"));

                // DEFAULT BACK GRAUND DRAWABLE OF THE NO BG CHECKBOX
                AgreeCheckBox.Background = Activity.GetDrawable(Resource.Drawable.package_select_no_shadow);
            }
        }
        /// <summary>
        /// go back after update pdpa modal
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // LISTENER UPDATE
            SummaryListener.UpdatePersonalDataConsentSelection(AgreeCheckBox.Checked);
            // GO BACK
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Leaves without calling the listener, so no consent selection is reported.
        /// </summary>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        #endregion


        /// <summary>
        /// Reapplied when the fragment returns to the front, so the transparent status bar and the
        /// hidden tab bar hold.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();

            DashboardActivity homeTabActivity = ((DashboardActivity)Activity);
            if (homeTabActivity != null)
                homeTabActivity.HideTabBar();
        }

        /// <summary>
        /// Transparent status bar with dark icons for this screen; the Lollipop check is there
        /// because SetStatusBarColor needs API 21.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;

            Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        /// <summary>
        /// On leaving, the status bar is set back to the app's primary colour, undoing
        /// ChangeStatusBarColor, and the tab bar is hidden again.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            UpdateStatusBar();
            //invisible tabbar
            DashboardActivity homeTabActivity = ((DashboardActivity)Activity);
            if (homeTabActivity != null)
                homeTabActivity.HideTabBar();
        }

        /// <summary>
        /// Same steps as ChangeStatusBarColor but with colorDalviren_primary, the colour the guest
        /// prompt screen also sets.
        /// </summary>
        private void UpdateStatusBar()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;

            Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.colorDalviren_primary)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
    }
}

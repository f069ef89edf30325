/*
 * Lets the user type a special request for the booking, preloading any saved text from
 * PaymentInfoModel. On Confirm it writes the text back, tells the summary-payment listener to
 * refresh and navigates back. Views are looked up in OnCreateView before data is filled, and the
 * confirm button starts disabled until the text first changes. While the fragment is shown, the
 * status bar is recolored, and the dashboard tab bar is hidden on each resume.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.BookModule;
using Refractored.Controls;
using Android.Text;
using Android.Text.Style;
using DALVIREN.Core.Configurations;
using DALVIREN.Droid.CustomRenderers;
using Android.Views.InputMethods;
using Android.Content.PM;
using static Android.Views.ViewGroup;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingSpecialRequestFragment : Android.Support.V4.App.Fragment
    {
        private ImageView BackButton;
        private DalvirenCustomTextView TitleTextView;
        private DalvirenCustomEditText SpecialRequestDescTV;
        private DalvirenCustomButton ConfirmButton;
        private NativeBookingViewModel nativebookingviewmodel;
        private int containerViewId;
        INativeBookingSummaryPaymentFragment SummaryPaymentListener;
        public NativeBookingSpecialRequestFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, INativeBookingSummaryPaymentFragment summaryPaymentListener) : base()
        {
            nativebookingviewmodel = nativebookingviewmodel1;
            containerViewId = containerViewId1;
            SummaryPaymentListener = summaryPaymentListener;
        }
        
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.NativeBookingSpecialRequestLayout, container,false);
            InitializeView(view);
            InitializeData();
            ChangeStatusBarColor();
            return view;
        }
        private void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleTextView);
            SpecialRequestDescTV = view.FindViewById<DalvirenCustomEditText>(Resource.Id.SpecialRequestDescTV);
            ConfirmButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ConfirmButton);
            // Confirm stays disabled until the first text change calls EnableConfirmBtn.
            ConfirmButton.Enabled = false;
            ConfirmButton.Clickable = false;
            ConfirmButton.Click += ConfirmButon_Click;
            var bottomLayout = view.FindViewById<LinearLayout>(Resource.Id.BottomLayout);
            // For guest logins the bottom layout's padding is set to zero; other login types keep
            // the padding from the layout.
            if (nativebookingviewmodel?.LoginType == LoginType.Guest)
            {
                bottomLayout.SetPadding(0, 0, 0, 0);
            }
        }
        private void InitializeData()
        {
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            TitleTextView.Text = nativebookingviewmodel.Language.NB_Special_Request_special_request_title;
            
            // A saved request is shown as editable text; otherwise only the hint prompts for one.
            if (!string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.SpecialRequestComments))
            {
                SpecialRequestDescTV.Text = nativebookingviewmodel.PaymentInfoModel.SpecialRequestComments;
            }
            else
            {
                SpecialRequestDescTV.Hint = nativebookingviewmodel.Language.NB_Special_Request_enter_your_request;
            }
            ConfirmButton.Text = nativebookingviewmodel.Language.NB_Special_Request_confirm;
            // Every edit, including one that clears the field, re-evaluates the confirm button.
            SpecialRequestDescTV.TextChanged += (a, c) => { EnableConfirmBtn(); };
        }
        /// <summary>
        /// Checks only Text for null, not for empty text.
        /// </summary>
        void EnableConfirmBtn()
        {
            if (SpecialRequestDescTV.Text != null)
            {
                ConfirmButton.Enabled = true;
                ConfirmButton.Clickable = true;
            }
            else
            {
                ConfirmButton.Enabled = false;
                ConfirmButton.Clickable = false;
            }

        }
        /// <summary>
        /// Saves the text, notifies the listener if one was given, then leaves through the
        /// activity's normal back handling.
        /// </summary>
        void ConfirmButon_Click(object sender, EventArgs e)
        {
            nativebookingviewmodel.PaymentInfoModel.SpecialRequestComments = SpecialRequestDescTV.Text ;
            SummaryPaymentListener?.UpdateSpecialRequest();
            Activity.OnBackPressed();
        }
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            // A direct cast, so it throws if the host is not a DashboardActivity; the null check
            // only covers a fragment with no activity.
            var activity = (DashboardActivity)Activity;
            if (activity != null)
            {
                activity.HideTabBar();
            }
        }

        /// <summary>
        /// Returns early below Lollipop. Otherwise it sets the color, then assigns the
        /// light-status-bar flag, which replaces the Visible value set just before it.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.Lollipop)
                return;
            Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.asrblue)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }
    }
}

/*
 * Shows a detail screen with a full-bleed header image under a transparent status bar;
 * NotificationsListFragment opens it. OnCreateView logs a screen view, binds the views, makes the
 * status bar transparent and wires the back and terms taps. Back restores the action-bar
 * status-bar color and detaches the fragment. The success and failure dialogs follow one pattern:
 * each takes its strings from vouchersViewModel, is sized to 80% of the screen width and is closed
 * by its own OK handler.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Notifications
{
    public class NotificationDetailFragment : DalvirenBaseFragment
    {
        ImageView BackButton;
        DalvirenCustomButton ReedemButton;
        DalvirenCustomTextView TitleTextView, MessageTextView, ViewTermsTextView;
        ImageView TopBackgrounImageView;
        VouchersViewModel vouchersViewModel;
        DalvirenSuccessDialog successDialog;
        DalvirenSuccessDialog failureDialog;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.notification_detail_fragment, container, false);
            // Reports a view of this screen through AdobeAnalytics under a fixed screen code.
            AdobeAnalytics.GetInstance().TrackScreen(38);
            this.InitializeView(view);
            // Touches only the activity window, so its place among these calls does not depend on
            // the bound views.
            this.ChangeStatusBarColor();
            this.IntitializeListeners();
            this.InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {

            BackButton = view.FindViewById<ImageView>(Resource.Id.voucher_detail_recycler_item_back_button);
            ReedemButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.voucher_detail_recycler_item_reedem_button);
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_detail_recycler_item_title);
            MessageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_detail_recycler_item_description);
            ViewTermsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_detail_recycler_item_view_terms_button);
            TopBackgrounImageView = view.FindViewById<ImageView>(Resource.Id.voucher_detail_recycler_item_image);
            ReedemButton.Clickable = true;
            ReedemButton.Click += ReedemButton_Click;
        }

        private async void ReedemButton_Click(object sender, EventArgs e)
        {
        }

        private void ShowSuccessDialog()
        {
            successDialog = new DalvirenSuccessDialog(this.Activity, this.vouchersViewModel.Language.Vouchers_redeemed_success, this.vouchersViewModel.Language.Vouchers_redeemed_success_message, this.BtnSuccessOkClick);
            // Dialog width is 80% of the display: 1080 px gives 864. The cast drops any fraction,
            // and the height wraps the content.
            int alertWidth = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            successDialog.GetPopupDialog().Window.SetLayout(alertWidth, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }

        private void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(this.Activity, this.vouchersViewModel.Language.Unexpected_error_popup_title, this.vouchersViewModel.Language.Unexpected_error_popup_message, this.OnFailureOkClik);
            int alertWidth = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(alertWidth, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            // The null check covers an OK callback arriving when no dialog was stored.
            if (this.successDialog != null)
                this.successDialog.HideDialog();
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (this.failureDialog != null)
                this.failureDialog.HideDialog();
        }

        private void InitializeData()
        {
        }

        private void IntitializeListeners()
        {
            this.ViewTermsTextView.Clickable = true;
            this.ViewTermsTextView.Click += ViewTermsTextView_Click;
            this.BackButton.Clickable = true;
            this.BackButton.Click += (s, e) =>
            {
                OnBackButtonPressed();
            };
        }

        private void ViewTermsTextView_Click(object sender, EventArgs e)
        {
        }

        private void OnBackButtonPressed()
        {
            // Each assignment replaces the whole flag set, so only LightStatusBar remains after
            // these lines. That gives dark status-bar icons over the restored action-bar color.
            Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(this.Activity.GetColor(Resource.Color.action_bar_view_color)));
            Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)SystemUiFlags.LightStatusBar;
            // Detach removes this fragment's view but leaves the fragment in the manager; the
            // back-stack entry added by the list screen is not popped here.
            FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
            transaction.Detach(this);
            transaction.Commit();
        }

        private void ChangeStatusBarColor()
        {
            // SetStatusBarColor exists from Lollipop on, so older devices keep their default
            // status bar.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                // LayoutFullscreen lets the layout draw under the status bar, so the header image
                // shows through the transparent color.
                Activity.Window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Color(this.Activity.GetColor(Android.Resource.Color.Transparent)));
            }
        }


        public override void SetCopyRightLanguage()
        {
        }
    }
}

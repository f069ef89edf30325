/*
 * Shows one voucher's title, issue date and HTML terms, with a button that either applies or
 * removes that voucher. The constructor takes the view model, the voucher and a listener.
 * OnCreateView inflates the layout, binds views in InitializeView, then InitializeData fills the
 * labels and starts an asynchronous fetch of the terms into the WebView. The action button reads
 * IsVoucherSelected twice: once for its label and again on click, to choose between the listener's
 * remove and use callbacks.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Registration

{
    public class NativeBookingSelectVoucherViewTncFragment : Android.Support.V4.App.Fragment
    {
        

         DalvirenCustomTextView TopBarTile;
        DalvirenCustomTextView VoucherTitleTextView;
        DalvirenCustomTextView VoucherDateTextView;
        WebView ContentText;
        DalvirenCustomButton UseNowBtn;
        ImageView BackButton;
        
        /// <summary>
        /// The voucher being shown. Its IsEligible, IsVoucherSelected, title, issue date and
        /// programme code drive the whole screen.
        /// </summary>
        RedeemVoucher redeemVoucher;
        /// <summary>
        /// Receives the use or remove request. It may be null, in which case clicks on the action
        /// button do nothing.
        /// </summary>
        INativeBookingSelectVoucherFragment mListener;

     
        NativeBookingViewModel vouchersViewModel;

      
        public NativeBookingSelectVoucherViewTncFragment(NativeBookingViewModel vouchersViewModel1, RedeemVoucher redeemVoucher1, INativeBookingSelectVoucherFragment listener)
        {
            this.redeemVoucher = redeemVoucher1;
            this.mListener = listener;
            this.vouchersViewModel = vouchersViewModel1;
        }

        ReservationRegistrationFormActivity RegistrationFormActivity;
        DalvirenSuccessDialog FailureDialog;
       

        

        

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
           View view = inflater.Inflate(Resource.Layout.fragment_voucher_view, container, false);
            InitializeView(view);
            InitializeData();
            return view;
        }

        void InitializeView(View view)
        {
             VoucherTitleTextView = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_date_in);
            VoucherDateTextView = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_CheckInDate);
            ContentText = view.FindViewById<Android.Webkit.WebView>(Resource.Id.txt_hotel_name);
            UseNowBtn = view.FindViewById<Droid.CustomRenderers.DalvirenCustomButton>(Resource.Id.btnSubmit);
            // An ineligible voucher leaves the button disabled, so neither listener callback can
            // fire for it.
            UseNowBtn.Enabled = redeemVoucher.IsEligible;
            UseNowBtn = view.FindViewById<Droid.CustomRenderers.DalvirenCustomButton>(Resource.Id.btnSubmit);
            UseNowBtn.Click += UseNowBtn_Click;
            // The label reads the same flag that UseNowBtn_Click checks, so the text shown matches
            // the action the click will take.
            if (redeemVoucher.IsVoucherSelected)
            {
                UseNowBtn.Text = vouchersViewModel.Language.NB_Summary_Payment_remove_voucher;

            }
            else {
                UseNowBtn.Text = vouchersViewModel.Language.NB_Redeem_voucher_use_now;
            }
            TopBarTile = view.FindViewById<Droid.CustomRenderers.DalvirenCustomTextView>(Resource.Id.txt_top_bar_title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.img_back);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            // Hands off to the host activity's back handling, so leaving this screen behaves like
            // a hardware back press.
            Activity.OnBackPressed();
        }


        /// <summary>
        /// Fire-and-forget, started from InitializeData. It shows the loader, awaits the details
        /// for the voucher's programme code, then loads the returned terms HTML into ContentText.
        /// Every path that completes after the await stops the loader.
        /// </summary>
        private async void CallVoucherDetailAPI()
        {
            Activity.RunOnUiThread(() => {
                Droid.CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity,true);
            });
            var data = await vouchersViewModel?.VoucherInfoModel.GetVoucherDetailsAsync(null,redeemVoucher.VoucherProgrammeCode);
            // Activity is read again after the await because the fragment may have been detached
            // while waiting; in that case only the loader is stopped.
            var activity = Activity;
            if (activity == null)
            {
                Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
                return;
            }
            if (data != null)
            {
                activity.RunOnUiThread(() => {
                    // The HTML is given as UTF-8 without a base URL.
                    ContentText.LoadDataWithBaseURL(null, data.termsAndConditions, "text/html", "UTF-8", null);
                    Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
                });
            }
            else activity.RunOnUiThread(() => { Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader(); });
        }


      
        void ShowFailureDialog()
        {
            // Lets first set the dialog layout
            FailureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Unexpected_error_popup_title, vouchersViewModel.Language.Unexpected_error_popup_message, BtnFailureOkClick);
            // The dialog takes 80 percent of the screen width, for example 864 pixels on a
            // 1080-pixel-wide display, with its height fitted to the content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            FailureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            FailureDialog.ShowDialog();
        }

        void BtnFailureOkClick(object sender, EventArgs e)
        {
            // Guards the case where the dialog was never created.
            if (FailureDialog != null)
            {
                FailureDialog.HideDialog();
            }
        }
        void UseNowBtn_Click(object sender, EventArgs e)
        {
            if (redeemVoucher.IsVoucherSelected)
            {
                mListener?.RemoveVoucherLink(this.redeemVoucher);
            }
            else
            {
                mListener?.UseNowClick(this.redeemVoucher);
            }
        }

        void InitializeData()
        {
            // Must run after InitializeView, which binds these views; the fetch started below also
            // writes into ContentText, which is bound there.
            TopBarTile.Text = vouchersViewModel.Language.NB_Summary_Payment_voucher;
            VoucherTitleTextView.Text = redeemVoucher.VoucherTitle;
            VoucherDateTextView.Text = redeemVoucher.DisplayIssueDate;
            CallVoucherDetailAPI();
        }



        public override void OnResume()
        { 
            base.OnResume();
        }

        public override void OnStop()
        {
            base.OnStop();
        }
    }
}

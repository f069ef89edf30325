/*
 * Shows one voucher's title, issue date and terms, and lets the user apply the voucher or remove
 * it. OnCreateView binds the views and picks the button text from whether the voucher is already
 * selected. It then starts an async details request: on success the returned HTML terms fill the
 * web view, and a null result raises an error dialog instead. The button forwards to the
 * listener's remove or use-now callback. OnResume and OnStop switch the host activity's action bar
 * between the terms title and the select-voucher title, so the bar matches the screen being shown.
 */
using System;

using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Webkit;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    public class SelectVoucherViewTncFragment : Fragment
    {
        private DalvirenCustomTextView VoucherTitleTextView;
        private DalvirenCustomTextView VoucherDateTextView;
        private WebView ContentText;
        private DalvirenCustomButton UseNowBtn;
        private RedeemVoucher redeemVoucher;
        /// <summary>
        /// May be null, and then a button click does nothing.
        /// </summary>
        private ISelectVoucherPaymentFragment mListener;
        VouchersViewModel vouchersViewModel;
        private ReservationRegistrationFormActivity RegistrationFormActivity;
        private DalvirenSuccessDialog FailureDialog;

        public SelectVoucherViewTncFragment(VouchersViewModel vouchersViewModel, RedeemVoucher redeemVoucher, ISelectVoucherPaymentFragment listener)
        {
            this.redeemVoucher = redeemVoucher;
            this.mListener = listener;
            this.vouchersViewModel = vouchersViewModel;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.select_voucher_view_tnc_fragment, container, false);

            InitializeView(view);
            InitializeData();

            return view;
        }

        private void InitializeView(View view)
        {
            VoucherTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_view_tnc_title_label);
            VoucherDateTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_view_tnc_date_label);
            ContentText = view.FindViewById<WebView>(Resource.Id.web_view);
            UseNowBtn = view.FindViewById<DalvirenCustomButton>(Resource.Id.use_now_btn);
            // The button is enabled only for an eligible voucher, but the click handler is
            // attached either way.
            UseNowBtn.Enabled = redeemVoucher.IsEligible;
            UseNowBtn = view.FindViewById<DalvirenCustomButton>(Resource.Id.use_now_btn);
            UseNowBtn.Click += UseNowBtn_Click;
            // The label matches the branch UseNowBtn_Click will take: remove for a selected
            // voucher, use now for any other.
            if (redeemVoucher.IsVoucherSelected == true)
            {
                UseNowBtn.Text = vouchersViewModel.Language.Redeem_vouchers_remove_voucher;
            }
            else
            {
                UseNowBtn.Text = vouchersViewModel.Language.Redeem_voucher_use_now;
            }
        }

        /// <summary>
        /// Fire-and-forget async method, so exceptions from the details call are not observed by
        /// callers. The result is dropped if the fragment has left its activity during the call.
        /// </summary>
        async void CallVoucherDetailAPI()
        {
            // Reads Activity before any await, so this call needs the fragment to be attached. It
            // is called from OnCreateView, where it is.
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
            VoucherModal vochers = await vouchersViewModel.GetVoucherDetailsAsync(null, redeemVoucher.VoucherProgrammeCode);
            // The fragment can detach while the request is pending. The loader is stopped and
            // nothing else is touched, because calling RunOnUiThread on a null Activity would
            // throw.
            if (Activity == null)
            {
                DalvirenProgressIndicator.Instance.StopLoader();
                return;
            }
            // A null result is handled as a failure: the loader stops and the error dialog is
            // shown.
            if (vochers != null)
            {
                Activity.RunOnUiThread(() => {
                    // The data is given as UTF-8 HTML without a base URL.
                    ContentText.LoadDataWithBaseURL(null, vochers.termsAndConditions, "text/html", "UTF-8", null);
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
            }
            else
            {
                Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
                ShowFailureDialog();
            }

        }

        private void ShowFailureDialog()
        {
            FailureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Unexpected_error_popup_title, vouchersViewModel.Language.Unexpected_error_popup_message, BtnFailureOkClick);
            // The dialog is 80% of the screen width and as tall as its content. For example, a
            // 1080-pixel-wide screen gives (int)(1080 * 0.8) = 864 pixels.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            FailureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            FailureDialog.ShowDialog();
        }

        /// <summary>
        /// Only hides the dialog; the fragment stays open with an empty terms view.
        /// </summary>
        void BtnFailureOkClick(object sender, EventArgs e)
        {
            if (FailureDialog != null)
                FailureDialog.HideDialog();
        }

        private void UseNowBtn_Click(object sender, EventArgs e)
        {
            if (redeemVoucher.IsVoucherSelected == true)
            {
                mListener?.RemoveVoucherLink(redeemVoucher);
            }
            else
            {
                mListener?.UseNowClick(redeemVoucher);
            }

        }

        /// <summary>
        /// Title and date come straight from the voucher passed in; the terms arrive later from the
        /// details call.
        /// </summary>
        private void InitializeData()
        {
            VoucherTitleTextView.Text = redeemVoucher.VoucherTitle;
            VoucherDateTextView.Text = redeemVoucher.DisplayIssueDate;
            CallVoucherDetailAPI();
        }

        public override void OnResume()
        {
            base.OnResume();
            // The cast is redone on every resume. A direct cast throws if the host is some other
            // activity type, while a null Activity stays null and skips the title change.
            RegistrationFormActivity = (ReservationRegistrationFormActivity)Activity;
            if (RegistrationFormActivity != null)
            {
                RegistrationFormActivity.ChangeActionBarForViewTnc(vouchersViewModel.Language.Vouchers_t_and_c);
            }
        }

        public override void OnStop()
        {
           
            
                // Restores the select-voucher title before base.OnStop, pairing with the change
                // made in OnResume.
                RegistrationFormActivity = (ReservationRegistrationFormActivity)Activity;
                if (RegistrationFormActivity != null)
                {
                    RegistrationFormActivity.ChangeActionBarForSelectVoucher(vouchersViewModel.Language.Redeem_select_voucher_title);
                }
            
            base.OnStop();
        }
    }
}

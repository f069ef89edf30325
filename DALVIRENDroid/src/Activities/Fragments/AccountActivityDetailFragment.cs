/*
 * Shows the details of one points-history entry, either a voucher purchase or a reservation.
 * OnCreateView loads the localized strings, binds the views and sets the labels. A voucher entry
 * is filled in at once from the entry itself. A reservation entry first has its billing details
 * fetched through a ReservationDetailViewModel, and the screen is filled only if that fetch
 * returns data. The fragment closes itself by detaching from the host activity's support fragment
 * manager. This happens when no entry is set, from the back button, when the fetch returns
 * nothing, and from the failure dialog's OK button.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;
using System.Threading.Tasks;
using Android.Content;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class AccountActivityDetailFragment : Fragment
    {
        /// <summary>
        /// The entry being shown. Only the one-argument constructor sets it, so a fragment built
        /// with the parameterless constructor has it null, and OnCreateView then treats the
        /// fragment as having nothing to show.
        /// </summary>
        PointsHistory SelectedPointsHistory;
        ImageView BackButton;
        DalvirenCustomTextView DateTextView;
        DalvirenCustomTextView PropertyNameTextView;
        DalvirenCustomTextView Title_textView;
        DalvirenCustomTextView TotalChargesValue, BaseValue, BonusValue, TotalPointsValue;
        DalvirenCustomTextView TotalChargeslabel, BaseLabel, BonusLabel, TotalPointsLabel, EarnedPointsLabel;
        /// <summary>
        /// Stays null for voucher entries. For reservations it is assigned before the fetch is
        /// awaited, so it exists even when the fetch returns no billing data. InitializeData and
        /// the total-charges click handler both read it.
        /// </summary>
        ReservationDetailViewModel DetailViewModel;
        /// <summary>
        /// A null result from the fetch marks a failed load and leads to the failure dialog instead
        /// of InitializeData.
        /// </summary>
        ReservationBillingInfo reservationBillingInfo;
        LinearLayout TotalchargeLinearLayout;
        Reservation currentReservation;
        LangAccountActivity langAccountActivity;
        DalvirenSuccessDialog failureDialog;
        LinearLayout ParentRelativeLayout;
        LinearLayout VoucherPurchaseLayout;
        LinearLayout BaseLinearLayout, BonusLinearLayout, TotalBaseLinearLayout;
        /// <summary>
        /// Leaves SelectedPointsHistory null, so OnCreateView detaches the fragment straight away.
        /// </summary>
        public AccountActivityDetailFragment()
        {
        }

        public AccountActivityDetailFragment(PointsHistory pointsHistory)
        {
            SelectedPointsHistory = pointsHistory;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // The layout is inflated with no parent; the fragment manager attaches the returned
            // view.
            Android.Views.View rootView = inflater.Inflate(Resource.Layout.activity_acco_points_detail, null);
            // A fragment recreated by the system has no entry to show, so it is detached.
            if (SelectedPointsHistory == null)
            {
                // Commit only schedules the detach, so the inflated root is still returned, and
                // none of the views are bound or filled.
                FragmentTransaction detachTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
                detachTransaction.Detach(this);
                detachTransaction.Commit();
                return rootView;
            }
            // This must run before SetCopyRightLanguage, InitializeData and the fetch, since all
            // three read langAccountActivity.
            langAccountActivity = (LangAccountActivity)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountActivity());
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.ACCO_ACTIVITYDETAIL);
            this.InitializeViews(rootView);
            SetCopyRightLanguage();
            
            // The fetch is started but not awaited. OnCreateView returns once the call reaches its
            // first await, and the views are filled later when the fetch completes.
            if (!SelectedPointsHistory.IsTypeVoucher)
            {
                CallGetReservationDetailAsync();
            }
            else
            {
                InitializeData();
            }
            return rootView;
        }
        /// <summary>
        /// Every view is looked up by id in the inflated root. The total-charges row gets its click
        /// handler here, once per inflated view.
        /// </summary>
        private void InitializeViews(Android.Views.View view)
        {
            ParentRelativeLayout = view.FindViewById<LinearLayout>(Resource.Id.parent_rl);
            BackButton = view.FindViewById<ImageView>(Resource.Id.title_bar_back_button);
            DateTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.dateTextView);
            PropertyNameTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_activity_title);
            TotalChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_total_charges_value);
            BaseValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_base_value);
            BonusValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_bonus_value);
            TotalPointsValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_total_points_value);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title_textView);
            TotalChargeslabel= view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_total_charges_label);
            BaseLabel= view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_base_label);
            BonusLabel= view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_bonus_label);
            TotalPointsLabel= view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_total_points_label);
            EarnedPointsLabel= view.FindViewById<DalvirenCustomTextView>(Resource.Id.acc_earned_points);
            TotalchargeLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.acc_total_charges_layout);
            BaseLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.acc_base_layout);
            BonusLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.acc_bonus_layout);
            TotalBaseLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.acc_total_base_layout);
            TotalchargeLinearLayout.Clickable = true;
            // A tap opens the reservation detail screen only when the view model allows it.
            // Voucher entries have no view model, so for them the tap does nothing.
            TotalchargeLinearLayout.Click += (s, e) => { this.MoveToReservationDetailActivity(); };
            VoucherPurchaseLayout = view.FindViewById<LinearLayout>(Resource.Id.invoice_description);
        }

        private void InitializeData()
        {
            BackButton.Clickable = true;
            // The back button dismisses the screen by detaching this fragment, not by popping a
            // back stack.
            BackButton.Click += (s, e) =>
            {
                FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Detach(this);
                transaction.Commit();
            };
            // Each field takes the voucher value from the entry, or otherwise the value from the
            // fetched view model. DetailViewModel is not null-checked here because the non-voucher
            // path only arrives here after CallGetReservationDetailAsync has assigned it.
            DateTextView.Text = SelectedPointsHistory.IsTypeVoucher ? SelectedPointsHistory.Date : DetailViewModel.DateRangeAndNightsAccountDetails;
            PropertyNameTextView.Text = SelectedPointsHistory.IsTypeVoucher ? SelectedPointsHistory.GetDisplayTitle(langAccountActivity) : SelectedPointsHistory.propertyName ?? string.Empty;
            TotalChargesValue.Text = SelectedPointsHistory.IsTypeVoucher ? SelectedPointsHistory.GetTotalVoucherChargeString(SelectedPointsHistory.voucherCharges.ToString()) : DetailViewModel?.ReservationBillingDetails?.ReservationTotalCharge ?? string.Empty;
            BaseValue.Text = SelectedPointsHistory.IsTypeVoucher ? SelectedPointsHistory.points.ToString() : DetailViewModel?.ReservationBillingDetails?.BaseEarnedPoints ?? string.Empty;
            BonusValue.Text = SelectedPointsHistory.IsTypeVoucher ? SelectedPointsHistory.bonusPoints.ToString() : DetailViewModel?.ReservationBillingDetails?.BonusEarnedPoints ?? string.Empty;
            // If ReservationBillingDetails is null, the null-conditional chain gives null and the
            // text falls back to "0", whereas the fields above fall back to an empty string.
            TotalPointsValue.Text = SelectedPointsHistory.IsTypeVoucher ? SelectedPointsHistory.TotalPoints.ToString() : DetailViewModel?.ReservationBillingDetails?.EarnedPoints.ToString()??"0";
            this.Title_textView.Text = SelectedPointsHistory.GetDisplayScreenTitle(langAccountActivity);
            // The compound drawables of the total-charges value are cleared when the reservation
            // details cannot be opened, which matches the click handler doing nothing in that
            // case.
            if (this.DetailViewModel != null && !this.DetailViewModel.CanShowReservationDetails)
            {
                TotalChargesValue.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            }
            // For vouchers, the purchase description list is shown and filled. The charges and
            // points rows are hidden together when the entry reports that section as not visible.
            if (SelectedPointsHistory.IsTypeVoucher)
            {
                TotalChargesValue.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                VoucherPurchaseLayout.Visibility=ViewStates.Visible;
                InitializeVoucherPurchaseData();
                if (!SelectedPointsHistory.IsPointsAndChargesSectionVisible)
                {
                    TotalchargeLinearLayout.Visibility=ViewStates.Gone;
                    EarnedPointsLabel.Visibility = ViewStates.Gone;
                    BaseLinearLayout.Visibility = ViewStates.Gone;
                    BonusLinearLayout.Visibility = ViewStates.Gone;
                    TotalBaseLinearLayout.Visibility = ViewStates.Gone;
                }
            }
            else{
                VoucherPurchaseLayout.Visibility=ViewStates.Gone;
            }
        }

        private void SetCopyRightLanguage()
        {
            TotalChargeslabel.Text = langAccountActivity.Account_activity_view_total_charges;
            BaseLabel.Text = langAccountActivity.Account_activity_view_base;
            BonusLabel.Text = langAccountActivity.Account_activity_view_bonus;
            TotalPointsLabel.Text = langAccountActivity.Account_activity_view_total_points;
            EarnedPointsLabel.Text = langAccountActivity.Account_activity_view_points_earned;
        }

        private void MoveToReservationDetailActivity()
        {
            // Both a null view model and a false flag lead to no navigation.
            if (this.DetailViewModel?.CanShowReservationDetails ?? false)
            {
                // The view model is handed to the next screen through an application-level
                // property, and the intent carries only the "CallFromAccount" marker.
                DALVIRENApplication.Current.AccountActivityeservationDetailView = this.DetailViewModel;
                var intent = new Intent(this.Activity, typeof(ReservationDetailActivity));
                intent.PutExtra("CallFromAccount", "CallFromAccount");
                StartActivityForResult(intent, 0);
            }
        }

        /// <summary>
        /// Builds a minimal Reservation with only the confirmation number, the Rci type and the
        /// localized invoice title as its property name. The layout is dimmed to 0.1 alpha and a
        /// progress indicator is shown while the billing details are fetched.
        /// </summary>
        private async Task CallGetReservationDetailAsync()
        {
            ParentRelativeLayout.Alpha = 0.1f;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity);
            currentReservation = new Reservation();
            currentReservation.ConfirmationNumber = SelectedPointsHistory.confirmationNumber;
            currentReservation.PmsResId = "";
            currentReservation.PropertyCode = string.Empty;
            currentReservation.ReservationType = ReservationType.Rci;
            currentReservation.BasePropertyName = langAccountActivity.Account_activity_invoice_title;
            DetailViewModel = new ReservationDetailViewModel(currentReservation);
            DetailViewModel.ReservationDetail = currentReservation;
            reservationBillingInfo = await DetailViewModel.GetReservationDetailsByResID(currentReservation, true);
            // The detach is only queued here. The loader is still stopped and the layout restored
            // below, and then the failure dialog is shown; its OK handler issues a further detach.
            if (reservationBillingInfo == null)
            {
                FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                transaction.Detach(this);
                transaction.Commit();
            }
            // The reservation is read back from the view model, which may have updated
            // ReservationDetail during the fetch.
            currentReservation = DetailViewModel.ReservationDetail;
            DalvirenProgressIndicator.Instance.StopLoader();
            ParentRelativeLayout.Alpha = 1f;
            if (reservationBillingInfo != null)
            {
                InitializeData();
            }
            else
            {
                this.ShowFailureDialog();
            }
           
        }
        private void ShowFailureDialog()
        {
            failureDialog=new DalvirenSuccessDialog(this.Activity,langAccountActivity.Unexpected_error_popup_title, langAccountActivity.Unexpected_error_popup_message,OnFailureOkClik);

            // The dialog is 80% of the screen width, cast down to an int: a 1080-pixel-wide screen
            // gives 864 pixels. Its height wraps its content.
            int popupWidth= (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(popupWidth, ViewGroup.LayoutParams.WrapContent);

            failureDialog.ShowDialog();
        }
        /// <summary>
        /// The dialog is hidden only if it was created, and the fragment is then detached in either
        /// case.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
            transaction.Detach(this);
            transaction.Commit();
           
        }

        /// <summary>
        /// Inflates one row per description entry and appends it to VoucherPurchaseLayout after any
        /// children it already has. Each row's text comes from the localized quantity format
        /// string, which is given the entry's voucherTitle and quantity as its two arguments; for
        /// example, three entries add three rows.
        /// </summary>
        private void InitializeVoucherPurchaseData()
        {
            for(int i=0;i< SelectedPointsHistory.DispalyDescriptionList.Count; i++)
            {
               LayoutInflater inflator = LayoutInflater.From(this.Activity);
               var voucherView = inflator.Inflate(Resource.Layout.select_option_listitem, null);
               var voucherTitle = voucherView.FindViewById<DalvirenCustomTextView>(Resource.Id.option_item_textview);
               voucherTitle.Text = string.Format(langAccountActivity.Account_activity_deatils_voucher_qty, SelectedPointsHistory.DispalyDescriptionList[i].voucherTitle,SelectedPointsHistory.DispalyDescriptionList[i].quantity);
               VoucherPurchaseLayout.AddView(voucherView);
            }
        }
    }
}

/*
 * Lets the user pick a voucher for the reservation charges, either from a list of redeemable
 * vouchers or by typing a voucher code. OnCreateView wires the views and starts the list load
 * through the view model, which is given this fragment as its interaction target. The list is
 * drawn only when DidReceiveSuccess runs; this fragment never calls it itself. A typed code is
 * validated, then either shows an error popup or goes through a confirm or "add to my vouchers"
 * popup that links the voucher. A chosen voucher is handed to the listener and the fragment is
 * popped with OnBackPressed, while OnResume and OnStop swap the host's action bar title.
 */
using System;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DALVIREN.Core;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.Activities.Fragments.Registration;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Plugin.CurrentActivity;
using static Android.Support.V7.Widget.RecyclerView;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using LayoutManager = Android.Support.V7.Widget.RecyclerView.LayoutManager;
using DialogFragment = Android.Support.V4.App.DialogFragment;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class SelectVoucherPaymentFragment : Fragment, IRedeemVoucherViewInteraction, ISelectVoucherPaymentFragment
    {
        private LayoutManager layoutManager;
        private Android.Support.V7.Widget.RecyclerView VouchersRecyclerView;
        private SelectedVoucherListAdapter selectedVoucherListAdapter;
        private DalvirenCustomEditText EditTextEnterVoucherCode;
        private DalvirenCustomButton ApplyButton;
        private VouchersViewModel vouchersViewModel;
        /// <summary>
        /// Receives the chosen voucher, or a removal request, before this fragment is popped; every
        /// call is null-conditional, so a null listener just skips the notification.
        /// </summary>
        private Registration.IReservationSummaryFragmentListener mlistener;
        private DalvirenCustomTextView NodataTextView;
        /// <summary>
        /// Only used in OnStop to pick which summary title the host's action bar gets back.
        /// </summary>
        private bool IsNonRdpProperty;
        private Registration.ReservationRegistrationFormActivity RegistrationFormActivity;
        private ImageView CrossButtonImageview;
        /// <summary>
        /// Shared by every single-button popup, so OnFailureOkClik always hides the most recently
        /// shown one.
        /// </summary>
        DalvirenSuccessDialog failureDialog;
        DalvirenTwoHandlersPopUpDialog dalvirenTwoHandlersPopUpDialog;
        /// <summary>
        /// Time of the last accepted tap on a terms link, in ElapsedRealtime milliseconds, for the
        /// one-second guard in GoToViewTncPage.
        /// </summary>
        private long mLastClickTime = 0;

        /// <summary>
        /// The view model gets the charges, the current voucher and this fragment as its callback
        /// target, so the view model exists before any view does.
        /// </summary>
        public SelectVoucherPaymentFragment(ReservationChargesOutput SelectedChargesOutput, RedeemVoucher redeemVoucher, Registration.IReservationSummaryFragmentListener listener, bool IsNonRdp)
        {
            mlistener = listener;
            vouchersViewModel = new VouchersViewModel(SelectedChargesOutput, redeemVoucher, this);
            IsNonRdpProperty = IsNonRdp;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_voucher_payment, null);

            // The host must be a ReservationRegistrationFormActivity: another activity type makes
            // the cast throw, and the null check only covers a fragment with no activity.
            RegistrationFormActivity = (Registration.ReservationRegistrationFormActivity)Activity;
            if (RegistrationFormActivity != null)
            {
                RegistrationFormActivity.ChangeActionBarForSelectVoucher(vouchersViewModel.Language.Redeem_select_voucher_title);
            }

            EditTextEnterVoucherCode = view.FindViewById<DalvirenCustomEditText>(Resource.Id.EditTextEnterVoucherCode);
            EditTextEnterVoucherCode.TextChanged += EditTextEnterVoucherCode_TextChanged;

            VouchersRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.VouchersRecyclerView);
            layoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity);
            VouchersRecyclerView.SetLayoutManager(layoutManager);

            ApplyButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ApplyButton);
            ApplyButton.Click += ApplyButton_Click;

            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NodataTextView);
            CrossButtonImageview = view.FindViewById<ImageView>(Resource.Id.CrossButtonImageview);
            // The clear button starts hidden and is toggled by the TextChanged handler as text
            // comes and goes.
            CrossButtonImageview.Visibility = ViewStates.Gone;
            CrossButtonImageview.Clickable = true;
            CrossButtonImageview.Click += (a, c) => {
                // Setting the text to empty raises TextChanged, which disables Apply and hides
                // this button again.
                EditTextEnterVoucherCode.Text = "";
                EditTextEnterVoucherCode.Hint = vouchersViewModel.Language.Redeem_enter_voucher_code;
                HideKeybaord(EditTextEnterVoucherCode);
            };
            ApplyButton.Text = vouchersViewModel.Language.Redeem_apply_button;
            CallVoucherListData();//too Laod the initial date

            return view;
        }

        /// <summary>
        /// Apply is enabled for any non-empty text, including spaces only; such text is trimmed to
        /// an empty code before it is validated.
        /// </summary>
        private void EditTextEnterVoucherCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(EditTextEnterVoucherCode.Text))
            {
                ApplyButton.Enabled = false;
                CrossButtonImageview.Visibility = ViewStates.Gone;
            }
            else
            {
                ApplyButton.Enabled = true;
                CrossButtonImageview.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// The loader is shown before the validation call and stopped once it returns, whatever the
        /// outcome, before the result is branched on.
        /// </summary>
        private async void ApplyButton_Click(object sender, EventArgs e)
        {
            HideKeybaord(EditTextEnterVoucherCode);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            var voucherNumber = EditTextEnterVoucherCode.Text.Trim();
            var result = await vouchersViewModel.ValidateRedeemableVoucherAsync(voucherNumber);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // A null result means validation gave nothing back. Error code 337 gets the
            // invalid-code popup, and any other non-null result goes to the eligibility check,
            // whatever its ErrorCode holds.
            if (result == null)
            {
                ShowUnexpectedError();
            }
            else if (result.ErrorCode == "337")
            {
                ShowInvalidVoucherCodePopup();
            }
            else
            {
                ConfirmToLinkVoucher(result);
            }
        }

        /// <summary>
        /// e is the adapter position and indexes LstRedeemVoucher directly. A tap on an ineligible
        /// voucher does nothing.
        /// </summary>
        void VoucherListAdapter_ItemClick(object sender, int e)
        {
            var voucher = vouchersViewModel.LstRedeemVoucher[e];
            if(voucher.IsEligible)
                VoucherSelected(voucher);
        }

        private void ShowUnexpectedError()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Unexpected_error_popup_title, vouchersViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            // The popup is sized to 80% of the screen width, so a 1080-pixel-wide screen gives 864
            // pixels. Its height wraps the content.
            int width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        public void ShowInvalidVoucherCodePopup()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Redeem_voucher_invalid_voucher_code, vouchersViewModel.Language.Redeem_voucher_this_voucher_is_invalid_Desc, OnFailureOkClik);
            int width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        /// <summary>
        /// On success the loader is left running on purpose: DidReceiveSuccess stops it when the
        /// data arrives. Only the failure branch stops it here.
        /// </summary>
        private async void CallVoucherListData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            var result = await vouchersViewModel.ListOfRedeemableVoucherAsync();
            if (!result)
            {
                ShowUnexpectedError();
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
            }
        }

        /// <summary>
        /// Shows the list when LstRedeemVoucher has items, and otherwise the formatted empty-state
        /// text. Each call builds a new adapter and subscribes to that adapter's ItemClick.
        /// </summary>
        void InitializeData()
        {
            if (vouchersViewModel.LstRedeemVoucher != null && vouchersViewModel.LstRedeemVoucher.Count > 0)
            {
                VouchersRecyclerView.Visibility = ViewStates.Visible;
                NodataTextView.Visibility = ViewStates.Gone;
                var langVoucher = vouchersViewModel.Language;
                selectedVoucherListAdapter = new SelectedVoucherListAdapter(Activity, vouchersViewModel.LstRedeemVoucher, langVoucher, vouchersViewModel, this);

                VouchersRecyclerView.SetAdapter(selectedVoucherListAdapter);
                selectedVoucherListAdapter.ItemClick += VoucherListAdapter_ItemClick;

            }
            else
            {
                VouchersRecyclerView.Visibility = ViewStates.Gone;
                NodataTextView.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }
        }

        /// <summary>
        /// Stops the loader left running by CallVoucherListData, then draws the list.
        /// </summary>
        public void DidReceiveSuccess()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            InitializeData();
        }

        /// <summary>
        /// Empty interface member; nothing happens when it is called.
        /// </summary>
        public void ShowPopup(string megCode, RedeemVoucher redeemVoucher)
        {
        }

        /// <summary>
        /// Empty interface member. Navigation back to the summary goes through the private
        /// GoBack(RedeemVoucher) overload.
        /// </summary>
        public void GoBack(bool isGoBack)
        {
        }

        /// <summary>
        /// An eligible voucher asks for confirmation to use it now. An ineligible one offers to
        /// save it to "my vouchers" instead.
        /// </summary>
        void ConfirmToLinkVoucher(RedeemVoucher result)
        {
            if (result.IsEligible)
                ShowConfirmAddVoucherPopup(result);
            else
                ShowIneligibleVoucherPopup(result);
        }

        public void ShowConfirmAddVoucherPopup(RedeemVoucher result)
        {
            // OK runs ConfirmVoucherAction; the cancel handler is null, so Cancel only closes the
            // dialog.
            dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(Activity, vouchersViewModel.Language.Redeem_voucher_voucher, vouchersViewModel.Language.Redeem_voucher_confirm_link_voucher_desc, () =>
            {
                ConfirmVoucherAction(result);
            }, null,
            vouchersViewModel.Language.Go_green_ok,
             vouchersViewModel.Language.Report_defect_gallery_cancel);
            dalvirenTwoHandlersPopUpDialog.ShowDialog();
        }

        public void ShowIneligibleVoucherPopup(RedeemVoucher result)
        {
            dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(Activity, vouchersViewModel.Language.Redeem_voucher_ineligible_voucher, vouchersViewModel.Language.Redeem_voucher_this_voucher_is_not_eligible_Desc, () =>
            {
                IneligibleVoucherAction(result);
            }, null,
            vouchersViewModel.Language.Redeem_voucher_add_to_my_voucher,
             vouchersViewModel.Language.Report_defect_gallery_cancel);
            dalvirenTwoHandlersPopUpDialog.ShowDialog();
        }

        /// <summary>
        /// Linking an ineligible voucher keeps the user on this screen: on success the list is
        /// redrawn from LstRedeemVoucher, so any change the view model made shows up. No loader is
        /// shown during this call.
        /// </summary>
        async void IneligibleVoucherAction(RedeemVoucher result)
        {
            var statusResult = await vouchersViewModel.LinkRedeemableVoucherAsync(result);
            if (statusResult)
            {
                ShowVoucherAddedPopup(result, null);
                InitializeData();
            }
            else
            {
                ShowCannotAddVoucherPopup(result, null);
            }
        }

        public void ShowVoucherAddedPopup(RedeemVoucher voucher, Action OkAction)
        {
            // Falls back to the voucher code only when the English title is null; an empty title
            // is used as it is.
            var title = voucher.VoucherEnTitle != null ? voucher.VoucherEnTitle : voucher.VoucherCode;
            var msg = string.Format(vouchersViewModel.Language.Redeem_voucher_voucher_added_to_my_voucher_next_reservation, title);
            failureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Redeem_voucher_voucher_added_to_my_voucher, msg, vouchersViewModel.Language.Go_green_ok, OkAction);
            int width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// Selection happens only after linking succeeds. A failed link shows the cannot-add popup
        /// and leaves the voucher unselected.
        /// </summary>
        async void ConfirmVoucherAction(RedeemVoucher result)
        {
            var statusResult = await vouchersViewModel.LinkRedeemableVoucherAsync(result);
            if (statusResult)
            {
                VoucherSelected(result);
            }
            else
            {
                ShowCannotAddVoucherPopup(result, null);
            }
        }

        void VoucherSelected(RedeemVoucher voucher)
        {
            // HandleSelectVoucher decides whether the voucher can be applied. On false the
            // fragment stays open with no message from here.
            var result = vouchersViewModel.HandleSelectVoucher(voucher);
            if(result)
                GoBack(voucher);
        }

        void GoBack(RedeemVoucher vocher)
        {
            // The listener is updated before the fragment is popped, so the summary already has
            // the voucher when it comes back into view.
            mlistener?.UpdateAfterVoucherSelection(vocher);
            Activity.OnBackPressed();
        }

        public void ShowCannotAddVoucherPopup(RedeemVoucher voucher, Action OkAction)
        {
            var title = voucher.VoucherEnTitle!=null ? voucher.VoucherEnTitle : voucher.VoucherCode;
            var msg = string.Format(vouchersViewModel.Language.Redeem_voucher_voucher_failed_to_added_to_my_voucher_next_reservation, title);
            failureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Redeem_voucher_voucher_cannot_add_to_my_voucher, msg, vouchersViewModel.Language.Go_green_ok, OkAction);
            int width = (int)(this.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        void DalvirenTwoHandlersPopUpDialogCancelEventHandler(object sender, EventArgs e)
        {
            if (dalvirenTwoHandlersPopUpDialog != null)
            {
                dalvirenTwoHandlersPopUpDialog.HideDialog();
            }
        }

        public void GoToViewTncPage(RedeemVoucher redeemVoucher)
        {
            // Debounce: with taps at 5000 ms and 5600 ms, the second is dropped because only 600
            // ms passed. A tap at 6100 ms goes through, being 1100 ms after the last accepted tap.
            // Dropped taps don't reset mLastClickTime.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();

            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Add rather than Replace keeps this fragment alive underneath the terms page in the
            // lloTutorial container.
            transaction.Add(Resource.Id.lloTutorial, new SelectVoucherViewTncFragment(vouchersViewModel, redeemVoucher, this));

            transaction.AddToBackStack(null);//This fragment will be added to BackStack so we can come back to this fragment again(When Press back button 2nd time)
            transaction.Commit();
        }

        /// <summary>
        /// Puts back the summary title when this screen stops, either the outstanding-payment title
        /// or the charges title depending on IsNonRdpProperty.
        /// </summary>
        public override void OnStop()
        {
            if (RegistrationFormActivity != null)
            {
                var langRegistraion = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
                RegistrationFormActivity.ChangeActionBarForSummaryFragment(IsNonRdpProperty ? langRegistraion.Checkout_outstanding_payment_summary_and_payment : langRegistraion.Reservation_details_summary_of_charges);
            }
            base.OnStop();
        }

        /// <summary>
        /// Called from the terms page. The first back press removes that page, and VoucherSelected
        /// then presses back again through GoBack to leave this fragment, but only if
        /// HandleSelectVoucher returns true.
        /// </summary>
        public void UseNowClick(RedeemVoucher reedemVoucher)
        {
            Activity.OnBackPressed();
            VoucherSelected(reedemVoucher);
        }

        /// <summary>
        /// Only the terms page is popped here, so this fragment stays on screen while the listener
        /// handles the removal.
        /// </summary>
        public void RemoveVoucherLink(RedeemVoucher result)
        {
            Activity.OnBackPressed();
            mlistener?.RemoveVoucherClick(result);
        }


        /// <summary>
        /// Re-applies the voucher title, since OnStop replaces it with the summary title whenever
        /// this fragment stops and later comes back.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            RegistrationFormActivity = (Registration.ReservationRegistrationFormActivity)Activity;
            if (RegistrationFormActivity != null)
            {
                RegistrationFormActivity.ChangeActionBarForSelectVoucher(vouchersViewModel.Language.Redeem_select_voucher_title);
            }
        }

        /// <summary>
        /// A null view skips ClearFocus and passes a null window token. Any exception, such as a
        /// missing input service, is logged and swallowed.
        /// </summary>
        void HideKeybaord(View v)
        {
            try
            {

                // Hide the keyboard.
                if (v != null)
                {
                    v.ClearFocus();
                }
                var inputManager = (InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(v?.WindowToken, HideSoftInputFlags.None);

            }
            catch (Exception)
            {
                DALVIRENLoger.WriteLine("HideKeybaord Exception", false);
            }
        }

        /// <summary>
        /// Builds two lines: a bold "no voucher available" line, then a plain hint to enter a code
        /// or browse.
        /// </summary>
        void SetNodataTextView()
        {
            var span = new SpannableStringBuilder();

            SpannableString noVoucherText = new SpannableString(vouchersViewModel.Language.Redeem_vouchers_no_voucher_available);
            // ExclusiveExclusive keeps the bold span from growing onto the appended newline and
            // second line.
            noVoucherText.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, noVoucherText.Length(), SpanTypes.ExclusiveExclusive);
            span.Append(noVoucherText);
            span.Append("\n");
            SpannableString findMoreText = new SpannableString(vouchersViewModel.Language.Redeem_vouchers_enter_voucher_code_or_browse);
            span.Append(findMoreText);

            NodataTextView.SetText(span, TextView.BufferType.Spannable);
        }

    }
}

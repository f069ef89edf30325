/*
 * Lets the user pick a voucher during a native booking, either from the redeemable list loaded
 * through the shared booking view model or by typing a code and applying it. A typed code is
 * validated first. An eligible code is linked through LinkRedeemableVoucherAsync after a
 * confirmation and then selected. An ineligible code can be linked without being selected.
 * Selecting asks the view model whether to leave; if so, the summary/payment listener receives the
 * voucher and the fragment pops itself. A voucher's terms open in a fragment added over this one
 * in the same container.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget.Helper;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.Activities.Fragments.Registration;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using Android.Support.V7.Widget;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.AccountModule;


namespace DALVIREN.Droid.Activities.Fragments
{
    public class NativeBookingSelectVoucherFragment : Android.Support.V4.App.Fragment, IRedeemVoucherViewInteraction, IViewModelInteraction, INativeBookingSelectVoucherFragment
    {

        private RecyclerView.LayoutManager layoutManager;
        private RecyclerView VouchersRecyclerView;
        private NativeBookingSelectedVoucherListAdapter selectedVoucherListAdapter;
        private DalvirenCustomEditText EditTextEnterVoucherCode;
        private DalvirenCustomButton ApplyButton;
        private DalvirenCustomTextView NodataTextView;
        /// <summary>
        /// Clear icon inside the code entry field, visible only while the field has text.
        /// CrossButtonImageView, differing by one letter's case, is the separate title-bar close
        /// button.
        /// </summary>
        private ImageView CrossButtonImageview;
        private DalvirenCustomTextView TitleBarText;
        private ImageView CrossButtonImageView;
        private bool IsNonRdpProperty;
        private ReservationRegistrationFormActivity RegistrationFormActivity;
        private NativeBookingViewModel nativebookingviewmodel;
        /// <summary>
        /// Container that the terms fragment is added into, so it stacks over this fragment in the
        /// same host view.
        /// </summary>
        int containerViewId;
        /// <summary>
        /// Summary/payment screen notified on select or remove; calls use ?., so a null listener is
        /// tolerated.
        /// </summary>
        INativeBookingSummaryPaymentFragment SummaryPaymentListener;
        /// <summary>
        /// Holds whichever single-button dialog was shown last; OnFailureOkClik hides that one.
        /// </summary>
        private DalvirenSuccessDialog failureDialog;
        private DalvirenTwoHandlersPopUpDialog dalvirenTwoHandlersPopUpDialog;
        /// <summary>
        /// Elapsed-realtime milliseconds of the last accepted terms tap, used for the one-second
        /// debounce in GoToViewTncPage.
        /// </summary>
        private long mLastClickTime = 0;


        public NativeBookingSelectVoucherFragment(int containerViewId, NativeBookingViewModel nativebookingviewmodel, INativeBookingSummaryPaymentFragment summaryPaymentListener)
        {
            this.nativebookingviewmodel = nativebookingviewmodel;
            this.containerViewId = containerViewId;
            this.SummaryPaymentListener = summaryPaymentListener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.FragmentNativeBookingSelectVoucher, null);
            TitleBarText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TxtVwTitle);
            TitleBarText.Text = nativebookingviewmodel.Language.NB_select_voucher;
            CrossButtonImageView = view.FindViewById<ImageView>(Resource.Id.BtnHome);
            CrossButtonImageView.Clickable = true;
            CrossButtonImageView.Click += CrossButtonImageView_Click;
            EditTextEnterVoucherCode = view.FindViewById<DalvirenCustomEditText>(Resource.Id.EditTextEnterVoucherCode);
            EditTextEnterVoucherCode.TextChanged += EditTextEnterVoucherCode_TextChanged;
            VouchersRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.VouchersRecyclerView);
            layoutManager = new LinearLayoutManager(Activity);
            VouchersRecyclerView.SetLayoutManager(layoutManager);
            ApplyButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ButtonApply);
            ApplyButton.Click += ApplyButton_Click;
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NodataTextView);
            CrossButtonImageview = view.FindViewById<ImageView>(Resource.Id.cross_Btn_imgview);
            // The clear icon starts hidden; the TextChanged handler toggles it as text appears or
            // disappears.
            CrossButtonImageview.Visibility = ViewStates.Gone;
            CrossButtonImageview.Clickable = true;
            CrossButtonImageview.Click += (a, c) =>
            {
                // Setting the text to empty raises TextChanged, which disables Apply and hides
                // this icon again.
                EditTextEnterVoucherCode.Text = "";
                EditTextEnterVoucherCode.Hint = nativebookingviewmodel.Language.NB_enter_voucher_code;
                HideKeybaord(EditTextEnterVoucherCode);
            };

            EditTextEnterVoucherCode.Hint = nativebookingviewmodel.Language.NB_enter_voucher_code;
            TitleBarText.Text = nativebookingviewmodel.Language.NB_select_voucher;
            ApplyButton.Text = nativebookingviewmodel.Language.NB_Sort_By_apply;
            // Starts the async list load. It returns at its first await, so the view is shown with
            // the loader while vouchers arrive.
            CallVoucherListData();
            return view;
        }

        private void EditTextEnterVoucherCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Apply is enabled for any non-empty text. Whitespace-only input still counts here,
            // though it is trimmed to an empty code at apply time.
            if (String.IsNullOrEmpty(EditTextEnterVoucherCode.Text))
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

        private async void ApplyButton_Click(object sender, EventArgs e)
        {
            HideKeybaord(EditTextEnterVoucherCode);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
            // Surrounding spaces are dropped before validation, e.g. " AB12 " is sent as "AB12".
            string voucherCode = EditTextEnterVoucherCode.Text.Trim();
            var result = await nativebookingviewmodel.VoucherInfoModel.ValidateRedeemableVoucherAsync(voucherCode, true);
            
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // Three outcomes. A null result means the call failed. An error recognised by
            // InvalidVoucherError means a bad code. Anything else is a voucher whose IsEligible
            // then picks the popup in ConfirmToLinkVoucher.
            if (result == null)
            {
                this.ShowUnexpectedError();
            }
            else if (this.nativebookingviewmodel.VoucherInfoModel.InvalidVoucherError(result))
            {
                this.ShowInvalidVoucherCodePopup();
            }
            else
            {
                this.ConfirmToLinkVoucher(result);
            }
        }

        void VoucherListAdapter_ItemClick(object sender, int e)
        {
            // e is the row position in LstRedeemVoucher, the list the adapter was built on; taps
            // on ineligible rows do nothing.
            var voucher = nativebookingviewmodel.VoucherInfoModel.LstRedeemVoucher[e];
            if (voucher.IsEligible)
            {
                VoucherSelected(voucher);
            }
        }

        private void ShowUnexpectedError()
        {
            failureDialog = new DalvirenSuccessDialog(this.Activity, this.nativebookingviewmodel.Language.Unexpected_error_popup_title, this.nativebookingviewmodel.Language.Unexpected_error_popup_message, this.OnFailureOkClik);
            // Dialog width is 80% of the screen width, e.g. 1080 px gives 864 px, and the height
            // wraps its content. Every popup in this fragment uses the same sizing.
            int width = (int)(base.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        public void ShowInvalidVoucherCodePopup()
        {
            failureDialog = new DalvirenSuccessDialog(
                this.Activity, 
                nativebookingviewmodel.Language.NB_Redeem_voucher_invalid_voucher_code, 
                nativebookingviewmodel.Language.NB_Redeem_voucher_this_voucher_is_invalid_Desc,
                this.OnFailureOkClik);
            int width = (int)(base.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                this.failureDialog.HideDialog();
            }
        }
        
        private async void CallVoucherListData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
          
            var result = await nativebookingviewmodel.VoucherInfoModel.ListOfRedeemableVoucherAsync();
            // On failure the error dialog is shown and the loader stopped, but InitializeData is
            // skipped, so neither the list nor the no-data message is set.
            if (!result)
            {
                this.ShowUnexpectedError();
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
                return;
            }
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            InitializeData();
        }

        private void InitializeData()
        {
            
            // A null or empty list shows the no-data message instead of the recycler view. A new
            // adapter is built on every call, so the list reflects LstRedeemVoucher as it is now,
            // and the click handler is attached to that new adapter.
            if (nativebookingviewmodel.VoucherInfoModel.LstRedeemVoucher != null && nativebookingviewmodel.VoucherInfoModel.LstRedeemVoucher.Count > 0)
            {
                VouchersRecyclerView.Visibility = ViewStates.Visible;
                NodataTextView.Visibility = ViewStates.Gone;
                var language = nativebookingviewmodel.Language;
                selectedVoucherListAdapter = new NativeBookingSelectedVoucherListAdapter(Activity, nativebookingviewmodel.VoucherInfoModel.LstRedeemVoucher, language,nativebookingviewmodel, this);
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

        public void DidReceiveSuccess()
        {
            // Stops the loader and rebuilds the list from the view model's current voucher list.
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            InitializeData();
        }

        public void ShowPopup(string megCode, RedeemVoucher redeemVoucher)
        {
       
        }

        public void GoBack(bool isGoBack)
        {

        }

        /// <summary>
        /// Eligible vouchers get a confirm-and-link prompt. Others get a prompt to link them
        /// without selecting them for this booking.
        /// </summary>
        private void ConfirmToLinkVoucher(RedeemVoucher result)
        {
            if (result.IsEligible)
            {
                ShowConfirmAddVoucherPopup(result);
            }
            else
            {
                ShowIneligibleVoucherPopup(result);
            }
        }

        public void ShowConfirmAddVoucherPopup(RedeemVoucher result)
        {
            // Only the positive button carries an action, which runs ConfirmVoucherAction with the
            // validated voucher.
            dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(this.Activity,
                nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_title,
                nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_desc,
                () =>
                {
                    this.ConfirmVoucherAction(result);
                },
                null,
                               nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_yes,
                               nativebookingviewmodel.Language.NB_Link_Voucher_to_Account_no);
            int width = (int)(base.Resources.DisplayMetrics.WidthPixels * 0.8);
            dalvirenTwoHandlersPopUpDialog.GetPopUpdialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            dalvirenTwoHandlersPopUpDialog.ShowDialog();
        }
        public void ShowIneligibleVoucherPopup(RedeemVoucher result)
        {
            // The positive button runs IneligibleVoucherAction; the negative button has no handler
            // passed.
            dalvirenTwoHandlersPopUpDialog = new DalvirenTwoHandlersPopUpDialog(this.Activity,
                nativebookingviewmodel.Language.NB_Redeem_voucher_ineligible_voucher,
                nativebookingviewmodel.Language.NB_Redeem_voucher_this_voucher_is_not_eligible_Desc,
                () =>
                {
                    IneligibleVoucherAction(result);
                },
                null,
                                nativebookingviewmodel.Language.NB_Redeem_voucher_add_to_my_voucher,
                                nativebookingviewmodel.Language.Report_defect_gallery_cancel);
            int width = (int)(base.Resources.DisplayMetrics.WidthPixels * 0.8);
            dalvirenTwoHandlersPopUpDialog.GetPopUpdialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            dalvirenTwoHandlersPopUpDialog.ShowDialog();
        }
        private async void IneligibleVoucherAction(RedeemVoucher result)
        {
            // On success this shows the added popup and rebuilds the list, but does not select the
            // voucher, unlike ConfirmVoucherAction.
            var response = await nativebookingviewmodel.VoucherInfoModel.LinkRedeemableVoucherAsync(result, true);
            if (response)
            {
                ShowVoucherAddedPopup(result, null);
                InitializeData();
            }
            else
            {
                this.ShowCannotAddVoucherPopup(result, null);
            }
        }
        public void ShowVoucherAddedPopup(RedeemVoucher voucher, Action OkAction)
        {
            // Falls back to the voucher code when no English title is set, e.g. a null
            // VoucherEnTitle and VoucherCode "X1" give "X1". That value is inserted as format
            // argument 0 of the language string.
            var title = voucher.VoucherEnTitle ?? voucher.VoucherCode;
            var msg = string.Format(this.nativebookingviewmodel.Language.Redeem_voucher_voucher_added_to_my_voucher_next_reservation, title);

            failureDialog = new DalvirenSuccessDialog(
                this.Activity,
                nativebookingviewmodel.Language.Redeem_voucher_voucher_added_to_my_voucher,
                msg,
                nativebookingviewmodel.Language.Go_green_ok, OkAction);
            int width = (int)(base.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }
        private async void ConfirmVoucherAction(RedeemVoucher result)
        {
            // On success the voucher is also selected, which may send the user back to the summary
            // screen.
            var response = await nativebookingviewmodel.VoucherInfoModel.LinkRedeemableVoucherAsync(result, true);
            if (response)
            {
                VoucherSelected(result);
            }
            else
            {
                this.ShowCannotAddVoucherPopup(result, null);
            }
        }

        void VoucherSelected(RedeemVoucher voucher)
        {
            // The view model decides whether this selection should close the screen; when it
            // returns false the fragment stays open.
            var shouldGoBack = nativebookingviewmodel.VoucherInfoModel.HandleSelectVoucher(voucher);
            if (shouldGoBack)
            {
                this.GoBack(voucher);
            }
        }

        private void GoBack(RedeemVoucher vocher)
        {
            // Notifies the summary listener first, then pops this fragment off the back stack.
            SummaryPaymentListener?.UpdateAfterVoucherSelection(vocher);
            Activity.OnBackPressed();
        }
        public void ShowCannotAddVoucherPopup(RedeemVoucher voucher, Action OkAction)
        {
            var title = voucher.VoucherEnTitle ?? voucher.VoucherCode;
            var msg = string.Format(this.nativebookingviewmodel.Language.Redeem_voucher_voucher_failed_to_added_to_my_voucher_next_reservation, title);
            failureDialog = new DalvirenSuccessDialog(this.Activity, nativebookingviewmodel.Language.NB_Redeem_voucher_voucher_cannot_add_to_my_voucher, msg, nativebookingviewmodel.Language.Go_green_ok, OkAction);
            int width = (int)(base.Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, WindowManagerLayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }
        private void DalvirenTwoHandlersPopUpDialogCancelEventHandler(object sender, EventArgs e)
        {
            if (dalvirenTwoHandlersPopUpDialog != null)
            {
                this.dalvirenTwoHandlersPopUpDialog.HideDialog();
            }
        }
        public void GoToViewTncPage(RedeemVoucher redeemVoucher)
        {
            // Taps less than 1000 ms apart are ignored, e.g. taps at 5000 ms and 5600 ms open the
            // terms only once. The first tap passes because mLastClickTime starts at 0.
            if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();
            var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
            // Add rather than replace keeps this fragment and its state beneath the terms
            // fragment, and AddToBackStack lets back return here.
            fragmentTransaction.Add(this.containerViewId, new NativeBookingSelectVoucherViewTncFragment(this.nativebookingviewmodel, redeemVoucher, this));
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();
        }
        public override void OnStop()
        {
            base.OnStop();
        }

        public void UseNowClick(RedeemVoucher reedemVoucher)
        {
            // Pops the top back-stack entry, then runs the normal selection path, which pops again
            // if the view model says to leave.
            Activity.OnBackPressed();
            VoucherSelected(reedemVoucher);
        }

        public void RemoveVoucherLink(RedeemVoucher result)
        {
            // Pops the top back-stack entry, then asks the summary listener to remove the voucher.
            Activity.OnBackPressed();
            SummaryPaymentListener?.RemoveVoucherClick(result);
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        private void HideKeybaord(View v)
        {
            // Clears focus and hides the soft keyboard for v's window. A null v skips the focus
            // step and passes a null token. Any exception is only logged.
            try
            {
                if (v != null)
                {
                    v.ClearFocus();
                }
                var imm = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(v?.WindowToken, HideSoftInputFlags.None);
            }
            catch (Exception)
            {
                DALVIRENLoger.WriteLine("HideKeybaord Exception", false);
            }
        }

        private void SetNodataTextView()
        {
            // Builds a two-line message: a bold first line, a newline, then a plain second line.
            // ExclusiveExclusive keeps the text appended after the first line from taking the bold
            // style.
            SpannableStringBuilder ssBuilder = new SpannableStringBuilder();

            SpannableString noinfo = new SpannableString(nativebookingviewmodel.Language.NB_no_voucher_available);
            noinfo.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, noinfo.Length(), SpanTypes.ExclusiveExclusive);
            ssBuilder.Append(noinfo);
            ssBuilder.Append("\n");

            SpannableString findMore = new SpannableString(nativebookingviewmodel.Language.Redeem_vouchers_enter_voucher_code_or_browse);
            ssBuilder.Append(findMore);

            NodataTextView.SetText(ssBuilder, TextView.BufferType.Spannable);
        }

        private void CrossButtonImageView_Click(object sender, EventArgs e)
        {
            // Title-bar close button: pops this fragment without choosing a voucher.
            Activity.OnBackPressed();
        }

    }
}

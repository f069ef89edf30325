/*
 * Runs a bottom sheet where the user picks one of three code types (FFP, CDP or voucher), types a
 * code and applies it. The constructor only stores its inputs; OnCreateView finds the views and
 * then builds the fixed type list and its adapter. The fragment hands itself to the adapter, and
 * UpdateEnteredCodeString and Adapter_ItemClick keep the selected position and the trimmed code in
 * fields that the Apply handler reads. Apply checks a voucher through the view model, or the
 * prefix for other types. It then shows an error in the adapter row, or passes the result to the
 * listener and closes the sheet.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingBottomSheetCodeEditText : BottomSheetDialogFragment, INativeBookingBottomSheetCodeEditText
    {
        /// <summary>
        /// Filled in InitializeData in a fixed order, so adapter positions map as FFP=0, CDP=1,
        /// VoucherCode=2.
        /// </summary>
        private List<NativeBookingCodeType> CodeType = new List<NativeBookingCodeType>();
        private DalvirenCustomTextView DoYouHaveACodeTV;
        private ImageView CodeDialogCrossButton;
        private RecyclerView CodeList;
        private LinearLayoutManager mLayoutManager;
        private DalvirenCustomButton CodeApplyButton;
        private Context mContext;
        NativeBookingCodeListAdapter adapter;
        NativeBookingViewModel nativebookingviewmodel;
        INativeBookingSearchListFragment SearchListListener;
        /// <summary>
        /// Enteredcodevalue holds the trimmed code last accepted from the adapter; it stays null
        /// until UpdateUserEnteredCodeValue runs.
        /// </summary>
        List<string> tempList = new List<string>(); string Enteredcodevalue;
        string UserEnteredCode;
        int enteredcodepos;
        /// <summary>
        /// Index into CodeType, set by row clicks and by UpdateEnteredCodeString; until either runs
        /// it is 0, which selects FFP.
        /// </summary>
        int selectedcodepos;
        private bool IsPrefixError;
        private NativeBookingCodeType SelectedCodetype;
        /// <summary>
        /// Stores the previously applied type and code so the adapter can show them; no views exist
        /// yet at this point.
        /// </summary>
        public NativeBookingBottomSheetCodeEditText(NativeBookingViewModel nativebookingviewmodel, NativeBookingCodeType SelectedCodetype, string EnteredCodeValue, INativeBookingSearchListFragment searchlistListener)
        {
            this.nativebookingviewmodel = nativebookingviewmodel;
            this.SelectedCodetype = SelectedCodetype;
            this.UserEnteredCode = EnteredCodeValue;
            this.SearchListListener = searchlistListener;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dialog_nativebooking_codeedittext, container, false);
            // InitializeViews must run first because InitializeData writes to DoYouHaveACodeTV,
            // CodeList and CodeApplyButton.
            InitializeViews(view);
            InitializeData();
            return view;
        }
        private void InitializeViews(View view)
        {
            this.DoYouHaveACodeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DoYouHaveACodeTV);
            this.CodeDialogCrossButton = view.FindViewById<ImageView>(Resource.Id.CodeDialogCrossButton);
            CodeDialogCrossButton.Clickable = true;
            CodeDialogCrossButton.Click += CodeDialogCrossButton_Click;
            this.CodeList = view.FindViewById<RecyclerView>(Resource.Id.bottomsheetRV);
            this.CodeApplyButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.BottomSheetApplyButton);
            // Apply starts enabled only when a previously applied code was passed in; otherwise it
            // waits for the adapter to report text.
            if (!string.IsNullOrEmpty(UserEnteredCode))
            {
                CodeApplyButton.Enabled = true;
            }
            else
            {

                CodeApplyButton.Enabled = false;

            }
            CodeApplyButton.Click += CodeApplyButton_Click;
            // With nested scrolling off, the list does not scroll on its own inside the bottom
            // sheet.
            CodeList.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(this.mContext);
            this.CodeList.SetLayoutManager(mLayoutManager);

        }
        /// <summary>
        /// Handle the Close Icon Button Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CodeDialogCrossButton_Click(object sender, EventArgs e)
        {
            this.Dismiss();
        }
        /// <summary>
        /// Apply Button CLick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void CodeApplyButton_Click(object sender, EventArgs e)
        {
            bool IsTempCodeValid = false;
            RedeemVoucher SelectedRedeemVoucher = null;
            if (!string.IsNullOrEmpty(Enteredcodevalue))
            {
                // The loader covers both awaited checks and is stopped before any result is
                // handled.
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, false);
                if (CodeType[selectedcodepos] == NativeBookingCodeType.VoucherCode)
                {
                    var redeemVoucher = await nativebookingviewmodel.VoucherInfoModel.ValidateRedeemableVoucherAsync(Enteredcodevalue, false);
                    // A voucher counts as valid only when InvalidVoucherError is false; that
                    // voucher object is kept for the later date checks.
                    if (nativebookingviewmodel.VoucherInfoModel.InvalidVoucherError(redeemVoucher))
                    {
                        IsTempCodeValid = false;
                    }
                    else
                    {
                        IsTempCodeValid = true;
                        SelectedRedeemVoucher = redeemVoucher;
                    }
                }
                else
                {
                    // FFP and CDP codes are only checked against the prefix rule for their type.
                    var isPrefixcorrect = await nativebookingviewmodel.CheckCodePrefix(CodeType[selectedcodepos], Enteredcodevalue);
                    IsTempCodeValid = isPrefixcorrect;
                }
                DalvirenProgressIndicator.Instance.StopLoader();

                if (IsTempCodeValid)
                {
                    if (CodeType[selectedcodepos] == NativeBookingCodeType.VoucherCode)
                    {
                        HandleVoucherCodeSelection(Enteredcodevalue, SelectedRedeemVoucher);
                    }
                    else
                    {
                        this.IsPrefixError = false;
                        // Non-voucher codes need no voucher data, so both trailing arguments are
                        // null.
                        this.SearchListListener.UpdateAppliedCodeValues(this.SelectedCodetype, Enteredcodevalue, null, null);
                        this.Dismiss();
                    }
                }
                else
                {
                    // Apply stays disabled until the adapter reports error-free text again,
                    // through UpdateEnteredCodeString.
                    IsPrefixError = true;
                    CodeApplyButton.Enabled = false;
                    if (CodeType[selectedcodepos] == NativeBookingCodeType.VoucherCode)
                    {
                        adapter.ReloadAdapterForErrorMessage(selectedcodepos, nativebookingviewmodel.Language.NB_Search_Result_and_voucher_validation_voucher_not_applicable, Enteredcodevalue);

                    }
                    else
                    {
                        adapter.ReloadAdapterForErrorMessage(selectedcodepos, nativebookingviewmodel.Language.NB_Search_Confirmation_DoYouHaveACode_invalid_code_errortext, Enteredcodevalue);
                    }

                }
            }
            else
            {
                // A null or empty code clears the selection: the position becomes -1 and the
                // listener receives the current type with that empty value.
                this.selectedcodepos = -1;
                this.SearchListListener.UpdateAppliedCodeValues(this.SelectedCodetype, Enteredcodevalue, null, null);
                this.Dismiss();
            }


        }

        /// <summary>
        /// Dates are formatted as yyyy-MM-dd before the voucher rules are checked. Only a non-empty
        /// error aimed at the Search screen is shown here, and it keeps the sheet open. Anything
        /// else, including errors for other screens, goes to the listener, which receives
        /// InvokeDismissAction to close the sheet.
        /// </summary>
        private void HandleVoucherCodeSelection(string codeString, RedeemVoucher SelectedRedeemVoucher)
        {
            var voucherErrorMessageData = nativebookingviewmodel.VoucherInfoModel.ShowErrorMesagesForVouchers(SelectedRedeemVoucher, CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckInDate.ToString(), "yyyy-MM-dd"), CommonUtility.GetFormattedDate(nativebookingviewmodel.CheckOutDate.ToString(), "yyyy-MM-dd"), true);
            if (voucherErrorMessageData.Item1 == NativeBookingErrorScreen.Search && !string.IsNullOrEmpty(voucherErrorMessageData.Item2))
            {
                adapter.ReloadAdapterForErrorMessage(selectedcodepos, voucherErrorMessageData.Item2, Enteredcodevalue);
                CodeApplyButton.Enabled = false;
                return;
            }
            this.SearchListListener.HandleNavigationToLinkVoucher(codeString, this.SelectedCodetype, Enteredcodevalue, SelectedRedeemVoucher, InvokeDismissAction, voucherErrorMessageData);
        }

        /// <summary>
        /// Passed as a callback so the listener decides when the sheet closes after voucher
        /// navigation.
        /// </summary>
        private void InvokeDismissAction()
        {
            this.Dismiss();
        }

        /// <summary>
        /// Copy Written data and Binding the Adapter
        /// </summary>
        private void InitializeData()
        {
            this.DoYouHaveACodeTV.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_DoYouHaveACode_title;
            // The order of these three Add calls fixes the positions that the adapter and
            // selectedcodepos use.
            CodeType.Add(NativeBookingCodeType.FFP);
            CodeType.Add(NativeBookingCodeType.CDP);
            CodeType.Add(NativeBookingCodeType.VoucherCode);
            this.adapter = new NativeBookingCodeListAdapter(mContext, CodeType, this.SelectedCodetype, this.UserEnteredCode, this, nativebookingviewmodel.Language);
            adapter.ItemClick += Adapter_ItemClick;
            // With no item animator, rows redraw on reload without change animations.
            this.CodeList.SetItemAnimator(null);
            this.CodeList.SetAdapter(adapter);
            this.CodeApplyButton.Text = nativebookingviewmodel.Language.NB_Search_Confirmation_DoYouHaveACode_apply;

        }
        /// <summary>
        /// Handling of when user Clicks on the Radio Button/Text in the Dialog and update the UI
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="pos"></param>
        private void Adapter_ItemClick(object sender, int pos)
        {
            // Records the tapped position and its type, then lets the adapter redraw the rows for
            // that type.
            selectedcodepos = pos;
            SelectedCodetype = CodeType[pos];
            adapter.ReloadAdapter(SelectedCodetype);
        }

        /// <summary>
        /// While the row shows an error, the new text is not stored and Apply is disabled, so
        /// Enteredcodevalue keeps the last accepted value.
        /// </summary>
        public void UpdateEnteredCodeString(string codeEntered, int enteredCodePos, bool IsErrorMsgVisible)
        {
            selectedcodepos = enteredCodePos;
            if (IsErrorMsgVisible)
            {
                CodeApplyButton.Enabled = false;
            }
            else
            {
                UpdateUserEnteredCodeValue(codeEntered);
                CodeApplyButton.Enabled = true;
            }
        }
        public void UpdateUserEnteredCodeValue(string codeValue)
        {
            // Trim turns " AB12 " into "AB12"; text made only of spaces becomes empty, which makes
            // Apply take the clearing path.
            this.Enteredcodevalue = codeValue.Trim();
        }
    }
}

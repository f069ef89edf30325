/*
 * Wraps a DalvirenBaseDialog built from the TermsAndConditionVouchersCustomLayout layout as a
 * full-width, content-height window with no title bar. The constructor does all the window setup,
 * so a caller only needs to create the dialog, call ShowDialog, and later HideDialog or let the
 * dialog be dismissed.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    public class EditGuestBuyVoucherDialog
    {
        private DALVIREN.Droid.CustomRenderers.DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton DeacivateActionButton;

        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        LangBuyVoucher langbuyvoucher;

        public EditGuestBuyVoucherDialog(Context context, string title,string message)
        {
            popupDialog = new DalvirenBaseDialog(context);
            // The feature must be requested before SetContentView.
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.TermsAndConditionVouchersCustomLayout);
            // AdjustResize makes the dialog window shrink when the soft keyboard opens instead of
            // being covered by it.
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            // Full width, height fitted to the content.
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // The language data returned here is cast to LangBuyVoucher. If the helper returns any
            // other type, the cast throws InvalidCastException and the dialog is never built.
            langbuyvoucher = (LangBuyVoucher)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new Core.Models.CopyWrite.LangAccountDetails());
            InitializeViews();
            InitializeData(title, message);
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }


        private void InitializeViews()
        {
           
           
        }

        private void InitializeData(string title,string message)
        {
        }

        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }


        /// <summary>
        /// Callers holding the dialog can close it through this method; it calls both Dismiss and
        /// Hide on the same dialog.
        /// </summary>
        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

       
    }
}

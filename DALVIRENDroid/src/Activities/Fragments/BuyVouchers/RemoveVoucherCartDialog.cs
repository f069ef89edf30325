/*
 * Asks the user to confirm removing a voucher from the cart. The constructor builds a full-width,
 * content-height dialog with no title bar from RemoveCartItemCustomLayout, stores the caller's
 * handler, finds the views and fills them with localized text. The cross icon and the "no" button
 * close the dialog. The confirm button only runs the caller's handler, which does not close the
 * dialog by itself; the caller must call HideDialog to close it.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    public class RemoveVoucherCartDialog
    {
        private DALVIREN.Droid.CustomRenderers.DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton DeacivateActionButton;

        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        /// <summary>
        /// Handler for the confirm button, supplied by the caller and attached in InitializeViews.
        /// </summary>
        private EventHandler DeactivateListener;
        LangBuyVoucher langbuyvoucher;

        public RemoveVoucherCartDialog(Context context, string title, string message, EventHandler deactivatelistener)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.RemoveCartItemCustomLayout);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            // A full-width dialog with height fitted to the content.
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // If the language helper returns anything other than LangBuyVoucher, this cast throws
            // InvalidCastException during construction.
            langbuyvoucher = (LangBuyVoucher)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new Core.Models.CopyWrite.LangAccountDetails());
            // The handler must be stored before InitializeViews runs, because that method attaches
            // it. Adding a null handler with += attaches nothing, and the confirm button would do
            // nothing.
            DeactivateListener = deactivatelistener;
            InitializeViews();
            InitializeData(title, message);
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }


        private void InitializeViews()
        {
            // The views are looked up on the dialog after SetContentView in the constructor;
            // before that call FindViewById would return null.
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.NoActionButton);
            DeacivateActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.DeacivateActionButton);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.titleText);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.descriptionText);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.crossButtonImageView);

            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += (a, c) =>
            {
                HideDialog();
            };
            NoActionButton.Click += (a, c) =>
            {
                HideDialog();
            };
            // The caller's handler is attached directly, so it receives the button as its sender.
            DeacivateActionButton.Click += DeactivateListener;
        }

        /// <summary>
        /// The title and message arguments are not read here; all four texts come from the
        /// LangBuyVoucher language data.
        /// </summary>
        private void InitializeData(string title, string message)
        {
            titleText.Text = langbuyvoucher.Buy_vouchers_remove_voucher_from_cart;
            descriptionText.Text = langbuyvoucher.Buy_vouchers_you_want_to_remove_this_voucher;
            NoActionButton.Text = langbuyvoucher.Buy_vouchers_no_thanks;
            DeacivateActionButton.Text = langbuyvoucher.Buy_vouchers_yes_remove_voucher;

        }

        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }


        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

       
    }
}

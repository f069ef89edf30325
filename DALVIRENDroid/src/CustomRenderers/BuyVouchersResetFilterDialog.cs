/*
 * Asks the user to confirm clearing the Buy Vouchers filters, using the shared PopupWindowLayout
 * and copy from a LangBuyVoucher the caller supplies. Only the Yes button reaches the listener,
 * through OnVoucherClearFilterSelection. The No button and the cross only close the dialog. The
 * language object and listener are stored before InitializeViews and InitializeData run, because
 * both are read there.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;

namespace DALVIREN.Droid.CustomRenderers
{
    public class BuyVouchersResetFilterDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton ResetFilterYesButton;
        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private LangBuyVoucher langBuyVoucher;
        private IBuyVoucherListener mListener;
        public BuyVouchersResetFilterDialog(Context context, LangBuyVoucher langBuyVoucher1, IBuyVoucherListener listener)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.SetContentView(Resource.Layout.PopupWindowLayout);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            var back = new ColorDrawable(Color.Transparent);
            var inset = new InsetDrawable(back, 20);
            popupDialog.Window.SetBackgroundDrawable(inset);
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);

            langBuyVoucher = langBuyVoucher1;
            mListener = listener;
            InitializeViews();
            InitializeData();
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnPopupCancel);
            // Unlike DalvirenDontAllowDialog, btnPopOk is the confirming button here and
            // btnPopupCancel is "no".
            ResetFilterYesButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnPopOk);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popupTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popupMessage);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.crossButton);

            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += (a, b) =>
            {
                HideDialog();
            };
            NoActionButton.Click += (a, b) =>
            {
                HideDialog();
            };
            // The Yes button is the only control wired to the listener.
            ResetFilterYesButton.Click += PaymentMethodActionButton_Click;
        }

        /// <summary>
        /// The dialog is dismissed before OnVoucherClearFilterSelection runs, so whatever the
        /// listener changes happens with this dialog already gone.
        /// </summary>
        private void PaymentMethodActionButton_Click(object sender, EventArgs e)
        {
            HideDialog();
            mListener.OnVoucherClearFilterSelection();
        }

        private void InitializeData()
        {
            titleText.Text = langBuyVoucher.Buy_vouchers_clear_filter;
            descriptionText.Text = langBuyVoucher.Buy_vouchers_clear_filter_desc;
            ResetFilterYesButton.Text = langBuyVoucher.Buy_vouchers_yes;
            NoActionButton.Text = langBuyVoucher.Buy_vouchers_cancel;
            // Reusing titleText.Typeface keeps the title's font family and makes it bold. The
            // buttons also take the title's typeface, so all three share one bold font whatever
            // the layout set on the buttons.
            titleText.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            NoActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            ResetFilterYesButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
        }

        private void BtnPopOk_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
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

/*
 * Asks the user to confirm removing one voucher from the cart, using the removed-account layout
 * filled with buy-voucher texts. The constructor styles the window, stores the labels, the
 * listener and the cart position, then finds and fills the views. Confirming closes the dialog and
 * passes the stored position to the listener; the cross and the no button only close it.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    using Android.App;
    using Android.Content;
    using Android.Graphics.Drawables;
    using Android.Graphics;
    using Android.Views;
    using DALVIREN.Core.Models.CopyWrite;
    using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
    using Android.Widget;
    using FFImageLoading;
    using FFImageLoading.Svg.Platform;
    using Java.Lang;

    public class RemoveVoucherFromCartDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton RemoveActionButton;
        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private LangBuyVoucher langBuyVoucher;
        private IBuyVoucherCartListener mListener;
        private int SelectedPosition;
        public RemoveVoucherFromCartDialog(Context context, LangBuyVoucher langBuyVoucher1,
                                            IBuyVoucherCartListener listener, int mSelectedPosition)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.SetContentView(Resource.Layout.custom_dialog_removed_account);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable dialogColor = new ColorDrawable(Color.Transparent);
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 20);
            this.popupDialog.Window.SetBackgroundDrawable(insetDrawable);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.shape_transparent);
            langBuyVoucher = langBuyVoucher1;
            mListener= listener;
            // Kept as given and passed back unchanged on confirm, so it has to still match the
            // voucher's place in the cart when the user taps remove.
            this.SelectedPosition = mSelectedPosition;
            // InitializeViews must come before InitializeData, which writes into the views it
            // looks up.
            InitializeViews();
            InitializeData();
        }

        public void ShowDialog()
        {
            this.popupDialog.Show();
        }

        private void InitializeViews()
        {
            // The ids are swapped relative to the field names: the layout's btnOk view becomes the
            // no button and btnNo becomes the remove button.
            this.NoActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnOk);
            this.RemoveActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnNo);
            this.titleText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitle);
            this.descriptionText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvDesc);
            this.crossButtonImageView = this.popupDialog.FindViewById<ImageView>(Resource.Id.tvCloseCross);
            this.crossButtonImageView.Clickable = true;
            this.crossButtonImageView.Click += (a, c) =>
            {
                this.HideDialog();
            };
            this.NoActionButton.Click += (a, c) =>
            {
                this.HideDialog();
            };
            // Only this button reaches the listener; the cross and the no button above just close
            // the dialog.
            this.RemoveActionButton.Click += this.RemoveActionButton_Click;
        }

        private void RemoveActionButton_Click(object sender, System.EventArgs e)
        {
            // Hides before notifying, so the listener runs with the dialog already closed.
            this.HideDialog();
            this.mListener.RemoveCurrentSelectedVoucher(this.SelectedPosition);
        }

        private void InitializeData() {
            // Every text comes from the LangBuyVoucher labels given to the constructor, so none of
            // these strings are fixed in the layout.
            this.titleText.Text = langBuyVoucher.Buy_vouchers_remove_voucher_from_cart;
            this.descriptionText.Text = langBuyVoucher.Buy_vouchers_you_want_to_remove_this_voucher;
            this.RemoveActionButton.Text = langBuyVoucher.Buy_vouchers_yes_remove_voucher;
            this.NoActionButton.Text = langBuyVoucher.Buy_vouchers_no_thanks;
            this.titleText.SetTypeface(titleText.Typeface,Android.Graphics.TypefaceStyle.Bold);
            this.NoActionButton.SetTypeface(titleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
            this.RemoveActionButton.SetTypeface(titleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
        }

        private void BtnPopOk_Click(object sender, System.EventArgs e)
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }

        private void BtnPopupCancel_Click(object sender, System.EventArgs e)
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }

        /// <summary>
        /// Dismisses and then hides; the cross, the no button and the remove button all close the
        /// dialog through here.
        /// </summary>
        public void HideDialog()
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }
    }
}

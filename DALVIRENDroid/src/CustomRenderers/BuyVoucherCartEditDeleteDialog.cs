/*
 * Builds a pop-up of cart actions for one voucher: a first action whose label and behaviour come
 * from the first menu option, a remove action and a cancel button. The constructor loads the
 * layout, stores the voucher, its position, the labels and the menu list, then wires the views;
 * ShowDialog only shows it. Each action hides the dialog first and then hands the voucher and its
 * position to the callback interface.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    using Android.App;
    using Android.Content;
    using Android.Widget;
    using DALVIREN.Core.Models.CopyWrite;
    using DALVIREN.Core.Models.Output;
    using System.Collections.Generic;

    public class BuyVoucherCartEditDeleteDialog
    {
        private DalvirenBaseDialog popupDialog;
        private Button cancelButton;
        private TextView EditSelectionText;
        private TextView removeSelectionText;
        private IBuyVoucherCartEditDeleteDialog voucherInterface;
        private LangBuyVoucher langbuyvoucher;
        private InCartVocuher SelectedVoucher;
        private int SelectedVoucherPosition;
        private List<VoucherMenuOption> Menulist;

        public BuyVoucherCartEditDeleteDialog(Context context, IBuyVoucherCartEditDeleteDialog profileInterface, 
            InCartVocuher selctedVoucher, LangBuyVoucher langbuyvoucher1,
            List<VoucherMenuOption> menulist1,int selectedposition)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.SetContentView(Resource.Layout.layout_buy_voucher_cart_edit_delete_selection);
            this.popupDialog.Window.SetSoftInputMode(Android.Views.SoftInput.AdjustResize);
            // Width matches the parent and height wraps the content, so the pop-up spans the full
            // width.
            this.popupDialog.Window.SetLayout(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
            this.voucherInterface = profileInterface;
            this.SelectedVoucher = selctedVoucher;
            this.langbuyvoucher = langbuyvoucher1;
            this.Menulist = menulist1;
            this.SelectedVoucherPosition = selectedposition;
            // Must run after SetContentView, since the views it looks up live in that layout.
            this.InitializeViews();
        }

        public void ShowDialog()
        {
            this.popupDialog.Show();
        }

        private void InitializeViews()
        {
            this.cancelButton = this.popupDialog.FindViewById<Button>(Resource.Id.cancelBtn);
            this.EditSelectionText = this.popupDialog.FindViewById<TextView>(Resource.Id.editText);
            this.removeSelectionText = this.popupDialog.FindViewById<TextView>(Resource.Id.removeText);
            this.cancelButton.Text = langbuyvoucher.Buy_vouchers_cancel;
            this.removeSelectionText.Text = langbuyvoucher.Buy_vouchers_remove;
            this.EditSelectionText.Text = langbuyvoucher.Buy_vouchers_edit;
            // Overwrites the edit label set just above, so the first menu option's title is what
            // shows; Menulist needs at least one entry or this index throws.
            this.EditSelectionText.Text = Menulist[0].Title;
            this.EditSelectionText.Click += (a, c) =>
            {
                this.HideDialog();
                // Picks the callback by the first option's code: for example "refresh" calls
                // RefreshClickHandle, and a code matching none of the three only closes the
                // dialog.
                if (Menulist[0].Code == "edit")
                    this.voucherInterface.EditClickhandle(this.SelectedVoucher, this.SelectedVoucherPosition);
                else if (Menulist[0].Code == "refresh")
                    this.voucherInterface.RefreshClickHandle(this.SelectedVoucher, this.SelectedVoucherPosition);
                else if (Menulist[0].Code == "similarVoucher")
                    this.voucherInterface.SimilarVouchersClickHandle(this.SelectedVoucher, this.SelectedVoucherPosition);
            };
            

            this.removeSelectionText.Click += (a, c) =>
            {
                this.HideDialog();
                this.voucherInterface.RemoveClickHandle(this.SelectedVoucher, this.SelectedVoucherPosition);
            };
            // Cancel only closes the dialog and tells the interface nothing.
            this.cancelButton.Click += this.BtnPopupCancel_Click;
        }
        private void BtnPopupCancel_Click(object sender, System.EventArgs e)
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }

        /// <summary>
        /// Dismisses and then hides; both actions call it before their callbacks run.
        /// </summary>
        public void HideDialog()
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }
    }
}

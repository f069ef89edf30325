/*
 * Wraps a DalvirenBaseDialog that asks for a voucher code and hands the typed text to an
 * IAddVoucherDialog listener. The constructor inflates AddVoucherPopUp and loads LangBuyVoucher
 * copy before InitializeViews and InitializeData run, because both read the views and copy set up
 * earlier. The Add button starts disabled and the text-changed handler turns it on and off. The
 * caller reports a rejected code through UpdateErrorText and clears it with HideErrorField; typing
 * also clears it. Nothing appears until ShowDialog is called.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.CustomRenderers
{
    public class AddVoucherDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton dalvirenCustomButton;
        public DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private LangBuyVoucher langbuyvoucher;
        private IAddVoucherDialog mListener;
        public DalvirenCustomEditText SearchCouponCode;
        DalvirenCustomTextView ErrorText;
        Context mContext;
        public AddVoucherDialog(Context context, string title, string message, IAddVoucherDialog listener)
        {
            mContext = context;
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.SetContentView(Resource.Layout.AddVoucherPopUp);
            // AdjustResize lets the window shrink when the soft keyboard opens, so the code field
            // stays visible above it.
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            var back = new ColorDrawable(Color.Transparent);
            var inset = new InsetDrawable(back, 20);
            popupDialog.Window.SetBackgroundDrawable(inset);
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            // getLanguageData gets an empty LangBuyVoucher and its result is cast back; a result
            // of any other type makes this cast throw.
            langbuyvoucher = (LangBuyVoucher)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangBuyVoucher());
            mListener = listener;
            InitializeViews();
            InitializeData(title, message);
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            ErrorText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.ErrorText);
            ErrorText.Visibility = ViewStates.Gone;
            SearchCouponCode = popupDialog.FindViewById<DalvirenCustomEditText>(Resource.Id.SearchCouponCode);
            dalvirenCustomButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnAddVoucher);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popupTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popupMessage);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.crossButton);
            dalvirenCustomButton.Text = langbuyvoucher.Add_voucher_add;

            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += (a, b) =>
            {
                HideDialog();
            };
            // Only the raw text is passed on and the dialog stays open, so the listener can answer
            // with UpdateErrorText or close it with HideDialog.
            dalvirenCustomButton.Click += (a, b) =>
            {
                mListener.AddVoucherOkClick(SearchCouponCode.Text);
            };
            // The field is empty when the dialog opens, so the button starts disabled until
            // SearchCouponCode_TextChanged sees some text.
            dalvirenCustomButton.Enabled = false;
            SearchCouponCode.TextChanged += SearchCouponCode_TextChanged;
        }

        private void InitializeData(string title, string message)
        {
            titleText.Text = langbuyvoucher.Add_voucher_add_voucher;
            descriptionText.Text = langbuyvoucher.Add_voucher_voucher_code;
            SearchCouponCode.Hint = (langbuyvoucher.Add_voucher_enter_code);
        }

        /// <summary>
        /// The red rounded background and the message stay until HideErrorField runs or the user
        /// types a non-empty value.
        /// </summary>
        public void UpdateErrorText(string errortext)
        {
            ErrorText.Visibility = ViewStates.Visible;
            ErrorText.Text = errortext;
            SearchCouponCode.Background = mContext.GetDrawable(Resource.Drawable.rounder_corner_red);
        }

        public void HideErrorField()
        {
            ErrorText.Visibility = ViewStates.Gone;
            SearchCouponCode.Background = mContext.GetDrawable(Resource.Drawable.input_line_disable);
        }

        public Dialog GetPopupDialog()
        {
            return popupDialog;
        }

        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        /// <summary>
        /// Runs on every edit. Null or empty text only disables the button and leaves any error as
        /// it is. Non-empty text enables the button and resets the same error state that
        /// HideErrorField resets. For example, after UpdateErrorText, typing one character hides
        /// the error, and deleting it again disables the button.
        /// </summary>
        private void SearchCouponCode_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(SearchCouponCode.Text))
            {
                dalvirenCustomButton.Enabled = false;
                return;
            }
            else
            {
                dalvirenCustomButton.Enabled = true;
                ErrorText.Visibility = ViewStates.Gone;
                SearchCouponCode.Background = mContext.GetDrawable(Resource.Drawable.input_line_disable);
            }
        }
    }
}

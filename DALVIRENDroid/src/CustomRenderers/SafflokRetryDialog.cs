/*
 * Shows a title-less mobile key prompt with a fixed title, description and Retry/Cancel labels,
 * using the same two-button layout as the destination search dialog. The constructor sets up the
 * window. InitializeViews then finds the views and wires the clicks before InitializeData sets
 * fonts and texts. The listener is the only link back to the caller, and HideDialog is public so
 * the caller can also close the prompt itself.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Android.Widget;
    using DALVIREN.Core.Models.CopyWrite;
    using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
    using Java.Lang;

    /// <summary>
    /// Retry prompt for the mobile key. Retry calls the listener after the dialog closes, while
    /// cancel and the cross only close it.
    /// </summary>
    public class SafflokRetryDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton CancelActionButton;
        private DalvirenCustomButton RetryActionButton;
        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        /// <summary>
        /// Held for the life of the dialog and called on every retry tap. It must be non-null when
        /// the constructor runs, because there is no null check.
        /// </summary>
        private ISafflokRetryDialogListener mListener;
        /// <summary>
        /// Views are looked up before data is written, since InitializeData sets typefaces and text
        /// on the fields that InitializeViews fills.
        /// </summary>
        public SafflokRetryDialog(Context context, ISafflokRetryDialogListener Listener,LangReservation langReservation1)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            // A no-title window has to be requested before SetContentView, or the platform throws.
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.custom_dialog_removed_account);
            // AdjustResize lets the window shrink for the soft keyboard rather than being covered.
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable dialogColor = new ColorDrawable(Color.Transparent);
            // No inset here, unlike the other dialogs, which use 20.
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 0f);
            this.popupDialog.Window.SetBackgroundDrawable(insetDrawable);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.shape_transparent);
            this.mListener = Listener;
            this.InitializeViews();
            this.InitializeData();
        }

       

        /// <summary>
        /// Can be called again after HideDialog, since the same dialog object is kept in
        /// popupDialog.
        /// </summary>
        public void ShowDialog()
        {
            this.popupDialog.Show();
        }

        private void InitializeViews()
        {
            // btnOk is the retry action and btnNo is cancel in this layout.
            this.RetryActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnOk);
            this.CancelActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnNo);
            this.titleText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitle);
            this.descriptionText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvDesc);
            this.crossButtonImageView = this.popupDialog.FindViewById<ImageView>(Resource.Id.tvCloseCross);
            this.crossButtonImageView.Clickable = true;
            this.crossButtonImageView.Click += (a, c) =>
            {
                this.HideDialog();
            };
            // Cancel only closes the dialog. The listener hears nothing, so the caller cannot tell
            // a cancel from a cross tap.
            this.CancelActionButton.Click += (a, c) =>
            {
                this.HideDialog();
            };
            this.RetryActionButton.Click += this.YesActionButton_Click;
        }

        private void NoActionButton_Click(object sender, System.EventArgs e)
        {
            this.HideDialog();
        }

        private void YesActionButton_Click(object sender, System.EventArgs e)
        {
            this.HideDialog();
            // Called after HideDialog, so a retry that fails can show this dialog again.
            this.mListener.RetryButtonClick();
        }

        private void InitializeData()
        {
            // The title is made bold first, and both buttons then take its typeface in bold, so
            // the three share one font.
            this.titleText.SetTypeface(this.titleText.Typeface, TypefaceStyle.Bold);
            this.CancelActionButton.SetTypeface(this.titleText.Typeface, TypefaceStyle.Bold);
            this.RetryActionButton.SetTypeface(this.titleText.Typeface, TypefaceStyle.Bold);
            // These labels are fixed English strings, not taken from the language bundle.
            this.CancelActionButton.Text = "Cancel";
            this.RetryActionButton.Text = "Retry";

            titleText.Text = "Mobile Key";
            descriptionText.Text = "Mobile key is processing";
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
        /// Public so the caller can close the prompt itself; both Dismiss and Hide are called.
        /// </summary>
        public void HideDialog()
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }
    }
}

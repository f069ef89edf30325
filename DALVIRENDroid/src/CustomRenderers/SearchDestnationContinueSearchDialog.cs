/*
 * Asks the user to confirm a search across all destinations, with title, message and button texts
 * taken from the native booking language bundle. The constructor keeps the bundle and the continue
 * action and builds a title-less window on the shared two-button layout. It then finds the views,
 * wires the clicks and fills the texts, so the caller only has to call ShowDialog. Each button and
 * the cross hide the window first, and GetPurchaseDialog exposes that window to the caller.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Android.Widget;
    using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
    using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
    using Java.Lang;
    using System;

    /// <summary>
    /// Asks whether to search all destinations, which removes an applied promo code. Only
    /// "continue" runs the action.
    /// </summary>
    public class SearchDestnationContinueSearchDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton YesPleaseActionButton;
        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private LangNativeBooking langnativebooking;
        /// <summary>
        /// Run on each continue tap, after the dialog has been hidden, so the action can open
        /// another screen or dialog without this one on top.
        /// </summary>
        private Action ContinueAction;
        /// <summary>
        /// The language bundle is stored before InitializeData reads it, which the constructor
        /// reaches at its end.
        /// </summary>
        public SearchDestnationContinueSearchDialog(Context context, LangNativeBooking language, Action continueAction)
        {
            this.langnativebooking = language;
            this.ContinueAction = continueAction;
            this.popupDialog = new DalvirenBaseDialog(context);
            // Requested before SetContentView, which the platform requires.
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.custom_dialog_removed_account);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable dialogColor = new ColorDrawable(Color.Transparent);
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 0f);
            this.popupDialog.Window.SetBackgroundDrawable(insetDrawable);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.shape_transparent);
            this.InitializeViews();
            this.InitializeData();
        }

        /// <summary>
        /// Exposes the dialog so callers can attach listeners or check whether it is showing.
        /// </summary>
        public global::Android.App.Dialog GetPurchaseDialog()
        {
            return this.popupDialog;
        }

        /// <summary>
        /// The dialog can be shown again after HideDialog, as the same object is kept for the life
        /// of this instance.
        /// </summary>
        public void ShowDialog()
        {
            this.popupDialog.Show();
        }

        private void InitializeViews()
        {
            // In this layout btnOk is the continue button and btnNo is cancel, matching the retry
            // dialog that uses the same layout.
            this.YesPleaseActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnOk);
            this.NoActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnNo);
            this.titleText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitle);
            this.descriptionText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvDesc);
            this.crossButtonImageView = this.popupDialog.FindViewById<ImageView>(Resource.Id.tvCloseCross);
            this.crossButtonImageView.Clickable = true;
            this.crossButtonImageView.Click += (a, c) =>
            {
                this.HideDialog();
            };
            // Cancel just closes the dialog; the continue action is not run and the caller is not
            // told.
            this.NoActionButton.Click += (a, c) =>
            {
                this.HideDialog();
            };
            this.YesPleaseActionButton.Click += (a, c) =>
            {
                this.HideDialog();
                // ContinueAction is not null-checked, so a null action throws when the user
                // continues.
                this.ContinueAction.Invoke();
            };
        }

        private void InitializeData()
        {
            // The title is set bold before the buttons copy its typeface, so the buttons also come
            // out bold in the title's font.
            this.titleText.SetTypeface(this.titleText.Typeface, TypefaceStyle.Bold);
            this.NoActionButton.SetTypeface(this.titleText.Typeface, TypefaceStyle.Bold);
            this.YesPleaseActionButton.SetTypeface(this.titleText.Typeface, TypefaceStyle.Bold);
            // Each text is read from the bundle at construction time, so later changes to the
            // bundle are not shown until a new dialog is built.
            this.titleText.Text = this.langnativebooking.NB_Search_Destination_redeem_voucher_marketing_link_do_you_wish_to_search_all_destinations;
            this.descriptionText.Text = this.langnativebooking.NB_Search_Destination_redeem_voucher_marketing_link_applied_promo_code_will_be_removed_msg;
            this.NoActionButton.Text = this.langnativebooking.NB_Search_Destination_redeem_voucher_marketing_link_remove_applied_promo_code_cancel;
            this.YesPleaseActionButton.Text = this.langnativebooking.NB_Search_Destination_redeem_voucher_marketing_link_remove_applied_promo_code_continue;
        }

        /// <summary>
        /// Called from every button and the cross before any action runs; both Dismiss and Hide are
        /// applied to the dialog.
        /// </summary>
        public void HideDialog()
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }
    }
}

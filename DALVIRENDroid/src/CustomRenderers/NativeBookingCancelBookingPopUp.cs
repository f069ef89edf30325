/*
 * Shows a confirmation popup for cancelling a reservation. It is filled with a caller-supplied
 * title, confirmation number and cancellation policy, plus two buttons whose texts come from the
 * reservation language bundle. The constructor stores its inputs, then InitializeViews finds the
 * views and wires the clicks, and InitializeData writes the texts, so both run before ShowDialog
 * is called. Each button hides the dialog first and then runs its action if one was given.
 * GetPopUpdialog hands back the dialog itself for callers that need to watch or dismiss it.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Text;
    using Android.Views;
    using Android.Widget;
    using DALVIREN.Core.Models.CopyWrite;
    using System;

    /// <summary>
    /// Cancel-reservation confirmation showing the confirmation number and cancellation policy. The
    /// cancel and no actions may be null.
    /// </summary>
    public class NativeBookingCancelBookingPopUp
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton CancelActionButton;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomTextView TitleText;

        
        private DalvirenCustomTextView ConfirmationNoTV;
        private DalvirenCustomTextView ConfirmationValueTV;
        private LinearLayout CancellationPolicyLL;
        private DalvirenCustomTextView CancellationPolicyLabelTV;
        private DalvirenCustomTextView CancellationPolicyTV;

        private ImageView crossButtonImageView;
        /// <summary>
        /// Caller-supplied texts, kept until InitializeData writes them into the views found in
        /// InitializeViews.
        /// </summary>
        private string popuptitle;
        private string confirmationnotitle;
        private string confirmationnovalue;
        private string cancellationpolicytitle;
        private string cancellationpolicydescription;
        /// <summary>
        /// Either action may be null, because the click handlers use a null-conditional call; a
        /// null action just closes the dialog.
        /// </summary>
        private Action cancelaction;
        private Action noaction;
        private LangReservation langnativeBooking;
        /// <summary>
        /// The labels and values are supplied by the caller; only the button texts come from the
        /// language bundle.
        /// </summary>
        public NativeBookingCancelBookingPopUp(Context context, string popuptitle1,
            string ConfirmationNoTitle, string ConfirmationNoValue,
            string CancellationPolicyTitle, string CancellationPolicyDescription,
            Action cancelaction1,
                       Action noaction1, LangReservation langnativeBooking1)
        {
            // The content view is set before any FindViewById call, since the views only exist
            // once the layout is inflated into the dialog.
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_native_booking_cancel_popup);
            // AdjustResize asks the window to shrink when the soft keyboard opens instead of being
            // covered by it.
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable dialogColor = new ColorDrawable(Color.Transparent);
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 20);
            this.popupDialog.Window.SetBackgroundDrawable(insetDrawable);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.shape_transparent);
            this.popuptitle = popuptitle1;
            this.confirmationnotitle = ConfirmationNoTitle;
            this.confirmationnovalue = ConfirmationNoValue;
            this.cancellationpolicytitle = CancellationPolicyTitle;
            this.cancellationpolicydescription = CancellationPolicyDescription;
            this.cancelaction = cancelaction1;
            this.noaction = noaction1;
            // The bundle is assigned before InitializeData, which reads the button texts from it.
            this.langnativeBooking =langnativeBooking1;
            this.InitializeViews();
            this.InitializeData();
        }

        public void ShowDialog()
        {
            this.popupDialog.Show();
        }

        private void InitializeViews()
        {
            // Every view id below must exist in the cancel-booking layout. A missing id leaves its
            // field null, and the later Click or Text assignment throws.
            this.TitleText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitle);
           
            this.ConfirmationNoTV = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.confirmation_no_tv);
            this.ConfirmationValueTV = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_confirmation_no_value);
            this.CancellationPolicyLL = this.popupDialog.FindViewById<LinearLayout>(Resource.Id.cancellation_policies_ll);
            this.CancellationPolicyLabelTV = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_cancellation_label);
            this.CancellationPolicyTV = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_cancellation_value);


            this.CancelActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.cancelReservationBtn);
            this.NoActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_no);
            this.crossButtonImageView = this.popupDialog.FindViewById<ImageView>(Resource.Id.tvCloseCross);
            this.crossButtonImageView.Clickable = true;
            // The cross only closes the dialog and never runs the no action.
            this.crossButtonImageView.Click += (a, c) =>
            {
                this.HideDialog();
            };

            this.NoActionButton.Click += this.NoActionButton_Click;
            this.CancelActionButton.Click += this.CancelActionButton_Click;
        }

        /// <summary>
        /// Same order as the cancel handler: the dialog is gone before the no action runs, so that
        /// action can open another dialog.
        /// </summary>
        private void NoActionButton_Click(object sender, System.EventArgs e)
        {
            this.HideDialog();
            this.noaction?.Invoke();
        }
        /// <summary>
        /// The dialog hides before the cancellation action runs, so a follow-up dialog from the
        /// action is not covered by this one.
        /// </summary>
        private void CancelActionButton_Click(object sender, System.EventArgs e)
        {
            this.HideDialog();
            this.cancelaction?.Invoke();
        }
        private void InitializeData()
        {
            this.TitleText.Text = this.popuptitle;
            this.ConfirmationNoTV.Text = confirmationnotitle;
            this.ConfirmationValueTV.Text = confirmationnovalue;

            // This plain text is overwritten below by the spannable version of the same string.
            this.CancellationPolicyLabelTV.Text =this.cancellationpolicytitle;
            this.CancellationPolicyTV.Text = this.cancellationpolicydescription;

            // A null bundle throws here, during construction, before the dialog can be shown.
            this.CancelActionButton.Text = this.langnativeBooking.NB_Cancel_Reservtaion_popup_cancel_this_reservation;
            this.NoActionButton.Text = this.langnativeBooking.NB_Cancel_Reservtaion_popup_no;
            // The title is made bold first, and both buttons then take the title's typeface in
            // bold, so all three share one font.
            this.TitleText.SetTypeface(TitleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
            this.NoActionButton.SetTypeface(TitleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
            this.CancelActionButton.SetTypeface(TitleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
            // A spannable buffer lets spans be added to the policy text later. It currently
            // carries no styling.
            SpannableStringBuilder spannableStringBuilder = new SpannableStringBuilder();
            // The policy description is copied into the builder unchanged, so the view shows the
            // same characters as the plain text set above.
            SpannableString policyText = new SpannableString(this.cancellationpolicydescription);
            spannableStringBuilder.Append(policyText);

            // BufferType.Spannable stores the text in a form whose spans can still be changed
            // after it is set on the view.
            CancellationPolicyTV.SetText(spannableStringBuilder, global::Android.Widget.TextView.BufferType.Spannable);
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
        /// Public so actions and callers can close the dialog; it calls Dismiss and then Hide on
        /// the same dialog.
        /// </summary>
        public void HideDialog()
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }

        /// <summary>
        /// Returns the dialog object itself, so callers can add dismiss listeners or check
        /// IsShowing on the popup they see.
        /// </summary>
        public DalvirenBaseDialog GetPopUpdialog()
        {
            return this.popupDialog;
        }
    }
}

/*
 * Yes/no confirmation for opting into or out of Go Green. The isClickOnSure flag picks the title
 * and message and is handed back to the listener on confirm. Cancel and the cross only close the
 * dialog. The constructor stores the flag, copy and listener before InitializeViews and
 * InitializeData, because InitializeData reads all three.
 */
using System;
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
    public class GoGreenConfirmationDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton YesActionButton;
        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private IGoGreenConfirmationListener mListener;
        private LangReservation langReservation;
        private bool IsClickOnsure = false;
        public GoGreenConfirmationDialog(Context context, IGoGreenConfirmationListener Listener, LangReservation langReservation1, bool isClickOnSure)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.PopupWindowLayout);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            // A zero inset, so the transparent background adds no margin around the window.
            InsetDrawable inset = new InsetDrawable(back, 0f);
            popupDialog.Window.SetBackgroundDrawable(inset);
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            langReservation = langReservation1;
            mListener = Listener;
            IsClickOnsure = isClickOnSure;
            InitializeViews();
            InitializeData();
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            // Here btnPopOk is the confirming button and btnPopupCancel the cancelling one.
            YesActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnPopOk);
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnPopupCancel);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popupTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popupMessage);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.crossButton);
            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += (a, b) =>
            {
                HideDialog();
            };
            // Cancel only hides the dialog, and the listener is not told.
            NoActionButton.Click += (a, b) =>
            {
                HideDialog();
            };
            YesActionButton.Click += YesActionButton_Click;
        }

        private void NoActionButton_Click(object sender, EventArgs e)
        {
            HideDialog();
            mListener.NoActionButtonClick(IsClickOnsure);
        }

        /// <summary>
        /// The dialog is dismissed first. The stored flag then tells the listener which direction,
        /// opt in or opt out, was confirmed.
        /// </summary>
        private void YesActionButton_Click(object sender, EventArgs e)
        {
            HideDialog();
            mListener.YesActionButtonClick(IsClickOnsure);

        }

        private void InitializeData()
        {
            // Same pattern as the other dialogs: the title's typeface is reused in bold for the
            // title and both buttons.
            titleText.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            NoActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            YesActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            NoActionButton.Text = langReservation.Email_popup_cancel;
            YesActionButton.Text = langReservation.Go_green_ok;
            // True shows the confirmation title and message. False shows the are-you-sure title
            // with the opt-out message. The button texts are the same in both cases.
            if (IsClickOnsure)
            {
                titleText.Text = langReservation.Go_Green_Confirmation_Dialog_Title;
                descriptionText.Text = langReservation.Go_Green_Confirmation_Dialog_Message;
            }
            else
            {
                titleText.Text = langReservation.Account_details_deactivate_account_are_you_sure_message;
                descriptionText.Text = langReservation.Go_Green_you_would_like_to_opt_out;
            }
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

/*
 * Shows a message dialog from the popup_dialog layout whose OK label comes from the current
 * language's forgot-password texts. Both the OK button and the cross icon close the dialog and
 * then raise AlertDismissed, with this wrapper as sender and null event args. The constructor that
 * takes oklistener also attaches the caller's handler to the OK button, alongside the closing
 * handler. The language data is loaded before InitializeViews because that method sets the OK
 * label from it.
 */
using Android.App;
using Android.Widget;
using System;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.Content.Res;
using Android.Graphics.Drawables;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.Activities;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenPopupDialog
    {
        DalvirenBaseDialog popupDialog;
        DalvirenCustomButton dalvirenCustomButton;
        DalvirenCustomTextView titleText,descriptionText;
        ImageView crossButtonImageView;
        LangForgotPassword langForgotPassword;
        /// <summary>
        /// Public delegate field; it must be assigned before the user taps either button, or nobody
        /// is notified.
        /// </summary>
        public EventHandler AlertDismissed;
        public DalvirenPopupDialog(Context context,string title,string message)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.popup_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustPan);
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // Loaded here because InitializeViews takes the OK button label from it.
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            InitializeViews();
            InitializeData(title, message);
        }

       

        

        public DalvirenPopupDialog(Context context, string title, string message,EventHandler oklistener)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.SetContentView(Resource.Layout.popup_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustPan);
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            InitializeViews();
            // Attached after InitializeViews has added BtnPopOk_Click, so a tap on OK both closes
            // the dialog and runs oklistener.
            dalvirenCustomButton.Click += oklistener;
            InitializeData(title, message);
        }

        

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        

        private void InitializeViews()
        {
            dalvirenCustomButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.okButton);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.textTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.textDescription);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.crossImageView);
            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += BtnPopupCancel_Click;
            dalvirenCustomButton.Click += BtnPopOk_Click;
            dalvirenCustomButton.Text = langForgotPassword.OkButtonText;
        }



        private void InitializeData(string title,string message)
        {
            titleText.Text = title;
            descriptionText.Text = message;
        }


        /// <summary>
        /// Closes the dialog, then notifies any AlertDismissed subscriber; the cross does the same
        /// through BtnPopupCancel_Click.
        /// </summary>
        private void BtnPopOk_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
            if (AlertDismissed != null)
            {
                AlertDismissed(this, null);
            }
        }


        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
            if (AlertDismissed != null)
            {
                AlertDismissed(this, null);
            }
        }

        public Dialog GetPopupDialog()
        {
            return popupDialog;
        }
    }
}

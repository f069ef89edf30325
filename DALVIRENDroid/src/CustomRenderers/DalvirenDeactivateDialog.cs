/*
 * Shows a deactivation confirmation dialog whose title and message come from the caller and whose
 * two button captions come from the localized LangAccountDetails strings. The cross and the
 * decline button only close the dialog. The deactivate button runs the caller's handler and does
 * not close the dialog itself, so that handler has to call HideDialog if the dialog should go
 * away.
 */
using System;
using DALVIREN.Core.Models.CopyWrite;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenDeactivateDialog
    {
        DalvirenBaseDialog popupDialog;

        DalvirenCustomButton NoActionButton;
        DalvirenCustomButton DeacivateActionButton;

        DalvirenCustomTextView titleText;
        DalvirenCustomTextView descriptionText;

        ImageView crossButtonImageView;
        EventHandler DeactivateListener;

        LangAccountDetails langAccountDetails;

        public DalvirenDeactivateDialog(Context context, string title, string message, EventHandler deactivatelistener)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            // Android requires the no-title feature to be requested before SetContentView adds
            // content.
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.PopUp_Decativate_dialogue);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            // The window takes the full screen width, with its height sized to the content.
            this.popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            // The localized strings are loaded before InitializeViews and InitializeData run,
            // because InitializeData reads the two button captions from them.
            langAccountDetails = (LangAccountDetails)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountDetails());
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
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_cancel);
            DeacivateActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_deactivate);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popMsg);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.btn_popupdialog_deactivate_cross);
            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += (a, c) =>
            {
                HideDialog();
            };
            NoActionButton.Click += (a, c) =>
            {
                HideDialog();
            };
            // The caller's handler is attached as is, so it receives the button as sender. It is
            // the only action this button has.
            DeacivateActionButton.Click += DeactivateListener;
        }
        private void InitializeData(string title, string message)
        {
            titleText.Text = title;
            descriptionText.Text = message;
            NoActionButton.Text = langAccountDetails.Account_details_delete_account_no_thanks_message;
            DeacivateActionButton.Text = langAccountDetails.Account_details_delete_account_yes_delete_account_message;
        }

        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        /// <summary>
        /// The cross and decline buttons also close the dialog through this method. It is public so
        /// the deactivate handler can close the dialog.
        /// </summary>
        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}

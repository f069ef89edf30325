/*
 * Confirmation shown when the user declines the terms, with copy from LangTermsNCondition. The
 * caller supplies the EventHandler for the yes button, while no and the cross only close the
 * dialog. The yes handler is attached directly, so the dialog does not close by itself on yes.
 * That handler has to call HideDialog, or use the dialog from GetPopupDialog, to close it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenDontAllowDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton YesActionButton;
        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private EventHandler YesActionListener;
        private LangTermsNCondition langTermsModel;
        public DalvirenDontAllowDialog(Context context, EventHandler yesactionlistener)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.DontAllowLayout);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            popupDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            var back = new ColorDrawable(Color.Transparent);
            var inset = new InsetDrawable(back, 10);
            popupDialog.Window.SetBackgroundDrawable(inset);
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            // With `as`, a result of another type becomes null, and InitializeData then fails when
            // it reads langTermsModel.
            langTermsModel = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangTermsNCondition()) as LangTermsNCondition;
            YesActionListener = yesactionlistener;
            InitializeViews();
            InitializeData();
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }


        public Dialog GetPopupDialog()
        {
            return popupDialog;
        }

        private void InitializeViews()
        {
            // In this layout btnPopOk is wired as "no" and btnPopupCancel as "yes".
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnPopOk);
            YesActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnPopupCancel);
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
            // The caller's handler receives the yes button as sender. Nothing here dismisses the
            // dialog on this path.
            YesActionButton.Click += YesActionListener;
        }

        

        private void InitializeData()
        {
            titleText.Text = langTermsModel.Tnc_galrerel_dont_accept_title;
            descriptionText.Text = langTermsModel.Tnc_galrerel_dont_accept_message;            
            NoActionButton.Text = langTermsModel.Tnc_galrerel_dont_accept_no;
            YesActionButton.Text = langTermsModel.Tnc_galrerel_dont_accept_yes;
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

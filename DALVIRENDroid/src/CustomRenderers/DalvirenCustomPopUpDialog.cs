/*
 * Wraps a DalvirenBaseDialog built from the popup_dialog layout, with a title, a message, an OK
 * button and a cross icon. The constructors set up a full-width window without a title, store the
 * caller's listener and options, then look up the views and fill in the text. The OK button always
 * runs the caller's listener. Depending on the flag passed in, the cross either runs that same
 * listener or just dismisses the dialog. The OK button does not close the dialog itself;
 * HideDialog, or the dialog returned by GetPopupDiloag, does that.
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
    public class DalvirenCustomPopUpDialog
    {
        DalvirenBaseDialog popupDialog;
        DalvirenCustomButton dalvirenCustomButton;
        DalvirenCustomTextView titleText, descriptionText;
        ImageView crossButtonImageView;
        EventHandler OkListener;
        bool crossHandleButton;
        string okButtonText;
        /// <summary>
        /// With tohandlecrossbutton set to true, the cross runs listener instead of closing the
        /// dialog.
        /// </summary>
        public DalvirenCustomPopUpDialog(Context context, string title, string message, EventHandler listener, bool tohandlecrossbutton)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.popup_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustPan);
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            OkListener = listener;
            crossHandleButton = tohandlecrossbutton;
            InitializeViews();
            InitializeData(title, message);
        }

        /// <summary>
        /// Same as the other constructor, except that okButtonText1 replaces the OK label when it
        /// is not null; it is stored before InitializeViews, which reads it.
        /// </summary>
        public DalvirenCustomPopUpDialog(Context context, string title, string message, EventHandler listener, bool tohandlecrossbutton,string okButtonText1)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.popup_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustPan);
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            OkListener = listener;
            crossHandleButton = tohandlecrossbutton;
            okButtonText = okButtonText1;
            InitializeViews();
            InitializeData(title, message);
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        /// <summary>
        /// Reads OkListener, crossHandleButton and okButtonText, so the constructors must set those
        /// first. A null listener adds no handler.
        /// </summary>
        private void InitializeViews()
        {
            dalvirenCustomButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.okButton);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.textTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.textDescription);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.crossImageView);
            crossButtonImageView.Clickable = true;
            if (crossHandleButton)
            {
                crossButtonImageView.Click += OkListener;
            }
            else
            {
                crossButtonImageView.Click += BtnPopupCancel_Click;
            }
            dalvirenCustomButton.Click += OkListener;
            if (okButtonText != null)
                dalvirenCustomButton.Text = okButtonText;
           
        }

        private void InitializeData(string title, string message)
        {
            titleText.Text = title;
            descriptionText.Text = message;
        }

        public Dialog GetPopupDiloag()
        {
            return popupDialog;
        }

        /// <summary>
        /// Attached to the cross only when the caller did not ask to handle it.
        /// </summary>
        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        /// <summary>
        /// Lets the caller close the dialog, for example from its own OK listener, since the OK
        /// button does not close it here.
        /// </summary>
        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}

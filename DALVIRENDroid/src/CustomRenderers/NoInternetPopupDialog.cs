/*
 * Builds a no-connection dialog from NoInternetLayout with a transparent window background, so
 * only the layout's own drawing shows. Taps outside the dialog do not close it. The constructor
 * fills in the title and message. cancelText and okText are public so the caller can react to taps
 * on them.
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
    public class NoInternetPopupDialog
    {
        DalvirenBaseDialog popupDialog;
        DalvirenCustomTextView titleText, descriptionText;
        public DalvirenCustomTextView cancelText,okText;
        public NoInternetPopupDialog(Context context,string title,string message)
        {
            popupDialog = new DalvirenBaseDialog(context);
            popupDialog.SetContentView(Resource.Layout.NoInternetLayout);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustPan);
            // The transparent background lets the layout's own shape show instead of the default
            // dialog frame.
            popupDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            popupDialog.SetCanceledOnTouchOutside(false);
            InitializeViews();
            InitializeData(title, message);
        }
        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.textTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.textDescription);
            cancelText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.cancelTextView);
            // Made clickable here so the caller only has to attach a Click handler.
            cancelText.Clickable = true;
            okText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.okText);
        }

        private void InitializeData(string title, string message)
        {
            titleText.Text = title;
            descriptionText.Text = message;
        }

        /// <summary>
        /// Dismisses the dialog and then hides it.
        /// </summary>
        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}

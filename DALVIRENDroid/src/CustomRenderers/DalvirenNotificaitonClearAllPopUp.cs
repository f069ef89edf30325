/*
 * Shows a confirmation popup for clearing all notifications, with localized title, question and
 * buttons. The cross icon and the No button only close the dialog. The Yes button runs the handler
 * passed in by the caller, attached unchanged. Nothing here closes the dialog on Yes, so the
 * caller or that handler must call HideDialog.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.App;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenNotificaitonClearAllPopUp
    {
        global::Android.App.Dialog popupDialog;

        DalvirenCustomButton NoActionButton;
        DalvirenCustomButton ClearAllButton;

        DalvirenCustomTextView titleText;
        DalvirenCustomTextView descriptionText;
        ImageView crossButtonImageView;

		EventHandler ClearAllListener;
        LangNotification langNotification;

		public DalvirenNotificaitonClearAllPopUp(Context context, LangNotification langNotification1,EventHandler clearAllListener)
		{
			popupDialog = new global::Android.App.Dialog(context);
			// Android requires window features to be requested before SetContentView; in the other
			// order the call fails.
			popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
			popupDialog.SetContentView(Resource.Layout.DalvirenNotificationPopUp);
			popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);


			popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			// Set here because this dialog is a plain Dialog, not DalvirenBaseDialog.
			popupDialog.SetCanceledOnTouchOutside(false);

			langNotification = langNotification1;
			// Stored before InitializeViews, because that method subscribes this handler to the
			// Yes button.
			ClearAllListener = clearAllListener;
			InitializeViews();
			InitializeData();
		}


		public void ShowDialog() { popupDialog.Show(); }

		void InitializeViews()
		{
			ClearAllButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_ok);
			NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_cancel);
			titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_title);
			descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.response_text);


			crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.cross_button);
			crossButtonImageView.Clickable = true;
			// Both ways of saying no simply close the dialog and report nothing to the caller.
			crossButtonImageView.Click += (a, c) => { HideDialog(); };
			NoActionButton.Click += (a, c) => { HideDialog(); };

			ClearAllButton.Click += ClearAllListener;

		}



		void InitializeData()
		{

			// The texts come from the LangNotification given to the constructor, so they follow
			// whatever language it was loaded in.
			titleText.Text = langNotification.Notifications_clear_all_notification;
			descriptionText.Text = langNotification.Notifications_are_you_sure_to_clear_all;
			NoActionButton.Text = langNotification.Notification_clear_no;
			ClearAllButton.Text = langNotification.Webview_popup_yes;
		}








		void BtnPopupCancel_Click(object sender, EventArgs e)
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

/*
 * Shows a planned-message banner with a title, a short description and an icon chosen by message
 * type, in a non-modal dialog pinned to the top of the screen. GetInstance builds a new instance
 * on every call and stores it in the static field. ShowAlert must be called before ShowDialog or
 * any click, because InitializeData and both click handlers read the response and listener set
 * there. Dismiss and Learn more both hide the dialog, tell the application the foreground banner
 * is dismissed, copy the "don't show" checkbox into IsDismissed and report to
 * PlannedMessageInstance. Only Learn more also calls the listener.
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
using DALVIREN.Core;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.CustomRenderers
{
    public class BannerPopupWindow
    {
        private DalvirenBaseDialog popupDialog;
        ImageView maintainanceImageView;
        private DalvirenCustomTextView titleText, descriptionText, learnmoreText, dismissText;
        public PlannedMessageResponse _PlannedMessageResponse;
        private CheckBox DontShowCheckbox;
        DalvirenCustomTextView DontShowTextView;
        Context ActivityContext;
        private IBannerPopupWindow listener;
        static BannerPopupWindow BannerSingleTonInstance;

        /// <summary>
        /// Each call replaces the static field with a fresh dialog, so the field only ever refers
        /// to the latest banner.
        /// </summary>
        public static BannerPopupWindow GetInstance(Activity context)
        {
            BannerSingleTonInstance = new BannerPopupWindow(context);
            return BannerSingleTonInstance;
        }

        private BannerPopupWindow(Activity context)
        {
            popupDialog = new DalvirenBaseDialog(context);
            // Android needs the NoTitle feature requested before SetContentView adds content.
            popupDialog?.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog?.SetContentView(Resource.Layout.PopupWindoAlert);
            popupDialog?.Window.SetSoftInputMode(SoftInput.AdjustResize);
            popupDialog?.Window.SetLayout(WindowManagerLayoutParams.MatchParent, WindowManagerLayoutParams.WrapContent);
            popupDialog?.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
            // NotTouchModal passes touches outside the banner to the screen beneath, and clearing
            // DimBehind leaves that screen undimmed. Because cancelling is turned off below, only
            // the two text actions close it.
            popupDialog?.Window.AddFlags(WindowManagerFlags.NotTouchModal);
            popupDialog?.Window.ClearFlags(WindowManagerFlags.DimBehind);
            popupDialog?.SetCanceledOnTouchOutside(false);
            popupDialog?.SetCancelable(false);
            InitializeViews();
        }


        /// <summary>
        /// Binds data without showing anything; a second call replaces the earlier message and
        /// listener.
        /// </summary>
        public void ShowAlert(PlannedMessageResponse _PlannedMessageResponse1, IBannerPopupWindow listener1)
        {
            listener = listener1;
            this._PlannedMessageResponse = _PlannedMessageResponse1;
            InitializeData();
        }

        public void ShowDialog()
        {
            // The IsShowing guard keeps repeated calls from showing an already visible dialog
            // again, and the top gravity is set each time before showing.
            if (popupDialog != null && !popupDialog.IsShowing)
            {
                popupDialog.Window.SetGravity(GravityFlags.Top);
                popupDialog.Show();
            }
        }

        private void InitializeViews()
        {
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_msgTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_msgdescription);
            learnmoreText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_learnmore);
            dismissText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_dismiss);
            maintainanceImageView = popupDialog.FindViewById<ImageView>(Resource.Id.maintainanceImageView);
            DontShowCheckbox = popupDialog.FindViewById<CheckBox>(Resource.Id.DontShowCheckbox);
            DontShowTextView = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.DontShowTextView);
            dismissText.Clickable = true;
            dismissText.Click += DismissText_Click;
            learnmoreText.Clickable = true;
            learnmoreText.Click += LearnmoreText_Click;
        }

        private void InitializeData()
        {
            
            var lang = DALVIRENApplication.Current.PlannedMessageInstance.Language;
            titleText.Text = _PlannedMessageResponse.Title;
            descriptionText.Text = _PlannedMessageResponse.ShortDescription;
            dismissText.Text = lang.Planned_message_dismiss;
            learnmoreText.Text = lang.Planned_message_learn_more;
            DontShowTextView.Text = lang.Planned_message_Warning_msg;

            // Planned gets the maintenance icon, Outage the outage icon, and every other type
            // falls through to the general icon.
            if (_PlannedMessageResponse.MessageType == Core.Configurations.PlannedMessageType.Planned)
            {
                maintainanceImageView.SetImageResource(Resource.Drawable.popup_icon_maintainance);
            }
            else if (_PlannedMessageResponse.MessageType == Core.Configurations.PlannedMessageType.Outage)
            {
                maintainanceImageView.SetImageResource(Resource.Drawable.popup_icon_outage);
            }
            else
            {
                maintainanceImageView.SetImageResource(Resource.Drawable.popup_icon_general);
            }
        }

        /// <summary>
        /// The checkbox value is written onto the response before LearnMoreClicked reads it, and
        /// the same value is then passed to the listener.
        /// </summary>
        private void LearnmoreText_Click(object sender, System.EventArgs e)
        {
            HideDialog();
            DALVIRENApplication.Current.DimissBannerCurrentForegound(true);
            _PlannedMessageResponse.IsDismissed = DontShowCheckbox.Checked;
            DALVIRENApplication.Current.PlannedMessageInstance.LearnMoreClicked(_PlannedMessageResponse);
            listener.MoveToRespectedScreen(DontShowCheckbox.Checked);
        }

        /// <summary>
        /// Same steps as Learn more, but it reports DismissClicked and does not call the listener.
        /// </summary>
        private void DismissText_Click(object sender, System.EventArgs e)
        {
            HideDialog();
            DALVIRENApplication.Current.DimissBannerCurrentForegound(true);
            _PlannedMessageResponse.IsDismissed = DontShowCheckbox.Checked;
            DALVIRENApplication.Current.PlannedMessageInstance.DismissClicked(_PlannedMessageResponse);
        }

        public Dialog GetPopupDiloag()
        {
            return popupDialog;
        }

        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        public void HideDialog()
        {
            // Guarded, so calling this when the banner is not showing does nothing.
            if (popupDialog != null && popupDialog.IsShowing)
            {
                popupDialog.Dismiss();
                popupDialog.Hide();
            }
        }
    }
}

/*
 * Asks the user to confirm removing a mobile key. The constructor stores the listener and the key
 * info, builds a titleless window with the dialog_bg background, then wires the buttons and fills
 * in the localized texts. The cross icon and the No button only close the dialog. Yes closes it
 * and then passes the stored MobileKeyInfo to IRemoveMobileKey.CallingRemoveActionFromDialog.
 * GetPurchaseDialog hands out the underlying dialog.
 */
using System;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Services;
using DALVIREN.Droid.Activities.Fragments.MobileKey;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.CustomRenderers
{
    public class MobileKeyRemoveConfirmDialog
    {
        DalvirenBaseDialog popupDialog;

        DalvirenCustomButton NoActionButton;
        DalvirenCustomButton YesPleaseActionButton;

        DalvirenCustomTextView titleText;
        DalvirenCustomTextView descriptionText;
        ImageView crossButtonImageView;
        LangMobileKey langMobileKey;
        IRemoveMobileKey mListener;
        MobileKeyInfo mobileKeyInfo;

        public MobileKeyRemoveConfirmDialog(Context context, LangMobileKey langMobileKey1, IRemoveMobileKey lisener,MobileKeyInfo mobileKeyInfo1)
        {
            mListener = lisener;mobileKeyInfo = mobileKeyInfo1;
            langMobileKey = langMobileKey1;
            mobileKeyInfo = mobileKeyInfo1;
            popupDialog = new DalvirenBaseDialog(context);
            // Has to come before SetContentView; Android rejects feature requests after the
            // content is set.
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.base_action_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 0f);
            popupDialog.Window.SetBackgroundDrawable(inset);
            // The window background ends up as the dialog_bg drawable, because this call comes
            // after the transparent inset.
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            InitializeViews();

            InitializeData();


        }
        /// <summary>
        /// Returns the same DalvirenBaseDialog instance that ShowDialog and HideDialog act on.
        /// </summary>
        public Android.App.Dialog GetPurchaseDialog()
        {
            return popupDialog;
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }


        void InitializeViews()
        {
            YesPleaseActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_ok);
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_cancel);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_title);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.response_text);

            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.cross_button);
            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += (a, c) => { HideDialog(); };
            NoActionButton.Click += (a, c) => { HideDialog(); };


            // Only Yes reaches the listener; closing through the cross or No reports nothing back.
            YesPleaseActionButton.Click += ConfirmRemoveKey;
        }



        /// <summary>
        /// The dialog closes before the listener runs, so any UI the listener opens is not covered
        /// by this popup.
        /// </summary>
        void ConfirmRemoveKey(object sender, EventArgs e)
        {
            HideDialog();
            mListener.CallingRemoveActionFromDialog(mobileKeyInfo);
        }


        void InitializeData()
        {
            // The buttons reuse the title's typeface in bold, so all three share the title's font.
            titleText.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            NoActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            YesPleaseActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);

            titleText.Text = langMobileKey.Mobile_key_remove_confirmation_popup_title;

            descriptionText.Text = langMobileKey.Mobile_key_remove_confirmation_popup_mesage;

            NoActionButton.Text = langMobileKey.Mobile_key_remove_confirmation_popup_cancel;

            YesPleaseActionButton.Text = langMobileKey.Mobile_key_remove_confirmation_popup_ok;
        }




        /// <summary>
        /// Called by the cross, No and Yes handlers and open to the owner; it closes the dialog the
        /// same way each time.
        /// </summary>
        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }




}

/*
 * Shows a privacy consent prompt on a DalvirenBaseDialog with the base_action_dialog layout and
 * passes the user's answer to an IGdprConfirmation listener. The constructor sets up the window,
 * stores the caller's title, message and button labels, then calls InitializeViews and
 * InitializeData in that order, because InitializeData writes into the views that InitializeViews
 * looks up. Yes and No each close the dialog and then call the listener's matching method. The
 * cross only closes it, so the listener hears neither answer. The caller opens the dialog with
 * ShowDialog and can close it with HideDialog.
 */
using System;
using DALVIREN.Droid.Activities;
using DALVIREN.Core.Models;
using Android.Text;
using Android.Text.Style;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using Android.Content.Res;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters;
using Java.IO;
using Refractored.Controls;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.Models.CopyWrite;
using Android.Support.V4.Content;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.CustomRenderers
{

    /// <summary>
    /// Privacy consent prompt whose title, message and button text all come from the caller; the
    /// listener gets both answers.
    /// </summary>
    public class GDPRConfirmationDialog 
    {
        DalvirenBaseDialog popupDialog;

        DalvirenCustomButton NoActionButton;
        DalvirenCustomButton PaymentMethodActionButton;

        DalvirenCustomTextView titleText;
        DalvirenCustomTextView descriptionText;
        ImageView crossButtonImageView;
        /// <summary>
        /// These defaults are always replaced by the constructor arguments.
        /// </summary>
        string yesText = "Yes"; string notext = "No, thanks";
        string email;
        string title;
        string message;

        IGdprConfirmation mListener;
        public GDPRConfirmationDialog(Context context, string title, string message, IGdprConfirmation Listener, string yesText1, string notext1)
        {
            
            popupDialog = new DalvirenBaseDialog(context);
            // The title feature has to be requested before SetContentView, because Android throws
            // if it is requested after content has been added.
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.base_action_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 0f);
            popupDialog.Window.SetBackgroundDrawable(inset);
            // This call replaces the transparent inset set just above, so the dialog_bg drawable
            // is the background that actually shows.
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
           
            this.title = title;this.message = message;
            this.email= email;
            mListener = Listener; yesText = yesText1; notext = notext1;
            // InitializeViews has to run first, since InitializeData sets text on the fields it
            // fills and they are null until then.
            InitializeViews();
            InitializeData();
        }


        public void ShowDialog() { popupDialog.Show(); }

        void InitializeViews()
        {
            // The ids are crossed: btn_pop_ok is the No button here and btn_pop_cancel is Yes,
            // unlike the other dialogs.
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_ok);
            PaymentMethodActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_cancel);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_title);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.response_text);

            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.cross_button);
            crossButtonImageView.Clickable = true;
            // Closing with the cross calls no listener method, so the caller cannot tell it apart
            // from the prompt never being answered.
            crossButtonImageView.Click += (a, c) => { HideDialog(); };
            // Unlike the other dialogs, No also calls back so the caller can record that consent
            // was refused.
            NoActionButton.Click += (a, c) => { HideDialog(); mListener.GdprNoClick(); };

            PaymentMethodActionButton.Click += PaymentMethodActionButton_Click;
        }

        /// <summary>
        /// Handles the Yes button, which is bound to btn_pop_cancel.
        /// </summary>
        void PaymentMethodActionButton_Click(object sender, EventArgs e)
        {
            // The dialog is closed before GdprYesClick runs, so anything the listener opens does
            // not appear on top of this prompt.
            HideDialog();
            mListener.GdprYesClick();
        }


        void InitializeData()
        {
            titleText.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            // The buttons take the title's typeface after it has been set bold, so any font the
            // title has carries over to them.
            NoActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            PaymentMethodActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);

            // The text comes straight from the constructor arguments, so the caller has to supply
            // any localisation.
            titleText.Text = title;
            descriptionText.Text = message;
            NoActionButton.Text = notext;
            PaymentMethodActionButton.Text = yesText;
         
        }

        

        void BtnPopOk_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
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

/*
 * Asks the user to confirm emailing an invoice to a given address. The constructor stores the
 * language data, the ISendEmail listener and the address, then wires the views and fills in the
 * texts. The description is a spannable string with the address in bold. Its parts come in a
 * different order when CopyWriteHelper reports the Japanese language. The cross icon is hidden, so
 * only No, which just closes, and Yes, which closes and then calls SendEmail, end the dialog.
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
using DALVIREN.Droid.Activities.Fragments.MobileKey;

namespace DALVIREN.Droid.CustomRenderers
{

    public class SendMailCustomDialog 
    {
        DalvirenBaseDialog popupDialog;

        DalvirenCustomButton NoActionButton;
        DalvirenCustomButton YesActionButton;

        DalvirenCustomTextView titleText;
        DalvirenCustomTextView descriptionText;
        ImageView crossButtonImageView;

     

        ISendEmail mListener;

        string UserEmail; LangReservation langReservation;

        

        public SendMailCustomDialog(Context context, LangReservation langreservation, ISendEmail Listener, string email)
        {
            
            // DalvirenBaseDialog already blocks dismissal by touching outside, so only the buttons
            // close this dialog.
            popupDialog = new DalvirenBaseDialog(context);
            // Requested before SetContentView; Android rejects feature requests made after content
            // is added.
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.base_action_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 0f);
            popupDialog.Window.SetBackgroundDrawable(inset);
            // The window background ends up as dialog_bg, because this call runs after the
            // transparent inset.
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            // Assigned before InitializeViews and InitializeData, because InitializeData and
            // SetMessageToDialog read langReservation and UserEmail.
            langReservation = langreservation; mListener = Listener; UserEmail = email;
            InitializeViews();
            InitializeData();
        }


        public void ShowDialog() { popupDialog.Show(); }

        void InitializeViews()
        {
            YesActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_ok);
            NoActionButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btn_pop_cancel);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popup_title);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.response_text);

            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.cross_button);
            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += (a, c) => { HideDialog(); };
            NoActionButton.Click += (a, c) => { HideDialog(); };
            // The cross still has a click handler, but hiding it leaves only the two buttons to
            // close the dialog.
            crossButtonImageView.Visibility = ViewStates.Gone;

            YesActionButton.Click += PaymentMethodActionButton_Click;
        }

        /// <summary>
        /// The dialog is closed before SendEmail runs, so it does not cover anything the listener
        /// shows.
        /// </summary>
        void PaymentMethodActionButton_Click(object sender, EventArgs e)
        {
            HideDialog();
            mListener.SendEmail();

        }


        void InitializeData()
        {
            titleText.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            NoActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            YesActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);

            titleText.Text = langReservation.View_bill_invoice_email_title;
            // The description is built as styled text, unlike the title and buttons, which are
            // plain strings.
            SetMessageToDialog();
            
            NoActionButton.Text = langReservation.View_bill_invoice_email_no;
            YesActionButton.Text = langReservation.View_bill_invoice_email_yes;
        }


        void SetMessageToDialog()
        {
           
            // The subtitle always carries its own trailing newline, so in both orders the text
            // after it starts on a new line.
            var subtitle = langReservation.View_bill_invoice_email_sub_title + "\n";
            var email = UserEmail;
            var confirmout = langReservation.View_bill_invoice_email_confirm_title;
            SpannableStringBuilder notificationText = new SpannableStringBuilder();
            // In Japanese the address comes first, then the subtitle and the confirm line. For
            // example: bold email, subtitle, newline, confirm text. In other languages it is:
            // subtitle, newline, bold email, two newlines, confirm text.
            if (CopyWriteHelper.Instance().IsLangJapanese)
            {
               
                // The bold span covers the whole address. ExclusiveExclusive keeps text appended
                // next to it, such as the subtitle, from turning bold.
                SpannableString boldEmail = new SpannableString(email); boldEmail.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, boldEmail.Length(), SpanTypes.ExclusiveExclusive);
                notificationText.Append(boldEmail);
                SpannableString subtitleText = new SpannableString(subtitle);notificationText.Append(subtitleText);
                SpannableString confirmText = new SpannableString(confirmout); notificationText.Append(confirmText);
            }
            else {
               
                SpannableString subtitleText = new SpannableString(subtitle); notificationText.Append(subtitleText);
                SpannableString boldEmail = new SpannableString(email); boldEmail.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, boldEmail.Length(), SpanTypes.ExclusiveExclusive);
                notificationText.Append(boldEmail);
                notificationText.Append("\n");
                notificationText.Append("\n");
                SpannableString confirmText = new SpannableString(confirmout); notificationText.Append(confirmText);
            }
          
           
            
            // Spannable buffer type keeps the bold span when the text is set on the view.
            descriptionText.SetText(notificationText, TextView.BufferType.Spannable);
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

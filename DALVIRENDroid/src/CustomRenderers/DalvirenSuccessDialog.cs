/*
 * Builds a popup dialog from the dalviren_success_dialog layout and wires its OK button and cross
 * button to click handlers chosen by the constructor overload. Each constructor first configures
 * the window, loads the localized LangForgotPassword strings and fills OkListener and
 * CrossButtonOkListener. InitializeViews then subscribes those two delegates to the buttons, and
 * InitializeData fills in the title and message. Overloads that take button text set it last,
 * after InitializeViews has put the default localized OK caption in place. After construction the
 * caller shows the dialog with ShowDialog and can restyle the message, hide the cross or reach the
 * underlying Dialog.
 */
using System;
using Android.App;
using DALVIREN.Core.Models.CopyWrite;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Views;
using Android.Text;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Wraps a DalvirenBaseDialog with a title, message, OK button and cross button; each
    /// constructor picks which handlers the two buttons run.
    /// </summary>
    public class DalvirenSuccessDialog
    {
        DalvirenBaseDialog popupDialog;
        DalvirenCustomButton dalvirenCustomButton;
        /// <summary>
        /// This field is public so callers can change the title after construction.
        /// </summary>
        public DalvirenCustomTextView titleText;
        DalvirenCustomTextView descriptionText;
        ImageView crossButtonImageView;
        /// <summary>
        /// Both handler fields must be set before InitializeViews runs, since it subscribes
        /// whatever delegate each field holds at that moment. Assigning a field afterwards does not
        /// change what the buttons do.
        /// </summary>
        EventHandler OkListener;
        EventHandler CrossButtonOkListener;
        LangForgotPassword langForgotPassword;
        /// <summary>
        /// OK and cross both run the caller's listener. Neither closes the dialog on its own, so
        /// the listener decides whether to call HideDialog.
        /// </summary>
        public DalvirenSuccessDialog(Context context, string title, string message, EventHandler listener)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            // The no-title feature has to be requested before SetContentView, because Android
            // rejects it once content has been added.
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_success_dialog);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 20);
            this.popupDialog.Window.SetBackgroundDrawable(inset);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.popup_background);
            this.popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            OkListener = listener;
            CrossButtonOkListener = OkListener;
            InitializeViews();
            InitializeData(title, message);
        }
        /// <summary>
        /// OK closes the dialog and then runs okbuttonaction if it is not null. The cross only
        /// closes the dialog.
        /// </summary>
        public DalvirenSuccessDialog(Context context, string title, string message, string buttonText, Action okbuttonaction)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_success_dialog);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 20);
            this.popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            // OkListener is still null here, so += simply creates the delegate that
            // InitializeViews will attach.
            OkListener += (a, c) =>
            {
                HideDialog();
                okbuttonaction?.Invoke();
            };
            CrossButtonOkListener += (a, c) =>
            {
                HideDialog();
            };
            InitializeViews();
            InitializeData(title, message);
            // This is set after InitializeViews, which would otherwise replace it with the
            // localized OK text.
            dalvirenCustomButton.Text = buttonText;
        }
        /// <summary>
        /// Both buttons only close the dialog, and the OK button shows buttonText.
        /// </summary>
        public DalvirenSuccessDialog(Context context, string title, string message, string buttonText)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_success_dialog);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 20);
            this.popupDialog.Window.SetBackgroundDrawable(inset);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.popup_background);
            this.popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            OkListener += (a, c) =>
            {
                HideDialog();
            };
            CrossButtonOkListener += (a, c) =>
            {
                HideDialog();
            };
            InitializeViews();
            InitializeData(title, message);
            dalvirenCustomButton.Text = buttonText;
        }
        /// <summary>
        /// Uses the same handler wiring as the first constructor, but with a 10-pixel transparent
        /// inset and without resizing the window.
        /// </summary>
        public DalvirenSuccessDialog(Context context, string title, string message, EventHandler listener, bool foretrieveDilaog)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_success_dialog);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 10);
            this.popupDialog.Window.SetBackgroundDrawable(inset);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.popup_background);
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            OkListener = listener;
            CrossButtonOkListener = OkListener;
            InitializeViews();
            InitializeData(title, message);
        }

        /// <summary>
        /// OK and cross run separate caller handlers. As in the first constructor, neither button
        /// closes the dialog itself.
        /// </summary>
        public DalvirenSuccessDialog(Context context, string title, string message, EventHandler Oklistener, EventHandler CrossbuttonListener)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_success_dialog);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            OkListener = Oklistener;
            CrossButtonOkListener = CrossbuttonListener;
            InitializeViews();
            InitializeData(title, message);

        }

        /// <summary>
        /// Works like the previous constructor, with buttonText replacing the default OK caption.
        /// </summary>
        public DalvirenSuccessDialog(Context context, string title, string message, string buttontext, EventHandler Oklistener, EventHandler CrossbuttonListener)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_success_dialog);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            langForgotPassword = (LangForgotPassword)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangForgotPassword());
            OkListener = Oklistener;
            CrossButtonOkListener = CrossbuttonListener;
            InitializeViews();
            InitializeData(title, message);
            dalvirenCustomButton.Text = buttontext;
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            dalvirenCustomButton = popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnPopOk);
            titleText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popTitle);
            descriptionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.popMsg);
            crossButtonImageView = popupDialog.FindViewById<ImageView>(Resource.Id.btn_success_dialog_cross);
            // This is the default caption. Constructors that take button text overwrite it after
            // this method returns.
            dalvirenCustomButton.Text = langForgotPassword.OkButtonText;
            crossButtonImageView.Clickable = true;
            crossButtonImageView.Click += CrossButtonOkListener;
            dalvirenCustomButton.Click += OkListener;
        }
        private void InitializeData(string title, string message)
        {
            titleText.Text = title;
            descriptionText.Text = message;
        }

        /// <summary>
        /// Replaces the message with styled text. The Spannable buffer type keeps the builder's
        /// spans attached to the displayed text.
        /// </summary>
        public void UpdatePopUpDescriptionwithSpannbleText(SpannableStringBuilder builder)
        {
            descriptionText.SetText(builder, TextView.BufferType.Spannable);
        }


        /// <summary>
        /// Gives callers the underlying Android Dialog, e.g. to attach dismiss listeners or to
        /// check whether it is showing.
        /// </summary>
        public Dialog GetPopupDialog()
        {
            return popupDialog;
        }

        /// <summary>
        /// The OK and cross handlers built in some constructors call this method. Callers that pass
        /// their own handlers use it to close the dialog.
        /// </summary>
        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        /// <summary>
        /// Gone also removes the cross from the layout, so unlike Invisible it takes up no space.
        /// </summary>
        public void HideCrossButton()
        {
            crossButtonImageView.Visibility = ViewStates.Gone;
        }

    }
}

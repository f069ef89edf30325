/*
 * Shows a confirm-style pop-up with a title, a description, two labelled buttons and a close
 * cross, running a caller-given action for each button. Both constructors set up the same window
 * and store the texts and actions; the second also sets whether the cross behaves like the no
 * button. InitializeViews wires the clicks and must run before InitializeData, which writes the
 * texts into the views it found. Each button closes the dialog first and then runs its action, if
 * one was given.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Android.Widget;
    using System;

    public class DalvirenTwoHandlersPopUpDialog
    {
        private DalvirenBaseDialog popupDialog;
        private DalvirenCustomButton NoActionButton;
        private DalvirenCustomButton OkActionButton;
        private DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private string popuptitle;
        private string popupdesc;
        private string oktext;
        private string notext;
        private Action okaction;
        private Action noaction;
        /// <summary>
        /// False unless the eight-argument constructor sets it; it decides whether the cross runs
        /// the no action or only closes the dialog.
        /// </summary>
        private bool ToHandleCrossButton;
        public DalvirenTwoHandlersPopUpDialog(Context context, string popuptitle1, string popupdesc1, Action okaction1,
            Action noaction1, string oktext1, string notext1)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_two_handlers_popup);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable dialogColor = new ColorDrawable(Color.Transparent);
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 20);
            this.popupDialog.Window.SetBackgroundDrawable(insetDrawable);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.shape_transparent);
            this.popuptitle = popuptitle1;
            this.popupdesc = popupdesc1;
            this.oktext = oktext1;
            this.notext = notext1;
            this.okaction = okaction1;
            this.noaction = noaction1;
            this.InitializeViews();
            this.InitializeData();
        }

        /// <summary>
        /// Same setup as the first constructor plus the cross flag; for example passing true makes
        /// tapping the cross run noaction, just like tapping the no button.
        /// </summary>
        public DalvirenTwoHandlersPopUpDialog(Context context, string popuptitle1, string popupdesc1, Action okaction1,
                       Action noaction1, string oktext1, string notext1, bool tohandlecrossbutton)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_two_handlers_popup);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable dialogColor = new ColorDrawable(Color.Transparent);
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 20);
            this.popupDialog.Window.SetBackgroundDrawable(insetDrawable);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.shape_transparent);
            this.popuptitle = popuptitle1;
            this.popupdesc = popupdesc1;
            this.oktext = oktext1;
            this.notext = notext1;
            this.okaction = okaction1;
            this.noaction = noaction1;
            // Set before InitializeViews, which reads it to choose the cross handler.
            this.ToHandleCrossButton = tohandlecrossbutton;
            this.InitializeViews();
            this.InitializeData();
        }

        public void ShowDialog()
        {
            this.popupDialog.Show();
        }

        private void InitializeViews()
        {
            this.NoActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnNo);
            this.OkActionButton = this.popupDialog.FindViewById<DalvirenCustomButton>(Resource.Id.btnOk);
            this.titleText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitle);
            this.descriptionText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvDesc);
            this.crossButtonImageView = this.popupDialog.FindViewById<ImageView>(Resource.Id.tvCloseCross);
            // Made clickable so the image view takes the taps the handlers below listen for.
            this.crossButtonImageView.Clickable = true;
            if (this.ToHandleCrossButton)
            {
                this.crossButtonImageView.Click += this.NoActionButton_Click;
            }
            else
            {
                this.crossButtonImageView.Click += (a, c) =>
                {
                    this.HideDialog();
                };
            }

            this.NoActionButton.Click += this.NoActionButton_Click;
            this.OkActionButton.Click += this.OkActionButton_Click;
        }

        private void NoActionButton_Click(object sender, System.EventArgs e)
        {
            this.HideDialog();
            // The null-conditional call means a null action just leaves the dialog closed.
            this.noaction?.Invoke();
        }
        private void OkActionButton_Click(object sender, System.EventArgs e)
        {
            this.HideDialog();
            this.okaction?.Invoke();
        }
        private void InitializeData()
        {
            this.titleText.Text = this.popuptitle;
            this.descriptionText.Text = this.popupdesc;
            this.OkActionButton.Text = this.oktext;
            this.NoActionButton.Text = this.notext;
            // All three texts get the title's current typeface in bold; the buttons take
            // titleText.Typeface, not their own.
            this.titleText.SetTypeface(titleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
            this.NoActionButton.SetTypeface(titleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
            this.OkActionButton.SetTypeface(titleText.Typeface, Android.Graphics.TypefaceStyle.Bold);
        }

        private void BtnPopOk_Click(object sender, System.EventArgs e)
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }

        private void BtnPopupCancel_Click(object sender, System.EventArgs e)
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }

        /// <summary>
        /// Dismisses and then hides; every close path wired in InitializeViews goes through here.
        /// </summary>
        public void HideDialog()
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }

        /// <summary>
        /// Both getters return the same instance; one is typed as the platform Dialog and the other
        /// as DalvirenBaseDialog.
        /// </summary>
        public global::Android.App.Dialog GetPopupDialog()
        {
            return this.popupDialog;
        }

        public DalvirenBaseDialog GetPopUpdialog()
        {
            return this.popupDialog;
        }
    }
}

/*
 * Builds and shows a title-less popup whose title and text come from the children's policy strings
 * of the native booking language bundle. The constructor sets up the window, finds the views and
 * then fills them, so a caller only constructs it and calls ShowDialog. The public title field and
 * GetPopupDialog let callers restyle the popup or reach the underlying dialog. HideDialog, run
 * from the cross, both dismisses and hides the window.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    using Android.App;
    using Android.Content;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Views;
    using Android.Widget;
    using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
    using Java.Lang;
    /// <summary>
    /// Information-only popup for the children's policy. It has no buttons; only the cross closes
    /// it.
    /// </summary>
    public class ChildrenToolTipDialog
    {
        private DalvirenBaseDialog popupDialog;
        /// <summary>
        /// Public so callers can restyle the title after construction.
        /// </summary>
        public DalvirenCustomTextView titleText;
        private DalvirenCustomTextView descriptionText;
        private ImageView crossButtonImageView;
        private LangNativeBooking langnativebooking;
        /// <summary>
        /// Setup runs in a fixed order: window feature, content view, window styling, view lookup,
        /// then text. FindViewById only finds views once the content view is set, and
        /// InitializeData writes into the views that InitializeViews found.
        /// </summary>
        public ChildrenToolTipDialog(Context context, LangNativeBooking langnativebooking1)
        {
            this.popupDialog = new DalvirenBaseDialog(context);
            // Must precede SetContentView.
            this.popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            this.popupDialog.SetContentView(Resource.Layout.dalviren_tool_tip_pop_up);
            this.popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable dialogColor = new ColorDrawable(Color.Transparent);
            InsetDrawable insetDrawable = new InsetDrawable(dialogColor, 20);
            this.popupDialog.Window.SetBackgroundDrawable(insetDrawable);
            this.popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.shape_transparent);
            // Full width with wrap-content height. It is set after the content view so the layout
            // does not override it.
            this.popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            this.langnativebooking = langnativebooking1;
            this.InitializeViews();
            this.InitializeData();
        }

        public void ShowDialog()
        {
            this.popupDialog.Show();
        }

        private void InitializeViews()
        {
          
            this.titleText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitle);
            this.descriptionText = this.popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.tvDesc);
            this.crossButtonImageView = this.popupDialog.FindViewById<ImageView>(Resource.Id.tvCloseCross);
            
            // Making the image clickable lets it receive the tap that closes the dialog.
            this.crossButtonImageView.Clickable = true;
            this.crossButtonImageView.Click += (a, c) =>
            {
                this.HideDialog();
            };
        }


        /// <summary>
        /// Both texts are read straight from the bundle, so a null bundle throws here during
        /// construction.
        /// </summary>
        private void InitializeData()
        {
            this.titleText.Text = this.langnativebooking.NB_Search_Confirmation_Children_Policies_title;
            this.descriptionText.Text =this.langnativebooking.NB_Search_Confirmation_Children_Policy;

            
        }

        /// <summary>
        /// Returns the same dialog object this class shows and hides, so a listener or state check
        /// on it sees this popup.
        /// </summary>
        public global::Android.App.Dialog GetPopupDialog()
        {
            return this.popupDialog;
        }

        public void HideDialog()
        {
            this.popupDialog.Dismiss();
            this.popupDialog.Hide();
        }
    }
}

/*
 * Offers to send the user to buy points, using a message supplied by the caller. The constructor
 * builds the titleless dialog_bg window, wires the buttons and fills in the texts. The title and
 * button labels come from LangDashboard. The body is the caller's message string as given. The
 * cross icon and No only close the dialog. Yes closes it and then calls
 * IUpdateAccountFragment.MoveToBuyPointsUrl. GetPurchaseDialog exposes the underlying dialog.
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
using DALVIREN.Droid.Activities.Fragments;

namespace DALVIREN.Droid.CustomRenderers
{
    public class PurchasePointsPopUpDialog
    {
        DalvirenBaseDialog popupDialog;

        DalvirenCustomButton NoActionButton;
        DalvirenCustomButton YesPleaseActionButton;

        DalvirenCustomTextView titleText;
        DalvirenCustomTextView descriptionText;
        ImageView crossButtonImageView;
        LangDashboard langDashboard;
        string DisplayMessage;
        IUpdateAccountFragment updateAccountFragment;


       

        public PurchasePointsPopUpDialog(Context context, LangDashboard langDashboard1, string message, IUpdateAccountFragment updateAccountFragment1)
        {
            // The message is kept until InitializeData, which runs at the end of the constructor,
            // puts it into the description view.
            langDashboard = langDashboard1; DisplayMessage = message;
            updateAccountFragment = updateAccountFragment1;
            popupDialog = new DalvirenBaseDialog(context);
            // Must be requested before SetContentView, or Android rejects it.
            popupDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
            popupDialog.SetContentView(Resource.Layout.base_action_dialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ColorDrawable back = new ColorDrawable(Color.Transparent);
            InsetDrawable inset = new InsetDrawable(back, 0f);
            popupDialog.Window.SetBackgroundDrawable(inset);
            // This resource becomes the final window background, set after the transparent inset
            // above.
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            InitializeViews();

            InitializeData();


        }
        /// <summary>
        /// Returns the same dialog that ShowDialog and HideDialog act on.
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


            // Only this button reaches updateAccountFragment; the cross and No do not notify it.
            YesPleaseActionButton.Click += MoveToUrlActionClicked;
        }



        /// <summary>
        /// The dialog is closed first, so it is gone before the fragment moves on to the buy-points
        /// page.
        /// </summary>
        void MoveToUrlActionClicked(object sender, EventArgs e)
        {
            HideDialog();
            updateAccountFragment.MoveToBuyPointsUrl();
        }


        void InitializeData()
        {
            // Both buttons take the title's typeface in bold, so all three share one font.
            titleText.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            NoActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);
            YesPleaseActionButton.SetTypeface(titleText.Typeface, TypefaceStyle.Bold);

            titleText.Text = langDashboard.Account_view_expiring_tier_popup_title_purchase_points;

            // The caller's text is shown unchanged, unlike the title and buttons, which are
            // localized here.
            descriptionText.Text = DisplayMessage;

            NoActionButton.Text = langDashboard.Account_view_tier_expiry_popup_no;

            YesPleaseActionButton.Text = langDashboard.Account_view_tier_expiry_popup_yes_please;
        }




        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }




}

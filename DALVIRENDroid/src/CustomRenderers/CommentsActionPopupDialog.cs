/*
 * Builds an action-sheet dialog for a message or comment with up to three text rows (mute, report,
 * delete) and a cancel button. The constructor stores the message item, the optional comment and
 * the options list, then finds the views, wires them, and decides which rows to show. Each row's
 * click passes the stored item and comment to the matching callback on
 * CommentsActionDilaogInterface. The row handlers do not close the dialog; only the cancel button
 * and HideDialog do. Callers must call ShowDialog to display it.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.MessageObmenex;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    public class CommentsActionPopupDialog
    {
        /// <summary>
        /// Public so callers can reach the Android dialog directly. It is created once per instance
        /// and is never replaced.
        /// </summary>
        public DalvirenBaseDialog popupDialog;


        Button cancelButton;
        TextView reportSelectionText;
        TextView muteNotificationText;
        TextView deleteSelectionText;



        CommentsActionDilaogInterface profileInterface;
        Boolean HideRemoveButton;
        EnMessageItem SelectedMessageItem;
        List<PostItemMoreOption> SelectedOptionsList;
        EnMessageComment SelectedCommentMessage;
        LangSocialWall langSocialWall;

        public CommentsActionPopupDialog(LangSocialWall language,Context context, CommentsActionDilaogInterface profileInterface, Boolean HideRemoveButton1, EnMessageItem enMessageItem, List<PostItemMoreOption> moreOptionsList, EnMessageComment enMessageComment = null)
        {
            langSocialWall = language;
            popupDialog = new DalvirenBaseDialog(context);

            // The layout has to be set here, before InitializeViews, because FindViewById only
            // finds views after the content view exists.
            popupDialog.SetContentView(Resource.Layout.social_icon_and_text_layout);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);

            // Makes the window as wide as the screen and only as tall as its rows.
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            this.profileInterface = profileInterface;

            SelectedOptionsList = moreOptionsList;
            HideRemoveButton = HideRemoveButton1;
            SelectedMessageItem = enMessageItem;
            SelectedCommentMessage = enMessageComment;

            InitializeViews();
            // This has to run after InitializeViews, because it sets the rows' visibility from the
            // options list and HideRemoveButton.
            InitializeDataWithPostOptions();
        }


        public void ShowDialog() { popupDialog.Show(); }

        void InitializeViews()
        {
            cancelButton = popupDialog.FindViewById<Button>(Resource.Id.btnCancelButton);

            muteNotificationText = popupDialog.FindViewById<TextView>(Resource.Id.call_text_item);
            reportSelectionText = popupDialog.FindViewById<TextView>(Resource.Id.library_text_item);
            deleteSelectionText = popupDialog.FindViewById<TextView>(Resource.Id.remove_text_item);

            // The handlers read the fields when the click happens, so they pass the item and
            // comment from the constructor. The comment is null when the caller left out the
            // optional argument.
            muteNotificationText.Click += (a, c) => { profileInterface.MuteNotificationClickhandle(SelectedMessageItem, SelectedCommentMessage); };
            reportSelectionText.Click += (a, c) => { profileInterface.ReportNotificationClickHandle(SelectedMessageItem, SelectedCommentMessage); };
            deleteSelectionText.Click += (a, c) => { profileInterface.DeleteClickHandle(SelectedMessageItem, SelectedCommentMessage); };

            if (HideRemoveButton)
            {
                deleteSelectionText.Visibility = ViewStates.Gone;
            }

            cancelButton.Click += BtnPopupCancel_Click;
            cancelButton.Text = langSocialWall.Report_defect_gallery_cancel;
        }

        void InitializeDataWithPostOptions()
        {
            // Every row starts hidden, so a row appears only when the list has a matching option.
            // If the list is null or empty, only the cancel button is left.
            reportSelectionText.Visibility = ViewStates.Gone;
            deleteSelectionText.Visibility = ViewStates.Gone;
            muteNotificationText.Visibility = ViewStates.Gone;

            // When the list is null, `?.Count` yields null, and `i < null` is false, so the loop
            // never runs.
            for (int i = 0; i < SelectedOptionsList?.Count; i++)
            {
                // Options of any other kind are skipped. If the same option appears twice, the
                // later entry's text and enabled state win.
                if (SelectedOptionsList[i].PostOption.Equals(PostOption.MessageItem))
                {
                    reportSelectionText.Visibility = ViewStates.Visible;
                    reportSelectionText.Text = SelectedOptionsList[i].DisplayText;
                    // A disabled row is still shown but does not raise Click, so its callback does
                    // not run.
                    reportSelectionText.Enabled = SelectedOptionsList[i].Enable;
                }
                else if (SelectedOptionsList[i].PostOption.Equals(PostOption.Deletemessage))
                {
                    // HideRemoveButton overrides the list. For example, the list [Deletemessage,
                    // Mutenotification] with HideRemoveButton true leaves only the mute row and
                    // cancel visible.
                    deleteSelectionText.Visibility = HideRemoveButton ? ViewStates.Gone : ViewStates.Visible;
                    deleteSelectionText.Text = SelectedOptionsList[i].DisplayText;
                    deleteSelectionText.Enabled = SelectedOptionsList[i].Enable;
                }
                else if (SelectedOptionsList[i].PostOption.Equals(PostOption.Mutenotification))
                {
                    muteNotificationText.Visibility = ViewStates.Visible;
                    muteNotificationText.Text = SelectedOptionsList[i].DisplayText;
                    muteNotificationText.Enabled = SelectedOptionsList[i].Enable;
                }
            }
        }

        void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }


        /// <summary>
        /// Lets the owner close the dialog, for example after handling a row callback, since the
        /// rows do not close it themselves.
        /// </summary>
        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}

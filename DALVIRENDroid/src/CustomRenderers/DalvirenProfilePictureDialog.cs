/*
 * Bottom sheet offering three profile photo actions. Each row's click is forwarded to the
 * ProfilePictureDilaogInterface, and the remove row appears only when the caller says a photo
 * exists. Construction sets the content view, loads the dashboard texts and wires the rows, so
 * ShowDialog can be called straight away. The sheet stays open after a click until HideDialog is
 * called.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Bottom sheet with the profile photo choices: pick from library, take a photo, and remove
    /// the current one when there is one. The choices go to the ProfilePictureDilaogInterface,
    /// which closes the sheet.
    /// </summary>
    public class DalvirenProfilePictureDialog
    {
        DalvirenBaseDialog popupDialog;
        LinearLayout librarySelectionLayout;
        LinearLayout cameraSelectionLayout;
        LinearLayout removeSelectionLayout;
        DalvirenCustomTextView librarySelectionText;
        DalvirenCustomTextView cameraSelectionText;
        DalvirenCustomTextView removeSelectionText;
        ProfilePictureDilaogInterface profileInterface;
        LangDashboard langDashboard;
        bool isProfileImageAvailable;

        public DalvirenProfilePictureDialog(Context context, String title, String message, ProfilePictureDilaogInterface profileInterface, bool isProfileImageAvailable)
        {
            popupDialog = new DalvirenBaseDialog(context);
            // The layout must hold libraryLayout, cameraLayout, removeLayout and their three text
            // views, because InitializeViews looks each one up by id and sets its text without a
            // null check.
            popupDialog.SetContentView(Resource.Layout.DalvirenRecentActivityMoreDialog);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            // The sheet is full width and only as tall as its rows.
            popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            this.profileInterface = profileInterface;
            this.isProfileImageAvailable = isProfileImageAvailable;
            // The dashboard texts are read once here, so a later language change does not alter
            // the texts of a sheet already built.
            langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
            // This runs after SetContentView, because the views it looks up exist only once the
            // layout is set.
            InitializeViews();
        }

        public void ShowDialog() { popupDialog.Show(); }

        void InitializeViews()
        {
            librarySelectionLayout = popupDialog.FindViewById<LinearLayout>(Resource.Id.libraryLayout);
            cameraSelectionLayout = popupDialog.FindViewById<LinearLayout>(Resource.Id.cameraLayout);
            removeSelectionLayout = popupDialog.FindViewById<LinearLayout>(Resource.Id.removeLayout);
            librarySelectionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.libraryText);
            cameraSelectionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.cameraText);
            removeSelectionText = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.removeText);

            librarySelectionText.Text = langDashboard.Dashboard_member_active_sheet_upload_profile_picture_choose_from_library;
            cameraSelectionText.Text = langDashboard.Dashboard_member_active_sheet_upload_profile_picture_take_photo;
            removeSelectionText.Text = langDashboard.Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo;

            // The handlers only call the interface; none of them dismisses the sheet.
            cameraSelectionLayout.Click += (a, c) => { profileInterface.CameraClickhandle(); };
            librarySelectionLayout.Click += (a, c) => { profileInterface.LibraryClickHandle(); };
            removeSelectionLayout.Click += (a, c) => { profileInterface.RemovePhotoHandle(); };
            // The remove row and its text both follow isProfileImageAvailable, so with no photo
            // only the library and camera rows remain.
            removeSelectionLayout.Visibility = isProfileImageAvailable ? ViewStates.Visible : ViewStates.Gone;
            removeSelectionText.Visibility = removeSelectionLayout.Visibility;
        }

        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}

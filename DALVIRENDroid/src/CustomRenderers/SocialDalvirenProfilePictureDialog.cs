/*
 * Shows an action sheet for the profile picture with rows for choosing from the library, taking a
 * photo and removing the current photo. The row texts come from LangDashboard, loaded through the
 * application's language helper rather than passed in. Tapping a row calls the matching callback
 * on SocialDalvirenProfilePictureDialogInterface without closing the dialog. The owner closes it
 * with HideDialog. The remove row is set to Gone after its handler is wired.
 */
using System;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Services;

namespace DALVIREN.Droid.CustomRenderers
{
    public class SocialDalvirenProfilePictureDialog
    {
        DalvirenBaseDialog popupDialog;
   
        LinearLayout librarySelectionLayout;
        LinearLayout cameraSelectionLayout;
        LinearLayout removeSelectionLayout;

        DalvirenCustomTextView librarySelectionText;
        DalvirenCustomTextView cameraSelectionText;
        DalvirenCustomTextView removeSelectionText;
        SocialDalvirenProfilePictureDialogInterface profileInterface;
        LangDashboard langDashboard;
        Boolean HideRemoveButton;
        







		public SocialDalvirenProfilePictureDialog(Context context, String title, String message, SocialDalvirenProfilePictureDialogInterface profileInterface, Boolean HideRemoveButton1)
		{
			popupDialog = new DalvirenBaseDialog(context);

			// The content view is set before InitializeViews, which looks up the rows inside this
			// layout.
			popupDialog.SetContentView(Resource.Layout.DalvirenRecentActivityMoreDialog);
			popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);

			// Stretches the sheet to full screen width and sizes its height to the rows.
			popupDialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

			this.profileInterface = profileInterface;
			// getLanguageData is handed a new LangDashboard and its result is cast back. The cast
			// throws if the helper returns any other type.
			langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
			HideRemoveButton = HideRemoveButton1;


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

            // Handlers sit on the whole row layouts, not only on the texts, so a tap anywhere in a
            // row counts.
            cameraSelectionLayout.Click += (a,c)=> {profileInterface.CameraClickhandle();};
            librarySelectionLayout.Click += (a, c) => { profileInterface.LibraryClickHandle(); };
            removeSelectionLayout.Click += (a, c) => { profileInterface.RemovePhotoHandle(); };
            // The remove row's handler is already attached, so making this row visible is enough
            // to let RemovePhotoHandle be reached.
            removeSelectionLayout.Visibility = ViewStates.Gone;
           

		}
		/// <summary>
		/// Needed because the row callbacks leave the dialog open and taps outside do not close it.
		/// </summary>
		public void HideDialog()
		{
			popupDialog.Dismiss();
			popupDialog.Hide();
		}


	}
}

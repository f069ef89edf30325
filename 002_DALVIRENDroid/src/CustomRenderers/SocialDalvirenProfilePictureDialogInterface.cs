using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using DALVIREN.Core.Util;
using DALVIREN.Droid.Activities.Bases;
using DALVIREN.Droid.ActivityHelpers;
using DALVIREN.Droid.Dialogs.Bases;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Same three choices as the profile picture dialog.
    /// </summary>
    public interface SocialDalvirenProfilePictureDialogInterface
    {
        void CameraClickhandle();
        void LibraryClickHandle();
        void RemovePhotoHandle();
    }
}

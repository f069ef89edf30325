using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using DALVIREN.Core.Util;
using DALVIREN.Droid.Activities.Bases;
using DALVIREN.Droid.ActivityHelpers;
using DALVIREN.Droid.Dialogs.Bases;


namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Camera, library and remove photo choices for a profile picture.
    /// </summary>
    public interface ProfilePictureDilaogInterface
    {
        void CameraClickhandle();
        void LibraryClickHandle();
        void RemovePhotoHandle();
    }
}

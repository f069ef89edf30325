/*
 * Choices from the profile picture dialog: camera, library or remove photo, each with its own
 * parameterless handler.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;


namespace DALVIREN.Droid.CustomRenderers
{
    public interface ProfilePictureDilaogInterface
    {
        void CameraClickhandle();
        void LibraryClickHandle();
        void RemovePhotoHandle();
    }
}

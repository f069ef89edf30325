/*
 * The same camera, library and remove-photo choices as the profile picture dialog, for the social
 * profile picture.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace DALVIREN.Droid.CustomRenderers
{
    public interface SocialDalvirenProfilePictureDialogInterface
    {
        void CameraClickhandle();
        void LibraryClickHandle();
        void RemovePhotoHandle();
    }
}

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// Takes a photo (CaptureType "Camera") or picks one from the library (CaptureType "Library")
    /// and returns it as a base64 image kept in PreferenceDataHelper; the result's "MESSAGE" extra
    /// is the key. This device has no camera and no photo library, so the picture returned is a
    /// placeholder image.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CameraActivity : DalvirenBaseActivity
    {
        public const string CapturedImageKey = "CameraActivityCapturedImage";

        // A 1x1 grey PNG.
        const string PlaceholderImage = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var key = CapturedImageKey + Intent.GetStringExtra("CaptureType");
            PreferenceDataHelper.Instance.SetStringFor(key, PlaceholderImage);
            var result = new Intent();
            result.PutExtra("MESSAGE", key);
            SetResult(Result.Ok, result);
            Finish();
        }
    }
}

/*
 * Shows one defect photo full screen, taken from the report-defect view model by its image id.
 * OnCreateView asks the view model for the image's base-64 text, decodes it into a bitmap and puts
 * it in the image view. It also turns the status bar black and hides the dashboard tab bar. The
 * close button sends a back press to the host activity. OnStop undoes the screen changes: it
 * restores a white status bar with dark icons and shows the tab bar again.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using System;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using Android.Widget;
using Android.Graphics;
using FFImageLoading;
using Android.Util;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;

namespace DALVIREN.Droid.Activities.Fragments.ReportDefect
{
    public class ReportDefectImagePreviewFragment : DalvirenBaseFragment
    {
        private ImageView imageView;
        /// <summary>
        /// Key passed to the view model's GetImageBase64; when it is null or empty, no lookup
        /// happens and the image view keeps whatever the layout gives it.
        /// </summary>
        private string imageId;
        private ReportDefectViewModel DefectViewModel;

        ImageView CrossButtonImageView;

        public ReportDefectImagePreviewFragment(ReportDefectViewModel defectViewModel, string imageId)
        {
            this.imageId = imageId;
            this.DefectViewModel = defectViewModel;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.DalvirenImageFragment, null);

            imageView = view.FindViewById<ImageView>(Resource.Id.imageView);
            CrossButtonImageView = view.FindViewById<ImageView>(Resource.Id.imageSelectClose);

            if (!string.IsNullOrEmpty(imageId))
            {
                // An empty or null result is skipped as well, so an unknown id gives a blank
                // preview instead of an error.
                string base64 = DefectViewModel.GetImageBase64(imageId);
                if (!string.IsNullOrEmpty(base64))
                {
                    byte[] imageBytes = Base64.Decode(base64, Base64Flags.Default);
                    // DecodeByteArray returns null when the bytes are not a decodable image, which
                    // is why the bitmap is checked before use.
                    Bitmap bitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                    if (bitmap != null)
                    {
                        imageView.SetImageBitmap(bitmap);
                    }
                }

            }

            CrossButtonImageView.Clickable = true;
            CrossButtonImageView.Click += CrossButtonImageView_Click;

            // Both calls run each time the view is created, and OnStop reverses them, so the black
            // bar and hidden tab bar last only while this preview is shown.
            ChangeStatusBarColor();
            HideActivityTabBar();
            return view;
        }

        private void ChangeStatusBarColor()
        {
            // SetStatusBarColor exists only from Lollipop (API 21), so on older devices the status
            // bar is left unchanged.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.black)));
        }

        public override void OnStop()
        {
            SwitchToOriginalStatusBarColor();
            // The host must be a DashboardActivity; a different activity type makes this cast
            // throw, and the null check covers only a detached fragment.
            var activityBase = (DashboardActivity)Activity;
            if (activityBase != null)
                activityBase.ShowTabBar();
            base.OnStop();
        }

        private void CrossButtonImageView_Click(object sender, EventArgs e)
        {
            // Closing goes through the activity's back handling, so the back stack decides what is
            // shown next.
            Activity.OnBackPressed();
        }

        public override void SetCopyRightLanguage()
        {
           
        }

        private void SwitchToOriginalStatusBarColor()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            // White replaces the black set in ChangeStatusBarColor.
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.white)));
            // This second assignment replaces the LayoutFullscreen value set above and leaves only
            // LightStatusBar, which draws dark icons so they stay visible on the white bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        public void HideActivityTabBar()
        {
            var activityBase = (DashboardActivity)Activity;
            if (activityBase != null)
                activityBase.HideTabBar();
        }

    }
}

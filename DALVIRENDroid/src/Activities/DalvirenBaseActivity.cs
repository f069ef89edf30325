using Android.Support.V7.App;
using Plugin.CurrentActivity;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// Base of the app's own activities. It is an AppCompatActivity so that their fragments run
    /// in the support fragment manager, and the activity on screen is the current one for the
    /// alerts and banners raised outside any screen.
    /// </summary>
    public class DalvirenBaseActivity : AppCompatActivity
    {
        protected override void OnResume()
        {
            base.OnResume();
            CrossCurrentActivity.Current.Activity = this;
        }
    }
}

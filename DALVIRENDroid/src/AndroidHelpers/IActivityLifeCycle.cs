using DALVIREN.Core.ViewModels;

namespace DALVIREN.Droid.AndroidHelpers
{
    /// <summary>
    /// Interface IActivityLifeCycle
    /// </summary>
    public interface IActivityLifeCycle
    {
        /// <summary>
        /// Called when [application backgrounded].
        /// </summary>
        /// <param name="activity">The activity.</param>
        void OnAppBackgrounded(global::Android.App.Activity activity);
        /// <summary>
        /// Apps the foregrounded.
        /// </summary>
        /// <param name="activity">The activity.</param>
        void OnAppForegrounded(global::Android.App.Activity activity);
    }
}

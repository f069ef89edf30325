using DALVIREN.Core.ViewModels;
using Xamarin.Essentials;

namespace DALVIREN.Droid.AndroidHelpers
{
    /// <summary>
    /// Interface IActivityForegroundBackgroundCallback
    /// </summary>
    public interface IActivityForegroundBackgroundCallback
    {
        /// <summary>
        /// Called when [application backgrounded].
        /// </summary>
        void OnAppBackgrounded ();
        /// <summary>
        /// Apps the foregrounded.
        /// </summary>
        void AppForegrounded ();
    }
}

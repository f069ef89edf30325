using DALVIREN.Core.Interfaces;
using DALVIREN.Core.Util;
using DALVIREN.Core.ViewModels.Registration;
using DALVIREN.Core.ViewModels;
using DALVIREN.Core.ViewModels.Location;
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

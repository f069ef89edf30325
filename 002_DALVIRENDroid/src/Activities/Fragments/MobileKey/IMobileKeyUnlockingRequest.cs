using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Interfaces;
using DALVIREN.Core.Models.FridayAPI;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Util;
using DALVIREN.Core.ViewModels;
using DALVIREN.Droid.Activities.ButlerServices.MobileKey;
using DALVIREN.Droid.Dialogs.Globals;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    /// <summary>
    /// Called on return from the key settings screen; the flag reports whether a timer was running.
    /// </summary>
    public interface IMobileKeyUnlockingRequest
    {
        void ComeBackFromSettingsScreen(bool timerRunningFlag);
    }

}

/*
 * Notifies the unlocking request screen when the user returns from settings, passing whether its
 * timer was running.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    public interface IMobileKeyUnlockingRequest
    {
        void ComeBackFromSettingsScreen(bool timerRunningFlag);
    }

}

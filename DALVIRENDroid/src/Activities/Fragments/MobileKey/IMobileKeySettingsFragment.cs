/*
 * Reports back from the mobile key settings screen, with a bool telling the implementer whether
 * the key was removed.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using DALVIREN.Core.Models;
using Xamarin.Essentials;
using DALVIREN.Droid.Adapters;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    public interface IMobileKeySettingsFragment
    {
        void RemoveMobileKeySuccess(bool isRemoved);
    }
}

/*
 * A callback asking the implementer to return to its base screen.
 */
using Android.OS;
using Android.Views;
using Org.Json;

namespace DALVIREN.Droid.Activities.Fragments.MaintainTier
{
    public interface IGoBack
    {
        void GoBackBaseScreen();
    }
}

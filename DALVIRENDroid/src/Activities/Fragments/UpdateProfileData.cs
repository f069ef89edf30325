/*
 * Callback raised after the user's profile data has been updated.
 */
using Android.Runtime;

namespace DALVIREN.Droid.Activities.Fragments
{
    public interface UpdateProfileData
    {
        void OnUserDataUpdated();
    }
}

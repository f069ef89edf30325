/*
 * Callback contract for refreshing the selected points after a change.
 */
using Android.Runtime;

namespace DALVIREN.Droid.Activities.Fragments.BuyPoints
{
   public interface IBuypointsUpdateListener
    {
        void UpdateSelectedPoints();
    }
}

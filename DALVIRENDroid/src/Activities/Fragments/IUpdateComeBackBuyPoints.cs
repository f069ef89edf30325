/*
 * Callback run when the user returns from the buy points screen.
 */
using Android.Runtime;

namespace DALVIREN.Droid.Activities.Fragments
{
   public interface IUpdateComeBackBuyPoints
    {
        void ComeBackFromBuyPoints();
    }
}

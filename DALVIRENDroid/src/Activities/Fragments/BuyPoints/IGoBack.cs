/*
 * Callback contract for returning a buy points flow to its base screen.
 */
using Android.Runtime;
namespace DALVIREN.Droid.Activities.Fragments.BuyPoints
{
   public interface IGoBack
    {
        void GoBackBaseScreen();
    }
}

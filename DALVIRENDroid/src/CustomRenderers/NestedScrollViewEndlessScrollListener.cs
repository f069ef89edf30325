/*
 * Declares an empty class whose only member is a parameterless constructor. It holds no state and
 * adds no behaviour.
 */
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;

namespace DALVIREN.Droid.CustomRenderers
{
    public class NestedScrollViewEndlessScrollListener
    {
        public NestedScrollViewEndlessScrollListener()
        {

        }

    }
}

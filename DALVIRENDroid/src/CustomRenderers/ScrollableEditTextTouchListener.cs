namespace DALVIREN.Droid.CustomRenderers
{
    using Android.Views;

    /// <summary>
    /// Lets a scrollable edit text scroll inside a scrolling parent by blocking the parent's
    /// interception until the finger lifts.
    /// </summary>
    public class ScrollableEditTextTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        public bool OnTouch(View v, MotionEvent e)
        {
            // Check if the touch event is for the specific edit text
            if (v.Id == Resource.Id.deleteReasonTagsET)
            {
                // Request the parent view to disallow intercepting the touch event
                v.Parent.RequestDisallowInterceptTouchEvent(true);

                // Masking strips the pointer index bits, so multi-touch up events compare
                // correctly.
                var action = e.Action & MotionEventActions.Mask;

                if (action == MotionEventActions.Up)
                    // Allow the parent view to intercept the touch event
                    v.Parent.RequestDisallowInterceptTouchEvent(false);
            }
            // Returning false leaves the event to the view's own handling, including its
            // scrolling.
            return false;
        }
    }
}

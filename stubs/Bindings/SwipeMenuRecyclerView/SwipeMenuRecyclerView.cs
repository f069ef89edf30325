// Stand-in for Com.Tubb.Smrv.SwipeMenuRecyclerView (a RecyclerView whose items can be swiped open to a menu):
// a RecyclerView; the swipe gesture has no counterpart without touch.
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;

namespace Com.Tubb.Smrv
{
    public class SwipeMenuRecyclerView : RecyclerView
    {
        public SwipeMenuRecyclerView(Context context) : base(context)
        {
        }

        public SwipeMenuRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SwipeMenuRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected SwipeMenuRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

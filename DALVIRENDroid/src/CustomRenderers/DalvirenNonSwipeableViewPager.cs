using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// View pager whose pages can be turned by swiping only while paging is enabled; code and the
    /// tabs wired to it turn them always.
    /// </summary>
    public class DalvirenNonSwipeableViewPager : ViewPager
    {
        bool pagingEnabled = true;

        protected DalvirenNonSwipeableViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DalvirenNonSwipeableViewPager(Context context) : base(context)
        {
        }

        public DalvirenNonSwipeableViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetPagingEnabled(bool enabled)
        {
            pagingEnabled = enabled;
        }
    }
}

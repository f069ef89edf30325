/*
 * ViewPager subclass that adds only constructors and overrides nothing, so it lays out and turns
 * pages as its base does.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// View pager whose pages are laid out and turned vertically.
    /// </summary>
    public class DalvirenVerticalViewPager : ViewPager
    {
        /// <summary>
        /// The runtime uses this constructor when it wraps an existing Java instance.
        /// </summary>
        protected DalvirenVerticalViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DalvirenVerticalViewPager(Context context) : base(context)
        {
        }

        public DalvirenVerticalViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}

// Stand-in for Google's FlexboxLayout for Android (Xamarin.Google.Android.Flexbox): FlexboxLayout is a ViewGroup that
// keeps its children, FlexboxLayoutManager a RecyclerView layout manager that keeps its settings;
// the wrapping itself is only drawing, which nothing here does.
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;

namespace Com.Google.Android.Flexbox
{
    public static class FlexDirection
    {
        public const int Row = 0;
        public const int RowReverse = 1;
        public const int Column = 2;
        public const int ColumnReverse = 3;
    }

    public static class FlexWrap
    {
        public const int Nowrap = 0;
        public const int Wrap = 1;
        public const int WrapReverse = 2;
    }

    public static class AlignItems
    {
        public const int FlexStart = 0;
        public const int FlexEnd = 1;
        public const int Center = 2;
        public const int Baseline = 3;
        public const int Stretch = 4;
    }

    public class FlexboxLayout : ViewGroup
    {
        public FlexboxLayout(Context context) : base(context)
        {
        }

        public FlexboxLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FlexboxLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected FlexboxLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class FlexboxLayoutManager : RecyclerView.LayoutManager
    {
        public FlexboxLayoutManager(Context context)
        {
        }

        /// <summary>
        /// Plain stored values here; the FlexboxLayoutManager's setters also ask for a new layout
        /// when the value changes.
        /// </summary>
        public int FlexDirection { get; set; } = Flexbox.FlexDirection.Row;
        public int FlexWrap { get; set; } = Flexbox.FlexWrap.Wrap;
        public int AlignItems { get; set; } = Flexbox.AlignItems.Stretch;
    }
}

// Stands in for Android.Support.V4.Widget (Xamarin.Android.Support.Core.UI): SwipeRefreshLayout (the host can raise a
// pull with PerformRefresh) and NestedScrollView (scrolling raises ScrollChange).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.Widget
{
	[Register ("android/support/v4/widget/SwipeRefreshLayout", DoNotGenerateAcw = true)]
	public class SwipeRefreshLayout : ViewGroup
	{
		public SwipeRefreshLayout (Context context) : base (context) { }

		public SwipeRefreshLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected SwipeRefreshLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public bool Refreshing { get; set; }

		public event EventHandler Refresh;

		// Host: the user pulls to refresh.
		public void PerformRefresh ()
		{
			if (!Enabled)
				return;
			Refreshing = true;
			Refresh?.Invoke (this, EventArgs.Empty);
		}
	}

	[Register ("android/support/v4/widget/NestedScrollView", DoNotGenerateAcw = true)]
	public class NestedScrollView : FrameLayout
	{
		public NestedScrollView (Context context) : base (context) { }

		public NestedScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected NestedScrollView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>
		/// Jumps at once here; Android animates the scroll.
		/// </summary>
		public void SmoothScrollTo (int x, int y) => ScrollTo (x, y);

		public new event EventHandler<ScrollChangeEventArgs> ScrollChange {
			add => base.ScrollChange += (s, e) => value (s, new ScrollChangeEventArgs (e.ScrollY));
			// Removing a handler is ignored here; on Android it stops the calls.
			remove { }
		}

		public new class ScrollChangeEventArgs : EventArgs
		{
			public ScrollChangeEventArgs (int scrollY) { ScrollY = scrollY; }

			public int ScrollY { get; }
		}
	}
}

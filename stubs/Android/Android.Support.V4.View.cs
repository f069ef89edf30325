// Stands in for Android.Support.V4.View (Xamarin.Android.Support.Core.UI): ViewPager and PagerAdapter. The pager keeps
// the current page and OffscreenPageLimit pages on each side instantiated and their views among its children, as
// Android does; only the current page is on screen (ShowsChild), so what a host prints is the page shown.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
	[Register ("android/support/v4/view/PagerAdapter", DoNotGenerateAcw = true)]
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1;
		public const int PositionNone = -2;

		readonly List<DataSetObserver> observers = new List<DataSetObserver> ();

		protected PagerAdapter () { }

		protected PagerAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract int Count { get; }

		public abstract bool IsViewFromObject (Android.Views.View view, Java.Lang.Object @object);

		public virtual Java.Lang.Object InstantiateItem (ViewGroup container, int position) => InstantiateItem ((Android.Views.View) container, position);

		/// <summary>
		/// Android throws Java.Lang.UnsupportedOperationException from this default; this stub
		/// throws NotSupportedException.
		/// </summary>
		public virtual Java.Lang.Object InstantiateItem (Android.Views.View container, int position) =>
			throw new NotSupportedException ("Required method instantiateItem was not overridden");

		public virtual void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object) => DestroyItem ((Android.Views.View) container, position, @object);

		public virtual void DestroyItem (Android.Views.View container, int position, Java.Lang.Object @object) =>
			throw new NotSupportedException ("Required method destroyItem was not overridden");

		public virtual int GetItemPosition (Java.Lang.Object @object) => PositionUnchanged;

		public virtual Java.Lang.ICharSequence GetPageTitleFormatted (int position) => null;

		public virtual void NotifyDataSetChanged ()
		{
			foreach (var o in observers.ToList ())
				o.OnChanged ();
		}

		internal void RegisterObserver (DataSetObserver observer) => observers.Add (observer);

		internal void UnregisterObserver (DataSetObserver observer) => observers.Remove (observer);
	}

	[Register ("android/support/v4/view/ViewPager", DoNotGenerateAcw = true)]
	public class ViewPager : ViewGroup
	{
		PagerAdapter adapter;
		int current;
		int offscreen = 1;
		readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object> ();
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener> ();
		readonly DataSetObserver observer;

		public ViewPager (Context context) : base (context) { observer = new ChangeObserver (DataSetChanged); }

		public ViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { observer = new ChangeObserver (DataSetChanged); }

		protected ViewPager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { observer = new ChangeObserver (DataSetChanged); }

		public PagerAdapter Adapter {
			get => adapter;
			set {
				if (adapter != null) {
					adapter.UnregisterObserver (observer);
					foreach (var p in pages.ToList ())
						adapter.DestroyItem (this, p.Key, p.Value);
					pages.Clear ();
				}
				adapter = value;
				current = 0;
				if (adapter != null) {
					adapter.RegisterObserver (observer);
					Populate ();
				}
			}
		}

		public int CurrentItem {
			get => current;
			set => SetCurrentItem (value, true);
		}

		public int OffscreenPageLimit {
			get => offscreen;
			set {
				offscreen = Math.Max (1, value);
				Populate ();
			}
		}

		public event EventHandler<PageSelectedEventArgs> PageSelected;

		public void AddOnPageChangeListener (IOnPageChangeListener listener) => listeners.Add (listener);

		/// <summary>
		/// smoothScroll is ignored in this stub: the page changes at once and each listener gets
		/// one OnPageScrolled with zero offset, then OnPageSelected, and never
		/// OnPageScrollStateChanged, while Android animates a smooth scroll and reports its scroll
		/// states.
		/// </summary>
		public void SetCurrentItem (int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count == 0)
				return;
			item = Math.Max (0, Math.Min (adapter.Count - 1, item));
			if (item == current && pages.ContainsKey (item))
				return;
			current = item;
			Populate ();
			foreach (var l in listeners.ToList ()) {
				l.OnPageScrolled (item, 0, 0);
				l.OnPageSelected (item);
			}
			PageSelected?.Invoke (this, new PageSelectedEventArgs (item));
		}

		void DataSetChanged ()
		{
			foreach (var p in pages.ToList ()) {
				// Only PositionNone is acted on in this stub; Android also moves a page to any
				// other position returned here, while this stub keeps it under its old key.
				var position = adapter.GetItemPosition (p.Value);
				if (position == PagerAdapter.PositionNone) {
					pages.Remove (p.Key);
					adapter.DestroyItem (this, p.Key, p.Value);
				}
			}
			if (current >= adapter.Count)
				current = Math.Max (0, adapter.Count - 1);
			Populate ();
		}

		void Populate ()
		{
			if (adapter == null)
				return;
			int first = Math.Max (0, current - offscreen), last = Math.Min (adapter.Count - 1, current + offscreen);
			foreach (var p in pages.Where (p => p.Key < first || p.Key > last).ToList ()) {
				pages.Remove (p.Key);
				adapter.DestroyItem (this, p.Key, p.Value);
			}
			for (int i = first; i <= last; i++)
				if (!pages.ContainsKey (i))
					pages [i] = adapter.InstantiateItem (this, i);
		}

		// The pages beside the current one are laid out off screen.
		internal override bool ShowsChild (Android.Views.View child) =>
			adapter != null && pages.TryGetValue (current, out var shown) && adapter.IsViewFromObject (child, shown);

		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrollStateChanged (int state);
			void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected (int position);
		}

		public class PageSelectedEventArgs : EventArgs
		{
			public PageSelectedEventArgs (int position) { Position = position; }

			public int Position { get; }
		}
	}
}

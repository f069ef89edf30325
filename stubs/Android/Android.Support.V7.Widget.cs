// Stands in for Android.Support.V7.Widget (Xamarin.Android.Support.v7.RecyclerView / CardView / AppCompat): RecyclerView
// creates and binds a view holder for every adapter item (their item views are its children, rebuilt when the adapter
// notifies a change), layout managers answer positions from that, CardView and the AppCompat widgets are their
// framework counterparts.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.Widget
{
	[Register ("android/support/v7/widget/RecyclerView", DoNotGenerateAcw = true)]
	public class RecyclerView : ViewGroup
	{
		public const int NoPosition = -1;

		Adapter adapter;
		LayoutManager layout;
		readonly List<ViewHolder> holders = new List<ViewHolder> ();
		readonly List<ItemDecoration> decorations = new List<ItemDecoration> ();
		readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener> ();

		public RecyclerView (Context context) : base (context) { }

		public RecyclerView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public RecyclerView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }

		protected RecyclerView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public bool HasFixedSize { get; set; }

		public bool NestedScrollingEnabled { get; set; } = true;

		internal IReadOnlyList<ViewHolder> Holders => holders;

		public virtual void SetAdapter (Adapter adapter)
		{
			this.adapter?.Detach (this);
			this.adapter = adapter;
			adapter?.Attach (this);
			Rebuild ();
		}

		public Adapter GetAdapter () => adapter;

		public virtual void SetLayoutManager (LayoutManager layout)
		{
			this.layout = layout;
			if (layout != null)
				layout.RecyclerView = this;
		}

		/// <summary>
		/// Ignored in this stub; on Android the animator runs the item change animations.
		/// </summary>
		public void SetItemAnimator (ItemAnimator animator) { }

		/// <summary>
		/// Decorations are only kept here: GetItemOffsets and OnDrawOver are never called, while
		/// Android calls them during layout and drawing.
		/// </summary>
		public void AddItemDecoration (ItemDecoration decor) => decorations.Add (decor);

		public int ItemDecorationCount => decorations.Count;

		public void RemoveItemDecorationAt (int index) => decorations.RemoveAt (index);

		public void AddOnScrollListener (OnScrollListener listener) => scrollListeners.Add (listener);

		public virtual void ScrollToPosition (int position)
		{
			if (layout != null)
				layout.FirstVisible = Math.Max (0, position);
			foreach (var l in scrollListeners.ToList ())
				l.OnScrolled (this, 0, 0);
		}

		public int GetChildAdapterPosition (Android.Views.View child) => holders.FindIndex (h => h.ItemView == child);

		// Every item gets a holder: created for its view type, then bound.
		internal void Rebuild ()
		{
			RemoveAllViews ();
			holders.Clear ();
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.ItemCount; i++) {
				var holder = adapter.OnCreateViewHolder (this, adapter.GetItemViewType (i));
				holder.ItemViewType = adapter.GetItemViewType (i);
				holder.Position = i;
				holders.Add (holder);
				(holder.ItemView.Parent as ViewGroup)?.RemoveView (holder.ItemView);
				AddView (holder.ItemView);
				adapter.OnBindViewHolder (holder, i);
			}
		}

		internal void Rebind (int position)
		{
			if (adapter == null || position < 0 || position >= holders.Count || holders.Count != adapter.ItemCount) {
				Rebuild ();
				return;
			}
			adapter.OnBindViewHolder (holders [position], position);
		}

		[Register ("android/support/v7/widget/RecyclerView$Adapter", DoNotGenerateAcw = true)]
		public abstract class Adapter : Java.Lang.Object
		{
			readonly List<RecyclerView> attached = new List<RecyclerView> ();

			protected Adapter () { }

			protected Adapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			public abstract int ItemCount { get; }

			public abstract ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType);

			public abstract void OnBindViewHolder (ViewHolder holder, int position);

			public virtual int GetItemViewType (int position) => 0;

			public virtual long GetItemId (int position) => NoPosition;

			internal void Attach (RecyclerView view) => attached.Add (view);

			internal void Detach (RecyclerView view) => attached.Remove (view);

			public void NotifyDataSetChanged ()
			{
				foreach (var r in attached.ToList ())
					r.Rebuild ();
			}

			public void NotifyItemChanged (int position)
			{
				foreach (var r in attached.ToList ())
					r.Rebind (position);
			}
		}

		[Register ("android/support/v7/widget/RecyclerView$ViewHolder", DoNotGenerateAcw = true)]
		public abstract class ViewHolder : Java.Lang.Object
		{
			protected ViewHolder (Android.Views.View itemView) { ItemView = itemView ?? throw new ArgumentException ("itemView may not be null"); }

			protected ViewHolder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

			public Android.Views.View ItemView { get; }

			internal int ItemViewType { get; set; }

			public int Position { get; internal set; } = NoPosition;

			public int AdapterPosition => Position;

			public int LayoutPosition => Position;

			public bool IsRecyclable { get; set; } = true;
		}

		[Register ("android/support/v7/widget/RecyclerView$LayoutManager", DoNotGenerateAcw = true)]
		public abstract class LayoutManager : Java.Lang.Object
		{
			protected LayoutManager () { }

			internal RecyclerView RecyclerView;

			internal int FirstVisible;

			public int ItemCount => RecyclerView?.GetAdapter ()?.ItemCount ?? 0;

			public int ChildCount => RecyclerView?.ChildCount ?? 0;
		}

		[Register ("android/support/v7/widget/RecyclerView$ItemDecoration", DoNotGenerateAcw = true)]
		public abstract class ItemDecoration : Java.Lang.Object
		{
			public virtual void GetItemOffsets (Rect outRect, Android.Views.View view, RecyclerView parent, State state) { }

			public virtual void OnDrawOver (Canvas c, RecyclerView parent, State state) { }
		}

		[Register ("android/support/v7/widget/RecyclerView$ItemAnimator", DoNotGenerateAcw = true)]
		public abstract class ItemAnimator : Java.Lang.Object
		{
		}

		[Register ("android/support/v7/widget/RecyclerView$OnScrollListener", DoNotGenerateAcw = true)]
		public abstract class OnScrollListener : Java.Lang.Object
		{
			public virtual void OnScrolled (RecyclerView recyclerView, int dx, int dy) { }
		}

		[Register ("android/support/v7/widget/RecyclerView$State", DoNotGenerateAcw = true)]
		public class State : Java.Lang.Object
		{
		}
	}

	[Register ("android/support/v7/widget/LinearLayoutManager", DoNotGenerateAcw = true)]
	public class LinearLayoutManager : RecyclerView.LayoutManager
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;

		public LinearLayoutManager (Context context) : this (context, Vertical, false) { }

		/// <summary>
		/// reverseLayout is ignored in this stub; Android lays the items out from the end when it
		/// is true.
		/// </summary>
		public LinearLayoutManager (Context context, int orientation, bool reverseLayout) { Orientation = orientation; }

		public int Orientation { get; set; }

		public bool AutoMeasureEnabled { get; set; }

		public int FindFirstVisibleItemPosition () => ItemCount == 0 ? RecyclerView.NoPosition : Math.Min (FirstVisible, ItemCount - 1);
	}

	[Register ("android/support/v7/widget/GridLayoutManager", DoNotGenerateAcw = true)]
	public class GridLayoutManager : LinearLayoutManager
	{
		/// <summary>
		/// spanCount is dropped in this stub, so the grid acts as a single-column
		/// LinearLayoutManager; Android places spanCount items per row.
		/// </summary>
		public GridLayoutManager (Context context, int spanCount) : base (context) { }
	}

	[Register ("android/support/v7/widget/DividerItemDecoration", DoNotGenerateAcw = true)]
	public class DividerItemDecoration : RecyclerView.ItemDecoration
	{
		public const int Horizontal = 0;
		public const int Vertical = 1;

		/// <summary>
		/// orientation is ignored and nothing is drawn in this stub, and Drawable stays null until
		/// SetDrawable; Android takes the theme's list divider as the default drawable and draws it
		/// between items.
		/// </summary>
		public DividerItemDecoration (Context context, int orientation) { }

		public Drawable Drawable { get; private set; }

		public void SetDrawable (Drawable drawable) => Drawable = drawable;
	}

	[Register ("android/support/v7/widget/CardView", DoNotGenerateAcw = true)]
	public class CardView : FrameLayout
	{
		public CardView (Context context) : base (context) { }

		public CardView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected CardView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/support/v7/widget/AppCompatRadioButton", DoNotGenerateAcw = true)]
	public class AppCompatRadioButton : RadioButton
	{
		public AppCompatRadioButton (Context context) : base (context) { }

		public AppCompatRadioButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected AppCompatRadioButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}

namespace Android.Support.V7.Widget.Helper
{
	[Register ("android/support/v7/widget/helper/ItemTouchHelper", DoNotGenerateAcw = true)]
	public class ItemTouchHelper : RecyclerView.ItemDecoration
	{
		public const int Left = 4;
		public const int Right = 8;

		readonly Callback callback;

		public ItemTouchHelper (Callback callback) { this.callback = callback; }

		/// <summary>
		/// Does nothing in this stub: no drag or swipe is ever detected, so the callback's OnMove
		/// and OnSwiped are never called, while Android attaches touch handling to the list.
		/// </summary>
		public void AttachToRecyclerView (RecyclerView recyclerView) { }

		[Register ("android/support/v7/widget/helper/ItemTouchHelper$Callback", DoNotGenerateAcw = true)]
		public abstract class Callback : Java.Lang.Object
		{
			public abstract bool OnMove (RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target);

			public abstract void OnSwiped (RecyclerView.ViewHolder viewHolder, int direction);

			public virtual void OnChildDraw (Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive) { }
		}

		[Register ("android/support/v7/widget/helper/ItemTouchHelper$SimpleCallback", DoNotGenerateAcw = true)]
		public abstract class SimpleCallback : Callback
		{
			protected SimpleCallback (int dragDirs, int swipeDirs) { }
		}
	}
}

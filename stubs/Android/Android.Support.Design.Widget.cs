// Stands in for Android.Support.Design.Widget (Xamarin.Android.Support.Design): TabLayout (tabs, selection, wiring to a
// ViewPager), the bottom-sheet dialog and dialog fragment (content inside the design_bottom_sheet frame), and the
// floating action button.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
	[Register ("android/support/design/widget/TabLayout", DoNotGenerateAcw = true)]
	public class TabLayout : FrameLayout
	{
		readonly List<Tab> tabs = new List<Tab> ();
		readonly LinearLayout strip;
		Tab selected;
		ViewPager pager;

		public TabLayout (Context context) : this (context, null) { }

		public TabLayout (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			strip = new LinearLayout (context);
			base.AddView (strip, -1, new FrameLayout.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
		}

		protected TabLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int SelectedTabPosition => selected?.Position ?? -1;

		public event EventHandler<TabSelectedEventArgs> TabSelected;

		public event EventHandler<TabUnselectedEventArgs> TabUnselected;

		internal Tab NewTab () => new Tab (this);

		internal void AddTab (Tab tab) => AddTab (tab, tabs.Count == 0);

		internal void AddTab (Tab tab, bool setSelected)
		{
			tab.Position = tabs.Count;
			tabs.Add (tab);
			strip.AddView (tab.View);
			if (setSelected)
				Select (tab);
		}

		internal void RemoveAllTabs ()
		{
			tabs.Clear ();
			strip.RemoveAllViews ();
			selected = null;
		}

		public Tab GetTabAt (int index) => index >= 0 && index < tabs.Count ? tabs [index] : null;

		/// <summary>
		/// Does nothing in this stub, unlike Android, where it moves the tab indicator and scrolls
		/// the strip to the given position.
		/// </summary>
		public void SetScrollPosition (int position, float positionOffset, bool updateSelectedText) { }

		internal void Select (Tab tab)
		{
			// Picking the tab that is already selected returns here with no event, whereas Android
			// raises TabReselected in that case.
			if (tab == selected)
				return;
			var old = selected;
			selected = tab;
			if (old != null)
				TabUnselected?.Invoke (this, new TabUnselectedEventArgs (old));
			TabSelected?.Invoke (this, new TabSelectedEventArgs (tab));
			if (pager != null && pager.CurrentItem != tab.Position)
				pager.CurrentItem = tab.Position;
		}

		// Tabs named by the pager's page titles; picking a tab turns the page and turning the page picks the tab.
		public void SetupWithViewPager (ViewPager viewPager)
		{
			pager = viewPager;
			RemoveAllTabs ();
			// Only the adapter's pages at the time of this call become tabs; Android also rebuilds
			// the tabs when the adapter's data changes, which this stub does not.
			var adapter = viewPager?.Adapter;
			if (adapter == null)
				return;
			for (int i = 0; i < adapter.Count; i++)
				AddTab (NewTab ().SetText (adapter.GetPageTitleFormatted (i)), false);
			viewPager.PageSelected += (s, e) => {
				if (pager == viewPager)
					GetTabAt (e.Position)?.Select ();
			};
			GetTabAt (viewPager.CurrentItem)?.Select ();
		}

		[Register ("android/support/design/widget/TabLayout$Tab", DoNotGenerateAcw = true)]
		public sealed class Tab : Java.Lang.Object
		{
			readonly TabLayout parent;
			readonly LinearLayout view;
			readonly TextView text;

			internal Tab (TabLayout parent)
			{
				this.parent = parent;
				view = new LinearLayout (parent.Context) { Id = Android.Resource.Id.Tab, Clickable = true };
				text = new TextView (parent.Context);
				view.AddView (new ImageView (parent.Context) { Visibility = ViewStates.Gone });
				view.AddView (text);
				view.Click += (s, e) => Select ();
			}

			// The tab's view in the strip (id android:id/tab for the host): icon and text as on Android, or its custom view.
			internal LinearLayout View => view;

			public int Position { get; internal set; }

			public string Text => text.Text;

			public Android.Views.View CustomView { get; private set; }

			public bool IsSelected => parent.selected == this;

			public Tab SetText (string value)
			{
				text.Text = value;
				return this;
			}

			public Tab SetText (Java.Lang.ICharSequence value) => SetText (value?.ToString ());

			public Tab SetCustomView (Android.Views.View customView)
			{
				CustomView = customView;
				view.RemoveAllViews ();
				if (customView != null)
					view.AddView (customView);
				return this;
			}

			public void Select () => parent.Select (this);
		}

		public class TabSelectedEventArgs : EventArgs
		{
			public TabSelectedEventArgs (Tab tab) { Tab = tab; }

			public Tab Tab { get; }
		}

		public class TabUnselectedEventArgs : EventArgs
		{
			public TabUnselectedEventArgs (Tab tab) { Tab = tab; }

			public Tab Tab { get; }
		}
	}

	// The content goes into a frame with the support library's id design_bottom_sheet (from the app's Resource.Id).
	[Register ("android/support/design/widget/BottomSheetDialog", DoNotGenerateAcw = true)]
	public class BottomSheetDialog : AppCompatDialog
	{
		FrameLayout sheet;

		public BottomSheetDialog (Context context) : base (context) { }

		public BottomSheetDialog (Context context, int theme) : base (context, theme) { }

		protected BottomSheetDialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		FrameLayout Sheet {
			get {
				if (sheet == null) {
					sheet = new FrameLayout (Context) { Id = ResourceTable.IdOf ("id", "design_bottom_sheet") };
					base.SetContentView (sheet);
				}
				return sheet;
			}
		}

		public override void SetContentView (int layoutResID)
		{
			Sheet.RemoveAllViews ();
			LayoutInflater.From (Context).Inflate (layoutResID, Sheet, true);
		}

		public override void SetContentView (Android.Views.View view)
		{
			Sheet.RemoveAllViews ();
			Sheet.AddView (view);
		}
	}

	[Register ("android/support/design/widget/BottomSheetDialogFragment", DoNotGenerateAcw = true)]
	public class BottomSheetDialogFragment : AppCompatDialogFragment
	{
		public BottomSheetDialogFragment () { }

		protected BottomSheetDialogFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal override Android.App.Dialog OnCreateDialog (Android.OS.Bundle savedInstanceState) => new BottomSheetDialog (Context);
	}

	[Register ("android/support/design/widget/FloatingActionButton", DoNotGenerateAcw = true)]
	public class FloatingActionButton : ImageButton
	{
		public FloatingActionButton (Context context) : base (context) { }

		public FloatingActionButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected FloatingActionButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}

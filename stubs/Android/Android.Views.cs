// Stands in for Android.Views of Mono.Android: View keeps its state (id, tag, visibility, enabled/selected, background,
// layout params, listeners and event handlers) and raises its events when asked (PerformClick); ViewGroup keeps its
// children; LayoutInflater builds views from the app's layout XML; Window holds a decor view with the content frame.
// Nothing is measured or drawn: sizes and positions stay 0.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	[Flags]
	public enum StatusBarVisibility
	{
		Visible = 0,
	}

	[Flags]
	public enum SystemUiFlags
	{
		Visible = 0,
		Fullscreen = 4,
		LayoutFullscreen = 1024,
		LightStatusBar = 8192,
	}

	[Flags]
	public enum WindowManagerFlags
	{
		DimBehind = 2,
		NotTouchModal = 32,
		TranslucentStatus = 67108864,
		DrawsSystemBarBackgrounds = int.MinValue,
	}

	[Flags]
	public enum SoftInput
	{
		StateHidden = 2,
		AdjustResize = 16,
		AdjustPan = 32,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	[Flags]
	public enum GravityFlags
	{
		CenterHorizontal = 1,
		Top = 48,
	}

	public enum LayerType
	{
		Hardware = 2,
	}

	public enum FocusSearchDirection
	{
		Up = 33,
	}

	public enum MeasureSpecMode
	{
		Unspecified = 0,
		Exactly = 1073741824,
	}

	[Flags]
	public enum MotionEventActions
	{
		Up = 1,
		Mask = 255,
	}

	[Register ("android/view/ContextThemeWrapper", DoNotGenerateAcw = true)]
	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper () { }

		protected ContextThemeWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/view/MotionEvent", DoNotGenerateAcw = true)]
	public sealed class MotionEvent : Java.Lang.Object
	{
		public MotionEventActions Action { get; set; }
	}

	[Register ("android/view/ViewTreeObserver", DoNotGenerateAcw = true)]
	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		readonly List<IOnScrollChangedListener> scrollChanged = new List<IOnScrollChangedListener> ();

		public void AddOnScrollChangedListener (IOnScrollChangedListener listener) => scrollChanged.Add (listener);

		public void RemoveOnScrollChangedListener (IOnScrollChangedListener victim) => scrollChanged.Remove (victim);

		internal void DispatchScrollChanged ()
		{
			foreach (var l in scrollChanged.ToList ())
				l.OnScrollChanged ();
		}

		public interface IOnScrollChangedListener : IJavaObject
		{
			void OnScrollChanged ();
		}
	}

	[Register ("android/view/ViewOutlineProvider", DoNotGenerateAcw = true)]
	public abstract class ViewOutlineProvider : Java.Lang.Object
	{
		public abstract void GetOutline (View view, Outline outline);
	}

	[Register ("android/graphics/Outline", DoNotGenerateAcw = true)]
	public sealed class Outline : Java.Lang.Object
	{
		public void SetRoundRect (int left, int top, int right, int bottom, float radius) { }
	}

	[Register ("android/view/View", DoNotGenerateAcw = true)]
	public class View : Java.Lang.Object
	{
		IOnTouchListener touchListener;
		ViewTreeObserver treeObserver;
		ViewStates visibility;
		bool focused;
		readonly Context context;

		public View (Context context) { this.context = context; }

		/// <summary>
		/// The attribute set is ignored here, unlike Android, whose View constructor reads
		/// android:id, visibility and the other standard view attributes; in this stub
		/// LayoutInflater sets the ones it knows after construction.
		/// </summary>
		public View (Context context, IAttributeSet attrs) : this (context) { }

		public View (Context context, IAttributeSet attrs, int defStyleAttr) : this (context) { }

		protected View (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context => context;

		public Resources Resources => context?.Resources ?? Android.Content.Res.Resources.Current;

		public virtual int Id { get; set; } = -1;

		public Java.Lang.Object Tag { get; set; }

		public virtual ViewStates Visibility {
			get => visibility;
			set => visibility = value;
		}

		public virtual bool Enabled { get; set; } = true;

		public virtual bool Clickable { get; set; }

		public virtual bool Focusable { get; set; }

		public bool FocusableInTouchMode { get; set; }

		public virtual bool Selected { get; set; }

		public float Alpha { get; set; } = 1;

		public float Elevation { get; set; }

		public float Rotation { get; set; }

		public string ContentDescription { get; set; }

		public bool ClipToOutline { get; set; }

		public ViewOutlineProvider OutlineProvider { get; set; }

		public StatusBarVisibility SystemUiVisibility { get; set; }

		public Drawable Background { get; set; }

		public ViewGroup.LayoutParams LayoutParameters { get; set; }

		public IViewParent Parent { get; internal set; }

		/// <summary>
		/// Always null in this stub, unlike Android, which gives the window's token once the view
		/// is attached to a window.
		/// </summary>
		public IBinder WindowToken => null;

		public ViewTreeObserver ViewTreeObserver => treeObserver ?? (treeObserver = new ViewTreeObserver ());

		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }

		public int Left => 0;
		public int Top => 0;
		public int Right => 0;
		public int Bottom => 0;
		public int Width => 0;
		public int Height => 0;
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }
		public int ScrollY { get; private set; }

		public bool HasFocus => focused || (this is ViewGroup g && g.Children.Any (c => c.HasFocus));

		public event EventHandler Click;

		public bool HasOnClickListeners => Click != null;

		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public event EventHandler<ScrollChangeEventArgs> ScrollChange;

		// Host: raise a tap on this view (its Click handlers); false when nothing listens.
		public virtual bool PerformClick ()
		{
			var handler = Click;
			if (handler == null)
				return false;
			handler (this, EventArgs.Empty);
			return true;
		}

		/// <summary>
		/// Always takes focus and returns true, even for a view that is not focusable, enabled or
		/// visible, unlike Android, which returns false for such a view.
		/// </summary>
		public bool RequestFocus ()
		{
			if (focused)
				return true;
			(RootOf (this).FindFocus ())?.ClearFocus ();
			focused = true;
			FocusChange?.Invoke (this, new FocusChangeEventArgs (true));
			return true;
		}

		public virtual void ClearFocus ()
		{
			if (!focused)
				return;
			focused = false;
			FocusChange?.Invoke (this, new FocusChangeEventArgs (false));
		}

		internal View FindFocus ()
		{
			if (focused)
				return this;
			return (this as ViewGroup)?.Children.Select (c => c.FindFocus ()).FirstOrDefault (f => f != null);
		}

		static View RootOf (View view)
		{
			while (view.Parent is View parent)
				view = parent;
			return view;
		}

		public void SetOnTouchListener (IOnTouchListener l) => touchListener = l;

		public bool Post (Action action)
		{
			Looper.MainLooper.Run (action, this, action);
			return true;
		}

		public bool Post (Java.Lang.IRunnable action)
		{
			Looper.MainLooper.Run (action.Run, this, action);
			return true;
		}

		public bool PostDelayed (Action action, long delayMillis)
		{
			if (delayMillis <= 0)
				return Post (action);
			Looper.MainLooper.Enqueue (action, delayMillis, this, action);
			return true;
		}

		public bool PostDelayed (Java.Lang.IRunnable action, long delayMillis)
		{
			if (delayMillis <= 0)
				return Post (action);
			Looper.MainLooper.Enqueue (action.Run, delayMillis, this, action);
			return true;
		}

		public virtual void Invalidate () { }

		/// <summary>
		/// Always false in this stub, unlike Android, which answers from the view's scroll range
		/// and offset.
		/// </summary>
		public bool CanScrollVertically (int direction) => false;

		public void Measure (int widthMeasureSpec, int heightMeasureSpec) => OnMeasure (widthMeasureSpec, heightMeasureSpec);

		/// <summary>
		/// Takes the spec's size whatever its mode, unlike Android's default, which uses the
		/// suggested minimum size when the mode is unspecified.
		/// </summary>
		protected virtual void OnMeasure (int widthMeasureSpec, int heightMeasureSpec) => SetMeasuredDimension (MeasureSpec.GetSize (widthMeasureSpec), MeasureSpec.GetSize (heightMeasureSpec));

		protected void SetMeasuredDimension (int measuredWidth, int measuredHeight)
		{
			MeasuredWidth = measuredWidth;
			MeasuredHeight = measuredHeight;
		}

		protected virtual void OnDraw (Canvas canvas) { }

		public virtual void Draw (Canvas canvas) => OnDraw (canvas);

		public void Layout (int l, int t, int r, int b) { }

		protected virtual IParcelable OnSaveInstanceState () => null;

		protected virtual void OnRestoreInstanceState (IParcelable state) { }

		public void SetLayerType (LayerType layerType, Paint paint) { }

		public void SendAccessibilityEvent ([GeneratedEnum] Android.Views.Accessibility.EventTypes eventType) { }

		public void SetBackgroundColor (Color color) => Background = new ColorDrawable (color);

		public void SetBackgroundResource (int resid) => Background = resid == 0 ? null : Resources.GetDrawable (resid);

		public void SetBackgroundDrawable (Drawable background) => Background = background;

		public void SetPadding (int left, int top, int right, int bottom)
		{
			PaddingLeft = left;
			PaddingTop = top;
			PaddingRight = right;
			PaddingBottom = bottom;
		}

		internal void ScrollTo (int x, int y)
		{
			ScrollY = y;
			OnScrollChanged (x, y, 0, 0);
		}

		internal void OnScrollChanged (int l, int t, int oldl, int oldt)
		{
			ScrollChange?.Invoke (this, new ScrollChangeEventArgs (t));
			treeObserver?.DispatchScrollChanged ();
		}

		/// <summary>
		/// With id -1 this matches the first view that was never given an id (the default Id is
		/// -1), unlike Android, where findViewById(NO_ID) returns null.
		/// </summary>
		public View FindViewById (int id) => Find (v => v.Id == id);

		public T FindViewById<T> (int id) where T : View => (T) FindViewById (id);

		/// <summary>
		/// Compares the tags' ToString texts, unlike Android, which compares them with equals.
		/// </summary>
		public View FindViewWithTag (Java.Lang.Object tag) => Find (v => v.Tag != null && Equals (v.Tag.ToString (), tag?.ToString ()));

		internal View Find (Func<View, bool> match)
		{
			if (match (this))
				return this;
			if (this is ViewGroup group)
				foreach (var child in group.Children) {
					var found = child.Find (match);
					if (found != null)
						return found;
				}
			return null;
		}

		public override string ToString () => GetType ().Name + (Id > 0 && Android.Content.Res.ResourceTable.NameOf (Id) is string name ? "{id/" + name + "}" : "");

		public interface IOnClickListener : IJavaObject
		{
			void OnClick (View v);
		}

		public interface IOnTouchListener : IJavaObject
		{
			bool OnTouch (View v, MotionEvent e);
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus) { HasFocus = hasFocus; }

			public bool HasFocus { get; }
		}

		public class ScrollChangeEventArgs : EventArgs
		{
			public ScrollChangeEventArgs (int scrollY) { ScrollY = scrollY; }

			public int ScrollY { get; }
		}

		public static class MeasureSpec
		{
			public static int MakeMeasureSpec (int size, [GeneratedEnum] MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int) mode;

			public static int GetSize (int measureSpec) => measureSpec & 0x3FFFFFFF;

			internal static MeasureSpecMode GetMode (int measureSpec) => (MeasureSpecMode) (measureSpec & unchecked ((int) 0xC0000000));
		}
	}

	public interface IViewParent : IJavaObject
	{
		void RequestDisallowInterceptTouchEvent (bool disallowIntercept);
	}

	public interface IBinder : IJavaObject
	{
	}

	[Register ("android/view/ViewGroup", DoNotGenerateAcw = true)]
	public abstract class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View> ();

		protected ViewGroup (Context context) : base (context) { }

		protected ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected ViewGroup (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal IReadOnlyList<View> Children => children;

		public int ChildCount => children.Count;

		public void RequestDisallowInterceptTouchEvent (bool disallowIntercept) { }

		// Whether the child is drawn within this group's bounds (a pager shows only its current page).
		internal virtual bool ShowsChild (View child) => true;

		public View GetChildAt (int index) => index >= 0 && index < children.Count ? children [index] : null;

		public virtual void AddView (View child) => AddView (child, -1);

		public virtual void AddView (View child, int index) => AddView (child, index, child.LayoutParameters ?? GenerateLayoutParams (LayoutParams.WrapContent, LayoutParams.WrapContent));

		public virtual void AddView (View child, LayoutParams @params) => AddView (child, -1, @params);

		public virtual void AddView (View child, int width, int height) => AddView (child, -1, GenerateLayoutParams (width, height));

		public virtual void AddView (View child, int index, LayoutParams @params)
		{
			if (child.Parent != null)
				throw new Java.Lang.IllegalStateException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = @params;
			child.Parent = this;
			// An index past the end appends the child here, unlike Android, which throws
			// IndexOutOfBoundsException when the index is greater than the child count.
			if (index < 0 || index > children.Count)
				children.Add (child);
			else
				children.Insert (index, child);
		}

		public virtual void RemoveView (View view)
		{
			if (view != null && children.Remove (view))
				view.Parent = null;
		}

		public virtual void RemoveAllViews ()
		{
			foreach (var c in children)
				c.Parent = null;
			children.Clear ();
		}

		// The layout params a child of this group gets from its layout_width / layout_height.
		internal virtual LayoutParams GenerateLayoutParams (int width, int height) => new MarginLayoutParams (width, height);

		/// <summary>
		/// A WRAP_CONTENT or MATCH_PARENT child keeps the parent's mode in this stub; Android gives
		/// a WRAP_CONTENT child AT_MOST under an EXACTLY or AT_MOST parent, and handles an
		/// UNSPECIFIED parent separately.
		/// </summary>
		public static int GetChildMeasureSpec (int spec, int padding, int childDimension) =>
			childDimension >= 0 ? MeasureSpec.MakeMeasureSpec (childDimension, MeasureSpecMode.Exactly) : MeasureSpec.MakeMeasureSpec (Math.Max (0, MeasureSpec.GetSize (spec) - padding), MeasureSpec.GetMode (spec));

		[Register ("android/view/ViewGroup$LayoutParams", DoNotGenerateAcw = true)]
		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams (int width, int height)
			{
				Width = width;
				Height = height;
			}

			public int Width { get; set; }

			public int Height { get; set; }
		}

		[Register ("android/view/ViewGroup$MarginLayoutParams", DoNotGenerateAcw = true)]
		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }

			/// <summary>
			/// The right and bottom margins are dropped in this stub, unlike Android, whose
			/// MarginLayoutParams keeps all four.
			/// </summary>
			public void SetMargins (int left, int top, int right, int bottom)
			{
				LeftMargin = left;
				TopMargin = top;
			}
		}
	}

	[Register ("android/view/WindowManager$LayoutParams", DoNotGenerateAcw = true)]
	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams () : base (MatchParent, MatchParent) { }

		public WindowManagerFlags Flags { get; set; }

		internal GravityFlags Gravity { get; set; }

		internal SoftInput SoftInputMode { get; set; }
	}

	// A window: the decor view holds the content frame (android:id/content) that SetContentView fills.
	[Register ("android/view/Window", DoNotGenerateAcw = true)]
	public class Window : Java.Lang.Object
	{
		readonly FrameLayout decor;
		readonly FrameLayout content;

		internal Window (Context context)
		{
			Context = context;
			decor = new FrameLayout (context);
			content = new FrameLayout (context) { Id = Android.Resource.Id.Content };
			decor.AddView (content);
		}

		public Context Context { get; }

		public View DecorView => decor;

		internal FrameLayout Content => content;

		public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams ();

		internal Color StatusBarColor { get; private set; }

		internal Drawable BackgroundDrawable { get; private set; }

		public void AddFlags (WindowManagerFlags flags) => Attributes.Flags |= flags;

		public void ClearFlags (WindowManagerFlags flags) => Attributes.Flags &= ~flags;

		public void SetStatusBarColor (Color color) => StatusBarColor = color;

		public void SetSoftInputMode (SoftInput mode) => Attributes.SoftInputMode = mode;

		public void SetLayout (int width, int height)
		{
			Attributes.Width = width;
			Attributes.Height = height;
		}

		public void SetGravity (GravityFlags gravity) => Attributes.Gravity = gravity;

		public void SetBackgroundDrawable (Drawable drawable) => BackgroundDrawable = drawable;

		public void SetBackgroundDrawableResource (int resId) => BackgroundDrawable = resId == 0 ? null : Context.Resources.GetDrawable (resId);

		public View FindViewById (int id) => decor.FindViewById (id);

		public T FindViewById<T> (int id) where T : View => decor.FindViewById<T> (id);
	}

	// Builds views from the app's layout XML (see Application.RegisterResources): a dotted tag is matched, ignoring case,
	// to a type's full name (android.support.v7.widget.RecyclerView -> Android.Support.V7.Widget.RecyclerView), a bare tag
	// to Android.Widget / Android.Views / Android.Webkit. Views are made through their (Context, IAttributeSet)
	// constructor, then android:id, text, hint, visibility, checked and enabled are applied.
	[Register ("android/view/LayoutInflater", DoNotGenerateAcw = true)]
	public class LayoutInflater : Java.Lang.Object
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type> (StringComparer.OrdinalIgnoreCase);
		static readonly string [] bareNamespaces = { "Android.Widget.", "Android.Views.", "Android.Webkit." };

		protected LayoutInflater (Context context) { Context = context; }

		internal Context Context { get; }

		public static LayoutInflater From (Context context) => new LayoutInflater (context);

		public static LayoutInflater FromContext (Context context) => From (context);

		public View Inflate (int resource, ViewGroup root) => Inflate (resource, root, root != null);

		public virtual View Inflate (int resource, ViewGroup root, bool attachToRoot)
		{
			if (resource == Android.Resource.Layout.SimpleDropDownItem1Line)
				return Attach (new TextView (Context) { Id = Android.Resource.Id.Text1 }, root, attachToRoot);
			var path = ResourceTable.LayoutPath (resource);
			if (path == null)
				throw new InflateException ("Layout resource ID #0x" + resource.ToString ("x") + " (" + (ResourceTable.NameOf (resource) ?? "unknown") + ") has no layout file.");
			var element = XDocument.Load (path).Root;
			if (element.Name.LocalName == "merge") {
				if (root == null || !attachToRoot)
					throw new InflateException ("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren (root, element);
				return root;
			}
			return Attach (Build (element, root), root, attachToRoot);
		}

		static View Attach (View view, ViewGroup root, bool attachToRoot)
		{
			if (root != null && attachToRoot) {
				root.AddView (view);
				return root;
			}
			return view;
		}

		View Build (XElement element, ViewGroup parent)
		{
			var attrs = new XmlAttributes (element);
			var name = element.Name.LocalName;
			if (name == "view")
				name = (string) element.Attribute ("class");
			var type = Resolve (name) ?? throw new InflateException ("Binary XML: Error inflating class " + name);
			var view = Construct (type, attrs);
			Apply (view, attrs, parent);
			if (view is ViewGroup group)
				AddChildren (group, element);
			return view;
		}

		void AddChildren (ViewGroup group, XElement element)
		{
			foreach (var child in element.Elements ()) {
				switch (child.Name.LocalName) {
				case "requestFocus":
					continue;
				case "include":
					Include (group, child);
					continue;
				}
				var view = Build (child, group);
				group.AddView (view, -1, view.LayoutParameters);
			}
		}

		// <include layout="@layout/x"/>: the layout's root (or the children of its <merge>) go into the group; the
		// include's id, visibility and size replace the root's.
		void Include (ViewGroup group, XElement include)
		{
			var (_, name) = ResourceTable.ParseReference ((string) include.Attribute ("layout"));
			var path = ResourceTable.LayoutPath (ResourceTable.IdOf ("layout", name))
				?? throw new InflateException ("Binary XML: <include> names a layout with no file: " + name);
			var root = XDocument.Load (path).Root;
			if (root.Name.LocalName == "merge") {
				AddChildren (group, root);
				return;
			}
			var view = Build (root, group);
			var attrs = new XmlAttributes (include);
			if (attrs.Android ("id") is string id)
				view.Id = XmlAttributes.IdOf (id);
			if (attrs.Android ("visibility") is string vis)
				view.Visibility = XmlAttributes.Visibility (vis);
			if (attrs.Android ("layout_width") != null && attrs.Android ("layout_height") != null)
				view.LayoutParameters = group.GenerateLayoutParams (attrs.Size ("layout_width"), attrs.Size ("layout_height"));
			group.AddView (view, -1, view.LayoutParameters);
		}

		static Type Resolve (string tag)
		{
			if (tag == null)
				return null;
			lock (types) {
				if (types.TryGetValue (tag, out var known))
					return known;
				var all = Assemblies ().SelectMany (SafeTypes).Where (t => typeof (View).IsAssignableFrom (t));
				Type found = tag.Contains ('.')
					? all.FirstOrDefault (t => string.Equals (t.FullName, tag, StringComparison.OrdinalIgnoreCase))
					: all.FirstOrDefault (t => bareNamespaces.Any (ns => string.Equals (t.FullName, ns + tag, StringComparison.OrdinalIgnoreCase)));
				types [tag] = found;
				return found;
			}
		}

		// The loaded assemblies, the program's own and the ones they reference (a library's views may be named before any of
		// its code ran).
		static IEnumerable<Assembly> Assemblies ()
		{
			var seen = new Dictionary<string, Assembly> ();
			var work = new Queue<Assembly> (AppDomain.CurrentDomain.GetAssemblies ().Where (a => !a.IsDynamic));
			foreach (var file in System.IO.Directory.GetFiles (AppContext.BaseDirectory, "*.dll")) {
				var name = System.IO.Path.GetFileNameWithoutExtension (file);
				if (name.StartsWith ("System") || name.StartsWith ("Microsoft") || AppDomain.CurrentDomain.GetAssemblies ().Any (a => a.GetName ().Name == name))
					continue;
				try {
					work.Enqueue (Assembly.LoadFrom (file));
				} catch (Exception) {
				}
			}
			while (work.Count > 0) {
				var a = work.Dequeue ();
				if (seen.ContainsKey (a.FullName))
					continue;
				seen [a.FullName] = a;
				foreach (var name in a.GetReferencedAssemblies ()) {
					if (seen.ContainsKey (name.FullName) || name.Name.StartsWith ("System") || name.Name.StartsWith ("Microsoft"))
						continue;
					try {
						work.Enqueue (Assembly.Load (name));
					} catch (Exception) {
					}
				}
			}
			return seen.Values;
		}

		static IEnumerable<Type> SafeTypes (Assembly a)
		{
			try {
				return a.GetTypes ();
			} catch (ReflectionTypeLoadException e) {
				return e.Types.Where (t => t != null);
			}
		}

		View Construct (Type type, XmlAttributes attrs)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			try {
				var withAttrs = type.GetConstructor (flags, null, new [] { typeof (Context), typeof (IAttributeSet) }, null);
				if (withAttrs != null)
					return (View) withAttrs.Invoke (new object [] { Context, attrs });
				var plain = type.GetConstructor (flags, null, new [] { typeof (Context) }, null)
					?? throw new InflateException ("Binary XML: " + type.FullName + " has no (Context, IAttributeSet) constructor");
				return (View) plain.Invoke (new object [] { Context });
			} catch (TargetInvocationException e) {
				throw new InflateException ("Binary XML: Error inflating class " + type.FullName + ": " + e.InnerException?.Message, e.InnerException);
			}
		}

		void Apply (View view, XmlAttributes attrs, ViewGroup parent)
		{
			if (attrs.Android ("id") is string id)
				view.Id = XmlAttributes.IdOf (id);
			if (attrs.Android ("visibility") is string vis)
				view.Visibility = XmlAttributes.Visibility (vis);
			if (attrs.Android ("enabled") is string enabled)
				view.Enabled = enabled != "false";
			if (attrs.Android ("clickable") is string clickable)
				view.Clickable = clickable == "true";
			if (attrs.Android ("background") is string background)
				view.Background = XmlAttributes.Drawable (background, Context);
			if (view is TextView text) {
				if (attrs.Android ("text") is string t)
					text.Text = ResourceTable.Resolve (t);
				if (attrs.Android ("hint") is string h)
					text.Hint = ResourceTable.Resolve (h);
			}
			if (view is CompoundButton button && attrs.Android ("checked") is string c)
				button.Checked = c == "true";
			if (view is LinearLayout linear && attrs.Android ("orientation") is string o)
				linear.Orientation = o == "vertical" ? Android.Widget.Orientation.Vertical : Android.Widget.Orientation.Horizontal;
			// With no parent, the view still gets layout params from a throwaway FrameLayout,
			// unlike Android, which leaves the inflated root without layout params when no root
			// ViewGroup is given.
			view.LayoutParameters = (parent ?? new FrameLayout (Context)).GenerateLayoutParams (attrs.Size ("layout_width"), attrs.Size ("layout_height"));
		}
	}

	public class WindowManagerBadTokenException : Java.Lang.RuntimeException
	{
		public WindowManagerBadTokenException (string message) : base (message) { }
	}

	public class InflateException : Java.Lang.RuntimeException
	{
		public InflateException (string message) : base (message) { }

		public InflateException (string message, System.Exception inner) : base (message, inner) { }
	}
}

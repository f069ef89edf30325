// Stands in for Android.Widget of Mono.Android: the framework widgets keep their text, hint, colours, drawables,
// checked state, progress and adapters; setting text raises the text-change events and watchers, PerformClick on a
// compound button toggles it, a spinner shows its selected item. Toasts are listed in ActivityThread. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	/// <summary>
	/// Plain values only; setting Orientation on a LinearLayout here changes nothing else.
	/// </summary>
	public enum Orientation
	{
		Horizontal = 0,
		Vertical = 1,
	}

	public enum ScrollState
	{
		Idle = 0,
	}

	public enum ToastLength
	{
		Short = 0,
	}

	[Register ("android/widget/TextView", DoNotGenerateAcw = true)]
	public class TextView : View
	{
		Java.Lang.ICharSequence text = new Java.Lang.String ("");
		readonly List<ITextWatcher> watchers = new List<ITextWatcher> ();

		public TextView (Context context) : base (context) { }

		public TextView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public TextView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected TextView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public string Text {
			get => text.ToString ();
			set => SetText (new Java.Lang.String (value), BufferType.Normal);
		}

		internal Java.Lang.ICharSequence TextFormatted => text;

		public string Hint { get; set; }

		internal Color CurrentTextColor { get; private set; } = Color.Black;

		internal Color HintTextColor { get; private set; }

		public float TextSize { get; set; } = 14 * 3;

		public Typeface Typeface { get; private set; }

		public GravityFlags Gravity { get; set; }

		internal int MaxLines { get; private set; } = int.MaxValue;

		public PaintFlags PaintFlags { get; set; }

		/// <summary>
		/// Counts newline-separated pieces, with no wrapping and no MaxLines limit. Android reports
		/// the laid-out line count instead, and 0 before layout.
		/// </summary>
		public int LineCount => string.IsNullOrEmpty (Text) ? 0 : Text.Split ('\n').Length;

		public IMovementMethod MovementMethod { get; set; }

		IInputFilter [] filters = new IInputFilter [0];

		internal Drawable [] CompoundDrawables { get; private set; } = new Drawable [4];

		public event EventHandler<TextChangedEventArgs> TextChanged;

		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public event EventHandler<EditorActionEventArgs> EditorAction;

		public void SetText (string text, BufferType type) => SetText (new Java.Lang.String (text), type);

		public void SetText (int resid) => Text = Context.GetString (resid);

		public virtual void SetText (Java.Lang.ICharSequence value, BufferType type)
		{
			value = value ?? new Java.Lang.String ("");
			var old = text.ToString ();
			var now = value.ToString ();
			foreach (var f in filters)
				if (f.FilterFormatted (value, 0, now.Length, new SpannableString (old), 0, old.Length) is Java.Lang.ICharSequence filtered) {
					value = filtered;
					now = filtered.ToString ();
				}
			var oldSequence = text;
			foreach (var w in watchers.ToList ())
				w.BeforeTextChanged (oldSequence, 0, old.Length, now.Length);
			text = value;
			foreach (var w in watchers.ToList ())
				w.OnTextChanged (value, 0, old.Length, now.Length);
			TextChanged?.Invoke (this, new TextChangedEventArgs (now));
			if (watchers.Count > 0 || AfterTextChanged != null) {
				// The watchers get the field's text as an Editable; what they change in it becomes the text.
				var editable = new SpannableStringBuilder (now);
				foreach (var w in watchers.ToList ())
					w.AfterTextChanged (editable);
				AfterTextChanged?.Invoke (this, new AfterTextChangedEventArgs (editable));
				if (editable.ToString () != now)
					SetText (editable, type);
			}
		}

		public void Append (string text) => SetText (new Java.Lang.String (Text + text), BufferType.Normal);

		public void AddTextChangedListener (ITextWatcher watcher) => watchers.Add (watcher);

		// Host: raise the keyboard's action key (search, done, ...) on this field; true when a handler took it.
		public bool OnEditorAction (ImeAction actionCode)
		{
			var handler = EditorAction;
			if (handler == null)
				return false;
			var e = new EditorActionEventArgs (false, actionCode);
			handler (this, e);
			return e.Handled;
		}

		public void SetTextColor (Color color) => CurrentTextColor = color;

		public void SetHintTextColor (Color color) => HintTextColor = color;

		public void SetTextSize ([GeneratedEnum] ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension (unit, size, Resources.DisplayMetrics);

		public void SetTypeface (Typeface tf, [GeneratedEnum] TypefaceStyle style) => Typeface = Typeface.Create (tf, style);

		public void SetMaxLines (int maxLines) => MaxLines = maxLines;

		/// <summary>
		/// Does nothing here; Android makes the text selectable and the view focusable.
		/// </summary>
		public void SetTextIsSelectable (bool selectable) { }

		public void SetFilters (IInputFilter [] filters) => this.filters = filters ?? new IInputFilter [0];

		/// <summary>
		/// Ignored here. Android switches the view to uniform auto-sizing and throws
		/// IllegalArgumentException for an invalid size range.
		/// </summary>
		public void SetAutoSizeTextTypeUniformWithConfiguration (int autoSizeMinTextSize, int autoSizeMaxTextSize, int autoSizeStepGranularity, int unit) { }

		public void SetCompoundDrawablesWithIntrinsicBounds (int left, int top, int right, int bottom) =>
			CompoundDrawables = new [] { left, top, right, bottom }.Select (id => id == 0 ? null : Resources.GetDrawable (id)).ToArray ();

		public void SetCompoundDrawablesWithIntrinsicBounds (Drawable left, Drawable top, Drawable right, Drawable bottom) =>
			CompoundDrawables = new [] { left, top, right, bottom };

		public enum BufferType
		{
			Normal = 0,
			Spannable = 1,
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs (bool handled, ImeAction actionId)
			{
				Handled = handled;
				ActionId = actionId;
			}

			public bool Handled { get; set; }
			public ImeAction ActionId { get; }
		}
	}

	[Register ("android/widget/EditText", DoNotGenerateAcw = true)]
	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }

		public EditText (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public EditText (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected EditText (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override bool Focusable { get; set; } = true;

		/// <summary>
		/// Android returns null when the text is not Editable. Here a new SpannableStringBuilder
		/// copy is returned, and edits made to it do not reach the field.
		/// </summary>
		public IEditable EditableText => TextFormatted as IEditable ?? new SpannableStringBuilder (Text);

		/// <summary>
		/// Ignored here. Android moves the cursor and throws IndexOutOfBoundsException for an index
		/// outside the text.
		/// </summary>
		public void SetSelection (int index) { }
	}

	[Register ("android/widget/Button", DoNotGenerateAcw = true)]
	public class Button : TextView
	{
		public Button (Context context) : base (context) { }

		public Button (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public Button (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected Button (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override bool Clickable { get; set; } = true;
	}

	[Register ("android/widget/CompoundButton", DoNotGenerateAcw = true)]
	public abstract class CompoundButton : Button
	{
		bool isChecked;

		protected CompoundButton (Context context) : base (context) { }

		protected CompoundButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected CompoundButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual bool Checked {
			get => isChecked;
			set {
				if (isChecked == value)
					return;
				isChecked = value;
				CheckedChange?.Invoke (this, new CheckedChangeEventArgs (value));
				if (value && Parent is RadioGroup group)
					group.ChildChecked (this);
			}
		}

		internal Drawable ButtonDrawable { get; private set; }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public void SetButtonDrawable (int resId) => ButtonDrawable = resId == 0 ? null : Resources.GetDrawable (resId);

		public void SetButtonDrawable (Drawable drawable) => ButtonDrawable = drawable;

		internal virtual void Toggle () => Checked = !Checked;

		// A tap toggles the button before its click handlers run.
		public override bool PerformClick ()
		{
			Toggle ();
			base.PerformClick ();
			// Always true here; Android's CompoundButton returns whether a click listener was
			// called.
			return true;
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (bool isChecked) { IsChecked = isChecked; }

			public bool IsChecked { get; }
		}
	}

	[Register ("android/widget/CheckBox", DoNotGenerateAcw = true)]
	public class CheckBox : CompoundButton
	{
		public CheckBox (Context context) : base (context) { }

		public CheckBox (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected CheckBox (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/RadioButton", DoNotGenerateAcw = true)]
	public class RadioButton : CompoundButton
	{
		public RadioButton (Context context) : base (context) { }

		public RadioButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected RadioButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal override void Toggle ()
		{
			if (!Checked)
				Checked = true;
		}
	}

	[Register ("android/widget/Switch", DoNotGenerateAcw = true)]
	public class Switch : CompoundButton
	{
		public Switch (Context context) : base (context) { }

		public Switch (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected Switch (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/ImageView", DoNotGenerateAcw = true)]
	public class ImageView : View
	{
		public ImageView (Context context) : base (context) { }

		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public ImageView (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected ImageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal Drawable Drawable { get; private set; }

		ScaleType scaleType = ScaleType.FitCenter;

		internal ColorFilter ColorFilter { get; private set; }

		public virtual void SetImageResource (int resId) => Drawable = resId == 0 ? null : Resources.GetDrawable (resId);

		public virtual void SetImageDrawable (Drawable drawable) => Drawable = drawable;

		public virtual void SetImageBitmap (Bitmap bm) => Drawable = bm == null ? null : new BitmapDrawable (Resources, bm);

		/// <summary>
		/// No image is loaded from the URI: the drawable only carries the URI string as its Name.
		/// Android decodes the image the URI points to.
		/// </summary>
		public virtual void SetImageURI (Android.Net.Uri uri) => Drawable = uri == null ? null : new BitmapDrawable { Name = uri.ToString () };

		public void SetScaleType (ScaleType scaleType) => this.scaleType = scaleType;

		public void SetColorFilter (Color color) => ColorFilter = new PorterDuffColorFilter (color, PorterDuff.Mode.SrcAtop);

		[Register ("android/widget/ImageView$ScaleType", DoNotGenerateAcw = true)]
		public sealed class ScaleType : Java.Lang.Object
		{
			readonly string name;

			ScaleType (string name) { this.name = name; }

			public static ScaleType CenterCrop { get; } = new ScaleType ("CENTER_CROP");
			internal static ScaleType FitCenter { get; } = new ScaleType ("FIT_CENTER");
			public static ScaleType FitXy { get; } = new ScaleType ("FIT_XY");

			public override string ToString () => name;
		}
	}

	[Register ("android/widget/ImageButton", DoNotGenerateAcw = true)]
	public class ImageButton : ImageView
	{
		public ImageButton (Context context) : base (context) { }

		public ImageButton (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected ImageButton (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public override bool Clickable { get; set; } = true;
	}

	[Register ("android/widget/FrameLayout", DoNotGenerateAcw = true)]
	public class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }

		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public FrameLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected FrameLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal override ViewGroup.LayoutParams GenerateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}
	}

	[Register ("android/widget/LinearLayout", DoNotGenerateAcw = true)]
	public class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }

		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public LinearLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected LinearLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Orientation Orientation { get; set; }

		internal override ViewGroup.LayoutParams GenerateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}
	}

	public enum LayoutRules
	{
		CenterVertical = 15,
	}

	[Register ("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }

		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public RelativeLayout (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected RelativeLayout (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal override ViewGroup.LayoutParams GenerateLayoutParams (int width, int height) => new LayoutParams (width, height);

		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int> ();

			public LayoutParams (int width, int height) : base (width, height) { }

			public void AddRule ([GeneratedEnum] LayoutRules verb) => rules [verb] = -1;
		}
	}

	[Register ("android/widget/ScrollView", DoNotGenerateAcw = true)]
	public class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }

		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected ScrollView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>
		/// Jumps at once with no animation, where Android scrolls smoothly over time.
		/// </summary>
		public void SmoothScrollTo (int x, int y) => ScrollTo (x, y);

		public bool FullScroll ([GeneratedEnum] FocusSearchDirection direction)
		{
			// Any direction but Up scrolls to y = this view's own Bottom, not to the end of the
			// child's content as Android does.
			ScrollTo (0, direction == FocusSearchDirection.Up ? 0 : Bottom);
			return true;
		}
	}

	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		View GetView (int position, View convertView, ViewGroup parent);
	}

	public interface ISpinnerAdapter : IAdapter
	{
		View GetDropDownView (int position, View convertView, ViewGroup parent);
	}

	[Register ("android/widget/BaseAdapter", DoNotGenerateAcw = true)]
	public abstract class BaseAdapter : Java.Lang.Object, ISpinnerAdapter
	{
		protected BaseAdapter () { }

		protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract int Count { get; }

		public abstract Java.Lang.Object GetItem (int position);

		public abstract long GetItemId (int position);

		public abstract View GetView (int position, View convertView, ViewGroup parent);

		public virtual View GetDropDownView (int position, View convertView, ViewGroup parent) => GetView (position, convertView, parent);

		/// <summary>
		/// Does nothing here, so a Spinner keeps showing the item view it already built; Android
		/// tells registered observers to refresh.
		/// </summary>
		public virtual void NotifyDataSetChanged () { }
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		protected BaseAdapter () { }

		protected BaseAdapter (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract T this [int position] { get; }

		public override Java.Lang.Object GetItem (int position) => Java.Lang.Object.Box (this [position]);
	}

	[Register ("android/widget/ArrayAdapter", DoNotGenerateAcw = true)]
	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly Context context;
		readonly int resource;
		readonly IList<T> objects;
		int dropDownResource;

		public ArrayAdapter (Context context, int resource, IList<T> objects)
		{
			this.context = context;
			this.resource = resource;
			dropDownResource = resource;
			this.objects = objects ?? new List<T> ();
		}

		public override int Count => objects.Count;

		public override T this [int position] => objects [position];

		public override long GetItemId (int position) => position;

		public void SetDropDownViewResource (int resource) => dropDownResource = resource;

		/// <summary>
		/// convertView is never reused: each call inflates a fresh view, where Android's
		/// ArrayAdapter recycles it when one is given.
		/// </summary>
		public override View GetView (int position, View convertView, ViewGroup parent) => ItemView (resource, position, parent);

		public override View GetDropDownView (int position, View convertView, ViewGroup parent) => ItemView (dropDownResource, position, parent);

		View ItemView (int layout, int position, ViewGroup parent)
		{
			var view = LayoutInflater.From (context).Inflate (layout, parent, false);
			// For this constructor Android needs the inflated view itself to be a TextView and
			// throws IllegalStateException otherwise. Here a Text1 child is the fallback, and with
			// neither the text is left unset.
			var text = view as TextView ?? view.FindViewById<TextView> (Android.Resource.Id.Text1);
			if (text != null)
				text.Text = objects [position]?.ToString ();
			return view;
		}
	}

	[Register ("android/widget/AdapterView", DoNotGenerateAcw = true)]
	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView (Context context) : base (context) { }

		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected AdapterView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		protected abstract Java.Lang.Object RawAdapter { get; set; }

		public int Count => (RawAdapter as IAdapter)?.Count ?? 0;

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (int position) { Position = position; }

			public int Position { get; }
		}
	}

	[Register ("android/widget/AbsListView", DoNotGenerateAcw = true)]
	public abstract class AbsListView : AdapterView
	{
		protected AbsListView (Context context) : base (context) { }

		protected AbsListView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected AbsListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public interface IOnScrollListener : IJavaObject
		{
			void OnScroll (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
			void OnScrollStateChanged (AbsListView view, [GeneratedEnum] ScrollState scrollState);
		}
	}

	[Register ("android/widget/ListView", DoNotGenerateAcw = true)]
	public class ListView : AbsListView
	{
		Java.Lang.Object adapter;

		public ListView (Context context) : base (context) { }

		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected ListView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		/// <summary>
		/// The adapter is only stored. No item views are requested or added as children, unlike
		/// Android's ListView, which lays out its visible rows.
		/// </summary>
		protected override Java.Lang.Object RawAdapter {
			get => adapter;
			set => adapter = value;
		}
	}

	// Shows the selected item's view; selecting an item (SetSelection, or the first item once an adapter is set, posted
	// as Android does after layout) raises ItemSelected.
	[Register ("android/widget/Spinner", DoNotGenerateAcw = true)]
	public class Spinner : AdapterView
	{
		ISpinnerAdapter adapter;
		int selected = -1;

		public Spinner (Context context) : base (context) { }

		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected Spinner (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public ISpinnerAdapter Adapter {
			get => adapter;
			set {
				adapter = value;
				// Android selects position 0 as soon as a non-empty adapter is set, so
				// SelectedItemPosition reads 0 at once. Here it stays -1, with no view shown,
				// until the queued call runs.
				selected = -1;
				RemoveAllViews ();
				if (adapter != null && adapter.Count > 0)
					Looper.MainLooper.Enqueue (() => { if (selected < 0 && adapter == value && adapter.Count > 0) SetSelection (0); }, 0, this);
			}
		}

		protected override Java.Lang.Object RawAdapter {
			get => adapter as Java.Lang.Object;
			set => Adapter = value as ISpinnerAdapter;
		}

		public int SelectedItemPosition => selected;

		public Java.Lang.Object SelectedItem => adapter != null && selected >= 0 && selected < adapter.Count ? adapter.GetItem (selected) : null;

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public void SetSelection (int position)
		{
			if (adapter == null || position < 0 || position >= adapter.Count || position == selected)
				return;
			selected = position;
			RemoveAllViews ();
			var view = adapter.GetView (position, null, this);
			AddView (view);
			ItemSelected?.Invoke (this, new ItemSelectedEventArgs (position));
		}
	}

	[Register ("android/widget/ProgressBar", DoNotGenerateAcw = true)]
	public class ProgressBar : View
	{
		int progress;

		public ProgressBar (Context context) : base (context) { }

		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public ProgressBar (Context context, IAttributeSet attrs, int defStyleAttr) : base (context, attrs, defStyleAttr) { }

		protected ProgressBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual int Max { get; set; } = 100;

		public virtual int Min { get; set; }

		public virtual int Progress {
			get => progress;
			set {
				// Clamped to [0, Max], ignoring Min, where Android clamps to [Min, Max]. With Min
				// 10 and Max 100, setting 5 stores 5 here but 10 on Android.
				var clamped = Math.Max (0, Math.Min (Max, value));
				if (clamped == progress)
					return;
				progress = clamped;
				OnProgressChanged (clamped);
			}
		}

		internal virtual void OnProgressChanged (int value) { }
	}

	[Register ("android/widget/SeekBar", DoNotGenerateAcw = true)]
	public class SeekBar : ProgressBar
	{
		public SeekBar (Context context) : base (context) { }

		public SeekBar (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected SeekBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		IOnSeekBarChangeListener listener;

		internal Drawable Thumb { get; private set; }

		public void SetThumb (Drawable thumb) => Thumb = thumb;

		public void SetOnSeekBarChangeListener (IOnSeekBarChangeListener l) => listener = l;

		internal override void OnProgressChanged (int value)
		{
			if (!dragging)
				Changed (value, false);
		}

		void Changed (int value, bool fromUser)
		{
			listener?.OnProgressChanged (this, value, fromUser);
		}

		// Host: drag the thumb to a value, as a user would.
		public void Drag (int progress)
		{
			listener?.OnStartTrackingTouch (this);
			var clamped = Math.Max (0, Math.Min (Max, progress));
			dragging = true;
			try {
				base.Progress = clamped;
			} finally {
				dragging = false;
			}
			Changed (clamped, true);
			listener?.OnStopTrackingTouch (this);
		}

		bool dragging;

		public interface IOnSeekBarChangeListener : IJavaObject
		{
			void OnProgressChanged (SeekBar seekBar, int progress, bool fromUser);
			void OnStartTrackingTouch (SeekBar seekBar);
			void OnStopTrackingTouch (SeekBar seekBar);
		}
	}

	[Register ("android/widget/RatingBar", DoNotGenerateAcw = true)]
	public class RatingBar : ProgressBar
	{
		public RatingBar (Context context) : base (context) { }

		public RatingBar (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected RatingBar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/widget/RadioGroup", DoNotGenerateAcw = true)]
	public class RadioGroup : LinearLayout
	{
		public RadioGroup (Context context) : base (context) { }

		public RadioGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }

		protected RadioGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public int CheckedRadioButtonId { get; private set; } = -1;

		static int generatedId;

		// As Android's RadioGroup: a radio button added without an id gets a generated one.
		public override void AddView (View child, int index, Android.Views.ViewGroup.LayoutParams @params)
		{
			if (child is RadioButton && child.Id <= 0)
				child.Id = System.Threading.Interlocked.Increment (ref generatedId);
			base.AddView (child, index, @params);
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		internal void ChildChecked (CompoundButton button)
		{
			// Every other CompoundButton child is unchecked, CheckBoxes and Switches included, and
			// any checked CompoundButton child becomes the group's choice; Android's RadioGroup
			// tracks RadioButtons only.
			foreach (var other in Children.OfType<CompoundButton> ().Where (b => b != button))
				other.Checked = false;
			CheckedRadioButtonId = button.Id;
			CheckedChange?.Invoke (this, new CheckedChangeEventArgs (button.Id));
		}

		public void ClearCheck ()
		{
			foreach (var b in Children.OfType<CompoundButton> ())
				b.Checked = false;
			CheckedRadioButtonId = -1;
			CheckedChange?.Invoke (this, new CheckedChangeEventArgs (-1));
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs (int checkedId) { CheckedId = checkedId; }

			public int CheckedId { get; }
		}
	}

	[Register ("android/widget/DatePicker", DoNotGenerateAcw = true)]
	public class DatePicker : FrameLayout
	{
		public DatePicker (Context context) : base (context) { }

		public DatePicker (Context context, IAttributeSet attrs) : base (context, attrs) { }

		/// <summary>
		/// Year, Month and DayOfMonth start at 0 here; Android's picker starts at the current date.
		/// </summary>
		public int Year { get; private set; }

		public int Month { get; private set; }

		public int DayOfMonth { get; private set; }

		public long MinDate { get; set; }

		public long MaxDate { get; set; }

		/// <summary>
		/// Stored as given, with no clamping to MinDate or MaxDate and no date-changed callback,
		/// unlike Android.
		/// </summary>
		public void UpdateDate (int year, int month, int dayOfMonth)
		{
			Year = year;
			Month = month;
			DayOfMonth = dayOfMonth;
		}
	}

	[Register ("android/widget/TimePicker", DoNotGenerateAcw = true)]
	public class TimePicker : FrameLayout
	{
		public TimePicker (Context context) : base (context) { }

		public TimePicker (Context context, IAttributeSet attrs) : base (context, attrs) { }

		/// <summary>
		/// Plain values starting at 0 here. Android starts at the current time, keeps the hour
		/// within 0 to 23 and calls its time-changed listener on a set.
		/// </summary>
		public int Hour { get; set; }

		public int Minute { get; set; }
	}

	[Register ("android/widget/Toast", DoNotGenerateAcw = true)]
	public class Toast : Java.Lang.Object
	{
		readonly string text;

		Toast (string text) { this.text = text; }

		/// <summary>
		/// Context and duration are ignored here; only the text is kept.
		/// </summary>
		public static Toast MakeText (Context context, string text, [GeneratedEnum] ToastLength duration) => new Toast (text);

		public void Show () => ActivityThread.Toast (text);
	}
}

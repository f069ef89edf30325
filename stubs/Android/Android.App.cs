// Stands in for Android.App of Mono.Android: Activity and Application with their lifecycle, run by ActivityThread (the
// host's entry point: it launches the app, keeps the activity stack, starts activities from intents, delivers results,
// presses Back and runs queued main-thread work); dialogs (shown ones are listed in ActivityThread.Dialogs), the
// framework dialog fragment, notifications and alarms (recorded, never shown).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	public enum FragmentTransit
	{
		FragmentOpen = 4097,
		FragmentFade = 4099,
	}

	public enum NotificationVisibility
	{
		Secret = -1,
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Name { get; set; }
		public bool Exported { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string [] actions) { Actions = actions; }

		public string [] Actions { get; }
		public string [] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataHost { get; set; }
		public string DataPathPrefix { get; set; }
		public bool AutoVerify { get; set; }
	}

	// The host side of the stand-in: the process, its activity stack and what the app showed or asked for.
	public static class ActivityThread
	{
		sealed class PendingResult
		{
			public Activity Caller;
			public Android.Support.V4.App.Fragment Fragment;
			public int RequestCode;
		}

		static readonly List<Activity> stack = new List<Activity> ();
		static readonly List<Dialog> dialogs = new List<Dialog> ();
		static readonly List<string> toasts = new List<string> ();
		static readonly List<Intent> external = new List<Intent> ();
		static readonly Dictionary<Activity, PendingResult> results = new Dictionary<Activity, PendingResult> ();
		static readonly Queue<Action> operations = new Queue<Action> ();
		static bool busy;
		static bool launched;

		// Bottom to top.
		public static IReadOnlyList<Activity> Activities => stack.ToList ();

		public static Activity CurrentActivity => stack.LastOrDefault ();

		// Shown dialogs (AlertDialog, BottomSheetDialog, dialog fragments' dialogs ...), oldest first.
		public static IReadOnlyList<Dialog> Dialogs => dialogs.ToList ();

		// Texts of the toasts shown so far.
		public static IReadOnlyList<string> Toasts => toasts.ToList ();

		// Intents no app activity answers (browser, mail, dialer, share, camera, services ...), in order.
		public static IReadOnlyList<Intent> ExternalIntents => external.ToList ();

		// Whether its parent draws the view within its bounds (false for a pager's pages beside the current one).
		public static bool InParentBounds (View view) => !(view.Parent is ViewGroup parent) || parent.ShowsChild (view);

		// Binds the main thread, creates the app's Application (the class marked [Application], if any) and starts the
		// activity marked MainLauncher in the given assembly.
		public static Activity Launch (Assembly app)
		{
			var launcher = app.GetTypes ().FirstOrDefault (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true)
				?? throw new InvalidOperationException ("No activity is marked MainLauncher = true.");
			return Launch (launcher);
		}

		public static Activity Launch (Type activityType, Intent intent = null)
		{
			Looper.MainLooper.BindToCurrentThread ();
			if (!launched) {
				launched = true;
				var appType = activityType.Assembly.GetTypes ().FirstOrDefault (t => typeof (Application).IsAssignableFrom (t) && !t.IsAbstract && t.GetCustomAttribute<ApplicationAttribute> () != null);
				var app = appType == null ? new Application () : (Application) Create (appType);
				Application.Current = app;
				app.OnCreate ();
			}
			intent = intent ?? new Intent (Intent.ActionMain);
			intent.Component = activityType;
			StartActivity (Application.Current, intent, -1, null);
			return CurrentActivity;
		}

		// Runs the main-thread work queued so far (Handler posts from other threads, await continuations, delayed posts
		// that are due, or all of them with includeDelayed). Returns how many items ran.
		public static int RunPending (bool includeDelayed = false) => Looper.MainLooper.RunPending (includeDelayed);

		// Blocks until main-thread work is queued or the timeout passes; true when work is waiting.
		public static bool WaitForWork (int millisecondsTimeout) => Looper.MainLooper.WaitForWork (millisecondsTimeout) || Looper.MainLooper.Pending > 0;

		// Back: the top dialog gets it when one is showing, else the current activity.
		public static void PressBack ()
		{
			var dialog = dialogs.LastOrDefault ();
			if (dialog != null)
				dialog.OnBackPressed ();
			else
				CurrentActivity?.OnBackPressed ();
		}

		static object Create (Type type)
		{
			var ctor = type.GetConstructor (Type.EmptyTypes);
			if (ctor != null)
				return ctor.Invoke (null);
			ctor = type.GetConstructor (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new [] { typeof (IntPtr), typeof (JniHandleOwnership) }, null);
			return ctor.Invoke (new object [] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
		}

		// Activity operations run one at a time on the main thread; one asked for during another runs right after it.
		static void Run (Action operation)
		{
			if (!Looper.MainLooper.IsCurrentThread) {
				Looper.MainLooper.Enqueue (() => Run (operation), 0);
				return;
			}
			operations.Enqueue (operation);
			if (busy)
				return;
			busy = true;
			try {
				while (operations.Count > 0)
					operations.Dequeue () ();
			} finally {
				busy = false;
			}
		}

		internal static void StartActivity (Context from, Intent intent, int requestCode, Android.Support.V4.App.Fragment fragment)
		{
			if (intent?.Component == null || !typeof (Activity).IsAssignableFrom (intent.Component)) {
				if (intent?.Component != null && typeof (BroadcastReceiver).IsAssignableFrom (intent.Component))
					SendBroadcast (from, intent);
				else if (intent != null)
					external.Add (intent);
				return;
			}
			var caller = from as Activity ?? fragment?.Activity;
			Run (() => Start (caller, intent, requestCode, fragment));
		}

		static void Start (Activity caller, Intent intent, int requestCode, Android.Support.V4.App.Fragment fragment)
		{
			var type = intent.Component;
			var previous = CurrentActivity;
			if ((intent.Flags & ActivityFlags.ClearTop) != 0) {
				var existing = stack.LastOrDefault (a => a.GetType () == type);
				if (existing != null) {
					foreach (var above in stack.Skip (stack.IndexOf (existing) + 1).Reverse ().ToList ())
						Destroy (above);
					if ((intent.Flags & ActivityFlags.SingleTop) != 0) {
						existing.Intent = intent;
						existing.DeliverNewIntent (intent);
						existing.PerformStart ();
						existing.PerformResume ();
						return;
					}
					Destroy (existing);
					previous = CurrentActivity;
				}
			}
			previous?.PerformPause ();
			var activity = (Activity) Create (type);
			activity.Intent = intent;
			if (requestCode >= 0 && caller != null)
				results [activity] = new PendingResult { Caller = caller, Fragment = fragment, RequestCode = requestCode };
			stack.Add (activity);
			activity.PerformCreate (null);
			if (!activity.IsFinishing)
				activity.PerformStart ();
			if (!activity.IsFinishing)
				activity.PerformResume ();
			if ((intent.Flags & ActivityFlags.ClearTask) != 0)
				foreach (var old in stack.Where (a => a != activity).ToList ())
					Destroy (old);
			else if (previous != null && stack.Contains (previous)) {
				previous.PerformStop ();
				if (previous.GetType ().GetCustomAttribute<ActivityAttribute> ()?.NoHistory == true)
					Destroy (previous);
			}
			if (activity.IsFinishing)
				Finish (activity);
		}

		internal static void Finish (Activity activity) => Run (() => {
			if (!stack.Contains (activity))
				return;
			bool top = activity == CurrentActivity;
			if (top)
				activity.PerformPause ();
			stack.Remove (activity);
			if (results.TryGetValue (activity, out var pending)) {
				results.Remove (activity);
				if (pending.Fragment != null)
					pending.Fragment.OnActivityResult (pending.RequestCode, (int) activity.ResultCode, activity.ResultData);
				else if (stack.Contains (pending.Caller))
					pending.Caller.DeliverResult (pending.RequestCode, activity.ResultCode, activity.ResultData);
			}
			if (top && CurrentActivity != null) {
				CurrentActivity.PerformStart ();
				CurrentActivity.PerformResume ();
			}
			activity.PerformStop ();
			activity.PerformDestroy ();
		});

		static void Destroy (Activity activity)
		{
			stack.Remove (activity);
			results.Remove (activity);
			activity.PerformPause ();
			activity.PerformStop ();
			activity.PerformDestroy ();
		}

		internal static void FinishAll () => Run (() => {
			foreach (var a in stack.AsEnumerable ().Reverse ().ToList ())
				Destroy (a);
		});

		// A broadcast names its receiver class (the app declares no intent-filtered receivers in code).
		internal static void SendBroadcast (Context context, Intent intent)
		{
			if (intent.Component != null && typeof (BroadcastReceiver).IsAssignableFrom (intent.Component))
				((BroadcastReceiver) Create (intent.Component)).OnReceive (context ?? Application.Context, intent);
			else
				external.Add (intent);
		}

		internal static void Shown (Dialog dialog)
		{
			dialogs.Remove (dialog);
			dialogs.Add (dialog);
		}

		internal static void Dismissed (Dialog dialog) => dialogs.Remove (dialog);

		internal static void Toast (string text) => toasts.Add (text);
	}

	[Register ("android/app/Application", DoNotGenerateAcw = true)]
	public class Application : ContextWrapper
	{
		internal static Application Current;

		public Application () { }

		public Application (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public static Context Context => Current ?? (Current = new Application ());

		// Host entry: the app's Resource class (Id, Layout, String, Color ... constants) and its Resources folder
		// (layout/*.xml, values/*.xml), so that layouts inflate and resources read by id.
		public static void RegisterResources (Type resourceClass, string resourcesDirectory) => ResourceTable.Register (resourceClass, resourcesDirectory);

		public virtual void OnCreate () { }
	}

	[Register ("android/app/Activity", DoNotGenerateAcw = true)]
	public class Activity : ContextThemeWrapper
	{
		enum State { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

		State state;
		Window window;
		FragmentManager fragmentManager;
		ActionBar actionBar;

		public Activity () { }

		protected Activity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Intent Intent { get; set; }

		public Window Window => window ?? (window = new Window (this));

		public Application Application => (Application) Application.Context;

		public ActionBar ActionBar => actionBar ?? (actionBar = new ActionBar ());

		public FragmentManager FragmentManager => fragmentManager ?? (fragmentManager = new FragmentManager (this));

		public LayoutInflater LayoutInflater => LayoutInflater.From (this);

		public View CurrentFocus => Window.DecorView.FindFocus ();

		public bool IsFinishing { get; private set; }

		public bool IsDestroyed => state == State.Destroyed;

		internal bool IsResumed => state == State.Resumed;

		internal bool IsStarted => state == State.Started || state == State.Resumed || state == State.Paused;

		internal Result ResultCode { get; private set; } = Result.Canceled;

		internal Intent ResultData { get; private set; }

		internal virtual void PerformCreate (Bundle savedInstanceState)
		{
			state = State.Created;
			OnCreate (savedInstanceState);
		}

		internal virtual void PerformStart ()
		{
			if (state != State.Created && state != State.Stopped)
				return;
			state = State.Started;
			OnStart ();
		}

		internal virtual void PerformResume ()
		{
			if (state == State.Resumed || state == State.Destroyed)
				return;
			state = State.Resumed;
			OnResume ();
		}

		internal virtual void PerformPause ()
		{
			if (state != State.Resumed)
				return;
			state = State.Paused;
			OnPause ();
		}

		internal virtual void PerformStop ()
		{
			if (state != State.Paused && state != State.Started)
				return;
			state = State.Stopped;
			OnStop ();
		}

		internal virtual void PerformDestroy ()
		{
			if (state == State.Destroyed)
				return;
			state = State.Destroyed;
			foreach (var d in ActivityThread.Dialogs.Where (d => d.Context == this))
				d.Dismiss ();
			OnDestroy ();
		}

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnNewIntent (Intent intent) { }
		protected virtual void OnActivityResult (int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnConfigurationChanged (Configuration newConfig) { }
		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, [GeneratedEnum] Permission [] grantResults) { }

		internal void DeliverNewIntent (Intent intent) => OnNewIntent (intent);

		internal void DeliverResult (int requestCode, Result resultCode, Intent data) => OnActivityResult (requestCode, resultCode, data);

		public virtual void OnBackPressed () => Finish ();

		public virtual void SetContentView (int layoutResID)
		{
			var content = Window.Content;
			content.RemoveAllViews ();
			LayoutInflater.Inflate (layoutResID, content, true);
		}

		public virtual void SetContentView (View view)
		{
			var content = Window.Content;
			content.RemoveAllViews ();
			content.AddView (view);
		}

		public View FindViewById (int id) => Window.DecorView.FindViewById (id);

		public T FindViewById<T> (int id) where T : View => Window.DecorView.FindViewById<T> (id);

		/// <summary>
		/// Always true, and the feature is ignored; Android returns whether the feature is
		/// supported and throws once content has been added.
		/// </summary>
		public bool RequestWindowFeature ([GeneratedEnum] WindowFeatures featureId) => true;

		public void RunOnUiThread (Action action) => Looper.MainLooper.Run (action);

		public void StartActivityForResult (Intent intent, int requestCode) => ActivityThread.StartActivity (this, intent, requestCode, null);

		public void SetResult ([GeneratedEnum] Result resultCode) => SetResult (resultCode, null);

		public void SetResult ([GeneratedEnum] Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public virtual void Finish ()
		{
			IsFinishing = true;
			if (state != State.Initialized && state != State.Created)
				ActivityThread.Finish (this);
		}

		/// <summary>
		/// In this stub every permission comes back granted, with no prompt, once the host runs
		/// pending main-thread work; on Android the user is asked and may deny.
		/// </summary>
		public void RequestPermissions (string [] permissions, int requestCode)
		{
			var granted = permissions.Select (p => Permission.Granted).ToArray ();
			Looper.MainLooper.Enqueue (() => OnRequestPermissionsResult (requestCode, permissions, granted), 0);
		}

	}

	[Register ("android/app/ActionBar", DoNotGenerateAcw = true)]
	public class ActionBar : Java.Lang.Object
	{
		public string Title { get; set; }

		public float Elevation { get; set; }

		public ActionBarDisplayOptions DisplayOptions { get; set; }

		public View CustomView { get; set; }

		public Drawable Background { get; private set; }

		public void SetBackgroundDrawable (Drawable d) => Background = d;

		public class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}
	}

	[Flags]
	public enum ActionBarDisplayOptions
	{
		ShowCustom = 16,
	}

	[Register ("android/app/Dialog", DoNotGenerateAcw = true)]
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		Window window;
		bool created;
		bool cancelable = true;
		IDialogInterfaceOnDismissListener dismissListener;
		IDialogInterfaceOnCancelListener cancelListener;

		public Dialog (Context context) : this (context, 0) { }

		/// <summary>
		/// The theme id is ignored here; Android applies it to the dialog's window.
		/// </summary>
		public Dialog (Context context, int themeResId) { Context = context; }

		protected Dialog (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Context Context { get; }

		public Window Window => window ?? (window = new Window (Context));

		public bool IsShowing { get; private set; }

		public LayoutInflater LayoutInflater => LayoutInflater.From (Context);

		protected virtual void OnCreate (Bundle savedInstanceState) { }

		protected virtual void OnStart () { }

		protected virtual void OnStop () { }

		public virtual void SetContentView (int layoutResID)
		{
			Window.Content.RemoveAllViews ();
			LayoutInflater.Inflate (layoutResID, Window.Content, true);
		}

		public virtual void SetContentView (View view)
		{
			Window.Content.RemoveAllViews ();
			Window.Content.AddView (view);
		}

		public View FindViewById (int id) => Window.DecorView.FindViewById (id);

		public T FindViewById<T> (int id) where T : View => Window.DecorView.FindViewById<T> (id);

		/// <summary>
		/// Always true here; Android reports whether the feature could be requested.
		/// </summary>
		public bool RequestWindowFeature (int featureId) => true;

		public virtual void SetTitle (string title) => Title = title;

		internal string Title { get; set; }

		public virtual void SetCancelable (bool flag) => cancelable = flag;

		/// <summary>
		/// Ignored here, unlike Android, where a cancelable dialog set this way closes on a touch
		/// outside it.
		/// </summary>
		public void SetCanceledOnTouchOutside (bool cancel) { }

		internal void SetOnDismissListener (IDialogInterfaceOnDismissListener listener) => dismissListener = listener;

		internal void SetOnCancelListener (IDialogInterfaceOnCancelListener listener) => cancelListener = listener;

		internal void EnsureCreated ()
		{
			if (created)
				return;
			created = true;
			OnCreate (null);
		}

		public virtual void Show ()
		{
			if (IsShowing)
				return;
			EnsureCreated ();
			IsShowing = true;
			OnStart ();
			ActivityThread.Shown (this);
		}

		public virtual void Dismiss ()
		{
			if (!IsShowing)
				return;
			IsShowing = false;
			ActivityThread.Dismissed (this);
			OnStop ();
			dismissListener?.OnDismiss (this);
		}

		public virtual void Hide ()
		{
			IsShowing = false;
			ActivityThread.Dismissed (this);
		}

		public virtual void Cancel ()
		{
			cancelListener?.OnCancel (this);
			Dismiss ();
		}

		public virtual void OnBackPressed ()
		{
			if (cancelable)
				Cancel ();
		}
	}

	// The views of an alert dialog: title, message (android:id/message), custom view and buttons android:id/button1..3,
	// built when the dialog is created.
	sealed class AlertContent
	{
		public string Title;
		public string Message;
		public View View;
		public int ViewLayout;
		public readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> ();
		public bool Cancelable = true;

		internal void Build (Dialog dialog)
		{
			var context = dialog.Context;
			var root = new LinearLayout (context) { Orientation = Android.Widget.Orientation.Vertical };
			if (Title != null)
				root.AddView (new TextView (context) { Id = Android.Resource.Id.Title, Text = Title });
			if (Message != null)
				root.AddView (new TextView (context) { Id = Android.Resource.Id.Message, Text = Message });
			if (View == null && ViewLayout != 0)
				View = LayoutInflater.From (context).Inflate (ViewLayout, root, false);
			if (View != null) {
				(View.Parent as ViewGroup)?.RemoveView (View);
				root.AddView (View);
			}
			foreach (var which in new [] { (int) DialogButtonType.Positive, (int) DialogButtonType.Negative }) {
				if (!Buttons.TryGetValue (which, out var b))
					continue;
				var button = new Button (context) { Id = ButtonId (which), Text = b.Text };
				button.Click += (s, e) => {
					b.Handler?.Invoke (dialog, new DialogClickEventArgs (which));
					dialog.Dismiss ();
				};
				root.AddView (button);
			}
			dialog.SetContentView (root);
			dialog.SetCancelable (Cancelable);
		}

		internal void CopyFrom (AlertContent other)
		{
			Title = other.Title;
			Message = other.Message;
			View = other.View;
			ViewLayout = other.ViewLayout;
			Cancelable = other.Cancelable;
			foreach (var kv in other.Buttons)
				Buttons [kv.Key] = kv.Value;
		}

		internal static int ButtonId (int which) => which == (int) DialogButtonType.Positive ? Android.Resource.Id.Button1 : Android.Resource.Id.Button2;
	}

	public enum DialogButtonType
	{
		Positive = -1,
		Negative = -2,
	}

	[Register ("android/app/AlertDialog", DoNotGenerateAcw = true)]
	public class AlertDialog : Dialog
	{
		internal readonly AlertContent Content = new AlertContent ();

		protected AlertDialog (Context context) : base (context) { }

		protected override void OnCreate (Bundle savedInstanceState) => Content.Build (this);

		/// <summary>
		/// The title is only stored, so once the dialog is created the shown title does not change,
		/// unlike Android, where setTitle updates a showing dialog.
		/// </summary>
		public override void SetTitle (string title) => Content.Title = title;

		public void SetMessage (string message)
		{
			Content.Message = message;
			if (FindViewById<TextView> (Android.Resource.Id.Message) is TextView text)
				text.Text = message;
		}

		public void SetButton (int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => Content.Buttons [whichButton] = (text, handler);

		public void SetButton (string text, EventHandler<DialogClickEventArgs> handler) => SetButton ((int) DialogButtonType.Positive, text, handler);

		public void SetButton (int whichButton, string text, IDialogInterfaceOnClickListener listener) =>
			SetButton (whichButton, text, (s, e) => listener?.OnClick (this, e.Which));

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			readonly AlertContent content = new AlertContent ();

			public Builder (Context context) { this.context = context; }

			public Builder SetView (View view) { content.View = view; return this; }

			public Builder SetView (int layoutResId) { content.ViewLayout = layoutResId; return this; }

			public Builder SetCancelable (bool cancelable) { content.Cancelable = cancelable; return this; }

			public Builder SetTitle (string title) { content.Title = title; return this; }

			public Builder SetMessage (string message) { content.Message = message; return this; }

			public Builder SetPositiveButton (string text, EventHandler<DialogClickEventArgs> handler) { content.Buttons [(int) DialogButtonType.Positive] = (text, handler); return this; }

			public AlertDialog Create ()
			{
				var dialog = new AlertDialog (context);
				dialog.Content.CopyFrom (content);
				return dialog;
			}

		}
	}

	[Register ("android/app/DatePickerDialog", DoNotGenerateAcw = true)]
	public class DatePickerDialog : AlertDialog, IDialogInterfaceOnClickListener
	{
		public DatePickerDialog (Context context, int themeResId) : base (context)
		{
			var now = DateTime.Now;
			DatePicker = new DatePicker (context);
			DatePicker.UpdateDate (now.Year, now.Month - 1, now.Day);
		}

		public DatePickerDialog (Context context, int themeResId, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base (context)
		{
			DatePicker = new DatePicker (context);
			DatePicker.UpdateDate (year, monthOfYear, dayOfMonth);
			if (callBack != null)
				DateSet += callBack;
		}

		public DatePicker DatePicker { get; }

		/// <summary>
		/// The event args carry no date here, unlike Mono.Android's DateSetEventArgs, which has a
		/// Date; handlers in this stub must read the date from the sender's DatePicker.
		/// </summary>
		public event EventHandler<DateSetEventArgs> DateSet;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			Content.View = DatePicker;
			if (!Content.Buttons.ContainsKey ((int) DialogButtonType.Positive))
				Content.Buttons [(int) DialogButtonType.Positive] = ("OK", (s, e) => OnClick (this, e.Which));
			if (!Content.Buttons.ContainsKey ((int) DialogButtonType.Negative))
				Content.Buttons [(int) DialogButtonType.Negative] = ("Cancel", null);
			base.OnCreate (savedInstanceState);
		}

		public void UpdateDate (int year, int month, int dayOfMonth) => DatePicker.UpdateDate (year, month, dayOfMonth);

		// As the buttons' listener: the positive button delivers the date.
		public void OnClick (IDialogInterface dialog, int which)
		{
			if (which == (int) DialogButtonType.Positive)
				DateSet?.Invoke (DatePicker, new DateSetEventArgs ());
		}

		// The sender of DateSet is the DatePicker, which holds the date.
		public class DateSetEventArgs : EventArgs
		{
		}
	}

	[Register ("android/app/TimePickerDialog", DoNotGenerateAcw = true)]
	public class TimePickerDialog : AlertDialog
	{
		readonly IOnTimeSetListener listener;
		readonly TimePicker picker;

		/// <summary>
		/// is24HourView is ignored here; Android shows the picker in 24-hour or 12-hour form
		/// according to it.
		/// </summary>
		public TimePickerDialog (Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base (context)
		{
			this.listener = listener;
			picker = new TimePicker (context) { Hour = hourOfDay, Minute = minute };
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			Content.View = picker;
			Content.Buttons [(int) DialogButtonType.Positive] = ("OK", (s, e) => listener?.OnTimeSet (picker, picker.Hour, picker.Minute));
			Content.Buttons [(int) DialogButtonType.Negative] = ("Cancel", null);
			base.OnCreate (savedInstanceState);
		}

		public interface IOnTimeSetListener : IJavaObject
		{
			void OnTimeSet (TimePicker view, int hourOfDay, int minute);
		}
	}

	[Register ("android/app/Fragment", DoNotGenerateAcw = true)]
	public class Fragment : Java.Lang.Object
	{
		public Fragment () { }

		protected Fragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public Activity Activity { get; internal set; }

		public string Tag { get; internal set; }

		public Bundle Arguments { get; set; }

		public virtual void OnCreate (Bundle savedInstanceState) { }

		// A bound Java class's own view (JavaSide), else none, as android.app.Fragment.
		public virtual View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => JavaSide.OnCreateView (this, inflater);
	}

	[Register ("android/app/DialogFragment", DoNotGenerateAcw = true)]
	public class DialogFragment : Fragment
	{
		public DialogFragment () { }

		protected DialogFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		internal Dialog Dialog { get; private set; }

		/// <summary>
		/// The dialog is created and shown at once from OnCreateView. On Android, Show commits a
		/// fragment transaction, so the dialog appears only once that transaction runs.
		/// </summary>
		public void Show (FragmentManager manager, string tag)
		{
			Activity = manager.Activity;
			Tag = tag;
			manager.Added (this);
			Dialog = new Dialog (Activity);
			Dialog.SetOnDismissListener (new DismissListener (() => manager.Removed (this)));
			var view = OnCreateView (LayoutInflater.From (Activity), null, null);
			if (view != null)
				Dialog.SetContentView (view);
			Dialog.Show ();
		}

		internal void Dismiss () => Dialog?.Dismiss ();

		sealed class DismissListener : Java.Lang.Object, IDialogInterfaceOnDismissListener
		{
			readonly Action dismissed;

			internal DismissListener (Action dismissed) { this.dismissed = dismissed; }

			public void OnDismiss (IDialogInterface dialog) => dismissed ();
		}
	}

	// The framework fragment manager: only dialog fragments are shown through it.
	[Register ("android/app/FragmentManager", DoNotGenerateAcw = true)]
	public class FragmentManager : Java.Lang.Object
	{
		readonly List<Fragment> fragments = new List<Fragment> ();

		internal FragmentManager (Activity activity) { Activity = activity; }

		internal Activity Activity { get; }

		internal void Added (Fragment fragment) => fragments.Add (fragment);

		internal void Removed (Fragment fragment) => fragments.Remove (fragment);
	}

	[Register ("android/app/Service", DoNotGenerateAcw = true)]
	public abstract class Service : ContextWrapper
	{
		protected Service () { }

		protected Service (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual void OnCreate () { }
	}

	public enum NotificationImportance
	{
		Low = 2,
		Default = 3,
	}

	[Register ("android/app/NotificationChannel", DoNotGenerateAcw = true)]
	public sealed class NotificationChannel : Java.Lang.Object
	{
		public NotificationChannel (string id, Java.Lang.ICharSequence name, NotificationImportance importance) : this (id, name?.ToString (), importance) { }

		public NotificationChannel (string id, string name, NotificationImportance importance)
		{
			Id = id;
			Name = name;
		}

		public string Id { get; }
		public string Name { get; }
		public string Description { get; set; }
	}

	[Register ("android/app/Notification", DoNotGenerateAcw = true)]
	public sealed class Notification : Java.Lang.Object, IParcelable
	{
		internal string Title;
		internal string Text;
		public PendingIntent ContentIntent;
	}

	// Posted notifications are kept (Posted) so the host can read them and open their content intent.
	[Register ("android/app/NotificationManager", DoNotGenerateAcw = true)]
	public class NotificationManager : Java.Lang.Object
	{
		readonly Dictionary<int, Notification> posted = new Dictionary<int, Notification> ();
		readonly List<NotificationChannel> channels = new List<NotificationChannel> ();

		internal NotificationManager () { }

		public static NotificationManager FromContext (Context context) => (NotificationManager) context.GetSystemService (Context.NotificationService);

		public IReadOnlyDictionary<int, Notification> Posted => new Dictionary<int, Notification> (posted);

		/// <summary>
		/// Each call appends a channel here; Android keeps one channel per id, and creating an
		/// existing one only updates some of its settings.
		/// </summary>
		public void CreateNotificationChannel (NotificationChannel channel) => channels.Add (channel);

		/// <summary>
		/// The notification is recorded under its id and never displayed; a second Notify with the
		/// same id replaces the first, as on Android.
		/// </summary>
		public void Notify (int id, Notification notification) => posted [id] = notification;

	}

	[Flags]
	public enum PendingIntentFlags
	{
		CancelCurrent = 0x10000000,
		UpdateCurrent = 0x8000000,
		Immutable = 0x4000000,
		NoCreate = 0x20000000,
		Mutable = 0x2000000,
	}

	// Pending intents live until cancelled; asking again (same kind, request code and target) gives the same one, and
	// NoCreate gives null when there is none.
	[Register ("android/app/PendingIntent", DoNotGenerateAcw = true)]
	public sealed class PendingIntent : Java.Lang.Object
	{
		static readonly List<PendingIntent> live = new List<PendingIntent> ();
		readonly Context context;
		readonly bool broadcast;

		PendingIntent (Context context, int requestCode, Intent intent, bool broadcast)
		{
			this.context = context;
			RequestCode = requestCode;
			Intent = intent;
			this.broadcast = broadcast;
		}

		internal int RequestCode { get; }

		public Intent Intent { get; }

		public static PendingIntent GetActivity (Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => Get (context, requestCode, intent, flags, false);

		public static PendingIntent GetBroadcast (Context context, int requestCode, Intent intent, [GeneratedEnum] PendingIntentFlags flags) => Get (context, requestCode, intent, flags, true);

		static PendingIntent Get (Context context, int requestCode, Intent intent, PendingIntentFlags flags, bool broadcast)
		{
			lock (live) {
				// A match here uses kind, request code, component and action only; Android also
				// compares data, type and categories, and, as here, ignores extras.
				var existing = live.FirstOrDefault (p => p.broadcast == broadcast && p.RequestCode == requestCode && p.Intent?.Component == intent?.Component && p.Intent?.Action == intent?.Action);
				if ((flags & PendingIntentFlags.NoCreate) != 0)
					return existing;
				if (existing != null && (flags & PendingIntentFlags.CancelCurrent) == 0) {
					// UpdateCurrent merges the new extras into the old ones here, keeping old keys
					// the new intent lacks; Android replaces the extras with those of the new
					// intent.
					if ((flags & PendingIntentFlags.UpdateCurrent) != 0 && intent?.Extras != null)
						existing.Intent.PutExtras (intent.Extras);
					return existing;
				}
				if (existing != null)
					live.Remove (existing);
				var created = new PendingIntent (context, requestCode, intent, broadcast);
				live.Add (created);
				return created;
			}
		}

		public void Cancel ()
		{
			lock (live)
				live.Remove (this);
		}

		// Host: deliver the intent as the system would (start the activity, or broadcast to the receiver).
		public void Send ()
		{
			if (broadcast)
				ActivityThread.SendBroadcast (context, Intent);
			else
				ActivityThread.StartActivity (context, Intent, -1, null);
		}
	}

	public enum AlarmType
	{
		RtcWakeup = 0,
		ElapsedRealtime = 3,
	}

	// Alarms are kept (Alarms) so the host can fire them; nothing fires by itself.
	[Register ("android/app/AlarmManager", DoNotGenerateAcw = true)]
	public class AlarmManager : Java.Lang.Object
	{
		readonly List<(long TriggerAtMillis, PendingIntent Operation)> alarms = new List<(long, PendingIntent)> ();

		internal AlarmManager () { }

		public IReadOnlyList<(long TriggerAtMillis, PendingIntent Operation)> Alarms => alarms.ToList ();

		/// <summary>
		/// The alarm type is ignored, so RTC and elapsed-realtime times are stored alike; Android
		/// reads triggerAtMillis by the clock the type names.
		/// </summary>
		public void Set ([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) => Add (triggerAtMillis, operation);

		public void SetExactAndAllowWhileIdle ([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) => Add (triggerAtMillis, operation);

		public void SetAndAllowWhileIdle ([GeneratedEnum] AlarmType type, long triggerAtMillis, PendingIntent operation) => Add (triggerAtMillis, operation);

		public void Cancel (PendingIntent operation) => alarms.RemoveAll (a => Same (a.Operation, operation));

		void Add (long triggerAtMillis, PendingIntent operation)
		{
			Cancel (operation);
			alarms.Add ((triggerAtMillis, operation));
		}

		static bool Same (PendingIntent a, PendingIntent b) => a == b || (a.RequestCode == b.RequestCode && a.Intent?.Component == b.Intent?.Component);
	}
}

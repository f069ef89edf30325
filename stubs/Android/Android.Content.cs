// Stands in for Android.Content of Mono.Android: Context (resources, system services, activity starts through
// ActivityThread), Intent with its extras, broadcast receivers and the dialog-interface listeners.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1,
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x4000000,
		ClearTask = 0x8000,
	}

	[Register ("android/content/Context", DoNotGenerateAcw = true)]
	public abstract class Context : Java.Lang.Object
	{
		public const string AlarmService = "alarm";
		public const string BluetoothService = "bluetooth";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";
		public const string LayoutInflaterService = "layout_inflater";
		public const string LocationService = "location";
		public const string NotificationService = "notification";
		public const string VibratorService = "vibrator";

		internal static string DataFolder =>
			System.Environment.GetEnvironmentVariable ("DALVIREN_APP_DATA") ?? System.IO.Path.Combine (System.IO.Path.GetTempPath (), "dalviren-app");

		protected Context () { }

		protected Context (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public virtual Resources Resources => Resources.Current;

		public virtual AssetManager Assets => AssetManager.Current;

		/// <summary>
		/// A fixed name, where Android returns the package named in the app's manifest.
		/// </summary>
		public virtual string PackageName => "com.dalviren.app";

		public virtual PackageManager PackageManager => PackageManager.Current;

		public virtual ContentResolver ContentResolver => ContentResolver.Current;

		public virtual Java.IO.File CacheDir => new Java.IO.File (System.IO.Path.Combine (DataFolder, "cache"));

		/// <summary>
		/// A new Theme each call, whereas Android returns the context's one theme object.
		/// </summary>
		public virtual Resources.Theme Theme => new Resources.Theme ();

		public string GetString (int resId) => Resources.GetString (resId);

		public string GetString (int resId, params Java.Lang.Object [] formatArgs) => Resources.GetString (resId, formatArgs);

		public Color GetColor (int id) => Resources.GetColor (id, null);

		public Drawable GetDrawable (int id) => Resources.GetDrawable (id, null);

		public TypedArray ObtainStyledAttributes (IAttributeSet set, int [] attrs) => new TypedArray (set, attrs);

		public virtual Java.Lang.Object GetSystemService (string name) => SystemServices.Get (name, this);

		public virtual void StartActivity (Intent intent) => ActivityThread.StartActivity (this, intent, -1, null);

		/// <summary>
		/// Every permission is reported granted, where Android checks the app's actual grants.
		/// </summary>
		public virtual Permission CheckSelfPermission (string permission) => Permission.Granted;

		public virtual Java.IO.File GetExternalFilesDir (string type) => new Java.IO.File (System.IO.Path.Combine (DataFolder, "external", type ?? ""));
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class BroadcastReceiverAttribute : Attribute
	{
		public bool Enabled { get; set; }
		public bool Exported { get; set; }
		public string Name { get; set; }
	}

	[Register ("android/content/ContextWrapper", DoNotGenerateAcw = true)]
	public class ContextWrapper : Context
	{
		public ContextWrapper () { }

		protected ContextWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}

	[Register ("android/content/ComponentName", DoNotGenerateAcw = true)]
	public sealed class ComponentName : Java.Lang.Object
	{
		internal ComponentName (Type type) { }
	}

	[Register ("android/content/Intent", DoNotGenerateAcw = true)]
	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionSendto = "android.intent.action.SENDTO";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string ActionInsert = "android.intent.action.INSERT";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraSubject = "android.intent.extra.SUBJECT";

		Bundle extras;

		public Intent () { }

		public Intent (string action) { Action = action; }

		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public Intent (Context packageContext, Type type) { Component = type; }

		public Intent (Intent o)
		{
			if (o == null)
				return;
			Action = o.Action;
			Data = o.Data;
			Type = o.Type;
			Flags = o.Flags;
			Component = o.Component;
			if (o.extras != null)
				extras = new Bundle (o.extras);
		}

		// The activity, receiver or service class this intent names (null for an implicit intent).
		public Type Component { get; set; }

		public string Action { get; set; }

		public Android.Net.Uri Data { get; set; }

		public string Type { get; set; }

		public ActivityFlags Flags { get; set; }

		public Bundle Extras => extras == null ? null : new Bundle (extras);

		Bundle Writable => extras ?? (extras = new Bundle ());

		public Intent SetAction (string action) { Action = action; return this; }

		public Intent SetData (Android.Net.Uri data) { Data = data; return this; }

		public Intent SetType (string type) { Type = type; return this; }

		public Intent SetDataAndType (Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

		// No other app is installed here: nothing answers an implicit intent.
		public ComponentName ResolveActivity (PackageManager pm) => Component == null ? null : new ComponentName (Component);

		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }

		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }

		/// <summary>
		/// Returns a copy of the target with the title dropped, where Android wraps it in a new
		/// ACTION_CHOOSER intent.
		/// </summary>
		public static Intent CreateChooser (Intent target, string title) => new Intent (target);

		public Intent PutExtras (Bundle bundle) { Writable.PutAll (bundle); return this; }

		public Intent PutExtra (string name, string value) { Writable.Put (name, value); return this; }
		public Intent PutExtra (string name, int value) { Writable.Put (name, value); return this; }
		public Intent PutExtra (string name, long value) { Writable.Put (name, value); return this; }
		public Intent PutExtra (string name, bool value) { Writable.Put (name, value); return this; }
		public Intent PutExtra (string name, IParcelable value) { Writable.Put (name, value); return this; }

		public string GetStringExtra (string name) => extras?.GetString (name);
		public bool GetBooleanExtra (string name, bool defaultValue) => extras?.Value (name) is bool b ? b : defaultValue;

		public override string ToString () => $"Intent {{ {Action ?? Component?.Name} }}";
	}

	[Register ("android/content/BroadcastReceiver", DoNotGenerateAcw = true)]
	public abstract class BroadcastReceiver : Java.Lang.Object
	{
		protected BroadcastReceiver () { }

		protected BroadcastReceiver (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract void OnReceive (Context context, Intent intent);
	}

	[Register ("android/content/ContentResolver", DoNotGenerateAcw = true)]
	public class ContentResolver : Java.Lang.Object
	{
		internal static readonly ContentResolver Current = new ContentResolver ();

		// No content provider holds rows here: a query finds nothing.
		public Android.Database.ICursor Query (Android.Net.Uri uri, string [] projection, string selection, string [] selectionArgs, string sortOrder) => null;
	}

	public class ActivityNotFoundException : Java.Lang.Exception
	{
	}

	public interface IDialogInterface : IJavaObject
	{
		void Cancel ();
		void Dismiss ();
	}

	public interface IDialogInterfaceOnCancelListener : IJavaObject
	{
		void OnCancel (IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnDismissListener : IJavaObject
	{
		void OnDismiss (IDialogInterface dialog);
	}

	public interface IDialogInterfaceOnClickListener : IJavaObject
	{
		void OnClick (IDialogInterface dialog, int which);
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }

		public int Which { get; }
	}

	// The system services a Context hands out; one instance of each per process.
	static class SystemServices
	{
		static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object> ();

		internal static Java.Lang.Object Get (string name, Context context)
		{
			if (name == Context.LayoutInflaterService)
				return LayoutInflater.From (context);
			lock (services) {
				if (!services.TryGetValue (name ?? "", out var service)) {
					service = Create (name);
					if (service != null)
						services [name] = service;
				}
				return service;
			}
		}

		static Java.Lang.Object Create (string name)
		{
			switch (name) {
			case Context.AlarmService: return new AlarmManager ();
			case Context.NotificationService: return new NotificationManager ();
			case Context.InputMethodService: return new Android.Views.InputMethods.InputMethodManager ();
			case Context.VibratorService: return new Vibrator ();
			case Context.ConnectivityService: return new Android.Net.ConnectivityManager ();
			case Context.LocationService: return new Android.Locations.LocationManager ();
			case Context.BluetoothService: return new Android.Bluetooth.BluetoothManager ();
			default: return null;
			}
		}
	}
}

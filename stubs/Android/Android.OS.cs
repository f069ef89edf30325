// Stands in for Android.OS of Mono.Android: Bundle, Handler, Looper, Build and the small statics.
// Main-thread work: the thread that starts the app (ActivityThread.Launch) is the main thread. Post, RunOnUiThread and
// View.Post run inline when called on it; from another thread the work is queued on the main Looper. PostDelayed with a
// delay > 0 is always queued with its due time. Nothing runs by itself: the host runs the queue with
// ActivityThread.RunPending() (due work) or RunPending(true) (all queued work, delays ignored). The main thread also gets
// a SynchronizationContext that queues on the Looper, so await continuations come back to it as on Android.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
	public enum BuildVersionCodes
	{
		Lollipop = 21,
		M = 23,
		O = 26,
		P = 28,
		Q = 29,
		S = 31,
	}

	public static class Build
	{
		public static string Model => "Host";
		public static string Manufacturer => "DALVIREN";

		public static class VERSION
		{
			/// <summary>
			/// SdkInt and Release are fixed at S and "12" on every host, while a device reports its
			/// own release.
			/// </summary>
			public static BuildVersionCodes SdkInt => BuildVersionCodes.S;
			public static string Release => "12";
		}
	}

	public static class SystemClock
	{
		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew ();

		public static long ElapsedRealtime () => clock.ElapsedMilliseconds;

		/// <summary>
		/// Both clocks count milliseconds since this class was first used, not since boot, and
		/// UptimeMillis does not pause in deep sleep as Android's does.
		/// </summary>
		internal static long UptimeMillis () => clock.ElapsedMilliseconds;
	}

	public static class Environment
	{
		public static string DirectoryPictures => "Pictures";

		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File (System.IO.Path.Combine (Content.Context.DataFolder, "external"));
	}

	public static class Process
	{
		public static int MyPid () => System.Environment.ProcessId;

		/// <summary>
		/// The pid is ignored and every activity is finished instead, whereas Android's killProcess
		/// kills the process with that pid.
		/// </summary>
		public static void KillProcess (int pid) => App.ActivityThread.FinishAll ();
	}

	[Register ("android/os/Vibrator", DoNotGenerateAcw = true)]
	public class Vibrator : Java.Lang.Object
	{
		internal Vibrator () { }

		public void Vibrate (long milliseconds) { }

		public void Vibrate (long [] pattern, int repeat) { }

		public void Vibrate (VibrationEffect vibe) { }
	}

	[Register ("android/os/VibrationEffect", DoNotGenerateAcw = true)]
	public class VibrationEffect : Java.Lang.Object
	{
		public const int DefaultAmplitude = -1;

		VibrationEffect () { }

		public static VibrationEffect CreateOneShot (long milliseconds, int amplitude) => new VibrationEffect ();

		public static VibrationEffect CreateWaveform (long [] timings, int repeat) => new VibrationEffect ();
	}

	[Register ("android/os/Message", DoNotGenerateAcw = true)]
	public sealed class Message : Java.Lang.Object
	{
	}

	public interface IParcelable : IJavaObject
	{
	}

	[Register ("android/os/Bundle", DoNotGenerateAcw = true)]
	public sealed class Bundle : Java.Lang.Object, IParcelable
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public Bundle () { }

		internal Bundle (Bundle b)
		{
			if (b != null)
				foreach (var kv in b.values)
					values [kv.Key] = kv.Value;
		}

		internal object Value (string key) => key != null && values.TryGetValue (key, out var v) ? v : null;

		internal void Put (string key, object value) => values [key] = value;

		public Java.Lang.Object Get (string key)
		{
			var v = Value (key);
			switch (v) {
			case null: return null;
			case Java.Lang.Object o: return o;
			case string s: return new Java.Lang.String (s);
			// An int, float or bool comes back as its invariant text in a Java.Lang.String,
			// whereas Android's get boxes it as an Integer, Float or Boolean.
			default: return new Java.Lang.String (Convert.ToString (v, System.Globalization.CultureInfo.InvariantCulture));
			}
		}

		internal void PutAll (Bundle bundle)
		{
			if (bundle != null)
				foreach (var kv in bundle.values)
					values [kv.Key] = kv.Value;
		}

		/// <summary>
		/// A null key throws ArgumentNullException from the dictionary here, while Android's Bundle
		/// accepts null keys.
		/// </summary>
		public void PutString (string key, string value) => values [key] = value;
		public void PutInt (string key, int value) => values [key] = value;
		public void PutFloat (string key, float value) => values [key] = value;
		public void PutBoolean (string key, bool value) => values [key] = value;
		public void PutParcelable (string key, IParcelable value) => values [key] = value;

		T Read<T> (string key, T defaultValue) => Value (key) is T t ? t : defaultValue;

		public string GetString (string key) => Read<string> (key, null);
		public string GetString (string key, string defaultValue) => Read (key, defaultValue);
		public int GetInt (string key) => Read (key, 0);
		public int GetInt (string key, int defaultValue) => Read (key, defaultValue);
		public float GetFloat (string key) => Read (key, 0f);
		public float GetFloat (string key, float defaultValue) => Read (key, defaultValue);
		public bool GetBoolean (string key) => Read (key, false);
		public Java.Lang.Object GetParcelable (string key) => Value (key) as Java.Lang.Object;
	}

	[Register ("android/os/Looper", DoNotGenerateAcw = true)]
	public sealed class Looper : Java.Lang.Object
	{
		sealed class Work
		{
			public long Due;
			public long Order;
			public Action Action;
			public object Owner;
			public object Token;
		}

		static readonly Looper main = new Looper ();
		readonly List<Work> queue = new List<Work> ();
		readonly SemaphoreSlim signal = new SemaphoreSlim (0);
		long order;
		Thread thread;

		Looper () { }

		public static Looper MainLooper => main;

		internal bool IsCurrentThread => thread == null || thread == Thread.CurrentThread;

		internal void BindToCurrentThread ()
		{
			thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext (new MainThreadContext ());
		}

		internal void Run (Action action, object owner = null, object token = null)
		{
			if (IsCurrentThread)
				action ();
			else
				Enqueue (action, 0, owner, token);
		}

		internal void Enqueue (Action action, long delayMillis, object owner = null, object token = null)
		{
			lock (queue)
				queue.Add (new Work { Due = SystemClock.UptimeMillis () + Math.Max (0, delayMillis), Order = order++, Action = action, Owner = owner, Token = token });
			signal.Release ();
		}

		internal void Remove (object owner, object token)
		{
			lock (queue)
				queue.RemoveAll (w => w.Owner == owner && (token == null || Equals (w.Token, token)));
		}

		internal int Pending {
			get {
				lock (queue)
					return queue.Count;
			}
		}

		// Runs the work queued before this call (only what is due, unless includeDelayed); returns how many ran.
		internal int RunPending (bool includeDelayed)
		{
			List<Work> batch;
			lock (queue) {
				var now = SystemClock.UptimeMillis ();
				batch = queue.Where (w => includeDelayed || w.Due <= now).OrderBy (w => w.Due).ThenBy (w => w.Order).ToList ();
				foreach (var w in batch)
					queue.Remove (w);
			}
			for (int i = 0; i < batch.Count; i++) {
				try {
					batch [i].Action ();
				} catch {
					// The work after the failing item stays queued; the exception goes to the host.
					lock (queue)
						queue.AddRange (batch.Skip (i + 1));
					throw;
				}
			}
			return batch.Count;
		}

		internal bool WaitForWork (int millisecondsTimeout) => signal.Wait (millisecondsTimeout);

		sealed class MainThreadContext : SynchronizationContext
		{
			public override void Post (SendOrPostCallback d, object state) => main.Enqueue (() => d (state), 0);

			public override void Send (SendOrPostCallback d, object state)
			{
				if (main.IsCurrentThread) {
					d (state);
					return;
				}
				using (var done = new ManualResetEventSlim ()) {
					main.Enqueue (() => { try { d (state); } finally { done.Set (); } }, 0);
					done.Wait ();
				}
			}

			public override SynchronizationContext CreateCopy () => this;
		}
	}

	[Register ("android/os/Handler", DoNotGenerateAcw = true)]
	public class Handler : Java.Lang.Object
	{
		readonly Looper looper;

		public Handler () : this (Looper.MainLooper) { }

		public Handler (Looper looper) { this.looper = looper ?? Looper.MainLooper; }

		public Looper Looper => looper;

		public bool Post (Action action)
		{
			// Running inline on the main thread differs from Android, where post always queues the
			// runnable to run after the current message, even on the looper's own thread.
			looper.Run (action, this, action);
			return true;
		}

		public bool Post (Java.Lang.IRunnable r)
		{
			looper.Run (r.Run, this, r);
			return true;
		}

		public bool PostDelayed (Action action, long delayMillis)
		{
			if (delayMillis <= 0)
				return Post (action);
			looper.Enqueue (action, delayMillis, this, action);
			return true;
		}

		public bool PostDelayed (Java.Lang.IRunnable r, long delayMillis)
		{
			if (delayMillis <= 0)
				return Post (r);
			looper.Enqueue (r.Run, delayMillis, this, r);
			return true;
		}


	}
}

// Stands in for Java.Lang of Mono.Android: the base Object (a managed peer with a handle in the JNIEnv stand-in's
// table), CharSequence and String, boxed numbers, Enum, the exception types, Runnable and the small statics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Java.Lang
{
	[Register ("java/lang/Object", DoNotGenerateAcw = true)]
	public class Object : IJavaObject, IDisposable
	{
		IntPtr handle;

		public Object ()
		{
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		public IntPtr Handle => handle;

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;

		protected virtual Type ThresholdType => typeof (Object);

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			handle = value;
			if (value != IntPtr.Zero)
				JNIEnv.Attach (value, this);
		}

		internal IntPtr EnsureHandle ()
		{
			if (handle == IntPtr.Zero)
				handle = JNIEnv.AllocateHandle (this);
			return handle;
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			if (handle == IntPtr.Zero)
				return null;
			return JNIEnv.ManagedPeer (handle) as T ?? JNIEnv.CreatePeer (handle, transfer, typeof (T)) as T;
		}

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			return GetObject<T> (handle, transfer);
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
		}

		// A managed value as a Java object (adapters hand out their items so): Java objects as they are, others wrapped.
		internal static Object Box (object value) => value as Object ?? (value == null ? null : value is string text ? new String (text) : new Boxed (value));

		sealed class Boxed : Object
		{
			readonly object value;

			internal Boxed (object value) { this.value = value; }

			public override string ToString () => value.ToString ();
		}

		public static implicit operator Object (string value) => value == null ? null : new String (value);
		public static implicit operator Object (int value) => new Integer (value);
		public static implicit operator Object (long value) => new Long (value);

		public static explicit operator string (Object value) => value?.ToString ();
		public static explicit operator int (Object value) => ((Integer) value).IntValue ();
	}

	public interface ICharSequence : IJavaObject, IEnumerable<char>
	{
		char CharAt (int index);
		int Length ();
		ICharSequence SubSequenceFormatted (int start, int end);
	}

	[Register ("java/lang/String", DoNotGenerateAcw = true)]
	public sealed class String : Object, ICharSequence
	{
		readonly string value;

		public String (string value) { this.value = value ?? ""; }

		/// <summary>
		/// An index out of range throws .NET's IndexOutOfRangeException here, not Java's
		/// StringIndexOutOfBoundsException.
		/// </summary>
		public char CharAt (int index) => value [index];

		public int Length () => value.Length;

		public ICharSequence SubSequenceFormatted (int start, int end) => new String (value.Substring (start, end - start));

		public IEnumerator<char> GetEnumerator () => value.GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();

		public static string ValueOf (char c) => c.ToString ();

		public override string ToString () => value;
	}

	[Register ("java/lang/Integer", DoNotGenerateAcw = true)]
	public sealed class Integer : Object
	{
		readonly int value;

		public Integer (int value) { this.value = value; }

		public int IntValue () => value;

		public override string ToString () => value.ToString (CultureInfo.InvariantCulture);

		public static int ParseInt (string s) => int.TryParse (s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var v) ? v : throw new NumberFormatException ("For input string: \"" + s + "\"");
	}

	[Register ("java/lang/Long", DoNotGenerateAcw = true)]
	public sealed class Long : Object
	{
		readonly long value;

		public Long (long value) { this.value = value; }

		public long LongValue () => value;

		public override string ToString () => value.ToString (CultureInfo.InvariantCulture);
	}

	[Register ("java/lang/Float", DoNotGenerateAcw = true)]
	public sealed class Float : Object
	{
		readonly float value;

		Float (float value) { this.value = value; }

		public static Float ValueOf (string s) => float.TryParse (s, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? new Float (v) : throw new NumberFormatException ("For input string: \"" + s + "\"");

		public float FloatValue () => value;

		public override string ToString () => value.ToString (CultureInfo.InvariantCulture);
	}

	public static class Character
	{
		public static bool IsDigit (char ch) => char.IsDigit (ch);
	}

	public static class Math
	{
		public static double Cos (double a) => System.Math.Cos (a);
	}

	public static class JavaSystem
	{
		// The process ends: every activity is finished (the host keeps running and sees an empty stack).
		public static void Exit (int status) => Android.App.ActivityThread.FinishAll ();

		// java.lang.String.format for the %s / %d / %n$s forms resource strings use.
		internal static string Format (string format, object [] args)
		{
			int next = 0;
			return Regex.Replace (format ?? "", @"%(?:(\d+)\$)?([sdf%n])", m => {
				if (m.Groups [2].Value == "%")
					return "%";
				if (m.Groups [2].Value == "n")
					return "\n";
				// Numbered forms pick their argument directly and do not advance next; plain forms
				// take arguments in turn. "%2$s of %1$s" with {"a", "b"} gives "b of a". Forms
				// with width or precision, such as %.2f, do not match and stay in the text as
				// written.
				int index = m.Groups [1].Success ? int.Parse (m.Groups [1].Value) - 1 : next++;
				// A missing argument leaves the form unchanged in the text, where Java throws
				// MissingFormatArgumentException. %d and %f are written with Convert.ToString,
				// with none of Java's type checks.
				return args != null && index < args.Length ? Convert.ToString (args [index], CultureInfo.InvariantCulture) : m.Value;
			});
		}
	}

	[Register ("java/lang/Enum", DoNotGenerateAcw = true)]
	public abstract class Enum : Object
	{
		protected Enum () { }

		protected Enum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public abstract int Ordinal ();

		public abstract string Name ();
	}

	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable () { }

		public Throwable (string message) : base (message) { }

		public Throwable (string message, System.Exception inner) : base (message, inner) { }

		public IntPtr Handle => IntPtr.Zero;

		public string LocalizedMessage => Message;

		public void Dispose () { }
	}

	public class Exception : Throwable
	{
		public Exception () { }

		public Exception (string message) : base (message) { }

		public Exception (string message, System.Exception inner) : base (message, inner) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException () { }

		public RuntimeException (string message) : base (message) { }

		public RuntimeException (string message, System.Exception inner) : base (message, inner) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException () { }

		public IllegalStateException (string message) : base (message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class NumberFormatException : RuntimeException
	{
		public NumberFormatException (string message) : base (message) { }
	}

	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	[Register ("java/lang/Runnable", DoNotGenerateAcw = true)]
	public class Runnable : Object, IRunnable
	{
		readonly Action handler;

		public Runnable (Action handler) { this.handler = handler; }

		public void Run () => handler?.Invoke ();
	}
}

/*
 * Binds the Java MonthAdapter class and its nested CalendarDay class for use from C#. Each managed
 * type caches its own JNI class handle and hands the handles of existing Java objects to
 * Java.Lang.Object. DoNotGenerateAcw marks both as wrappers of Java classes that already exist, so
 * no Java wrapper is generated for either.
 */
using System;
using Android.Runtime;

namespace Com.Dranebex.Smoothdaterangepicker.Date
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='MonthAdapter']"
	[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/MonthAdapter", DoNotGenerateAcw=true)]
	public abstract class MonthAdapter : global::Java.Lang.Object
	{
		/// <summary>
		/// JNIEnv.FindClass fills this on the first read of class_ref and takes it by ref, so later
		/// reads reuse the stored handle instead of looking the class up again.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal static new IntPtr class_ref {
			get {
				return global::Android.Runtime.JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/MonthAdapter", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MonthAdapter); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java instance that already exists; transfer
		/// tells how ownership of that JNI reference is handled.
		/// </summary>
		protected MonthAdapter (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='MonthAdapter.CalendarDay']"
		[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay", DoNotGenerateAcw=true)]
		public class CalendarDay : global::Java.Lang.Object
		{
			internal static new IntPtr java_class_handle;
			internal static new IntPtr class_ref {
				get {
					return global::Android.Runtime.JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (CalendarDay); }
			}

			protected CalendarDay (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}
	}
}

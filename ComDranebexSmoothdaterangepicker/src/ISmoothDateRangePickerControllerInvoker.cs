/*
 * Wraps a Java object that implements the date range picker controller interface so managed code
 * can call it, and also lets Java call managed implementations back. Outgoing calls go through the
 * public members: each resolves its Java method ID against class_ref on first use, stores it in a
 * per-instance field, and invokes it on the wrapped Handle. Incoming calls land in the static n_
 * methods, whose delegates are built once by the matching Get...Handler method; each finds the
 * managed object for native__this and forwards to the interface member of the same name. The
 * constructor validates the handle and pins class_ref before any member runs, and Dispose releases
 * class_ref.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Dranebex.Smoothdaterangepicker.Date {

	/// <summary>
	/// Binds this type to the Java interface by its JNI name; DoNotGenerateAcw means no Java-side
	/// callable wrapper is produced for it, since it only wraps objects that already exist in Java.
	/// </summary>
	[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController", DoNotGenerateAcw=true)]
	internal class ISmoothDateRangePickerControllerInvoker : global::Java.Lang.Object, global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController {
		/// <summary>
		/// Global reference to the runtime class of the wrapped object rather than to the
		/// interface, and every method ID below is resolved against it. This instance owns it and
		/// frees it in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Exposes class_ref as the class the base type works with, so it matches the class the
		/// cached method IDs came from.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ISmoothDateRangePickerControllerInvoker); }
		}

		/// <summary>
		/// Maps a JNI handle to the managed interface, with transfer saying whether the caller's
		/// reference is taken over; new hides the inherited static of the same name.
		/// </summary>
		public static new ISmoothDateRangePickerController? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ISmoothDateRangePickerController> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base-constructor argument list, so the check happens before any wrapper
		/// state exists, and it returns the handle unchanged when the check passes.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			// Fails for a handle to any object that is not an instance of the interface, for
			// example an unrelated Java class, and the message names both the actual class and the
			// expected type.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerController"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only a nonzero reference and then zeroing it lets Dispose run twice without
			// freeing the same global reference again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			// Base disposal runs last, after this type has let go of its own reference.
			base.Dispose (disposing);
		}

		public ISmoothDateRangePickerControllerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference valid only in the current JNI frame. It is
			// promoted to a global reference so class_ref stays usable in later calls, and the
			// local copy is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached callback delegate for Java getFirstDayOfWeek; it is static, so all instances
		/// share one.
		/// </summary>
		static Delegate? cb_getFirstDayOfWeek;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate on the first request and returns the same one afterwards;
		/// JNINativeWrapper wraps n_GetFirstDayOfWeek so a managed exception is dealt with before
		/// control goes back to Java.
		/// </summary>
		static Delegate GetGetFirstDayOfWeekHandler ()
		{
			if (cb_getFirstDayOfWeek == null)
				cb_getFirstDayOfWeek = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFirstDayOfWeek);
			return cb_getFirstDayOfWeek;
		}

		/// <summary>
		/// Entry point when Java calls the method. native__this is borrowed from the caller, hence
		/// DoNotTransfer, and the managed FirstDayOfWeek value goes back as a Java int.
		/// </summary>
		static int n_GetFirstDayOfWeek (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.FirstDayOfWeek;
		}
#pragma warning restore 0169

		/// <summary>
		/// Kept per instance rather than static because it is resolved against this instance's
		/// class_ref; zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_getFirstDayOfWeek;
		/// <summary>
		/// Calls getFirstDayOfWeek, signature ()I, and returns the int as it comes, with no range
		/// check on this side.
		/// </summary>
		public unsafe int FirstDayOfWeek {
			get {
				if (id_getFirstDayOfWeek == IntPtr.Zero)
					id_getFirstDayOfWeek = JNIEnv.GetMethodID (class_ref, "getFirstDayOfWeek", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getFirstDayOfWeek);
			}
		}

		static Delegate? cb_isThemeDark;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy, build-once pattern as the other handlers, here for a callback that returns a
		/// bool.
		/// </summary>
		static Delegate GetIsThemeDarkHandler ()
		{
			if (cb_isThemeDark == null)
				cb_isThemeDark = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsThemeDark);
			return cb_isThemeDark;
		}

		static bool n_IsThemeDark (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsThemeDark;
		}
#pragma warning restore 0169

		IntPtr id_isThemeDark;
		/// <summary>
		/// Reads Java isThemeDark, signature ()Z, and the JNI boolean arrives as a C# bool.
		/// </summary>
		public unsafe bool IsThemeDark {
			get {
				if (id_isThemeDark == IntPtr.Zero)
					id_isThemeDark = JNIEnv.GetMethodID (class_ref, "isThemeDark", "()Z");
				return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isThemeDark);
			}
		}

		static Delegate? cb_getMaxDate;
#pragma warning disable 0169
		static Delegate GetGetMaxDateHandler ()
		{
			if (cb_getMaxDate == null)
				cb_getMaxDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMaxDate);
			return cb_getMaxDate;
		}

		/// <summary>
		/// Passes a Calendar to Java: ToLocalJniHandle creates a fresh local reference for the Java
		/// caller, while the managed object keeps its own.
		/// </summary>
		static IntPtr n_GetMaxDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.MaxDate);
		}
#pragma warning restore 0169

		IntPtr id_getMaxDate;
		/// <summary>
		/// TransferLocalRef lets the wrapper take ownership of the reference returned by
		/// getMaxDate, and a Java null returns null.
		/// </summary>
		public unsafe global::Java.Util.Calendar? MaxDate {
			get {
				if (id_getMaxDate == IntPtr.Zero)
					id_getMaxDate = JNIEnv.GetMethodID (class_ref, "getMaxDate", "()Ljava/util/Calendar;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getMaxDate), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getMaxYear;
#pragma warning disable 0169
		static Delegate GetGetMaxYearHandler ()
		{
			if (cb_getMaxYear == null)
				cb_getMaxYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxYear);
			return cb_getMaxYear;
		}

		static int n_GetMaxYear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MaxYear;
		}
#pragma warning restore 0169

		IntPtr id_getMaxYear;
		/// <summary>
		/// Forwards getMaxYear, signature ()I. Nothing here derives it from MaxDate; the value is
		/// whatever the Java object returns.
		/// </summary>
		public unsafe int MaxYear {
			get {
				if (id_getMaxYear == IntPtr.Zero)
					id_getMaxYear = JNIEnv.GetMethodID (class_ref, "getMaxYear", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getMaxYear);
			}
		}

		static Delegate? cb_getMinDate;
#pragma warning disable 0169
		static Delegate GetGetMinDateHandler ()
		{
			if (cb_getMinDate == null)
				cb_getMinDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMinDate);
			return cb_getMinDate;
		}

		static IntPtr n_GetMinDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same local-reference hand-off as n_GetMaxDate, for the managed MinDate.
			return JNIEnv.ToLocalJniHandle (__this.MinDate);
		}
#pragma warning restore 0169

		IntPtr id_getMinDate;
		/// <summary>
		/// Same conversion and ownership rules as MaxDate, via getMinDate.
		/// </summary>
		public unsafe global::Java.Util.Calendar? MinDate {
			get {
				if (id_getMinDate == IntPtr.Zero)
					id_getMinDate = JNIEnv.GetMethodID (class_ref, "getMinDate", "()Ljava/util/Calendar;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getMinDate), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getMinSelectableDate;
#pragma warning disable 0169
		static Delegate GetGetMinSelectableDateHandler ()
		{
			if (cb_getMinSelectableDate == null)
				cb_getMinSelectableDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMinSelectableDate);
			return cb_getMinSelectableDate;
		}

		static IntPtr n_GetMinSelectableDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.MinSelectableDate);
		}
#pragma warning restore 0169

		IntPtr id_getMinSelectableDate;
		/// <summary>
		/// Kept separate from MinDate on the Java side; this wrapper only forwards
		/// getMinSelectableDate and does not compare the two.
		/// </summary>
		public unsafe global::Java.Util.Calendar? MinSelectableDate {
			get {
				if (id_getMinSelectableDate == IntPtr.Zero)
					id_getMinSelectableDate = JNIEnv.GetMethodID (class_ref, "getMinSelectableDate", "()Ljava/util/Calendar;");
				return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getMinSelectableDate), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getMinSelectableYear;
#pragma warning disable 0169
		static Delegate GetGetMinSelectableYearHandler ()
		{
			if (cb_getMinSelectableYear == null)
				cb_getMinSelectableYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinSelectableYear);
			return cb_getMinSelectableYear;
		}

		static int n_GetMinSelectableYear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MinSelectableYear;
		}
#pragma warning restore 0169

		IntPtr id_getMinSelectableYear;
		/// <summary>
		/// Forwards getMinSelectableYear as a plain int and applies no bounds here.
		/// </summary>
		public unsafe int MinSelectableYear {
			get {
				if (id_getMinSelectableYear == IntPtr.Zero)
					id_getMinSelectableYear = JNIEnv.GetMethodID (class_ref, "getMinSelectableYear", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getMinSelectableYear);
			}
		}

		static Delegate? cb_getMinYear;
#pragma warning disable 0169
		static Delegate GetGetMinYearHandler ()
		{
			if (cb_getMinYear == null)
				cb_getMinYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinYear);
			return cb_getMinYear;
		}

		static int n_GetMinYear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.MinYear;
		}
#pragma warning restore 0169

		IntPtr id_getMinYear;
		/// <summary>
		/// Forwards getMinYear, signature ()I, with the same per-instance ID caching.
		/// </summary>
		public unsafe int MinYear {
			get {
				if (id_getMinYear == IntPtr.Zero)
					id_getMinYear = JNIEnv.GetMethodID (class_ref, "getMinYear", "()I");
				return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_getMinYear);
			}
		}

		static Delegate? cb_getSelectedDay;
#pragma warning disable 0169
		static Delegate GetGetSelectedDayHandler ()
		{
			if (cb_getSelectedDay == null)
				cb_getSelectedDay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectedDay);
			return cb_getSelectedDay;
		}

		static IntPtr n_GetSelectedDay (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.SelectedDay);
		}
#pragma warning restore 0169

		IntPtr id_getSelectedDay;
		/// <summary>
		/// The $ in the JNI name marks CalendarDay as a class nested in MonthAdapter, and the
		/// result is wrapped as the nested managed type and may be null.
		/// </summary>
		public unsafe global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay? SelectedDay {
			get {
				if (id_getSelectedDay == IntPtr.Zero)
					id_getSelectedDay = JNIEnv.GetMethodID (class_ref, "getSelectedDay", "()Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;");
				return global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getSelectedDay), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate? cb_getHighlightedDays;
#pragma warning disable 0169
		static Delegate GetGetHighlightedDaysHandler ()
		{
			if (cb_getHighlightedDays == null)
				cb_getHighlightedDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHighlightedDays);
			return cb_getHighlightedDays;
		}

		static IntPtr n_GetHighlightedDays (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the managed array into a new Java Calendar array on every call and returns it
			// as a local reference the Java caller takes over.
			return JNIEnv.NewArray(__this.GetHighlightedDays ()!);
		}
#pragma warning restore 0169

		IntPtr id_getHighlightedDays;
		/// <summary>
		/// JNIEnv.GetArray copies the returned Java array into a managed Calendar array and takes
		/// over the local reference; elements may be null.
		/// </summary>
		public unsafe global::Java.Util.Calendar?[]? GetHighlightedDays ()
		{
			if (id_getHighlightedDays == IntPtr.Zero)
				id_getHighlightedDays = JNIEnv.GetMethodID (class_ref, "getHighlightedDays", "()[Ljava/util/Calendar;");
			return (global::Java.Util.Calendar?[]?) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getHighlightedDays), JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
		}

		static Delegate? cb_getSelectableDays;
#pragma warning disable 0169
		static Delegate GetGetSelectableDaysHandler ()
		{
			if (cb_getSelectableDays == null)
				cb_getSelectableDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectableDays);
			return cb_getSelectableDays;
		}

		static IntPtr n_GetSelectableDays (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same array copy as n_GetHighlightedDays, for the managed GetSelectableDays result.
			return JNIEnv.NewArray(__this.GetSelectableDays ()!);
		}
#pragma warning restore 0169

		IntPtr id_getSelectableDays;
		/// <summary>
		/// Same conversion as GetHighlightedDays, via getSelectableDays; each call produces a fresh
		/// managed array.
		/// </summary>
		public unsafe global::Java.Util.Calendar?[]? GetSelectableDays ()
		{
			if (id_getSelectableDays == IntPtr.Zero)
				id_getSelectableDays = JNIEnv.GetMethodID (class_ref, "getSelectableDays", "()[Ljava/util/Calendar;");
			return (global::Java.Util.Calendar?[]?) JNIEnv.GetArray (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getSelectableDays), JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
		}

		static Delegate? cb_onDayOfMonthSelected_III;
#pragma warning disable 0169
		static Delegate GetOnDayOfMonthSelected_IIIHandler ()
		{
			if (cb_onDayOfMonthSelected_III == null)
				cb_onDayOfMonthSelected_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int>) n_OnDayOfMonthSelected_III);
			return cb_onDayOfMonthSelected_III;
		}

		/// <summary>
		/// Forwards the three ints from Java unchanged and in the same order.
		/// </summary>
		static void n_OnDayOfMonthSelected_III (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDayOfMonthSelected (p0, p1, p2);
		}
#pragma warning restore 0169

		IntPtr id_onDayOfMonthSelected_III;
		public unsafe void OnDayOfMonthSelected (int p0, int p1, int p2)
		{
			if (id_onDayOfMonthSelected_III == IntPtr.Zero)
				id_onDayOfMonthSelected_III = JNIEnv.GetMethodID (class_ref, "onDayOfMonthSelected", "(III)V");
			// Three JValue slots on the stack, filled in the order of the (III)V signature;
			// swapping them changes which Java parameter gets which value.
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDayOfMonthSelected_III, __args);
		}

		static Delegate? cb_onDurationChanged_I;
#pragma warning disable 0169
		static Delegate GetOnDurationChanged_IHandler ()
		{
			if (cb_onDurationChanged_I == null)
				cb_onDurationChanged_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnDurationChanged_I);
			return cb_onDurationChanged_I;
		}

		/// <summary>
		/// Hands the single int from Java straight to the managed OnDurationChanged.
		/// </summary>
		static void n_OnDurationChanged_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnDurationChanged (p0);
		}
#pragma warning restore 0169

		IntPtr id_onDurationChanged_I;
		/// <summary>
		/// Sends one int to Java onDurationChanged, and no range check happens on this side.
		/// </summary>
		public unsafe void OnDurationChanged (int p0)
		{
			if (id_onDurationChanged_I == IntPtr.Zero)
				id_onDurationChanged_I = JNIEnv.GetMethodID (class_ref, "onDurationChanged", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onDurationChanged_I, __args);
		}

		static Delegate? cb_onYearSelected_I;
#pragma warning disable 0169
		static Delegate GetOnYearSelected_IHandler ()
		{
			if (cb_onYearSelected_I == null)
				cb_onYearSelected_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnYearSelected_I);
			return cb_onYearSelected_I;
		}

		/// <summary>
		/// Hands the single int from Java straight to the managed OnYearSelected.
		/// </summary>
		static void n_OnYearSelected_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OnYearSelected (p0);
		}
#pragma warning restore 0169

		IntPtr id_onYearSelected_I;
		/// <summary>
		/// Sends one int to Java onYearSelected, signature (I)V, and returns nothing.
		/// </summary>
		public unsafe void OnYearSelected (int p0)
		{
			if (id_onYearSelected_I == IntPtr.Zero)
				id_onYearSelected_I = JNIEnv.GetMethodID (class_ref, "onYearSelected", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_onYearSelected_I, __args);
		}

		static Delegate? cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
#pragma warning disable 0169
		static Delegate GetRegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler ()
		{
			if (cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == null)
				cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_);
			return cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		}

		static void n_RegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The listener reference belongs to the Java caller, so it is wrapped with
			// DoNotTransfer and not released here.
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterOnDateChangedListener (p0!);
		}
#pragma warning restore 0169

		IntPtr id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		/// <summary>
		/// Passes the listener's Java peer as the only argument of registerOnDateChangedListener.
		/// </summary>
		public unsafe void RegisterOnDateChangedListener (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener p0)
		{
			if (id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == IntPtr.Zero)
				id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNIEnv.GetMethodID (class_ref, "registerOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_, __args);
		}

		static Delegate? cb_tryVibrate;
#pragma warning disable 0169
		static Delegate GetTryVibrateHandler ()
		{
			if (cb_tryVibrate == null)
				cb_tryVibrate = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_TryVibrate);
			return cb_tryVibrate;
		}

		static void n_TryVibrate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Forwards a call that carries no arguments and returns nothing.
			__this.TryVibrate ();
		}
#pragma warning restore 0169

		IntPtr id_tryVibrate;
		public unsafe void TryVibrate ()
		{
			if (id_tryVibrate == IntPtr.Zero)
				id_tryVibrate = JNIEnv.GetMethodID (class_ref, "tryVibrate", "()V");
			// Void call with no argument array, matching signature ()V.
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_tryVibrate);
		}

		static Delegate? cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
#pragma warning disable 0169
		static Delegate GetUnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler ()
		{
			if (cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == null)
				cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_);
			return cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		}

		static void n_UnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController __this =  global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same borrowed-reference handling as in registration.
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener? p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterOnDateChangedListener (p0!);
		}
#pragma warning restore 0169

		IntPtr id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		/// <summary>
		/// Mirror of RegisterOnDateChangedListener for unregisterOnDateChangedListener, again
		/// passing the listener's Java peer as the only argument.
		/// </summary>
		public unsafe void UnregisterOnDateChangedListener (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener p0)
		{
			if (id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == IntPtr.Zero)
				id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNIEnv.GetMethodID (class_ref, "unregisterOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_, __args);
		}

		/// <summary>
		/// Looks up the interface class once when the type initializes. Validate checks every
		/// incoming handle against it, while member calls use the per-instance class_ref instead.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController");
	}
}

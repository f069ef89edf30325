/*
 * Exposes a Java date range picker dialog fragment to managed Android code by forwarding each
 * property and method through JNI to the Java class, and routes calls made on the Java side back
 * into managed overrides. Each instance member looks up its Java method ID once, caches it in a
 * static field, then calls virtually when the managed object is exactly this type, or nonvirtually
 * into the Java implementation when it is a managed subclass. Each virtual member also has a
 * lazily built delegate and an n_ callback that the runtime registers for Java subclasses, so a
 * call arriving from Java lands on the managed override. The DateSet event wraps the range-set
 * listener in an implementor object that the first subscription creates and hands to
 * SetOnDateSetListener, and that is cleared with SetOnDateSetListener(null) once no handlers
 * remain. Nested invoker classes wrap Java objects implementing the two listener interfaces so
 * managed code can call them without a managed peer.
 */
using System;
using Android.Runtime;

namespace Com.Dranebex.Smoothdaterangepicker.Date {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']"
	[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment", DoNotGenerateAcw=true)]
	public class SmoothDateRangePickerFragment : global::Android.App.DialogFragment, global::Android.Views.View.IOnClickListener, global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController {
		/// <summary>
		/// Cached JNI reference to the Java fragment class; stays zero until class_ref is first
		/// read, after which FindClass reuses it instead of searching again.
		/// </summary>
		static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID lookup and static call in this class resolves against this class
		/// reference, so it must be available before any Java member is called; the ref parameter
		/// lets FindClass fill java_class_handle on the first read and return the cached value
		/// later.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment", ref java_class_handle);
			}
		}

		/// <summary>
		/// Tells the runtime which Java class holds this type's own implementation; members pass it
		/// to the nonvirtual call path when the running object is a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Compared against GetType() in every instance member: equal means the object is exactly
		/// this wrapper and a plain virtual JNI call is used, otherwise the call is pinned to the
		/// Java implementation in ThresholdClass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (SmoothDateRangePickerFragment); }
		}

		/// <summary>
		/// Used when the runtime wraps an existing Java object; transfer says whether this wrapper
		/// takes ownership of the passed reference or only borrows it.
		/// </summary>
		protected SmoothDateRangePickerFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Method ID of the Java no-argument constructor, looked up once on the first construction
		/// of an exact instance and reused afterwards.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/constructor[@name='SmoothDateRangePickerFragment' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public SmoothDateRangePickerFragment () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor ran with IntPtr.Zero, so a non-zero Handle here means the Java
			// object already exists (for example, Java created it and the runtime is attaching
			// this managed peer), and creating a second Java object must be skipped.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// A managed subclass needs its own Java peer type so Java can call back into its
				// overrides; creating this class's Java type instead would leave the overrides
				// unreachable from Java.
				if (GetType () != typeof (SmoothDateRangePickerFragment)) {
					// Two-step creation: StartCreateInstance yields a local reference to a new
					// object of the Java type registered for the managed subclass, and SetHandle
					// takes ownership of that local reference.
					SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "()V"),
						JniHandleOwnership.TransferLocalRef);
					// Runs the Java no-argument constructor on the object just created; the return
					// skips the exact-type path below.
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// Only reached for an exact instance; the constructor ID is fetched on first use
				// and cached in id_ctor.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Same two-step creation as the subclass branch, but against this class and its
				// cached constructor ID, with SetHandle taking over the returned local reference.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the accent color getter callback, built once on first request and
		/// then reused.
		/// </summary>
		static Delegate cb_getAccentColor;
		/// <summary>
		/// Named in the Register attribute of AccentColor's getter; the runtime calls it when a
		/// Java subclass needs its getAccentColor bound to n_GetAccentColor.
		/// </summary>
		static Delegate GetGetAccentColorHandler ()
		{
			if (cb_getAccentColor == null)
				cb_getAccentColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAccentColor);
			return cb_getAccentColor;
		}

		/// <summary>
		/// Entry point when Java calls getAccentColor on a peer: it finds the managed object for
		/// native__this without taking over the borrowed reference, then reads the virtual
		/// AccentColor so a managed override answers.
		/// </summary>
		static int n_GetAccentColor (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AccentColor;
		}

		/// <summary>
		/// Cached delegate for the accent color setter callback, created lazily like the getter's.
		/// </summary>
		static Delegate cb_setAccentColor_I;
		static Delegate GetSetAccentColor_IHandler ()
		{
			if (cb_setAccentColor_I == null)
				cb_setAccentColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAccentColor_I);
			return cb_setAccentColor_I;
		}

		/// <summary>
		/// Java-to-managed path for setAccentColor: resolves the managed peer from the borrowed
		/// native__this reference and assigns p0 through the virtual property setter.
		/// </summary>
		static void n_SetAccentColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AccentColor = p0;
		}

		static IntPtr id_getAccentColor;
		static IntPtr id_setAccentColor_I;
		/// <summary>
		/// Integer accent color read and written through the Java getAccentColor and setAccentColor
		/// methods; each accessor looks up and caches its own method ID on first use.
		/// </summary>
		public virtual unsafe int AccentColor {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getAccentColor' and count(parameter)=0]"
			[Register ("getAccentColor", "()I", "GetGetAccentColorHandler")]
			get {
				// Lazy lookup of the getter ID against class_ref; later reads skip the JNI search.
				if (id_getAccentColor == IntPtr.Zero)
					id_getAccentColor = JNIEnv.GetMethodID (class_ref, "getAccentColor", "()I");
				try {

					// Example: a managed class deriving from this one that reads base.AccentColor
					// has GetType() different from ThresholdType, so the nonvirtual call runs this
					// class's Java getter instead of dispatching back to the derived override and
					// looping.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getAccentColor);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAccentColor", "()I"));
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setAccentColor' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register ("setAccentColor", "(I)V", "GetSetAccentColor_IHandler")]
			set {
				// Setter ID is cached separately from the getter's and looked up only on the first
				// assignment.
				if (id_setAccentColor_I == IntPtr.Zero)
					id_setAccentColor_I = JNIEnv.GetMethodID (class_ref, "setAccentColor", "(I)V");
				try {
					// One JValue slot on the stack for the single int argument; stackalloc needs
					// the unsafe property modifier and the slot lives only for this call.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Same exact-type test as the getter: a subclass assignment is pinned to the
					// Java setter in ThresholdClass so it does not re-enter a managed override.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setAccentColor_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAccentColor", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the first-day-of-week getter callback.
		/// </summary>
		static Delegate cb_getFirstDayOfWeek;
		static Delegate GetGetFirstDayOfWeekHandler ()
		{
			if (cb_getFirstDayOfWeek == null)
				cb_getFirstDayOfWeek = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetFirstDayOfWeek);
			return cb_getFirstDayOfWeek;
		}

		/// <summary>
		/// Called from Java when a peer's getFirstDayOfWeek runs; returns the value of the managed
		/// virtual property so an override answers Java.
		/// </summary>
		static int n_GetFirstDayOfWeek (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FirstDayOfWeek;
		}

		/// <summary>
		/// Read-only property, so only a getter ID is cached; changing the value goes through
		/// SetFirstDayOfWeek, which takes two ints.
		/// </summary>
		static IntPtr id_getFirstDayOfWeek;
		/// <summary>
		/// Integer returned by the Java getFirstDayOfWeek; the wrapper adds no range check and
		/// returns whatever the Java method gives.
		/// </summary>
		public virtual int FirstDayOfWeek {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getFirstDayOfWeek' and count(parameter)=0]"
			[Register ("getFirstDayOfWeek", "()I", "GetGetFirstDayOfWeekHandler")]
			get {
				// Method ID lookup on first read, cached for all later reads.
				if (id_getFirstDayOfWeek == IntPtr.Zero)
					id_getFirstDayOfWeek = JNIEnv.GetMethodID (class_ref, "getFirstDayOfWeek", "()I");
				try {

					// Exact instances call virtually; subclasses call the Java implementation
					// directly to avoid recursing into their own override.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getFirstDayOfWeek);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getFirstDayOfWeek", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the isThemeDark callback, created on first request.
		/// </summary>
		static Delegate cb_isThemeDark;
		static Delegate GetIsThemeDarkHandler ()
		{
			if (cb_isThemeDark == null)
				cb_isThemeDark = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsThemeDark);
			return cb_isThemeDark;
		}

		/// <summary>
		/// Java-to-managed bridge for isThemeDark; returns the managed property so an override in a
		/// subclass decides the value Java sees.
		/// </summary>
		static bool n_IsThemeDark (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsThemeDark;
		}

		/// <summary>
		/// Cached ID of the Java boolean method with signature ()Z.
		/// </summary>
		static IntPtr id_isThemeDark;
		/// <summary>
		/// Read-only here; SetThemeDark is the separate method that changes the value on the Java
		/// side.
		/// </summary>
		public virtual bool IsThemeDark {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='isThemeDark' and count(parameter)=0]"
			[Register ("isThemeDark", "()Z", "GetIsThemeDarkHandler")]
			get {
				// One-time lookup of the boolean getter's method ID.
				if (id_isThemeDark == IntPtr.Zero)
					id_isThemeDark = JNIEnv.GetMethodID (class_ref, "isThemeDark", "()Z");
				try {

					// Boolean results come back through CallBooleanMethod or
					// CallNonvirtualBooleanMethod depending on whether the object is exactly this
					// type.
					if (GetType () == ThresholdType)
						return JNIEnv.CallBooleanMethod  (Handle, id_isThemeDark);
					else
						return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isThemeDark", "()Z"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the maximum date getter callback.
		/// </summary>
		static Delegate cb_getMaxDate;
		static Delegate GetGetMaxDateHandler ()
		{
			if (cb_getMaxDate == null)
				cb_getMaxDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMaxDate);
			return cb_getMaxDate;
		}

		/// <summary>
		/// When Java asks a managed override for the maximum date, the managed Calendar is turned
		/// into a new local JNI reference that Java receives as the return value.
		/// </summary>
		static IntPtr n_GetMaxDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MaxDate);
		}

		/// <summary>
		/// Cached delegate for the maximum date setter callback taking one object argument.
		/// </summary>
		static Delegate cb_setMaxDate_Ljava_util_Calendar_;
		static Delegate GetSetMaxDate_Ljava_util_Calendar_Handler ()
		{
			if (cb_setMaxDate_Ljava_util_Calendar_ == null)
				cb_setMaxDate_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMaxDate_Ljava_util_Calendar_);
			return cb_setMaxDate_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Java-to-managed setter path: both the peer and the Calendar argument are looked up from
		/// borrowed references, so neither reference is taken over, before the virtual MaxDate
		/// setter runs.
		/// </summary>
		static void n_SetMaxDate_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Calendar p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MaxDate = p0;
		}

		/// <summary>
		/// Separate IDs for getMaxDate and setMaxDate, each filled on first use of its accessor.
		/// </summary>
		static IntPtr id_getMaxDate;
		static IntPtr id_setMaxDate_Ljava_util_Calendar_;
		/// <summary>
		/// Calendar upper bound read from and written to the Java object; the getter wraps whatever
		/// Calendar reference Java returns.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar MaxDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getMaxDate' and count(parameter)=0]"
			[Register ("getMaxDate", "()Ljava/util/Calendar;", "GetGetMaxDateHandler")]
			get {
				// First read looks up getMaxDate's ID against class_ref and caches it.
				if (id_getMaxDate == IntPtr.Zero)
					id_getMaxDate = JNIEnv.GetMethodID (class_ref, "getMaxDate", "()Ljava/util/Calendar;");
				try {

					// TransferLocalRef lets the returned wrapper take over the local reference
					// from the object call, so that reference is not left held after the call
					// returns.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallObjectMethod  (Handle, id_getMaxDate), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxDate", "()Ljava/util/Calendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setMaxDate' and count(parameter)=1 and parameter[1][@type='java.util.Calendar']]"
			[Register ("setMaxDate", "(Ljava/util/Calendar;)V", "GetSetMaxDate_Ljava_util_Calendar_Handler")]
			set {
				// Setter ID looked up once, on the first assignment.
				if (id_setMaxDate_Ljava_util_Calendar_ == IntPtr.Zero)
					id_setMaxDate_Ljava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "setMaxDate", "(Ljava/util/Calendar;)V");
				try {
					// Single argument slot holding the Calendar's JNI reference for setMaxDate.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Subclass assignments are routed nonvirtually to the Java setter so a managed
					// override that calls base does not call itself.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setMaxDate_Ljava_util_Calendar_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMaxDate", "(Ljava/util/Calendar;)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getMaxYear callback.
		/// </summary>
		static Delegate cb_getMaxYear;
		static Delegate GetGetMaxYearHandler ()
		{
			if (cb_getMaxYear == null)
				cb_getMaxYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMaxYear);
			return cb_getMaxYear;
		}

		/// <summary>
		/// Lets Java reach a managed override of MaxYear by resolving the peer and reading the
		/// virtual property.
		/// </summary>
		static int n_GetMaxYear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MaxYear;
		}

		static IntPtr id_getMaxYear;
		/// <summary>
		/// Integer maximum year from the Java getMaxYear method; there is no setter here, and
		/// SetYearRange is the method that takes a pair of years.
		/// </summary>
		public virtual int MaxYear {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getMaxYear' and count(parameter)=0]"
			[Register ("getMaxYear", "()I", "GetGetMaxYearHandler")]
			get {
				// Method ID cached after the first read.
				if (id_getMaxYear == IntPtr.Zero)
					id_getMaxYear = JNIEnv.GetMethodID (class_ref, "getMaxYear", "()I");
				try {

					// Plain virtual call for exact instances, nonvirtual call on ThresholdClass
					// for subclasses.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getMaxYear);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMaxYear", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getMinDate callback.
		/// </summary>
		static Delegate cb_getMinDate;
		static Delegate GetGetMinDateHandler ()
		{
			if (cb_getMinDate == null)
				cb_getMinDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMinDate);
			return cb_getMinDate;
		}

		/// <summary>
		/// Returns the managed override's Calendar to Java as a fresh local JNI reference.
		/// </summary>
		static IntPtr n_GetMinDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MinDate);
		}

		/// <summary>
		/// Cached delegate for the setMinDate callback.
		/// </summary>
		static Delegate cb_setMinDate_Ljava_util_Calendar_;
		static Delegate GetSetMinDate_Ljava_util_Calendar_Handler ()
		{
			if (cb_setMinDate_Ljava_util_Calendar_ == null)
				cb_setMinDate_Ljava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMinDate_Ljava_util_Calendar_);
			return cb_setMinDate_Ljava_util_Calendar_;
		}

		/// <summary>
		/// Resolves peer and Calendar argument from borrowed references, then assigns through the
		/// virtual MinDate setter so a managed override sees the value.
		/// </summary>
		static void n_SetMinDate_Ljava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Java.Util.Calendar p0 = global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.MinDate = p0;
		}

		/// <summary>
		/// Getter and setter IDs for the lower-bound Calendar, each cached independently.
		/// </summary>
		static IntPtr id_getMinDate;
		static IntPtr id_setMinDate_Ljava_util_Calendar_;
		/// <summary>
		/// Calendar lower bound stored on the Java object; mirrors MaxDate in how it reads, writes
		/// and caches IDs.
		/// </summary>
		public virtual unsafe global::Java.Util.Calendar MinDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getMinDate' and count(parameter)=0]"
			[Register ("getMinDate", "()Ljava/util/Calendar;", "GetGetMinDateHandler")]
			get {
				// Getter ID lookup on the first read only.
				if (id_getMinDate == IntPtr.Zero)
					id_getMinDate = JNIEnv.GetMethodID (class_ref, "getMinDate", "()Ljava/util/Calendar;");
				try {

					// The wrapper takes ownership of the local reference returned by getMinDate.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallObjectMethod  (Handle, id_getMinDate), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinDate", "()Ljava/util/Calendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setMinDate' and count(parameter)=1 and parameter[1][@type='java.util.Calendar']]"
			[Register ("setMinDate", "(Ljava/util/Calendar;)V", "GetSetMinDate_Ljava_util_Calendar_Handler")]
			set {
				// Setter ID cached on the first assignment.
				if (id_setMinDate_Ljava_util_Calendar_ == IntPtr.Zero)
					id_setMinDate_Ljava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "setMinDate", "(Ljava/util/Calendar;)V");
				try {
					// The Calendar is passed as a one-slot JValue array on the stack.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (value);
					// Exact-type check chooses virtual or nonvirtual dispatch for setMinDate.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setMinDate_Ljava_util_Calendar_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMinDate", "(Ljava/util/Calendar;)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getMinSelectableDate callback.
		/// </summary>
		static Delegate cb_getMinSelectableDate;
		static Delegate GetGetMinSelectableDateHandler ()
		{
			if (cb_getMinSelectableDate == null)
				cb_getMinSelectableDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMinSelectableDate);
			return cb_getMinSelectableDate;
		}

		/// <summary>
		/// Converts the managed override's result into a local JNI reference returned to Java.
		/// </summary>
		static IntPtr n_GetMinSelectableDate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.MinSelectableDate);
		}

		/// <summary>
		/// Only a getter exists for this value, so only one ID is cached.
		/// </summary>
		static IntPtr id_getMinSelectableDate;
		/// <summary>
		/// Read-only Calendar obtained from the Java getMinSelectableDate method; the wrapper sets
		/// nothing itself.
		/// </summary>
		public virtual global::Java.Util.Calendar MinSelectableDate {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getMinSelectableDate' and count(parameter)=0]"
			[Register ("getMinSelectableDate", "()Ljava/util/Calendar;", "GetGetMinSelectableDateHandler")]
			get {
				// First read caches the getter ID.
				if (id_getMinSelectableDate == IntPtr.Zero)
					id_getMinSelectableDate = JNIEnv.GetMethodID (class_ref, "getMinSelectableDate", "()Ljava/util/Calendar;");
				try {

					// The returned local reference is handed to the new Calendar wrapper through
					// TransferLocalRef.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallObjectMethod  (Handle, id_getMinSelectableDate), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.Calendar> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinSelectableDate", "()Ljava/util/Calendar;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getMinSelectableYear callback.
		/// </summary>
		static Delegate cb_getMinSelectableYear;
		static Delegate GetGetMinSelectableYearHandler ()
		{
			if (cb_getMinSelectableYear == null)
				cb_getMinSelectableYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinSelectableYear);
			return cb_getMinSelectableYear;
		}

		/// <summary>
		/// Java-facing bridge that reads the managed MinSelectableYear so a subclass can override
		/// it.
		/// </summary>
		static int n_GetMinSelectableYear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MinSelectableYear;
		}

		static IntPtr id_getMinSelectableYear;
		/// <summary>
		/// Integer read from getMinSelectableYear; no setter is bound here.
		/// </summary>
		public virtual int MinSelectableYear {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getMinSelectableYear' and count(parameter)=0]"
			[Register ("getMinSelectableYear", "()I", "GetGetMinSelectableYearHandler")]
			get {
				// Method ID looked up once and stored in the static field.
				if (id_getMinSelectableYear == IntPtr.Zero)
					id_getMinSelectableYear = JNIEnv.GetMethodID (class_ref, "getMinSelectableYear", "()I");
				try {

					// Virtual or nonvirtual int call chosen by the exact-type test.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getMinSelectableYear);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinSelectableYear", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getMinYear callback.
		/// </summary>
		static Delegate cb_getMinYear;
		static Delegate GetGetMinYearHandler ()
		{
			if (cb_getMinYear == null)
				cb_getMinYear = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMinYear);
			return cb_getMinYear;
		}

		/// <summary>
		/// Resolves the peer and returns its managed MinYear to the Java caller.
		/// </summary>
		static int n_GetMinYear (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.MinYear;
		}

		static IntPtr id_getMinYear;
		/// <summary>
		/// Integer minimum year from getMinYear; SetYearRange is the way to change it from this
		/// wrapper.
		/// </summary>
		public virtual int MinYear {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getMinYear' and count(parameter)=0]"
			[Register ("getMinYear", "()I", "GetGetMinYearHandler")]
			get {
				// First-read lookup of the ID, cached afterwards.
				if (id_getMinYear == IntPtr.Zero)
					id_getMinYear = JNIEnv.GetMethodID (class_ref, "getMinYear", "()I");
				try {

					// Same dispatch rule as the other getters: pin to the Java implementation when
					// running as a managed subclass.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod  (Handle, id_getMinYear);
					else
						return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMinYear", "()I"));
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the getSelectedDay callback.
		/// </summary>
		static Delegate cb_getSelectedDay;
		static Delegate GetGetSelectedDayHandler ()
		{
			if (cb_getSelectedDay == null)
				cb_getSelectedDay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectedDay);
			return cb_getSelectedDay;
		}

		/// <summary>
		/// Returns the managed SelectedDay to Java as a new local JNI reference.
		/// </summary>
		static IntPtr n_GetSelectedDay (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.SelectedDay);
		}

		/// <summary>
		/// Cached ID whose signature names the nested Java type MonthAdapter$CalendarDay as the
		/// return type.
		/// </summary>
		static IntPtr id_getSelectedDay;
		/// <summary>
		/// Read-only value whose Java type is the nested CalendarDay class of MonthAdapter; the
		/// wrapper only converts the returned reference.
		/// </summary>
		public virtual global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay SelectedDay {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getSelectedDay' and count(parameter)=0]"
			[Register ("getSelectedDay", "()Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;", "GetGetSelectedDayHandler")]
			get {
				// Lookup uses the full JNI signature, including the $ form for the nested class,
				// and is cached after the first read.
				if (id_getSelectedDay == IntPtr.Zero)
					id_getSelectedDay = JNIEnv.GetMethodID (class_ref, "getSelectedDay", "()Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;");
				try {

					// The object reference returned by Java is wrapped as a CalendarDay, with the
					// wrapper taking over the local reference.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay> (JNIEnv.CallObjectMethod  (Handle, id_getSelectedDay), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSelectedDay", "()Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;")), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for the dismissOnPause callback.
		/// </summary>
		static Delegate cb_dismissOnPause_Z;
		static Delegate GetDismissOnPause_ZHandler ()
		{
			if (cb_dismissOnPause_Z == null)
				cb_dismissOnPause_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_DismissOnPause_Z);
			return cb_dismissOnPause_Z;
		}

		/// <summary>
		/// Java-to-managed path for dismissOnPause: forwards the boolean to the virtual managed
		/// method.
		/// </summary>
		static void n_DismissOnPause_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DismissOnPause (p0);
		}

		/// <summary>
		/// Cached ID for the (Z)V method, filled on the first call.
		/// </summary>
		static IntPtr id_dismissOnPause_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='dismissOnPause' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("dismissOnPause", "(Z)V", "GetDismissOnPause_ZHandler")]
		public virtual unsafe void DismissOnPause (bool p0)
		{
			// First call looks up the ID; later calls reuse it.
			if (id_dismissOnPause_Z == IntPtr.Zero)
				id_dismissOnPause_Z = JNIEnv.GetMethodID (class_ref, "dismissOnPause", "(Z)V");
			try {
				// The bool argument is packed into one JValue on the stack before the call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Subclass calls go nonvirtually to the Java implementation so an override that
				// calls base does not recurse.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_dismissOnPause_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "dismissOnPause", "(Z)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the getHighlightedDays callback.
		/// </summary>
		static Delegate cb_getHighlightedDays;
		static Delegate GetGetHighlightedDaysHandler ()
		{
			if (cb_getHighlightedDays == null)
				cb_getHighlightedDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetHighlightedDays);
			return cb_getHighlightedDays;
		}

		/// <summary>
		/// NewArray builds a new Java Calendar array from the managed result, and that array's
		/// reference is what Java receives.
		/// </summary>
		static IntPtr n_GetHighlightedDays (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetHighlightedDays ());
		}

		/// <summary>
		/// Cached ID for the method returning a Java Calendar array.
		/// </summary>
		static IntPtr id_getHighlightedDays;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getHighlightedDays' and count(parameter)=0]"
		[Register ("getHighlightedDays", "()[Ljava/util/Calendar;", "GetGetHighlightedDaysHandler")]
		public virtual unsafe global::Java.Util.Calendar[] GetHighlightedDays ()
		{
			// ID lookup happens once; the signature ()[Ljava/util/Calendar; marks an array of
			// Calendar objects as the result.
			if (id_getHighlightedDays == IntPtr.Zero)
				id_getHighlightedDays = JNIEnv.GetMethodID (class_ref, "getHighlightedDays", "()[Ljava/util/Calendar;");
			try {
				// GetArray converts the returned Java array into a managed Calendar[] while taking
				// over the local reference; the cast is needed because GetArray returns a general
				// array type.
				if (GetType () == ThresholdType)
					return (global::Java.Util.Calendar[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_getHighlightedDays), JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
				else
					return (global::Java.Util.Calendar[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getHighlightedDays", "()[Ljava/util/Calendar;")), JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the getSelectableDays callback.
		/// </summary>
		static Delegate cb_getSelectableDays;
		static Delegate GetGetSelectableDaysHandler ()
		{
			if (cb_getSelectableDays == null)
				cb_getSelectableDays = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSelectableDays);
			return cb_getSelectableDays;
		}

		/// <summary>
		/// Turns the managed override's Calendar[] into a Java array reference for the caller.
		/// </summary>
		static IntPtr n_GetSelectableDays (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetSelectableDays ());
		}

		/// <summary>
		/// Cached ID for getSelectableDays, looked up on first use.
		/// </summary>
		static IntPtr id_getSelectableDays;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='getSelectableDays' and count(parameter)=0]"
		[Register ("getSelectableDays", "()[Ljava/util/Calendar;", "GetGetSelectableDaysHandler")]
		public virtual unsafe global::Java.Util.Calendar[] GetSelectableDays ()
		{
			// One-time lookup for the array-returning method.
			if (id_getSelectableDays == IntPtr.Zero)
				id_getSelectableDays = JNIEnv.GetMethodID (class_ref, "getSelectableDays", "()[Ljava/util/Calendar;");
			try {
				// Same conversion as GetHighlightedDays: the Java array becomes a managed
				// Calendar[] and its local reference is taken over.
				if (GetType () == ThresholdType)
					return (global::Java.Util.Calendar[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod  (Handle, id_getSelectableDays), JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
				else
					return (global::Java.Util.Calendar[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getSelectableDays", "()[Ljava/util/Calendar;")), JniHandleOwnership.TransferLocalRef, typeof (global::Java.Util.Calendar));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the four-argument initialize callback; the long name follows the JNI
		/// signature of the listener-plus-three-int overload.
		/// </summary>
		static Delegate cb_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III;
		static Delegate GetInitialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_IIIHandler ()
		{
			if (cb_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III == null)
				cb_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int>) n_Initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III);
			return cb_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III;
		}

		/// <summary>
		/// Called from Java with a listener reference and three ints; the listener is wrapped from
		/// a borrowed reference and all four values go to the virtual managed Initialize.
		/// </summary>
		static void n_Initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Initialize (p0, p1, p2, p3);
		}

		/// <summary>
		/// Cached ID for initialize with one listener and three int parameters.
		/// </summary>
		static IntPtr id_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='initialize' and count(parameter)=4 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateRangeSetListener'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("initialize", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;III)V", "GetInitialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_IIIHandler")]
		public virtual unsafe void Initialize (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener p0, int p1, int p2, int p3)
		{
			// ID looked up once against class_ref with the full four-parameter signature.
			if (id_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III == IntPtr.Zero)
				id_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III = JNIEnv.GetMethodID (class_ref, "initialize", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;III)V");
			try {
				// Four JValue slots: slot 0 holds the listener reference, slots 1 to 3 hold p1, p2
				// and p3 in that order, which must match the III in the signature.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// Virtual dispatch for exact instances; a subclass calling base reaches the Java
				// implementation directly.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_initialize_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "initialize", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;III)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached static method ID for the one-argument newInstance factory.
		/// </summary>
		static IntPtr id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='newInstance' and count(parameter)=1 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateRangeSetListener']]"
		[Register ("newInstance", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;)Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment;", "")]
		public static unsafe global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment NewInstance (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener p0)
		{
			// GetStaticMethodID is used because newInstance is a static Java method; the ID is
			// fetched on first call.
			if (id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_ == IntPtr.Zero)
				id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_ = JNIEnv.GetStaticMethodID (class_ref, "newInstance", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;)Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment;");
			try {
				// The listener is the single argument in a one-slot stack buffer.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// A static call has no receiver, so there is no exact-type test; the returned
				// fragment reference is wrapped with TransferLocalRef so the wrapper owns it.
				global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __ret = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (JNIEnv.CallStaticObjectMethod  (class_ref, id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Separate cached ID for the four-argument newInstance overload, since the two overloads
		/// have different signatures.
		/// </summary>
		static IntPtr id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='newInstance' and count(parameter)=4 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateRangeSetListener'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("newInstance", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;III)Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment;", "")]
		public static unsafe global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment NewInstance (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener p0, int p1, int p2, int p3)
		{
			// Static lookup of the overload taking a listener and three ints, cached after the
			// first call.
			if (id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III == IntPtr.Zero)
				id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III = JNIEnv.GetStaticMethodID (class_ref, "newInstance", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;III)Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment;");
			try {
				// Arguments are laid out listener first, then p1, p2 and p3, matching the
				// signature order.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				// The new fragment is returned as a managed wrapper owning the local reference
				// from the static call.
				global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __ret = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (JNIEnv.CallStaticObjectMethod  (class_ref, id_newInstance_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_III, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the onClick callback that backs the View.IOnClickListener interface
		/// this class declares.
		/// </summary>
		static Delegate cb_onClick_Landroid_view_View_;
		static Delegate GetOnClick_Landroid_view_View_Handler ()
		{
			if (cb_onClick_Landroid_view_View_ == null)
				cb_onClick_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnClick_Landroid_view_View_);
			return cb_onClick_Landroid_view_View_;
		}

		/// <summary>
		/// Java-to-managed path for a click: wraps the clicked View from a borrowed reference and
		/// calls the virtual OnClick.
		/// </summary>
		static void n_OnClick_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnClick (p0);
		}

		/// <summary>
		/// Cached ID for onClick taking an android.view.View.
		/// </summary>
		static IntPtr id_onClick_Landroid_view_View_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='onClick' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onClick", "(Landroid/view/View;)V", "GetOnClick_Landroid_view_View_Handler")]
		public virtual unsafe void OnClick (global::Android.Views.View p0)
		{
			// One-time lookup of onClick's ID.
			if (id_onClick_Landroid_view_View_ == IntPtr.Zero)
				id_onClick_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "onClick", "(Landroid/view/View;)V");
			try {
				// The View is passed as the only argument slot.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Exact instances call virtually; subclasses are pinned to the Java implementation
				// to avoid calling their own override again.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onClick_Landroid_view_View_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onClick", "(Landroid/view/View;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the three-int onDayOfMonthSelected callback.
		/// </summary>
		static Delegate cb_onDayOfMonthSelected_III;
		static Delegate GetOnDayOfMonthSelected_IIIHandler ()
		{
			if (cb_onDayOfMonthSelected_III == null)
				cb_onDayOfMonthSelected_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int>) n_OnDayOfMonthSelected_III);
			return cb_onDayOfMonthSelected_III;
		}

		/// <summary>
		/// Receives three ints from Java and passes them unchanged, in order, to the virtual
		/// managed method.
		/// </summary>
		static void n_OnDayOfMonthSelected_III (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDayOfMonthSelected (p0, p1, p2);
		}

		/// <summary>
		/// Cached ID for the (III)V method.
		/// </summary>
		static IntPtr id_onDayOfMonthSelected_III;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='onDayOfMonthSelected' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
		[Register ("onDayOfMonthSelected", "(III)V", "GetOnDayOfMonthSelected_IIIHandler")]
		public virtual unsafe void OnDayOfMonthSelected (int p0, int p1, int p2)
		{
			// Method ID fetched once and kept in the static field.
			if (id_onDayOfMonthSelected_III == IntPtr.Zero)
				id_onDayOfMonthSelected_III = JNIEnv.GetMethodID (class_ref, "onDayOfMonthSelected", "(III)V");
			try {
				// Three stack slots holding p0, p1 and p2 in signature order.
				JValue* __args = stackalloc JValue [3];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				// Dispatch choice follows the shared ThresholdType comparison.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onDayOfMonthSelected_III, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDayOfMonthSelected", "(III)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the onDurationChanged callback.
		/// </summary>
		static Delegate cb_onDurationChanged_I;
		static Delegate GetOnDurationChanged_IHandler ()
		{
			if (cb_onDurationChanged_I == null)
				cb_onDurationChanged_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnDurationChanged_I);
			return cb_onDurationChanged_I;
		}

		/// <summary>
		/// Forwards the int from Java to the virtual managed OnDurationChanged.
		/// </summary>
		static void n_OnDurationChanged_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDurationChanged (p0);
		}

		/// <summary>
		/// Cached ID for onDurationChanged with one int parameter.
		/// </summary>
		static IntPtr id_onDurationChanged_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='onDurationChanged' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onDurationChanged", "(I)V", "GetOnDurationChanged_IHandler")]
		public virtual unsafe void OnDurationChanged (int p0)
		{
			// First call looks up and stores the ID.
			if (id_onDurationChanged_I == IntPtr.Zero)
				id_onDurationChanged_I = JNIEnv.GetMethodID (class_ref, "onDurationChanged", "(I)V");
			try {
				// The single int argument is wrapped into one stack slot.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Virtual call for an exact instance, nonvirtual for a managed subclass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onDurationChanged_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDurationChanged", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the onYearSelected callback.
		/// </summary>
		static Delegate cb_onYearSelected_I;
		static Delegate GetOnYearSelected_IHandler ()
		{
			if (cb_onYearSelected_I == null)
				cb_onYearSelected_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_OnYearSelected_I);
			return cb_onYearSelected_I;
		}

		/// <summary>
		/// Java-to-managed path carrying one int into the virtual OnYearSelected.
		/// </summary>
		static void n_OnYearSelected_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnYearSelected (p0);
		}

		/// <summary>
		/// Cached ID for onYearSelected(int).
		/// </summary>
		static IntPtr id_onYearSelected_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='onYearSelected' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("onYearSelected", "(I)V", "GetOnYearSelected_IHandler")]
		public virtual unsafe void OnYearSelected (int p0)
		{
			// Lookup runs only while the cached ID is still zero.
			if (id_onYearSelected_I == IntPtr.Zero)
				id_onYearSelected_I = JNIEnv.GetMethodID (class_ref, "onYearSelected", "(I)V");
			try {
				// One stack slot for the int argument.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Same dispatch rule as the other void methods of this class.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onYearSelected_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onYearSelected", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for registerOnDateChangedListener.
		/// </summary>
		static Delegate cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		static Delegate GetRegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler ()
		{
			if (cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == null)
				cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_);
			return cb_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		}

		/// <summary>
		/// Wraps the incoming listener reference without taking ownership and passes it to the
		/// virtual managed method.
		/// </summary>
		static void n_RegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterOnDateChangedListener (p0);
		}

		/// <summary>
		/// Cached ID for registering a date-changed listener.
		/// </summary>
		static IntPtr id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='registerOnDateChangedListener' and count(parameter)=1 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateChangedListener']]"
		[Register ("registerOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V", "GetRegisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler")]
		public virtual unsafe void RegisterOnDateChangedListener (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener p0)
		{
			// Signature lookup uses the nested Java interface OnDateChangedListener; the result is
			// cached.
			if (id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == IntPtr.Zero)
				id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNIEnv.GetMethodID (class_ref, "registerOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V");
			try {
				// The listener object's JNI reference is the single argument.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Subclass calls go straight to the Java implementation so a managed override that
				// calls base does not recurse.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_registerOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "registerOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for setDurationViewVisible.
		/// </summary>
		static Delegate cb_setDurationViewVisible_Z;
		static Delegate GetSetDurationViewVisible_ZHandler ()
		{
			if (cb_setDurationViewVisible_Z == null)
				cb_setDurationViewVisible_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetDurationViewVisible_Z);
			return cb_setDurationViewVisible_Z;
		}

		/// <summary>
		/// Forwards Java's boolean to the virtual managed SetDurationViewVisible.
		/// </summary>
		static void n_SetDurationViewVisible_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetDurationViewVisible (p0);
		}

		/// <summary>
		/// Cached ID for setDurationViewVisible(boolean).
		/// </summary>
		static IntPtr id_setDurationViewVisible_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setDurationViewVisible' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setDurationViewVisible", "(Z)V", "GetSetDurationViewVisible_ZHandler")]
		public virtual unsafe void SetDurationViewVisible (bool p0)
		{
			// One-time ID lookup for the (Z)V method.
			if (id_setDurationViewVisible_Z == IntPtr.Zero)
				id_setDurationViewVisible_Z = JNIEnv.GetMethodID (class_ref, "setDurationViewVisible", "(Z)V");
			try {
				// The bool is packed into a single JValue.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Virtual versus nonvirtual dispatch as in the other setters.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setDurationViewVisible_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setDurationViewVisible", "(Z)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the two-int setFirstDayOfWeek callback.
		/// </summary>
		static Delegate cb_setFirstDayOfWeek_II;
		static Delegate GetSetFirstDayOfWeek_IIHandler ()
		{
			if (cb_setFirstDayOfWeek_II == null)
				cb_setFirstDayOfWeek_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetFirstDayOfWeek_II);
			return cb_setFirstDayOfWeek_II;
		}

		/// <summary>
		/// Passes both ints from Java, in order, to the managed SetFirstDayOfWeek.
		/// </summary>
		static void n_SetFirstDayOfWeek_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFirstDayOfWeek (p0, p1);
		}

		/// <summary>
		/// Cached ID for setFirstDayOfWeek(int, int); this is a separate method and not the setter
		/// of the read-only FirstDayOfWeek property.
		/// </summary>
		static IntPtr id_setFirstDayOfWeek_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setFirstDayOfWeek' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setFirstDayOfWeek", "(II)V", "GetSetFirstDayOfWeek_IIHandler")]
		public virtual unsafe void SetFirstDayOfWeek (int p0, int p1)
		{
			// Method ID looked up on first call.
			if (id_setFirstDayOfWeek_II == IntPtr.Zero)
				id_setFirstDayOfWeek_II = JNIEnv.GetMethodID (class_ref, "setFirstDayOfWeek", "(II)V");
			try {
				// Two stack slots, p0 then p1, matching the (II)V signature.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Exact-type check picks the dispatch path.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFirstDayOfWeek_II, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFirstDayOfWeek", "(II)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the Calendar-array setter callback.
		/// </summary>
		static Delegate cb_setHighlightedDays_arrayLjava_util_Calendar_;
		static Delegate GetSetHighlightedDays_arrayLjava_util_Calendar_Handler ()
		{
			if (cb_setHighlightedDays_arrayLjava_util_Calendar_ == null)
				cb_setHighlightedDays_arrayLjava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetHighlightedDays_arrayLjava_util_Calendar_);
			return cb_setHighlightedDays_arrayLjava_util_Calendar_;
		}

		/// <summary>
		/// Entry point when Java passes a Calendar array to a managed override of
		/// SetHighlightedDays.
		/// </summary>
		static void n_SetHighlightedDays_arrayLjava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// GetArray copies the Java array's elements into a new managed Calendar[] without
			// taking over the borrowed array reference.
			global::Java.Util.Calendar[] p0 = (global::Java.Util.Calendar[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Util.Calendar));
			// The managed override receives the copied array; any element it replaces exists only
			// in the managed copy until written back.
			__this.SetHighlightedDays (p0);
			// Writes the managed array's elements back into the Java array so element changes made
			// by the override are visible to the Java caller; skipped when the incoming array
			// converted to null.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		/// <summary>
		/// Cached ID for setHighlightedDays taking a Calendar array.
		/// </summary>
		static IntPtr id_setHighlightedDays_arrayLjava_util_Calendar_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setHighlightedDays' and count(parameter)=1 and parameter[1][@type='java.util.Calendar[]']]"
		[Register ("setHighlightedDays", "([Ljava/util/Calendar;)V", "GetSetHighlightedDays_arrayLjava_util_Calendar_Handler")]
		public virtual unsafe void SetHighlightedDays (global::Java.Util.Calendar[] p0)
		{
			// ID lookup happens once, on the first call.
			if (id_setHighlightedDays_arrayLjava_util_Calendar_ == IntPtr.Zero)
				id_setHighlightedDays_arrayLjava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "setHighlightedDays", "([Ljava/util/Calendar;)V");
			// NewArray builds a Java array holding the elements of the managed array; its local
			// reference is the argument passed to Java.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// The array reference occupies the single argument slot.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Dispatch follows the shared exact-type rule.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setHighlightedDays_arrayLjava_util_Calendar_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHighlightedDays", "([Ljava/util/Calendar;)V"), __args);
			} finally {
				// Runs even when the Java call throws: for a non-null input, element changes Java
				// made are copied back into the managed array, then the temporary Java array's
				// local reference is released.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the setOnCancelListener callback.
		/// </summary>
		static Delegate cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_;
		static Delegate GetSetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_Handler ()
		{
			if (cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ == null)
				cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_);
			return cb_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_;
		}

		/// <summary>
		/// Wraps the Android cancel listener from a borrowed reference and calls the virtual
		/// managed setter.
		/// </summary>
		static void n_SetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.IDialogInterfaceOnCancelListener p0 = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnCancelListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnCancelListener (p0);
		}

		/// <summary>
		/// Cached ID for setOnCancelListener taking DialogInterface.OnCancelListener.
		/// </summary>
		static IntPtr id_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setOnCancelListener' and count(parameter)=1 and parameter[1][@type='android.content.DialogInterface.OnCancelListener']]"
		[Register ("setOnCancelListener", "(Landroid/content/DialogInterface$OnCancelListener;)V", "GetSetOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_Handler")]
		public virtual unsafe void SetOnCancelListener (global::Android.Content.IDialogInterfaceOnCancelListener p0)
		{
			// Lookup uses the nested interface's $ form in the signature and is cached.
			if (id_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ == IntPtr.Zero)
				id_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_ = JNIEnv.GetMethodID (class_ref, "setOnCancelListener", "(Landroid/content/DialogInterface$OnCancelListener;)V");
			try {
				// The listener reference is passed as the single argument.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Subclasses call the Java implementation nonvirtually to avoid recursing into
				// their override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setOnCancelListener_Landroid_content_DialogInterface_OnCancelListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnCancelListener", "(Landroid/content/DialogInterface$OnCancelListener;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the setOnDateSetListener callback.
		/// </summary>
		static Delegate cb_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_;
		static Delegate GetSetOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_Handler ()
		{
			if (cb_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_ == null)
				cb_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_);
			return cb_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_;
		}

		/// <summary>
		/// Forwards a range-set listener from Java to the virtual managed SetOnDateSetListener.
		/// </summary>
		static void n_SetOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDateSetListener (p0);
		}

		/// <summary>
		/// Cached ID for setOnDateSetListener; the DateSet event also uses this method to attach
		/// and detach its implementor.
		/// </summary>
		static IntPtr id_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setOnDateSetListener' and count(parameter)=1 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateRangeSetListener']]"
		[Register ("setOnDateSetListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;)V", "GetSetOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_Handler")]
		public virtual unsafe void SetOnDateSetListener (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener p0)
		{
			// One-time lookup with the OnDateRangeSetListener signature.
			if (id_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_ == IntPtr.Zero)
				id_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_ = JNIEnv.GetMethodID (class_ref, "setOnDateSetListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;)V");
			try {
				// The listener, which may be the DateSet implementor, is passed as the single
				// argument.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Exact instances dispatch virtually; managed subclasses are pinned to the Java
				// method.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setOnDateSetListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateRangeSetListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnDateSetListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the setOnDismissListener callback.
		/// </summary>
		static Delegate cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
		static Delegate GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler ()
		{
			if (cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ == null)
				cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_);
			return cb_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
		}

		/// <summary>
		/// Wraps the dismiss listener and forwards it to the virtual managed method.
		/// </summary>
		static void n_SetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.IDialogInterfaceOnDismissListener p0 = global::Java.Lang.Object.GetObject<global::Android.Content.IDialogInterfaceOnDismissListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetOnDismissListener (p0);
		}

		/// <summary>
		/// Cached ID for setOnDismissListener taking DialogInterface.OnDismissListener.
		/// </summary>
		static IntPtr id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setOnDismissListener' and count(parameter)=1 and parameter[1][@type='android.content.DialogInterface.OnDismissListener']]"
		[Register ("setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)V", "GetSetOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_Handler")]
		public virtual unsafe void SetOnDismissListener (global::Android.Content.IDialogInterfaceOnDismissListener p0)
		{
			// ID fetched once and reused.
			if (id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ == IntPtr.Zero)
				id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_ = JNIEnv.GetMethodID (class_ref, "setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)V");
			try {
				// One argument slot for the listener reference.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Same dispatch rule as the cancel listener setter.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setOnDismissListener_Landroid_content_DialogInterface_OnDismissListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setOnDismissListener", "(Landroid/content/DialogInterface$OnDismissListener;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the selectable-days array setter callback.
		/// </summary>
		static Delegate cb_setSelectableDays_arrayLjava_util_Calendar_;
		static Delegate GetSetSelectableDays_arrayLjava_util_Calendar_Handler ()
		{
			if (cb_setSelectableDays_arrayLjava_util_Calendar_ == null)
				cb_setSelectableDays_arrayLjava_util_Calendar_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetSelectableDays_arrayLjava_util_Calendar_);
			return cb_setSelectableDays_arrayLjava_util_Calendar_;
		}

		/// <summary>
		/// Java-to-managed path for a Calendar array, mirroring n_SetHighlightedDays.
		/// </summary>
		static void n_SetSelectableDays_arrayLjava_util_Calendar_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java array is copied into a managed Calendar[] while the caller keeps its
			// reference.
			global::Java.Util.Calendar[] p0 = (global::Java.Util.Calendar[]) JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (global::Java.Util.Calendar));
			__this.SetSelectableDays (p0);
			// Copies element changes made by a managed override back into the caller's Java array
			// when the array converted to non-null.
			if (p0 != null)
				JNIEnv.CopyArray (p0, native_p0);
		}

		/// <summary>
		/// Cached ID for setSelectableDays taking a Calendar array.
		/// </summary>
		static IntPtr id_setSelectableDays_arrayLjava_util_Calendar_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setSelectableDays' and count(parameter)=1 and parameter[1][@type='java.util.Calendar[]']]"
		[Register ("setSelectableDays", "([Ljava/util/Calendar;)V", "GetSetSelectableDays_arrayLjava_util_Calendar_Handler")]
		public virtual unsafe void SetSelectableDays (global::Java.Util.Calendar[] p0)
		{
			// First call looks up and caches the ID.
			if (id_setSelectableDays_arrayLjava_util_Calendar_ == IntPtr.Zero)
				id_setSelectableDays_arrayLjava_util_Calendar_ = JNIEnv.GetMethodID (class_ref, "setSelectableDays", "([Ljava/util/Calendar;)V");
			// Temporary Java array built from the managed elements for the duration of the call.
			IntPtr native_p0 = JNIEnv.NewArray (p0);
			try {
				// The temporary array's reference is the only argument.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// Exact-type test chooses the dispatch path.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setSelectableDays_arrayLjava_util_Calendar_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setSelectableDays", "([Ljava/util/Calendar;)V"), __args);
			} finally {
				// In the finally block, for non-null input, Java-side element changes flow back
				// into the managed array before the temporary local reference is deleted.
				if (p0 != null) {
					JNIEnv.CopyArray (native_p0, p0);
					JNIEnv.DeleteLocalRef (native_p0);
				}
			}
		}

		/// <summary>
		/// Cached delegate for the setThemeDark callback.
		/// </summary>
		static Delegate cb_setThemeDark_Z;
		static Delegate GetSetThemeDark_ZHandler ()
		{
			if (cb_setThemeDark_Z == null)
				cb_setThemeDark_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetThemeDark_Z);
			return cb_setThemeDark_Z;
		}

		/// <summary>
		/// Passes Java's boolean to the virtual managed SetThemeDark.
		/// </summary>
		static void n_SetThemeDark_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetThemeDark (p0);
		}

		/// <summary>
		/// Cached ID for setThemeDark(boolean); the current value is read back through IsThemeDark.
		/// </summary>
		static IntPtr id_setThemeDark_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setThemeDark' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("setThemeDark", "(Z)V", "GetSetThemeDark_ZHandler")]
		public virtual unsafe void SetThemeDark (bool p0)
		{
			// Lookup runs once.
			if (id_setThemeDark_Z == IntPtr.Zero)
				id_setThemeDark_Z = JNIEnv.GetMethodID (class_ref, "setThemeDark", "(Z)V");
			try {
				// One stack slot for the bool.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Subclass calls are routed nonvirtually to the Java setter.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setThemeDark_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setThemeDark", "(Z)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the two-int setYearRange callback.
		/// </summary>
		static Delegate cb_setYearRange_II;
		static Delegate GetSetYearRange_IIHandler ()
		{
			if (cb_setYearRange_II == null)
				cb_setYearRange_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetYearRange_II);
			return cb_setYearRange_II;
		}

		/// <summary>
		/// Forwards both ints from Java in their original order.
		/// </summary>
		static void n_SetYearRange_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetYearRange (p0, p1);
		}

		/// <summary>
		/// Cached ID for setYearRange(int, int).
		/// </summary>
		static IntPtr id_setYearRange_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='setYearRange' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[Register ("setYearRange", "(II)V", "GetSetYearRange_IIHandler")]
		public virtual unsafe void SetYearRange (int p0, int p1)
		{
			// First call looks up and caches the ID.
			if (id_setYearRange_II == IntPtr.Zero)
				id_setYearRange_II = JNIEnv.GetMethodID (class_ref, "setYearRange", "(II)V");
			try {
				// Two slots: p0 first, then p1, as the (II)V signature requires.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Dispatch follows the shared exact-type comparison.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setYearRange_II, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setYearRange", "(II)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the argument-free tryVibrate callback.
		/// </summary>
		static Delegate cb_tryVibrate;
		static Delegate GetTryVibrateHandler ()
		{
			if (cb_tryVibrate == null)
				cb_tryVibrate = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_TryVibrate);
			return cb_tryVibrate;
		}

		/// <summary>
		/// Resolves the managed peer and calls its virtual TryVibrate.
		/// </summary>
		static void n_TryVibrate (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.TryVibrate ();
		}

		/// <summary>
		/// Cached ID for tryVibrate with signature ()V.
		/// </summary>
		static IntPtr id_tryVibrate;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='tryVibrate' and count(parameter)=0]"
		[Register ("tryVibrate", "()V", "GetTryVibrateHandler")]
		public virtual void TryVibrate ()
		{
			// ID looked up on the first call.
			if (id_tryVibrate == IntPtr.Zero)
				id_tryVibrate = JNIEnv.GetMethodID (class_ref, "tryVibrate", "()V");
			try {

				// The argument-free overloads of CallVoidMethod and CallNonvirtualVoidMethod are
				// used.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_tryVibrate);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "tryVibrate", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for unregisterOnDateChangedListener.
		/// </summary>
		static Delegate cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		static Delegate GetUnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler ()
		{
			if (cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == null)
				cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_UnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_);
			return cb_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		}

		/// <summary>
		/// Wraps the listener reference without owning it and calls the virtual managed method.
		/// </summary>
		static void n_UnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterOnDateChangedListener (p0);
		}

		/// <summary>
		/// Cached ID for removing a date-changed listener.
		/// </summary>
		static IntPtr id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='unregisterOnDateChangedListener' and count(parameter)=1 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateChangedListener']]"
		[Register ("unregisterOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V", "GetUnregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_Handler")]
		public virtual unsafe void UnregisterOnDateChangedListener (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener p0)
		{
			// Lookup with the OnDateChangedListener signature, cached after the first call.
			if (id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ == IntPtr.Zero)
				id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_ = JNIEnv.GetMethodID (class_ref, "unregisterOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V");
			try {
				// The listener reference passed to Java to identify which listener to remove.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Subclasses reach the Java implementation directly instead of their override.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_unregisterOnDateChangedListener_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_OnDateChangedListener_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "unregisterOnDateChangedListener", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the vibrate(boolean) callback.
		/// </summary>
		static Delegate cb_vibrate_Z;
		static Delegate GetVibrate_ZHandler ()
		{
			if (cb_vibrate_Z == null)
				cb_vibrate_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_Vibrate_Z);
			return cb_vibrate_Z;
		}

		/// <summary>
		/// Forwards Java's boolean to the virtual managed Vibrate.
		/// </summary>
		static void n_Vibrate_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Vibrate (p0);
		}

		/// <summary>
		/// Cached ID for vibrate with signature (Z)V, separate from the argument-free tryVibrate.
		/// </summary>
		static IntPtr id_vibrate_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='SmoothDateRangePickerFragment']/method[@name='vibrate' and count(parameter)=1 and parameter[1][@type='boolean']]"
		[Register ("vibrate", "(Z)V", "GetVibrate_ZHandler")]
		public virtual unsafe void Vibrate (bool p0)
		{
			// First call looks up the ID.
			if (id_vibrate_Z == IntPtr.Zero)
				id_vibrate_Z = JNIEnv.GetMethodID (class_ref, "vibrate", "(Z)V");
			try {
				// Single bool argument on the stack.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);
				// Exact instances dispatch virtually, subclasses nonvirtually.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_vibrate_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "vibrate", "(Z)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Holds the DateSet implementor weakly, so this field alone does not keep it alive;
		/// EventHelper reads it to decide whether an implementor can be reused.
		/// </summary>
		private WeakReference weak_implementor_SetOnDateSetListener;

		/// <summary>
		/// Managed event over the Java range-set listener: subscribers get a DateRangeSetEventArgs
		/// carrying the seven callback values, with this fragment as sender.
		/// </summary>
		public event EventHandler<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.DateRangeSetEventArgs> DateSet {
			// EventHelper reuses the implementor still reachable through the weak reference, or
			// creates one with __CreateIOnDateRangeSetListenerImplementor and installs it through
			// SetOnDateSetListener, then adds the handler to its Handler delegate.
			add {
				global::Java.Interop.EventHelper.AddEventHandler<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener, global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListenerImplementor> (
						ref weak_implementor_SetOnDateSetListener,
						__CreateIOnDateRangeSetListenerImplementor,
						SetOnDateSetListener,
						__h => __h.Handler += value);
			}
			// Removes the handler from the implementor; when __IsEmpty then reports no handlers
			// left, SetOnDateSetListener(null) detaches the listener from the Java fragment.
			remove {
				global::Java.Interop.EventHelper.RemoveEventHandler<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener, global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListenerImplementor> (
						ref weak_implementor_SetOnDateSetListener,
						global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListenerImplementor.__IsEmpty,
						__v => SetOnDateSetListener (null),
						__h => __h.Handler -= value);
			}
		}

		/// <summary>
		/// Factory EventHelper calls on the first subscription; passing this makes the fragment the
		/// sender of every DateSet event.
		/// </summary>
		private IOnDateRangeSetListenerImplementor __CreateIOnDateRangeSetListenerImplementor ()
		{
			// Each call builds a new implementor together with its Java peer object.
			return new IOnDateRangeSetListenerImplementor (this);
		}

		/// <summary>
		/// Managed view of the Java OnDateChangedListener interface; the Register attribute names
		/// IOnDateChangedListenerInvoker as the type used to wrap Java objects that implement it.
		/// </summary>
		[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener", "", "Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment/IOnDateChangedListenerInvoker")]
		public interface IOnDateChangedListener : global::Android.Runtime.IJavaObject, IDisposable {

			/// <summary>
			/// The handler string names GetOnDateChangedHandler on the invoker, which the runtime
			/// uses to bind Java's onDateChanged to a managed implementation of this interface.
			/// </summary>
			[global::Android.Runtime.Register ("onDateChanged", "()V", "GetOnDateChangedHandler:Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment/IOnDateChangedListenerInvoker, SmoothDateRangePickerAndroid")]
			void OnDateChanged ();

		}

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/interface[@name='SmoothDateRangePickerFragment.OnDateRangeSetListener']"
		[Register ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener", "", "Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment/IOnDateRangeSetListenerInvoker")]
		public interface IOnDateRangeSetListener : IJavaObject, IDisposable {
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/interface[@name='SmoothDateRangePickerFragment.OnDateRangeSetListener']/method[@name='onDateRangeSet' and count(parameter)=7 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='int'] and parameter[7][@type='int']]"

			[Register ("onDateRangeSet",
				"(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment;IIIIII)V",
				"GetOnDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIIIHandler:Com.Dranebex" +
					".Smoothdaterangepicker.Date.SmoothDateRangePickerFragment/IOnDateRangeSetListenerInvoker, SmoothDateRangePickerAndroid")]
			void OnDateRangeSet (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6);
		}

		/// <summary>
		/// Managed implementation of OnDateChangedListener whose Java peer is registered under the
		/// given class name; it turns each Java onDateChanged call into a plain EventHandler
		/// invocation.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment_OnDateChangedListenerImplementor")]
		internal sealed class IOnDateChangedListenerImplementor : global::Java.Lang.Object, IOnDateChangedListener {
			/// <summary>
			/// Object reported as the sender to every handler, fixed at construction.
			/// </summary>
			private object sender;

			/// <summary>
			/// Public multicast delegate that subscribers combine into; null means nobody is
			/// listening.
			/// </summary>
			public EventHandler Handler;
			/// <summary>
			/// Creates the Java peer by class name in two steps, with the base constructor taking
			/// over the local reference from StartCreateInstance.
			/// </summary>
			public IOnDateChangedListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment_OnDateChangedListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Runs the Java no-argument constructor on the peer before the sender is stored.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Called when Java fires onDateChanged; it passes a new empty EventArgs because the
			/// Java method has no parameters.
			/// </summary>
			public void OnDateChanged ()
			{
				// Copying Handler into a local first means a handler removed on another thread
				// between the check and the call cannot turn the call into a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new EventArgs ());
			}

			/// <summary>
			/// Lets event removal code test whether every handler is gone; it reads value.Handler
			/// without a null check on value itself.
			/// </summary>
			internal static bool __IsEmpty (IOnDateChangedListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Event data for DateSet that carries the fragment and the six ints of onDateRangeSet
		/// unchanged, exposed as P0 through P6.
		/// </summary>
		public class DateRangeSetEventArgs : EventArgs {

			/// <summary>
			/// Stores the seven values in the same order the Java callback delivered them, with no
			/// validation or conversion.
			/// </summary>
			public DateRangeSetEventArgs (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6)
			{
				this.p0 = p0;
				this.p1 = p1;
				this.p2 = p2;
				this.p3 = p3;
				this.p4 = p4;
				this.p5 = p5;
				this.p6 = p6;
			}

			/// <summary>
			/// The fragment that raised the callback, exposed read-only through P0.
			/// </summary>
			global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment p0;
			public global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment P0 {
				get { return p0; }
			}

			/// <summary>
			/// Each int below has a private field and a read-only property, so event data cannot
			/// change after it is built.
			/// </summary>
			int p1;
			public int P1 {
				get { return p1; }
			}

			int p2;
			public int P2 {
				get { return p2; }
			}

			int p3;
			public int P3 {
				get { return p3; }
			}

			int p4;
			public int P4 {
				get { return p4; }
			}

			int p5;
			public int P5 {
				get { return p5; }
			}

			int p6;
			public int P6 {
				get { return p6; }
			}
		}

		/// <summary>
		/// Managed implementation of OnDateRangeSetListener used by the DateSet event; its Java
		/// peer receives the range-set callback and turns it into a DateRangeSetEventArgs
		/// invocation.
		/// </summary>
		[global::Android.Runtime.Register ("mono/com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment_OnDateRangeSetListenerImplementor")]
		internal sealed class IOnDateRangeSetListenerImplementor : global::Java.Lang.Object, IOnDateRangeSetListener {
			/// <summary>
			/// The sender passed to handlers, which is the fragment when created by
			/// __CreateIOnDateRangeSetListenerImplementor.
			/// </summary>
			private object sender;

			/// <summary>
			/// Subscribers are combined into this delegate by the DateSet add and remove accessors.
			/// </summary>
			public EventHandler<DateRangeSetEventArgs> Handler;
			/// <summary>
			/// Builds the Java peer by its registered class name; the base constructor takes over
			/// the local reference.
			/// </summary>
			public IOnDateRangeSetListenerImplementor (object sender)
				: base (
					global::Android.Runtime.JNIEnv.StartCreateInstance ("mono/com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment_OnDateRangeSetListenerImplementor", "()V"),
					JniHandleOwnership.TransferLocalRef)
			{
				// Completes construction by running the Java no-argument constructor, then records
				// the sender.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "()V");
				this.sender = sender;
			}

			/// <summary>
			/// Called from Java when a range is set; example: values p1 through p6 arrive as six
			/// ints and become P1 through P6 of a new event argument, with p0 as P0.
			/// </summary>
			public void OnDateRangeSet (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6)
			{
				// Local copy of Handler so a concurrent removal between the null check and the
				// call cannot cause a null invocation.
				var __h = Handler;
				if (__h != null)
					__h (sender, new DateRangeSetEventArgs (p0, p1, p2, p3, p4, p5, p6));
			}

			/// <summary>
			/// Used by the DateSet remove accessor to decide when SetOnDateSetListener(null) should
			/// detach the listener.
			/// </summary>
			internal static bool __IsEmpty (IOnDateRangeSetListenerImplementor value)
			{
				return value.Handler == null;
			}
		}

		/// <summary>
		/// Wraps a Java object that implements OnDateChangedListener but has no managed peer, so
		/// managed code can call onDateChanged on it through JNI.
		/// </summary>
		[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener", DoNotGenerateAcw=true)]
		internal class IOnDateChangedListenerInvoker : global::Java.Lang.Object, IOnDateChangedListener {

			/// <summary>
			/// The interface's class reference, loaded when the type is initialized and used only
			/// by Validate to check incoming handles.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateChangedListener");

			/// <summary>
			/// Returns the per-instance class reference of the wrapped object's concrete class, not
			/// the interface.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// ThresholdType names the invoker type itself.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (IOnDateChangedListenerInvoker); }
			}

			/// <summary>
			/// Global reference to the concrete Java class of the wrapped object, set in the
			/// constructor and released in Dispose.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Returns the managed object for a handle typed as the interface, following the given
			/// ownership transfer.
			/// </summary>
			public static new IOnDateChangedListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDateChangedListener> (handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor receives the handle, so an object that does not
			/// implement the interface fails with InvalidCastException naming its actual class
			/// instead of being wrapped.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (String.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
							JNIEnv.GetClassNameFromInstance (handle), "com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateChangedListener"));
				return handle;
			}

			/// <summary>
			/// Deletes the global class reference once and zeroes the field, so a second Dispose
			/// does not delete it again; base cleanup runs after.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// Validate checks the handle first; then the object's class is fetched, promoted to a
			/// global reference that lives as long as this invoker, and the temporary local
			/// reference is deleted.
			/// </summary>
			public IOnDateChangedListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for n_OnDateChanged, built on first request.
			/// </summary>
			static Delegate cb_onDateChanged;

			/// <summary>
			/// Named by the interface's Register attribute; the runtime calls it to bind Java's
			/// onDateChanged for managed implementations of the interface.
			/// </summary>
			static Delegate GetOnDateChangedHandler ()
			{
				if (cb_onDateChanged == null)
					cb_onDateChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDateChanged);
				return cb_onDateChanged;
			}

			/// <summary>
			/// When Java calls onDateChanged on an object with a managed implementation, this finds
			/// that implementation from the borrowed reference and calls its OnDateChanged.
			/// </summary>
			static void n_OnDateChanged (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateChangedListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.OnDateChanged ();
			}

			/// <summary>
			/// Per-instance method ID, because it is looked up against this instance's concrete
			/// class reference rather than a shared class.
			/// </summary>
			IntPtr id_onDateChanged;
			/// <summary>
			/// Looks up onDateChanged on the wrapped object's class on first call, then invokes it
			/// with an ordinary virtual JNI call.
			/// </summary>
			public void OnDateChanged ()
			{
				if (id_onDateChanged == IntPtr.Zero)
					id_onDateChanged = JNIEnv.GetMethodID (class_ref, "onDateChanged", "()V");
				JNIEnv.CallVoidMethod (Handle, id_onDateChanged);
			}

		}

		/// <summary>
		/// Wraps a Java object implementing OnDateRangeSetListener that has no managed peer, so
		/// managed code can deliver a range-set callback to it.
		/// </summary>
		[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener", DoNotGenerateAcw=true)]
		internal class IOnDateRangeSetListenerInvoker : global::Java.Lang.Object, IOnDateRangeSetListener {

			/// <summary>
			/// Interface class reference used only by Validate to confirm that a handle implements
			/// OnDateRangeSetListener.
			/// </summary>
			static IntPtr java_class_ref = JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment$OnDateRangeSetListener");

			/// <summary>
			/// Reports the wrapped object's own class, held in the per-instance class_ref.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Dispatch type for this invoker is the invoker itself.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (IOnDateRangeSetListenerInvoker); }
			}

			/// <summary>
			/// Global reference to the wrapped object's concrete class; it must stay valid while
			/// method IDs taken from it are in use, and Dispose releases it.
			/// </summary>
			IntPtr class_ref;

			/// <summary>
			/// Interface-typed lookup of the managed object behind a JNI handle.
			/// </summary>
			public static new IOnDateRangeSetListener GetObject (IntPtr handle, JniHandleOwnership transfer)
			{
				return global::Java.Lang.Object.GetObject<IOnDateRangeSetListener> (handle, transfer);
			}

			/// <summary>
			/// Type check before wrapping: a handle that is not an OnDateRangeSetListener raises
			/// InvalidCastException with its real class name.
			/// </summary>
			static IntPtr Validate (IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
					throw new InvalidCastException (String.Format ("Unable to convert instance of type '{0}' to type '{1}'.", 
							JNIEnv.GetClassNameFromInstance (handle), "com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerFragment.OnDateRangeSetListener"));
				return handle;
			}

			/// <summary>
			/// Releases the global class reference exactly once and clears the field before the
			/// base Dispose runs.
			/// </summary>
			protected override void Dispose (bool disposing)
			{
				if (this.class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef (this.class_ref);
				this.class_ref = IntPtr.Zero;
				base.Dispose (disposing);
			}

			/// <summary>
			/// After validation, the concrete class is taken from the object, kept as a global
			/// reference, and the short-lived local reference from GetObjectClass is deleted.
			/// </summary>
			public IOnDateRangeSetListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
			{
				IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
				this.class_ref = JNIEnv.NewGlobalRef (local_ref);
				JNIEnv.DeleteLocalRef (local_ref);
			}

			/// <summary>
			/// Cached delegate for the seven-argument onDateRangeSet callback.
			/// </summary>
			static Delegate cb_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII;
#pragma warning disable 0169
			/// <summary>
			/// Named in the interface method's Register attribute; the runtime calls it to bind
			/// Java's onDateRangeSet to n_OnDateRangeSet for managed implementations.
			/// </summary>
			static Delegate GetOnDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIIIHandler ()
			{
				if (cb_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII == null)
					cb_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int, int, int, int>) n_OnDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII);
				return cb_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII;
			}

			/// <summary>
			/// Java-to-managed path: resolves the managed listener and the fragment argument from
			/// borrowed references, then forwards all seven values in order.
			/// </summary>
			static void n_OnDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3, int p4, int p5, int p6)
			{
				global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment.IOnDateRangeSetListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.OnDateRangeSet (p0, p1, p2, p3, p4, p5, p6);
			}
#pragma warning restore 0169

			/// <summary>
			/// Per-instance method ID, since the lookup uses this instance's class reference.
			/// </summary>
			IntPtr id_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII;
			/// <summary>
			/// Delivers a range-set callback to the wrapped Java listener with the fragment and six
			/// ints.
			/// </summary>
			public unsafe void OnDateRangeSet (global::Com.Dranebex.Smoothdaterangepicker.Date.SmoothDateRangePickerFragment p0, int p1, int p2, int p3, int p4, int p5, int p6)
			{
				// First call looks up onDateRangeSet with the fragment-plus-six-ints signature on
				// the wrapped object's class.
				if (id_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII == IntPtr.Zero)
					id_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII = JNIEnv.GetMethodID (class_ref, "onDateRangeSet", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment;IIIIII)V");
				// Seven stack slots: slot 0 holds the fragment reference and slots 1 to 6 hold p1
				// to p6, matching the IIIIII part of the signature.
				JValue* __args = stackalloc JValue [7];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				__args [4] = new JValue (p4);
				__args [5] = new JValue (p5);
				__args [6] = new JValue (p6);
				// Calls the Java listener virtually; this invoker has no threshold split because
				// it only wraps Java implementations.
				JNIEnv.CallVoidMethod (Handle, id_onDateRangeSet_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerFragment_IIIIII, __args);
			}

		}
	}
}

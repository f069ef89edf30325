/*
 * Lets C# code use and subclass the Java DayPickerView, a ListView whose adapter is a
 * MonthAdapter, by forwarding each member across JNI. Calls from C# into Java look up a Java
 * method or field ID once, keep it in a static field, and invoke it on the Java object behind
 * Handle. Calls from Java into managed overrides arrive at static n_ callbacks. The runtime
 * reaches those callbacks through the connector methods named in each Register attribute, and they
 * forward to the virtual C# member. The protected M-prefixed properties read and write the Java
 * fields directly, so the managed side holds only cached IDs, delegates and class handles.
 * Subclasses must supply CreateMonthAdapter, and the nested ScrollStateRunnable wraps a Java
 * Runnable bound to an outer DayPickerView.
 */
using System;
using Android.Runtime;

namespace Com.Dranebex.Smoothdaterangepicker.Date
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']"
	[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/DayPickerView", DoNotGenerateAcw=true)]
	public abstract class DayPickerView : global::Android.Widget.ListView, global::Android.Widget.AbsListView.IOnScrollListener, SmoothDateRangePickerFragment.IOnDateChangedListener
	{
		/// <summary>
		/// Cached Java class handle shared by all instances. It stays zero until class_ref is first
		/// read; after that, FindClass returns the stored handle instead of looking the class up
		/// again.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Method and field ID lookups in DayPickerView resolve against this property. The new
		/// modifier hides the same-named member inherited through ListView, so lookups target this
		/// Java class rather than android.widget.ListView.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return global::Android.Runtime.JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/DayPickerView", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose own method bodies the wrappers below must reach when the
		/// caller is a managed subclass. They pass it to the CallNonvirtual functions, so Java does
		/// not dispatch back into a C# override.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each wrapper compares this type with GetType(). An exact match takes the ordinary
		/// virtual Java call; any other runtime type is treated as a managed subclass and takes the
		/// nonvirtual path.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (DayPickerView); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, and no Java constructor runs. The transfer
		/// value tells the wrapper whether it takes over the passed reference or leaves it with the
		/// caller.
		/// </summary>
		protected DayPickerView (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached JNI ID of the Java (Context, AttributeSet) constructor, filled on first use by
		/// the cached-ID branch below.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/constructor[@name='DayPickerView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe DayPickerView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle after the base constructor means a Java peer is already attached,
			// so the constructor returns without creating another Java object.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// The two constructor arguments are packed into a stack-allocated JValue array in
				// Java parameter order. The array lives only for this call, and the JNI calls
				// below consume it before the constructor returns.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// A managed subclass needs a Java object of its own Java type, not of
				// DayPickerView. The instance is therefore created from GetType() with the
				// constructor signature spelled out, and the runtime resolves the matching Java
				// class and constructor from that.
				if (GetType () != typeof (DayPickerView)) {
					// Creation happens in two steps. StartCreateInstance allocates the Java
					// object, and SetHandle binds it to this wrapper and takes over the local
					// reference. Only then does FinishCreateInstance run the Java constructor, so
					// any calls that constructor makes on the object can already find the managed
					// peer.
					SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args), JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", __args);
					return;
				}

				// Looked up once and kept in a static field, so later constructions skip
				// GetMethodID.
				if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
				// Same create-then-construct order as the subclass branch, but using the cached
				// class handle and constructor ID directly.
				SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached ID of the (Context, controller) constructor. In C# the controller is typed as the
		/// ISmoothDateRangePickerController interface, while the JNI signature names the
		/// SmoothDateRangePickerController type.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/constructor[@name='DayPickerView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerController']]"
		[Register (".ctor", "(Landroid/content/Context;Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)V", "")]
		public unsafe DayPickerView (global::Android.Content.Context p0, global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same early return as the other constructor: an already attached Java peer is kept.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Slot 0 holds the Context and slot 1 the controller, matching the order in the
				// signature strings below. Swapping them would hand each object to the other's
				// parameter.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				// Subclass path: creates the Java object for the subclass's own Java type, runs
				// its constructor with this signature, and returns before the cached-ID path.
				if (GetType () != typeof (DayPickerView)) {
					SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)V", __args), JniHandleOwnership.TransferLocalRef);
					global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)V", __args);
					return;
				}

				// Resolved against class_ref once, then reused by every later construction through
				// this overload.
				if (id_ctor_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ == IntPtr.Zero)
					id_ctor_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)V");
				SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_, __args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached callback delegate for getMostVisiblePosition, built at most once by the connector
		/// below. The static field keeps a reference to the delegate after it has been handed to
		/// the runtime.
		/// </summary>
		static Delegate cb_getMostVisiblePosition;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute of MostVisiblePosition. The runtime calls it
		/// by that name when it registers native methods for a managed subclass, so renaming it
		/// breaks the link without any compile error.
		/// </summary>
		static Delegate GetGetMostVisiblePositionHandler ()
		{
			if (cb_getMostVisiblePosition == null)
				cb_getMostVisiblePosition = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetMostVisiblePosition);
			return cb_getMostVisiblePosition;
		}

		/// <summary>
		/// Entry point when Java calls getMostVisiblePosition on an object with a managed subclass.
		/// GetObject finds the existing managed peer for native__this, and DoNotTransfer is used
		/// because that reference belongs to the JNI call frame.
		/// </summary>
		static int n_GetMostVisiblePosition (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the virtual property lets a C# override supply the value; an override that
			// reads base.MostVisiblePosition goes back to Java through the nonvirtual path.
			return __this.MostVisiblePosition;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the virtual call path only; the nonvirtual branch below looks up its own
		/// ID on every call.
		/// </summary>
		static IntPtr id_getMostVisiblePosition;
#pragma warning disable 0169
		/// <summary>
		/// Read-only property over the Java getMostVisiblePosition(). Each read is a separate JNI
		/// call, so code that needs the value several times should keep it in a local.
		/// </summary>
		public virtual unsafe int MostVisiblePosition {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='getMostVisiblePosition' and count(parameter)=0]"
			[Register ("getMostVisiblePosition", "()I", "GetGetMostVisiblePositionHandler")]
			get {
				if (id_getMostVisiblePosition == IntPtr.Zero)
					id_getMostVisiblePosition = JNIEnv.GetMethodID (class_ref, "getMostVisiblePosition", "()I");
				try {

					// A plain peer calls through the cached ID. A managed subclass uses
					// CallNonvirtualIntMethod on ThresholdClass, which runs the Java body
					// directly. Without this, an override that reads base.MostVisiblePosition
					// would re-enter itself through n_GetMostVisiblePosition.
					if (GetType () == ThresholdType)
						return JNIEnv.CallIntMethod (Handle, id_getMostVisiblePosition);
					else
						return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMostVisiblePosition", "()I"));
				} finally {
				}
			}
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for the createMonthAdapter callback. Its shape (env, this, context,
		/// controller) returning a reference matches the two object parameters and object result of
		/// the Java method.
		/// </summary>
		static Delegate cb_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named in the Register attribute on CreateMonthAdapter. Since that method is
		/// abstract and has no Java-calling body here, this callback is the route by which Java
		/// reaches a subclass's implementation.
		/// </summary>
		static Delegate GetCreateMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_Handler ()
		{
			if (cb_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ == null)
				cb_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_);
			return cb_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_;
		}

		/// <summary>
		/// Wraps both raw references without taking ownership, calls the subclass's
		/// CreateMonthAdapter, and hands the returned adapter back to Java as a reference.
		/// </summary>
		static IntPtr n_CreateMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Context and controller wrappers are obtained with DoNotTransfer, since the
			// references are only borrowed for the duration of the native call.
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController p1 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (native_p1, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle gives Java a new local reference to the adapter's Java object as
			// the return value. The JNI frame releases it when the native method returns.
			IntPtr __ret = JNIEnv.ToLocalJniHandle (__this.CreateMonthAdapter (p0, p1));
			return __ret;
		}
#pragma warning restore 0169

#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='createMonthAdapter' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerController']]"
		[Register ("createMonthAdapter", "(Landroid/content/Context;Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter;", "GetCreateMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_Handler")]
		public abstract global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter CreateMonthAdapter (global::Android.Content.Context p0, global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController p1);
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the virtual goTo path, filled on the first GoTo call.
		/// </summary>
		static IntPtr id_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ;
		/// <summary>
		/// Callback delegate for goTo, created once by the connector below.
		/// </summary>
		static Delegate cb_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ;
#pragma warning disable 0169
		/// <summary>
		/// Connector for goTo, named in the Register attribute of GoTo. The Func shape carries the
		/// day reference and three booleans and returns a bool, mirroring the (CalendarDay, Z, Z,
		/// Z)Z signature.
		/// </summary>
		static Delegate GetGoTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZHandler ()
		{
			if (cb_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ == null)
				cb_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool, bool, bool, bool>) n_GoTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ);
			return cb_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ;
		}

		/// <summary>
		/// Java-to-managed entry for goTo. It looks up this view and the CalendarDay peer without
		/// taking ownership, passes the three flags through unchanged, and returns the managed
		/// result to Java.
		/// </summary>
		static bool n_GoTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, bool p1, bool p2, bool p3)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay> (native_p0, JniHandleOwnership.DoNotTransfer);
			// Calling the virtual GoTo lets a C# override decide the result. The flags keep their
			// positions, so p1, p2 and p3 are the first, second and third Java booleans.
			bool __ret = __this.GoTo (p0, p1, p2, p3);
			return __ret;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='goTo' and count(parameter)=4 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.MonthAdapter.CalendarDay'] and parameter[2][@type='boolean'] and parameter[3][@type='boolean'] and parameter[4][@type='boolean']]"
		[Register ("goTo", "(Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;ZZZ)Z", "GetGoTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZHandler")]
		public virtual unsafe bool GoTo (global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay p0, bool p1, bool p2, bool p3)
		{
			// The signature names the nested class as MonthAdapter$CalendarDay, the JNI spelling
			// of an inner class; the dotted C# name would not resolve.
			if (id_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ == IntPtr.Zero)
				id_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ = JNIEnv.GetMethodID (class_ref, "goTo", "(Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;ZZZ)Z");
			try {
				// Four JValues in signature order: the CalendarDay reference, then the three
				// booleans.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);
				bool __ret;
				// Only a runtime type equal to ThresholdType takes the virtual call. A subclass
				// gets the Java goTo body directly, so an override calling base.GoTo does not loop
				// back through n_GoTo.
				if (GetType () == ThresholdType)
					__ret = JNIEnv.CallBooleanMethod  (Handle, id_goTo_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ZZZ, __args);
				else
					__ret = JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "goTo", "(Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;ZZZ)Z"), __args);
				return __ret;
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for init(Context), created lazily by the connector below.
		/// </summary>
		static Delegate cb_init_Landroid_content_Context_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named by Init's Register attribute. The Action shape (env, this, context)
		/// matches the void (Context) signature.
		/// </summary>
		static Delegate GetInit_Landroid_content_Context_Handler ()
		{
			if (cb_init_Landroid_content_Context_ == null)
				cb_init_Landroid_content_Context_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Init_Landroid_content_Context_);
			return cb_init_Landroid_content_Context_;
		}

		/// <summary>
		/// Called from Java when init runs on a managed subclass. It borrows the context reference
		/// and forwards it to the virtual Init, so an override takes part.
		/// </summary>
		static void n_Init_Landroid_content_Context_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Content.Context p0 = global::Java.Lang.Object.GetObject<global::Android.Content.Context> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Init (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Virtual-path ID for init, cached after the first Init call.
		/// </summary>
		static IntPtr id_init_Landroid_content_Context_;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='init' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("init", "(Landroid/content/Context;)V", "GetInit_Landroid_content_Context_Handler")]
		public virtual unsafe void Init (global::Android.Content.Context p0)
		{
			// Init has no managed logic of its own. After resolving the ID, it only passes the
			// Context on to the Java init.
			if (id_init_Landroid_content_Context_ == IntPtr.Zero)
				id_init_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "init", "(Landroid/content/Context;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Plain peers call init virtually; subclasses call the Java init of ThresholdClass
				// nonvirtually. The nonvirtual branch repeats GetMethodID on each call instead of
				// caching the ID.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_init_Landroid_content_Context_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "init", "(Landroid/content/Context;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for onChange, with shape (env, this) for a void method that takes no
		/// arguments.
		/// </summary>
		static Delegate cb_onChange;
#pragma warning disable 0169
		/// <summary>
		/// Connector for OnChange, located through the string in its Register attribute.
		/// </summary>
		static Delegate GetOnChangeHandler ()
		{
			if (cb_onChange == null)
				cb_onChange = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnChange);
			return cb_onChange;
		}

		/// <summary>
		/// A Java onChange call on a managed subclass arrives here and is forwarded to the virtual
		/// OnChange.
		/// </summary>
		static void n_OnChange (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnChange ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual onChange call.
		/// </summary>
		static IntPtr id_onChange;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='onChange' and count(parameter)=0]"
		[Register ("onChange", "()V", "GetOnChangeHandler")]
		public virtual unsafe void OnChange ()
		{
			if (id_onChange == IntPtr.Zero)
				id_onChange = JNIEnv.GetMethodID (class_ref, "onChange", "()V");
			try {

				// No arguments are marshalled, so no JValue array is needed; only the choice
				// between virtual and nonvirtual dispatch remains.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onChange);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onChange", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for onDateChanged, which takes no arguments.
		/// </summary>
		static Delegate cb_onDateChanged;
#pragma warning disable 0169
		/// <summary>
		/// Connector for OnDateChanged, referenced by its Register attribute.
		/// </summary>
		static Delegate GetOnDateChangedHandler ()
		{
			if (cb_onDateChanged == null)
				cb_onDateChanged = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnDateChanged);
			return cb_onDateChanged;
		}

		/// <summary>
		/// Forwards a Java onDateChanged call on a managed subclass to the virtual C#
		/// OnDateChanged.
		/// </summary>
		static void n_OnDateChanged (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnDateChanged ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual onDateChanged call.
		/// </summary>
		static IntPtr id_onDateChanged;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='onDateChanged' and count(parameter)=0]"
		[Register ("onDateChanged", "()V", "GetOnDateChangedHandler")]
		public virtual unsafe void OnDateChanged ()
		{
			if (id_onDateChanged == IntPtr.Zero)
				id_onDateChanged = JNIEnv.GetMethodID (class_ref, "onDateChanged", "()V");
			try {

				// As with onChange, only the dispatch varies. An override that calls
				// base.OnDateChanged() reaches the Java body through the second branch.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onDateChanged);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onDateChanged", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for onScroll(AbsListView, int, int, int), one of the two
		/// AbsListView.IOnScrollListener methods this class implements.
		/// </summary>
		static Delegate cb_onScroll_Landroid_widget_AbsListView_III;
#pragma warning disable 0169
		/// <summary>
		/// Connector for OnScroll. The Action shape carries the list reference and three ints,
		/// matching (Landroid/widget/AbsListView;III)V.
		/// </summary>
		static Delegate GetOnScroll_Landroid_widget_AbsListView_IIIHandler ()
		{
			if (cb_onScroll_Landroid_widget_AbsListView_III == null)
				cb_onScroll_Landroid_widget_AbsListView_III = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int, int, int>) n_OnScroll_Landroid_widget_AbsListView_III);
			return cb_onScroll_Landroid_widget_AbsListView_III;
		}

		/// <summary>
		/// Java scroll callback on a managed subclass. It borrows the AbsListView peer and passes
		/// the three ints, unchanged and in the same order, to the virtual OnScroll.
		/// </summary>
		static void n_OnScroll_Landroid_widget_AbsListView_III (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, int p2, int p3)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Widget.AbsListView p0 = global::Java.Lang.Object.GetObject<global::Android.Widget.AbsListView> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnScroll (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual onScroll call.
		/// </summary>
		static IntPtr id_onScroll_Landroid_widget_AbsListView_III;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='onScroll' and count(parameter)=4 and parameter[1][@type='android.widget.AbsListView'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[Register ("onScroll", "(Landroid/widget/AbsListView;III)V", "GetOnScroll_Landroid_widget_AbsListView_IIIHandler")]
		public virtual unsafe void OnScroll (global::Android.Widget.AbsListView p0, int p1, int p2, int p3)
		{
			if (id_onScroll_Landroid_widget_AbsListView_III == IntPtr.Zero)
				id_onScroll_Landroid_widget_AbsListView_III = JNIEnv.GetMethodID (class_ref, "onScroll", "(Landroid/widget/AbsListView;III)V");
			try {
				// The AbsListView reference and the three ints are packed in signature order; the
				// ints are copied by value.
				JValue* __args = stackalloc JValue [4];
				__args [0] = new JValue (p0);
				__args [1] = new JValue (p1);
				__args [2] = new JValue (p2);
				__args [3] = new JValue (p3);

				// A subclass reaches the Java onScroll body nonvirtually, so base.OnScroll from an
				// override does not recurse.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onScroll_Landroid_widget_AbsListView_III, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onScroll", "(Landroid/widget/AbsListView;III)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for onScrollStateChanged, the second AbsListView.IOnScrollListener
		/// method.
		/// </summary>
		static Delegate cb_onScrollStateChanged_Landroid_widget_AbsListView_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for OnScrollStateChanged. The scroll state crosses JNI as a plain int.
		/// </summary>
		static Delegate GetOnScrollStateChanged_Landroid_widget_AbsListView_IHandler ()
		{
			if (cb_onScrollStateChanged_Landroid_widget_AbsListView_I == null)
				cb_onScrollStateChanged_Landroid_widget_AbsListView_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_OnScrollStateChanged_Landroid_widget_AbsListView_I);
			return cb_onScrollStateChanged_Landroid_widget_AbsListView_I;
		}

		/// <summary>
		/// Borrows the list peer and turns the raw int state into the ScrollState enum before
		/// calling the virtual method.
		/// </summary>
		static void n_OnScrollStateChanged_Landroid_widget_AbsListView_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int native_p1)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Widget.AbsListView p0 = global::Java.Lang.Object.GetObject<global::Android.Widget.AbsListView> (native_p0, JniHandleOwnership.DoNotTransfer);
			// A plain cast, so any int Java sends becomes a ScrollState, including values with no
			// named member; overrides should not assume the value is a defined name.
			global::Android.Widget.ScrollState p1 = (global::Android.Widget.ScrollState) native_p1;
			__this.OnScrollStateChanged (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual onScrollStateChanged call.
		/// </summary>
		static IntPtr id_onScrollStateChanged_Landroid_widget_AbsListView_I;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='onScrollStateChanged' and count(parameter)=2 and parameter[1][@type='android.widget.AbsListView'] and parameter[2][@type='int']]"
		[Register ("onScrollStateChanged", "(Landroid/widget/AbsListView;I)V", "GetOnScrollStateChanged_Landroid_widget_AbsListView_IHandler")]
		public virtual unsafe void OnScrollStateChanged (global::Android.Widget.AbsListView p0, [global::Android.Runtime.GeneratedEnum] global::Android.Widget.ScrollState p1)
		{
			if (id_onScrollStateChanged_Landroid_widget_AbsListView_I == IntPtr.Zero)
				id_onScrollStateChanged_Landroid_widget_AbsListView_I = JNIEnv.GetMethodID (class_ref, "onScrollStateChanged", "(Landroid/widget/AbsListView;I)V");
			try {
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				// The enum goes back to Java as its int value, mirroring the cast in
				// n_OnScrollStateChanged, so a state passes through both directions unchanged.
				__args [1] = new JValue ((int) p1);

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_onScrollStateChanged_Landroid_widget_AbsListView_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "onScrollStateChanged", "(Landroid/widget/AbsListView;I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for postSetSelection(int).
		/// </summary>
		static Delegate cb_postSetSelection_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for PostSetSelection, found through its Register attribute.
		/// </summary>
		static Delegate GetPostSetSelection_IHandler ()
		{
			if (cb_postSetSelection_I == null)
				cb_postSetSelection_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_PostSetSelection_I);
			return cb_postSetSelection_I;
		}

		/// <summary>
		/// Forwards Java's postSetSelection, with its int argument unchanged, to the virtual
		/// PostSetSelection.
		/// </summary>
		static void n_PostSetSelection_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.PostSetSelection (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual postSetSelection call.
		/// </summary>
		static IntPtr id_postSetSelection_I;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='postSetSelection' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("postSetSelection", "(I)V", "GetPostSetSelection_IHandler")]
		public virtual unsafe void PostSetSelection (int p0)
		{
			if (id_postSetSelection_I == IntPtr.Zero)
				id_postSetSelection_I = JNIEnv.GetMethodID (class_ref, "postSetSelection", "(I)V");
			try {
				// The single int is passed as-is; this wrapper does no range checking of its own.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_postSetSelection_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "postSetSelection", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for the protected refreshAdapter.
		/// </summary>
		static Delegate cb_refreshAdapter;
#pragma warning disable 0169
		/// <summary>
		/// Connector for RefreshAdapter. The protected C# member is registered the same way as the
		/// public ones.
		/// </summary>
		static Delegate GetRefreshAdapterHandler ()
		{
			if (cb_refreshAdapter == null)
				cb_refreshAdapter = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RefreshAdapter);
			return cb_refreshAdapter;
		}

		/// <summary>
		/// Lets Java's refreshAdapter reach a C# override of the protected RefreshAdapter.
		/// </summary>
		static void n_RefreshAdapter (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RefreshAdapter ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual refreshAdapter call.
		/// </summary>
		static IntPtr id_refreshAdapter;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='refreshAdapter' and count(parameter)=0]"
		[Register ("refreshAdapter", "()V", "GetRefreshAdapterHandler")]
		protected virtual unsafe void RefreshAdapter ()
		{
			if (id_refreshAdapter == IntPtr.Zero)
				id_refreshAdapter = JNIEnv.GetMethodID (class_ref, "refreshAdapter", "()V");
			try {

				// Virtual call for a plain peer; for a subclass, a nonvirtual call runs the Java
				// refreshAdapter body.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_refreshAdapter);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "refreshAdapter", "()V"));
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for setAccentColor(int).
		/// </summary>
		static Delegate cb_setAccentColor_I;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetAccentColor.
		/// </summary>
		static Delegate GetSetAccentColor_IHandler ()
		{
			if (cb_setAccentColor_I == null)
				cb_setAccentColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAccentColor_I);
			return cb_setAccentColor_I;
		}

		/// <summary>
		/// Forwards Java's setAccentColor to the virtual C# method, passing the int through
		/// unchanged.
		/// </summary>
		static void n_SetAccentColor_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetAccentColor (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual setAccentColor call.
		/// </summary>
		static IntPtr id_setAccentColor_I;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='setAccentColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setAccentColor", "(I)V", "GetSetAccentColor_IHandler")]
		public virtual unsafe void SetAccentColor (int p0)
		{
			if (id_setAccentColor_I == IntPtr.Zero)
				id_setAccentColor_I = JNIEnv.GetMethodID (class_ref, "setAccentColor", "(I)V");
			try {
				// The value is passed to Java as a raw int; this wrapper does no conversion.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setAccentColor_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAccentColor", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for setController(SmoothDateRangePickerController).
		/// </summary>
		static Delegate cb_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetController. Its Action shape carries the controller as a raw reference.
		/// </summary>
		static Delegate GetSetController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_Handler ()
		{
			if (cb_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ == null)
				cb_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_);
			return cb_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_;
		}

		/// <summary>
		/// Borrows the controller reference, wraps it as ISmoothDateRangePickerController, and
		/// forwards it to the virtual SetController.
		/// </summary>
		static void n_SetController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetController (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual setController call.
		/// </summary>
		static IntPtr id_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='setController' and count(parameter)=1 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.SmoothDateRangePickerController']]"
		[Register ("setController", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)V", "GetSetController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_Handler")]
		public virtual unsafe void SetController (global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController p0)
		{
			if (id_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ == IntPtr.Zero)
				id_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ = JNIEnv.GetMethodID (class_ref, "setController", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				// The controller travels as a Java object reference, so the Java method receives
				// the same Java object that p0 wraps.
				__args [0] = new JValue (p0);

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setController_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setController", "(Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for the protected setMonthDisplayed(CalendarDay).
		/// </summary>
		static Delegate cb_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetMonthDisplayed.
		/// </summary>
		static Delegate GetSetMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_Handler ()
		{
			if (cb_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ == null)
				cb_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_);
			return cb_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_;
		}

		/// <summary>
		/// Borrows the CalendarDay peer and forwards it to the virtual, protected
		/// SetMonthDisplayed.
		/// </summary>
		static void n_SetMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay p0 = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetMonthDisplayed (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID; the signature uses MonthAdapter$CalendarDay, the JNI form of the nested Java
		/// class.
		/// </summary>
		static IntPtr id_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='setMonthDisplayed' and count(parameter)=1 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.MonthAdapter.CalendarDay']]"
		[Register ("setMonthDisplayed", "(Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;)V", "GetSetMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_Handler")]
		protected virtual unsafe void SetMonthDisplayed (global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay p0)
		{
			if (id_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ == IntPtr.Zero)
				id_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_ = JNIEnv.GetMethodID (class_ref, "setMonthDisplayed", "(Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;)V");
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (p0);

				// Same dispatch rule as the other wrappers: virtual for an exact ThresholdType
				// match, nonvirtual otherwise.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setMonthDisplayed_Lcom_dranebex_smoothdaterangepicker_date_MonthAdapter_CalendarDay_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMonthDisplayed", "(Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Callback delegate for the protected setUpListView().
		/// </summary>
		static Delegate cb_setUpListView;
#pragma warning disable 0169
		/// <summary>
		/// Connector for SetUpListView.
		/// </summary>
		static Delegate GetSetUpListViewHandler ()
		{
			if (cb_setUpListView == null)
				cb_setUpListView = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_SetUpListView);
			return cb_setUpListView;
		}

		/// <summary>
		/// Forwards Java's setUpListView on a managed subclass to the virtual C# SetUpListView.
		/// </summary>
		static void n_SetUpListView (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetUpListView ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for the virtual setUpListView call.
		/// </summary>
		static IntPtr id_setUpListView;
#pragma warning disable 0169
		// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/method[@name='setUpListView' and count(parameter)=0]"
		[Register ("setUpListView", "()V", "GetSetUpListViewHandler")]
		protected virtual unsafe void SetUpListView ()
		{
			if (id_setUpListView == IntPtr.Zero)
				id_setUpListView = JNIEnv.GetMethodID (class_ref, "setUpListView", "()V");
			try {

				// Plain peers dispatch virtually; subclasses run the Java body of ThresholdClass.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod (Handle, id_setUpListView);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setUpListView", "()V"));
			} finally {
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='LIST_TOP_OFFSET']"
		[Register ("LIST_TOP_OFFSET")]
		public static int ListTopOffset {
			// Reads the static Java field LIST_TOP_OFFSET on every access. Only the field ID is
			// cached, so a value changed on the Java side shows up on the next read.
			get {
				if (LIST_TOP_OFFSET_jfieldId == IntPtr.Zero)
					LIST_TOP_OFFSET_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LIST_TOP_OFFSET", "I");
				return JNIEnv.GetStaticIntField (class_ref, LIST_TOP_OFFSET_jfieldId);
			}

			// Writes the Java static field, which affects every DayPickerView in the process, not
			// just one instance.
			set {
				if (LIST_TOP_OFFSET_jfieldId == IntPtr.Zero)
					LIST_TOP_OFFSET_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LIST_TOP_OFFSET", "I");
				try {
					JNIEnv.SetStaticField (class_ref, LIST_TOP_OFFSET_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for LIST_TOP_OFFSET, looked up with GetStaticFieldID on the first get or set.
		/// </summary>
		static IntPtr LIST_TOP_OFFSET_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mAdapter']"
		[Register ("mAdapter")]
		protected Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter MAdapter {
			// Each read fetches the current mAdapter. GetObjectField returns a new local
			// reference, and TransferLocalRef hands it to the returned wrapper so it is released
			// rather than left behind.
			get {
				if (mAdapter_jfieldId == IntPtr.Zero)
					mAdapter_jfieldId = JNIEnv.GetFieldID (class_ref, "mAdapter", "Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mAdapter_jfieldId);
				return global::Java.Lang.Object.GetObject<Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter> (__ret, JniHandleOwnership.TransferLocalRef);
			}

			// ToLocalJniHandle makes a temporary local reference for SetField. The Java field
			// holds its own reference to the adapter, so deleting the local one in finally frees
			// only the JNI slot and does not clear the field.
			set {
				if (mAdapter_jfieldId == IntPtr.Zero)
					mAdapter_jfieldId = JNIEnv.GetFieldID (class_ref, "mAdapter", "Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mAdapter_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Instance field ID for mAdapter, resolved from class_ref on first access.
		/// </summary>
		static IntPtr mAdapter_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mContext']"
		[Register ("mContext")]
		protected global::Android.Content.Context MContext {
			// Same read pattern as MAdapter: a fresh local reference is adopted by the returned
			// wrapper.
			get {
				if (mContext_jfieldId == IntPtr.Zero)
					mContext_jfieldId = JNIEnv.GetFieldID (class_ref, "mContext", "Landroid/content/Context;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mContext_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Content.Context> (__ret, JniHandleOwnership.TransferLocalRef);
			}

			// The temporary local reference for the write is deleted in finally, so repeated sets
			// do not fill the local reference table.
			set {
				if (mContext_jfieldId == IntPtr.Zero)
					mContext_jfieldId = JNIEnv.GetFieldID (class_ref, "mContext", "Landroid/content/Context;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mContext_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Field ID for mContext.
		/// </summary>
		static IntPtr mContext_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mCurrentMonthDisplayed']"
		[Register ("mCurrentMonthDisplayed")]
		protected int MCurrentMonthDisplayed {
			// Primitive int field: GetIntField copies the value, so no reference management is
			// needed.
			get {
				if (mCurrentMonthDisplayed_jfieldId == IntPtr.Zero)
					mCurrentMonthDisplayed_jfieldId = JNIEnv.GetFieldID (class_ref, "mCurrentMonthDisplayed", "I");
				return JNIEnv.GetIntField (Handle, mCurrentMonthDisplayed_jfieldId);
			}

			// Writes straight into the Java field; the empty finally has nothing to release for a
			// primitive.
			set {
				if (mCurrentMonthDisplayed_jfieldId == IntPtr.Zero)
					mCurrentMonthDisplayed_jfieldId = JNIEnv.GetFieldID (class_ref, "mCurrentMonthDisplayed", "I");
				try {
					JNIEnv.SetField (Handle, mCurrentMonthDisplayed_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mCurrentMonthDisplayed.
		/// </summary>
		static IntPtr mCurrentMonthDisplayed_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mCurrentScrollState']"
		[Register ("mCurrentScrollState")]
		protected int MCurrentScrollState {
			// Reads mCurrentScrollState as a raw int. Unlike the onScrollStateChanged callback, it
			// is not converted to ScrollState here.
			get {
				if (mCurrentScrollState_jfieldId == IntPtr.Zero)
					mCurrentScrollState_jfieldId = JNIEnv.GetFieldID (class_ref, "mCurrentScrollState", "I");
				return JNIEnv.GetIntField (Handle, mCurrentScrollState_jfieldId);
			}

			// Stores the int as given; nothing here ties it to a valid ScrollState value.
			set {
				if (mCurrentScrollState_jfieldId == IntPtr.Zero)
					mCurrentScrollState_jfieldId = JNIEnv.GetFieldID (class_ref, "mCurrentScrollState", "I");
				try {
					JNIEnv.SetField (Handle, mCurrentScrollState_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mCurrentScrollState.
		/// </summary>
		static IntPtr mCurrentScrollState_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mDaysPerWeek']"
		[Register ("mDaysPerWeek")]
		protected int MDaysPerWeek {
			// Per-instance Java field, separate from the DaysPerWeek constant; reading one does
			// not read the other.
			get {
				if (mDaysPerWeek_jfieldId == IntPtr.Zero)
					mDaysPerWeek_jfieldId = JNIEnv.GetFieldID (class_ref, "mDaysPerWeek", "I");
				return JNIEnv.GetIntField (Handle, mDaysPerWeek_jfieldId);
			}

			// Writes only this object's Java field; the DaysPerWeek constant stays 7 whatever is
			// stored here.
			set {
				if (mDaysPerWeek_jfieldId == IntPtr.Zero)
					mDaysPerWeek_jfieldId = JNIEnv.GetFieldID (class_ref, "mDaysPerWeek", "I");
				try {
					JNIEnv.SetField (Handle, mDaysPerWeek_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mDaysPerWeek.
		/// </summary>
		static IntPtr mDaysPerWeek_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mFirstDayOfWeek']"
		[Register ("mFirstDayOfWeek")]
		protected int MFirstDayOfWeek {
			// Reads mFirstDayOfWeek as a raw int, with no mapping to a day enum in this wrapper.
			get {
				if (mFirstDayOfWeek_jfieldId == IntPtr.Zero)
					mFirstDayOfWeek_jfieldId = JNIEnv.GetFieldID (class_ref, "mFirstDayOfWeek", "I");
				return JNIEnv.GetIntField (Handle, mFirstDayOfWeek_jfieldId);
			}

			set {
				if (mFirstDayOfWeek_jfieldId == IntPtr.Zero)
					mFirstDayOfWeek_jfieldId = JNIEnv.GetFieldID (class_ref, "mFirstDayOfWeek", "I");
				try {
					JNIEnv.SetField (Handle, mFirstDayOfWeek_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mFirstDayOfWeek.
		/// </summary>
		static IntPtr mFirstDayOfWeek_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mFriction']"
		[Register ("mFriction")]
		protected float MFriction {
			// Float field read with GetFloatField. The F in the JNI type must match the Java
			// float, or GetFieldID finds no field.
			get {
				if (mFriction_jfieldId == IntPtr.Zero)
					mFriction_jfieldId = JNIEnv.GetFieldID (class_ref, "mFriction", "F");
				return JNIEnv.GetFloatField (Handle, mFriction_jfieldId);
			}

			// Writes the float into the Java object; the value is not range-checked here.
			set {
				if (mFriction_jfieldId == IntPtr.Zero)
					mFriction_jfieldId = JNIEnv.GetFieldID (class_ref, "mFriction", "F");
				try {
					JNIEnv.SetField (Handle, mFriction_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mFriction.
		/// </summary>
		static IntPtr mFriction_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mHandler']"
		[Register ("mHandler")]
		protected global::Android.OS.Handler MHandler {
			// Returns a wrapper for the Java Handler in mHandler, adopting the local reference
			// from GetObjectField.
			get {
				if (mHandler_jfieldId == IntPtr.Zero)
					mHandler_jfieldId = JNIEnv.GetFieldID (class_ref, "mHandler", "Landroid/os/Handler;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mHandler_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.OS.Handler> (__ret, JniHandleOwnership.TransferLocalRef);
			}

			// Replaces the Java Handler reference. The temporary local reference is deleted
			// afterward, and the field keeps its own.
			set {
				if (mHandler_jfieldId == IntPtr.Zero)
					mHandler_jfieldId = JNIEnv.GetFieldID (class_ref, "mHandler", "Landroid/os/Handler;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mHandler_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Field ID for mHandler.
		/// </summary>
		static IntPtr mHandler_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mNumWeeks']"
		[Register ("mNumWeeks")]
		protected int MNumWeeks {
			// Reads mNumWeeks from the Java object on each access; nothing is held in C#.
			get {
				if (mNumWeeks_jfieldId == IntPtr.Zero)
					mNumWeeks_jfieldId = JNIEnv.GetFieldID (class_ref, "mNumWeeks", "I");
				return JNIEnv.GetIntField (Handle, mNumWeeks_jfieldId);
			}

			set {
				if (mNumWeeks_jfieldId == IntPtr.Zero)
					mNumWeeks_jfieldId = JNIEnv.GetFieldID (class_ref, "mNumWeeks", "I");
				try {
					JNIEnv.SetField (Handle, mNumWeeks_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mNumWeeks.
		/// </summary>
		static IntPtr mNumWeeks_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mPrevMonthName']"
		[Register ("mPrevMonthName")]
		protected Java.Lang.ICharSequence MPrevMonthName {
			// Returns mPrevMonthName as ICharSequence. GetObject picks a wrapper for the Java
			// CharSequence and takes over the local reference.
			get {
				if (mPrevMonthName_jfieldId == IntPtr.Zero)
					mPrevMonthName_jfieldId = JNIEnv.GetFieldID (class_ref, "mPrevMonthName", "Ljava/lang/CharSequence;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mPrevMonthName_jfieldId);
				return global::Java.Lang.Object.GetObject<Java.Lang.ICharSequence> (__ret, JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mPrevMonthName_jfieldId == IntPtr.Zero)
					mPrevMonthName_jfieldId = JNIEnv.GetFieldID (class_ref, "mPrevMonthName", "Ljava/lang/CharSequence;");
				// CharSequence.ToLocalJniHandle turns the ICharSequence into a Java object
				// reference. The resulting local reference is deleted in finally once SetField has
				// stored it.
				IntPtr native_value = CharSequence.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mPrevMonthName_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Field ID for mPrevMonthName.
		/// </summary>
		static IntPtr mPrevMonthName_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mPreviousScrollPosition']"
		[Register ("mPreviousScrollPosition")]
		protected long MPreviousScrollPosition {
			// mPreviousScrollPosition is a Java long (J) read into a C# long, so the full 64-bit
			// range carries over unchanged.
			get {
				if (mPreviousScrollPosition_jfieldId == IntPtr.Zero)
					mPreviousScrollPosition_jfieldId = JNIEnv.GetFieldID (class_ref, "mPreviousScrollPosition", "J");
				return JNIEnv.GetLongField (Handle, mPreviousScrollPosition_jfieldId);
			}

			set {
				if (mPreviousScrollPosition_jfieldId == IntPtr.Zero)
					mPreviousScrollPosition_jfieldId = JNIEnv.GetFieldID (class_ref, "mPreviousScrollPosition", "J");
				try {
					JNIEnv.SetField (Handle, mPreviousScrollPosition_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mPreviousScrollPosition.
		/// </summary>
		static IntPtr mPreviousScrollPosition_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mPreviousScrollState']"
		[Register ("mPreviousScrollState")]
		protected int MPreviousScrollState {
			// Raw int read of mPreviousScrollState, handled the same way as MCurrentScrollState.
			get {
				if (mPreviousScrollState_jfieldId == IntPtr.Zero)
					mPreviousScrollState_jfieldId = JNIEnv.GetFieldID (class_ref, "mPreviousScrollState", "I");
				return JNIEnv.GetIntField (Handle, mPreviousScrollState_jfieldId);
			}

			set {
				if (mPreviousScrollState_jfieldId == IntPtr.Zero)
					mPreviousScrollState_jfieldId = JNIEnv.GetFieldID (class_ref, "mPreviousScrollState", "I");
				try {
					JNIEnv.SetField (Handle, mPreviousScrollState_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mPreviousScrollState.
		/// </summary>
		static IntPtr mPreviousScrollState_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mScrollStateChangedRunnable']"
		[Register ("mScrollStateChangedRunnable")]
		protected Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView.ScrollStateRunnable MScrollStateChangedRunnable {
			// Returns the Java object in mScrollStateChangedRunnable, wrapped as the nested
			// ScrollStateRunnable type below. The signature names it
			// DayPickerView$ScrollStateRunnable.
			get {
				if (mScrollStateChangedRunnable_jfieldId == IntPtr.Zero)
					mScrollStateChangedRunnable_jfieldId = JNIEnv.GetFieldID (class_ref, "mScrollStateChangedRunnable", "Lcom/dranebex/smoothdaterangepicker/date/DayPickerView$ScrollStateRunnable;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mScrollStateChangedRunnable_jfieldId);
				return global::Java.Lang.Object.GetObject<Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView.ScrollStateRunnable> (__ret, JniHandleOwnership.TransferLocalRef);
			}

			// Temporary local reference for the write, deleted after SetField.
			set {
				if (mScrollStateChangedRunnable_jfieldId == IntPtr.Zero)
					mScrollStateChangedRunnable_jfieldId = JNIEnv.GetFieldID (class_ref, "mScrollStateChangedRunnable", "Lcom/dranebex/smoothdaterangepicker/date/DayPickerView$ScrollStateRunnable;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mScrollStateChangedRunnable_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Field ID for mScrollStateChangedRunnable.
		/// </summary>
		static IntPtr mScrollStateChangedRunnable_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mSelectedDay']"
		[Register ("mSelectedDay")]
		protected Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay MSelectedDay {
			// Returns a wrapper of the Java CalendarDay the field points to at this moment, not a
			// snapshot of its contents. A later set on the field is seen only by later reads.
			get {
				if (mSelectedDay_jfieldId == IntPtr.Zero)
					mSelectedDay_jfieldId = JNIEnv.GetFieldID (class_ref, "mSelectedDay", "Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mSelectedDay_jfieldId);
				return global::Java.Lang.Object.GetObject<Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay> (__ret, JniHandleOwnership.TransferLocalRef);
			}

			set {
				if (mSelectedDay_jfieldId == IntPtr.Zero)
					mSelectedDay_jfieldId = JNIEnv.GetFieldID (class_ref, "mSelectedDay", "Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mSelectedDay_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Field ID for mSelectedDay.
		/// </summary>
		static IntPtr mSelectedDay_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mShowWeekNumber']"
		[Register ("mShowWeekNumber")]
		protected bool MShowWeekNumber {
			// Java boolean (Z) read through GetBooleanField.
			get {
				if (mShowWeekNumber_jfieldId == IntPtr.Zero)
					mShowWeekNumber_jfieldId = JNIEnv.GetFieldID (class_ref, "mShowWeekNumber", "Z");
				return JNIEnv.GetBooleanField (Handle, mShowWeekNumber_jfieldId);
			}

			set {
				if (mShowWeekNumber_jfieldId == IntPtr.Zero)
					mShowWeekNumber_jfieldId = JNIEnv.GetFieldID (class_ref, "mShowWeekNumber", "Z");
				try {
					JNIEnv.SetField (Handle, mShowWeekNumber_jfieldId, value);
				} finally {
				}
			}
		}
		/// <summary>
		/// Field ID for mShowWeekNumber.
		/// </summary>
		static IntPtr mShowWeekNumber_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='mTempDay']"
		[Register ("mTempDay")]
		protected Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay MTempDay {
			// Reads mTempDay, a second CalendarDay field of the same nested type as mSelectedDay,
			// with the same local-reference adoption.
			get {
				if (mTempDay_jfieldId == IntPtr.Zero)
					mTempDay_jfieldId = JNIEnv.GetFieldID (class_ref, "mTempDay", "Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, mTempDay_jfieldId);
				return global::Java.Lang.Object.GetObject<Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter.CalendarDay> (__ret, JniHandleOwnership.TransferLocalRef);
			}

			// Temporary local reference for SetField, deleted in finally.
			set {
				if (mTempDay_jfieldId == IntPtr.Zero)
					mTempDay_jfieldId = JNIEnv.GetFieldID (class_ref, "mTempDay", "Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter$CalendarDay;");
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, mTempDay_jfieldId, native_value);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		/// <summary>
		/// Field ID for mTempDay.
		/// </summary>
		static IntPtr mTempDay_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='DAYS_PER_WEEK']"
		[Register ("DAYS_PER_WEEK")]
		public const int DaysPerWeek = (int) 7;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='GOTO_SCROLL_DURATION']"
		[Register ("GOTO_SCROLL_DURATION")]
		protected const int GotoScrollDuration = (int) 250;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='SCROLL_CHANGE_DELAY']"
		[Register ("SCROLL_CHANGE_DELAY")]
		protected const int ScrollChangeDelay = (int) 40;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView']/field[@name='SCROLL_HYST_WEEKS']"
		[Register ("SCROLL_HYST_WEEKS")]
		protected const int ScrollHystWeeks = (int) 2;

		/// <summary>
		/// Wraps the Java inner class DayPickerView$ScrollStateRunnable, a Runnable created for one
		/// outer DayPickerView. It exposes run() and doScrollStateChange(AbsListView, int) through
		/// the same call and callback pattern as the outer class, with its own class handle and
		/// cached IDs.
		/// </summary>
		[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/DayPickerView$ScrollStateRunnable", DoNotGenerateAcw=true)]
		protected internal class ScrollStateRunnable : global::Java.Lang.Object, global::Java.Lang.IRunnable
		{
			/// <summary>
			/// Cached class handle of the nested Java class, separate from the outer class's
			/// handle.
			/// </summary>
			internal static new IntPtr java_class_handle;
			/// <summary>
			/// The lookup uses the $ form of the nested class name. The new modifier hides the
			/// inherited member, so IDs here resolve against the nested class.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return global::Android.Runtime.JNIEnv.FindClass ("com/dranebex/smoothdaterangepicker/date/DayPickerView$ScrollStateRunnable", ref java_class_handle);
				}
			}

			/// <summary>
			/// Java class whose own run and doScrollStateChange bodies subclasses reach through
			/// nonvirtual calls.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			/// <summary>
			/// Exact-type target used to choose between virtual and nonvirtual dispatch.
			/// </summary>
			protected override global::System.Type ThresholdType {
				get { return typeof (ScrollStateRunnable); }
			}

			/// <summary>
			/// Wraps an existing Java ScrollStateRunnable without running a Java constructor.
			/// </summary>
			protected ScrollStateRunnable (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached ID of the constructor that takes the outer DayPickerView; the Java inner
			/// class receives its enclosing instance as this explicit parameter.
			/// </summary>
			static IntPtr id_ctor_Lcom_dranebex_smoothdaterangepicker_date_DayPickerView_;
			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView.ScrollStateRunnable']/constructor[@name='DayPickerView.ScrollStateRunnable' and count(parameter)=1 and parameter[1][@type='com.dranebex.smoothdaterangepicker.date.DayPickerView']]"
			[Register (".ctor", "(Lcom/dranebex/smoothdaterangepicker/date/DayPickerView;)V", "")]
			protected unsafe ScrollStateRunnable (global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView __self)
				: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// Already bound to a Java object, so nothing more is created.
				if (Handle != IntPtr.Zero)
					return;

				try {
					// The only argument is the enclosing DayPickerView.
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (__self);
					// For a managed subclass, the signature is built at run time from the JNI name
					// of the subclass's declaring type. For example, a subclass nested in a type
					// whose Java name is a/b/Outer gives (La/b/Outer;)V instead of the fixed
					// DayPickerView signature.
					if (GetType () != typeof (ScrollStateRunnable)) {
						// Allocate and bind first, then run the constructor, in the same order as
						// the outer class's constructors.
						SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args), JniHandleOwnership.TransferLocalRef);
						global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(L" + global::Android.Runtime.JNIEnv.GetJniName (GetType ().DeclaringType) + ";)V", __args);
						return;
					}

					// Cached on the first construction that takes this path.
					if (id_ctor_Lcom_dranebex_smoothdaterangepicker_date_DayPickerView_ == IntPtr.Zero)
						id_ctor_Lcom_dranebex_smoothdaterangepicker_date_DayPickerView_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/dranebex/smoothdaterangepicker/date/DayPickerView;)V");
					SetHandle (global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_dranebex_smoothdaterangepicker_date_DayPickerView_, __args), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_dranebex_smoothdaterangepicker_date_DayPickerView_, __args);
				} finally {
				}
			}

			/// <summary>
			/// Callback delegate for doScrollStateChange(AbsListView, int).
			/// </summary>
			static Delegate cb_doScrollStateChange_Landroid_widget_AbsListView_I;
#pragma warning disable 0169
			/// <summary>
			/// Connector named by the Register attribute of DoScrollStateChange.
			/// </summary>
			static Delegate GetDoScrollStateChange_Landroid_widget_AbsListView_IHandler ()
			{
				if (cb_doScrollStateChange_Landroid_widget_AbsListView_I == null)
					cb_doScrollStateChange_Landroid_widget_AbsListView_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_DoScrollStateChange_Landroid_widget_AbsListView_I);
				return cb_doScrollStateChange_Landroid_widget_AbsListView_I;
			}

			/// <summary>
			/// Forwards Java's doScrollStateChange to the virtual C# method. Unlike the outer
			/// onScrollStateChanged, the int is passed on as an int and not converted to
			/// ScrollState.
			/// </summary>
			static void n_DoScrollStateChange_Landroid_widget_AbsListView_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
			{
				global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView.ScrollStateRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView.ScrollStateRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				global::Android.Widget.AbsListView p0 = global::Java.Lang.Object.GetObject<global::Android.Widget.AbsListView> (native_p0, JniHandleOwnership.DoNotTransfer);
				__this.DoScrollStateChange (p0, p1);
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached ID for the virtual doScrollStateChange call.
			/// </summary>
			static IntPtr id_doScrollStateChange_Landroid_widget_AbsListView_I;
#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView.ScrollStateRunnable']/method[@name='doScrollStateChange' and count(parameter)=2 and parameter[1][@type='android.widget.AbsListView'] and parameter[2][@type='int']]"
			[Register ("doScrollStateChange", "(Landroid/widget/AbsListView;I)V", "GetDoScrollStateChange_Landroid_widget_AbsListView_IHandler")]
			public virtual unsafe void DoScrollStateChange (global::Android.Widget.AbsListView p0, int p1)
			{
				if (id_doScrollStateChange_Landroid_widget_AbsListView_I == IntPtr.Zero)
					id_doScrollStateChange_Landroid_widget_AbsListView_I = JNIEnv.GetMethodID (class_ref, "doScrollStateChange", "(Landroid/widget/AbsListView;I)V");
				try {
					// List reference first, then the int, in signature order.
					JValue* __args = stackalloc JValue [2];
					__args [0] = new JValue (p0);
					__args [1] = new JValue (p1);

					// Virtual call for a plain peer; a subclass reaches the Java body of
					// ThresholdClass directly.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_doScrollStateChange_Landroid_widget_AbsListView_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "doScrollStateChange", "(Landroid/widget/AbsListView;I)V"), __args);
				} finally {
				}
			}

			/// <summary>
			/// Callback delegate for Runnable.run().
			/// </summary>
			static Delegate cb_run;
#pragma warning disable 0169
			/// <summary>
			/// Connector for Run. When Java code executes the runnable, this is how it reaches a
			/// managed override of Run.
			/// </summary>
			static Delegate GetRunHandler ()
			{
				if (cb_run == null)
					cb_run = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Run);
				return cb_run;
			}

			/// <summary>
			/// Looks up the runnable's managed peer and calls the virtual Run.
			/// </summary>
			static void n_Run (IntPtr jnienv, IntPtr native__this)
			{
				global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView.ScrollStateRunnable __this = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.DayPickerView.ScrollStateRunnable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				__this.Run ();
			}
#pragma warning restore 0169

			/// <summary>
			/// Cached ID for the virtual run call.
			/// </summary>
			static IntPtr id_run;
#pragma warning disable 0169
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dranebex.smoothdaterangepicker.date']/class[@name='DayPickerView.ScrollStateRunnable']/method[@name='run' and count(parameter)=0]"
			[Register ("run", "()V", "GetRunHandler")]
			public virtual unsafe void Run ()
			{
				// Run implements Java.Lang.IRunnable. Calling it from C# runs the Java run()
				// synchronously on the calling thread, using the dispatch choice below.
				if (id_run == IntPtr.Zero)
					id_run = JNIEnv.GetMethodID (class_ref, "run", "()V");
				try {

					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod (Handle, id_run);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "run", "()V"));
				} finally {
				}
			}

		}
	}
}

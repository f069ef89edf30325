/*
 * Wraps a Java DayPickerView instance whose concrete managed type is not known, and forwards
 * CreateMonthAdapter and the adapter property to the Java object through JNI. Each member resolves
 * its Java method ID once, keeps it in a static field, and then invokes it on Handle with the
 * arguments packed in JValue slots.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;

namespace Com.Dranebex.Smoothdaterangepicker.Date {
	[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/DayPickerView", DoNotGenerateAcw=true)]
	internal class DayPickerViewInvoker : DayPickerView {

		/// <summary>
		/// Adopts an existing Java object; transfer decides whether this wrapper takes over the
		/// incoming reference or leaves it with the caller.
		/// </summary>
		public DayPickerViewInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		/// <summary>
		/// Gives the base class this invoker type as the threshold it compares against when it
		/// picks how to reach the Java object.
		/// </summary>
		protected override Type ThresholdType { get { return typeof (DayPickerViewInvoker); } }

		/// <summary>
		/// Zero until the first call. It is static, so one lookup serves every instance, and the
		/// JNI signature string must match the Java method exactly for GetMethodID to find it.
		/// </summary>
		static IntPtr id_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_;
		[global::Android.Runtime.Register ("createMonthAdapter", "(Landroid/content/Context;Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter;", "GetCreateMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_Handler")]
		public override unsafe global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter CreateMonthAdapter (global::Android.Content.Context p0, global::Com.Dranebex.Smoothdaterangepicker.Date.ISmoothDateRangePickerController p1)
		{
			if (id_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ == IntPtr.Zero)
				id_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_ = JNIEnv.GetMethodID (class_ref, "createMonthAdapter", "(Landroid/content/Context;Lcom/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerController;)Lcom/dranebex/smoothdaterangepicker/date/MonthAdapter;");
			try {
				// Arguments go in the order of the Java parameters: the context first, then the
				// controller cast to its Java peer.
				JValue* __args = stackalloc JValue [2];
				__args [0] = new JValue (p0);
				__args [1] = new JValue ((IJavaObject) p1);
				// TransferLocalRef hands the local reference returned by CallObjectMethod to the
				// wrapper so it gets released, and a Java null comes back as null.
				global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter __ret = global::Java.Lang.Object.GetObject<global::Com.Dranebex.Smoothdaterangepicker.Date.MonthAdapter> (JNIEnv.CallObjectMethod	(Handle, id_createMonthAdapter_Landroid_content_Context_Lcom_dranebex_smoothdaterangepicker_date_SmoothDateRangePickerController_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
			}
		}

		static IntPtr id_getAdapter;
		static IntPtr id_setAdapter_Ljava_lang_Object_;
		/// <summary>
		/// Untyped view of the adapter as Java.Lang.Object, backed by Java getAdapter and
		/// setAdapter, each with its own cached method ID.
		/// </summary>
		protected override unsafe Java.Lang.Object RawAdapter {
			[Register ("getAdapter", "()Landroid/widget/Adapter;", "GetGetRawAdapterHandler")]
			get {
				if (id_getAdapter == IntPtr.Zero)
					id_getAdapter = JNIEnv.GetMethodID (class_ref, "getAdapter", "()Landroid/widget/Adapter;");
				try {
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_getAdapter), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			[Register ("setAdapter", "(Landroid/widget/Adapter;)V", "GetSetRawAdapter_Ljava_lang_Object_Handler")]
			set {
				if (id_setAdapter_Ljava_lang_Object_ == IntPtr.Zero)
					id_setAdapter_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "setAdapter", "(Landroid/widget/Adapter;)V");
				try {
					JValue* __args = stackalloc JValue [1];
					// value becomes the single argument of setAdapter(Adapter), which returns
					// nothing.
					__args [0] = new JValue (value);
					JNIEnv.CallVoidMethod (Handle, id_setAdapter_Ljava_lang_Object_, __args);
				} finally {
				}
			}
		}

	}
}

/*
 * Gives the abstract MonthAdapter a concrete subclass, so the runtime can wrap a Java MonthAdapter
 * instance that comes back from Java.
 */
using System;
using Android.Runtime;

namespace Com.Dranebex.Smoothdaterangepicker.Date {
	[global::Android.Runtime.Register ("com/dranebex/smoothdaterangepicker/date/MonthAdapter", DoNotGenerateAcw=true)]
	internal class MonthAdapterInvoker : MonthAdapter {

		public MonthAdapterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		protected override Type ThresholdType { get { return typeof (MonthAdapterInvoker); } }
	}
}

// Stands in for the Java side of the bound library that isn't here: com.dranebex.smoothdaterangepicker's
// SmoothDateRangePickerFragment (the 003 binding calls it through JNIEnv) shows a plain form instead of its calendar.
using System;
using System.Globalization;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.Runtime
{
	static class JavaSide
	{
		// The view a fragment's Java class makes in onCreateView.
		internal static View OnCreateView (Android.App.Fragment fragment, LayoutInflater inflater)
		{
			switch (JNIEnv.ClassNameOf (fragment.Handle)) {
			case "com/dranebex/smoothdaterangepicker/date/SmoothDateRangePickerFragment":
				return SmoothDateRangePickerView ((Android.App.DialogFragment) fragment, inflater.Context);
			default:
				return null;
			}
		}

		// A start date, an end date (yyyy-MM-dd, first set to the picker's initial day) and OK, which tells the listener
		// given to newInstance/setOnDateSetListener onDateRangeSet(fragment, year, month (0-based), day, ... of the end)
		// and dismisses; a range outside setMinDate/setMaxDate or ending before it starts is not taken.
		static View SmoothDateRangePickerView (Android.App.DialogFragment fragment, Context context)
		{
			var handle = fragment.Handle;
			var factory = (JNIEnv.StoredValue (handle, "initialize") ?? JNIEnv.StoredValue (handle, "newInstance")) as object [];
			var initial = factory != null && factory.Length == 4 ? new DateTime ((int) factory [1], (int) factory [2] + 1, (int) factory [3]) : DateTime.Today;
			var listener = JNIEnv.StoredValue (handle, "onDateSetListener") as IntPtr? ?? (factory?.Length > 0 ? factory [0] as IntPtr? : null) ?? IntPtr.Zero;
			var form = new LinearLayout (context) { Orientation = Android.Widget.Orientation.Vertical };
			var start = new EditText (context) { Id = ResourceTable.LibraryId ("date_range_start"), Hint = "yyyy-MM-dd", Text = initial.ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture) };
			var end = new EditText (context) { Id = ResourceTable.LibraryId ("date_range_end"), Hint = "yyyy-MM-dd", Text = start.Text };
			var ok = new Button (context) { Id = ResourceTable.LibraryId ("date_range_ok"), Text = "OK" };
			ok.Click += (s, e) => {
				if (!Day (start.Text, out var from) || !Day (string.IsNullOrEmpty (end.Text) ? start.Text : end.Text, out var to) || to < from
					|| from < Limit (handle, "minDate", DateTime.MinValue) || to > Limit (handle, "maxDate", DateTime.MaxValue))
					return;
				JNIEnv.CallManaged (listener, "onDateRangeSet", fragment, from.Year, from.Month - 1, from.Day, to.Year, to.Month - 1, to.Day);
				fragment.Dismiss ();
			};
			form.AddView (start);
			form.AddView (end);
			form.AddView (ok);
			return form;
		}

		static bool Day (string text, out DateTime day) => DateTime.TryParseExact (text?.Trim (), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out day);

		static DateTime Limit (IntPtr handle, string name, DateTime none) =>
			JNIEnv.StoredValue (handle, name) is IntPtr h && JNIEnv.ManagedPeer (h) is Java.Util.Calendar calendar
				? DateTimeOffset.FromUnixTimeMilliseconds (calendar.TimeInMillis).LocalDateTime.Date : none;
	}
}

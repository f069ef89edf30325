// Stands in for Android.Icu.Text of Mono.Android: SimpleDateFormat (as Java.Text's) and the decimal formats.
using System;
using System.Globalization;
using Android.Runtime;

namespace Android.Icu.Text
{
	[Register ("android/icu/text/DateFormat", DoNotGenerateAcw = true)]
	public abstract class DateFormat : Java.Lang.Object
	{
		public abstract string Format (Java.Util.Date date);

		public abstract Java.Util.Date Parse (string text);

		// java.text.Format.format(Object): a Date or a time in milliseconds.
		public string Format (Java.Lang.Object obj) => Format (obj as Java.Util.Date ?? new Java.Util.Date (((Java.Lang.Long) obj).LongValue ()));
	}

	[Register ("android/icu/text/SimpleDateFormat", DoNotGenerateAcw = true)]
	public class SimpleDateFormat : DateFormat
	{
		readonly Java.Text.SimpleDateFormat format;

		public SimpleDateFormat (string pattern) { format = new Java.Text.SimpleDateFormat (pattern); }

		public SimpleDateFormat (string pattern, Java.Util.Locale locale) { format = new Java.Text.SimpleDateFormat (pattern, locale); }

		public override string Format (Java.Util.Date date) => format.Format (date);

		public override Java.Util.Date Parse (string text) => format.Parse (text);
	}

	[Register ("android/icu/text/DecimalFormatSymbols", DoNotGenerateAcw = true)]
	public class DecimalFormatSymbols : Java.Lang.Object
	{
		/// <summary>
		/// Holds only the locale's culture, which DecimalFormat formats with; ICU's class carries
		/// the individual symbols, and none of them can be read or changed here.
		/// </summary>
		DecimalFormatSymbols (Java.Util.Locale locale) { Culture = locale.Culture; }

		internal CultureInfo Culture { get; }

		public static DecimalFormatSymbols GetInstance (Java.Util.Locale locale) => new DecimalFormatSymbols (locale);
	}

	[Register ("android/icu/text/NumberFormat", DoNotGenerateAcw = true)]
	public abstract class NumberFormat : Java.Lang.Object
	{
		public abstract string Format (double number);
	}

	// Patterns of '#', '0', ',' and '.' mean the same in .NET.
	[Register ("android/icu/text/DecimalFormat", DoNotGenerateAcw = true)]
	public class DecimalFormat : NumberFormat
	{
		readonly string pattern;
		readonly CultureInfo culture;

		public DecimalFormat (string pattern, DecimalFormatSymbols symbols)
		{
			this.pattern = pattern;
			culture = symbols?.Culture ?? CultureInfo.InvariantCulture;
		}

		public override string Format (double number) => number.ToString (pattern, culture);
	}
}

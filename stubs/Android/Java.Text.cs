// Stands in for Java.Text of Mono.Android: SimpleDateFormat over .NET date formatting (Java pattern letters translated).
using System;
using System.Globalization;
using System.Text;
using Android.Runtime;

namespace Java.Text
{
	[Register ("java/text/DateFormat", DoNotGenerateAcw = true)]
	public abstract class DateFormat : Java.Lang.Object
	{
		public abstract string Format (Java.Util.Date date);

		public abstract Java.Util.Date Parse (string source);
	}

	[Register ("java/text/SimpleDateFormat", DoNotGenerateAcw = true)]
	public class SimpleDateFormat : DateFormat
	{
		readonly string pattern;
		readonly CultureInfo culture;

		public SimpleDateFormat (string pattern) : this (pattern, Java.Util.Locale.Default) { }

		public SimpleDateFormat (string pattern, Java.Util.Locale locale)
		{
			this.pattern = DatePattern.ToDotNet (pattern);
			culture = (locale ?? Java.Util.Locale.Default).Culture;
		}

		public override string Format (Java.Util.Date date) => date.Local.ToString (pattern, culture);

		// java.text.Format.format(Object): a Date or a time in milliseconds.
		public string Format (Java.Lang.Object obj) => (obj as Java.Util.Date ?? new Java.Util.Date (((Java.Lang.Long) obj).LongValue ())).Local.ToString (pattern, culture);

		public override Java.Util.Date Parse (string source)
		{
			// Needs the whole text to match, while Java's parse(String) ignores any text after the
			// pattern ends.
			if (!DateTime.TryParseExact (source?.Trim (), pattern, culture, DateTimeStyles.AllowWhiteSpaces, out var value))
				throw new ParseException ("Unparseable date: \"" + source + "\"", 0);
			return new Java.Util.Date (new DateTimeOffset (value).ToUnixTimeMilliseconds ());
		}
	}

	public class ParseException : Java.Lang.Exception
	{
		/// <summary>
		/// The error offset is dropped here, while Java keeps it for getErrorOffset.
		/// </summary>
		public ParseException (string message, int errorOffset) : base (message) { }
	}

	// Java date pattern -> .NET custom format: quoting kept, letters .NET reads differently translated.
	static class DatePattern
	{
		internal static string ToDotNet (string java)
		{
			var sb = new StringBuilder ();
			for (int i = 0; i < (java?.Length ?? 0); i++) {
				char c = java [i];
				if (c == '\'') {
					int end = java.IndexOf ('\'', i + 1);
					if (end < 0)
						end = java.Length;
					sb.Append ('\'').Append (java, i + 1, end - i - 1).Append ('\'');
					i = end;
					continue;
				}
				int run = 1;
				while (i + run < java.Length && java [i + run] == c)
					run++;
				switch (c) {
				case 'Y': case 'y': sb.Append (run == 2 ? "yy" : "yyyy"); break;
				case 'E': sb.Append (run >= 4 ? "dddd" : "ddd"); break;
				case 'a': sb.Append ("tt"); break;
				case 'S': sb.Append ('f', run); break;
				// Java's u is the day number of the week, but this writes the day of the month.
				case 'u': sb.Append ("%d"); break;
				case 'M': case 'd': case 'H': case 'h': case 'm': case 's':
					sb.Append (c, run);
					break;
				default:
					if (char.IsLetter (c))
						sb.Append (c, run);
					else
						foreach (var ch in new string (c, run))
							sb.Append (ch == '/' || ch == ':' ? "'" + ch + "'" : ch.ToString ());
					break;
				}
				i += run - 1;
			}
			return sb.ToString ();
		}
	}
}

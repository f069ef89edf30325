// Stands in for Java.Util of Mono.Android: Calendar (Gregorian, months 0-based as in Java), Date, Locale, TimeZone, UUID.
using System;
using System.Globalization;
using Android.Runtime;

namespace Java.Util
{
	public enum CalendarField
	{
		Year = 1,
		Month = 2,
		Date = 5,
		DayOfMonth = 5,
		HourOfDay = 11,
		Minute = 12,
	}

	[Register ("java/util/Date", DoNotGenerateAcw = true)]
	public class Date : Java.Lang.Object
	{
		public Date () : this (DateTimeOffset.Now.ToUnixTimeMilliseconds ()) { }

		public Date (long milliseconds) { Time = milliseconds; }

		public long Time { get; set; }

		internal DateTime Local => DateTimeOffset.FromUnixTimeMilliseconds (Time).LocalDateTime;

		public bool Before (Date when) => Time < when.Time;

		public int CompareTo (Date anotherDate) => Time.CompareTo (anotherDate.Time);

		public bool After (Date when) => Time > when.Time;

		/// <summary>
		/// Java's Date.toString also prints the time zone between the time and the year; this one
		/// leaves it out.
		/// </summary>
		public override string ToString () => Local.ToString ("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
	}

	[Register ("java/util/Calendar", DoNotGenerateAcw = true)]
	public class Calendar : Java.Lang.Object
	{
		public const int Monday = 2;

		DateTime value = DateTime.Now;

		protected Calendar (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		Calendar () { }

		public static Calendar Instance => new Calendar ();

		/// <summary>
		/// Here both GetInstance overloads ignore their argument and give a calendar in the
		/// machine's local zone, unlike Java.
		/// </summary>
		public static Calendar GetInstance (Locale locale) => new Calendar ();

		public static Calendar GetInstance (TimeZone zone) => new Calendar ();

		public Date Time {
			get => new Date (TimeInMillis);
			set => TimeInMillis = value.Time;
		}

		public long TimeInMillis {
			get => new DateTimeOffset (value).ToUnixTimeMilliseconds ();
			set => this.value = DateTimeOffset.FromUnixTimeMilliseconds (value).LocalDateTime;
		}

		public int Get (CalendarField field)
		{
			switch (field) {
			case CalendarField.Year: return value.Year;
			case CalendarField.Month: return value.Month - 1;
			case CalendarField.DayOfMonth: return value.Day;
			case CalendarField.HourOfDay: return value.Hour;
			case CalendarField.Minute: return value.Minute;
			// Fields other than these five give 0 here, where Java returns their values.
			default: return 0;
			}
		}

		public void Set (CalendarField field, int amount)
		{
			Add (field, amount - Get (field));
		}

		public void Set (int year, int month, int date) => Set (year, month, date, value.Hour, value.Minute, value.Second);

		public void Set (int year, int month, int date, int hourOfDay, int minute, int second)
		{
			// Milliseconds are reset to zero here, while Java's set keeps the millisecond field.
			value = new DateTime (year, 1, 1).AddMonths (month).AddDays (date - 1).AddHours (hourOfDay).AddMinutes (minute).AddSeconds (second);
		}

		public void Add (CalendarField field, int amount)
		{
			switch (field) {
			case CalendarField.Year: value = value.AddYears (amount); break;
			case CalendarField.Month: value = value.AddMonths (amount); break;
			case CalendarField.DayOfMonth: value = value.AddDays (amount); break;
			case CalendarField.HourOfDay: value = value.AddHours (amount); break;
			case CalendarField.Minute: value = value.AddMinutes (amount); break;
			}
		}
	}

	[Register ("java/util/Locale", DoNotGenerateAcw = true)]
	public sealed class Locale : Java.Lang.Object
	{
		public Locale (string language) : this (language, "") { }

		Locale (string language, string country)
		{
			Language = language ?? "";
			Country = country ?? "";
		}

		internal string Language { get; }

		internal string Country { get; }

		public static Locale English { get; } = new Locale ("en");
		public static Locale Chinese { get; } = new Locale ("zh");
		public static Locale TraditionalChinese { get; } = new Locale ("zh", "TW");
		public static Locale Us { get; } = new Locale ("en", "US");
		public static Locale Default { get; set; } = new Locale ("en", "US");

		internal CultureInfo Culture {
			get {
				try {
					return CultureInfo.GetCultureInfo (Country == "" ? Language : Language + "-" + Country);
				} catch (CultureNotFoundException) {
					return CultureInfo.InvariantCulture;
				}
			}
		}

		public override string ToString () => Country == "" ? Language : Language + "_" + Country;
	}

	[Register ("java/util/TimeZone", DoNotGenerateAcw = true)]
	public class TimeZone : Java.Lang.Object
	{
		public static TimeZone Default { get; set; } = new TimeZone ();
	}

	[Register ("java/util/UUID", DoNotGenerateAcw = true)]
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid value;

		UUID (Guid value) { this.value = value; }

		public static UUID RandomUUID () => new UUID (Guid.NewGuid ());

		public override string ToString () => value.ToString ();
	}
}

namespace Java.Util
{
	[Register ("java/util/TimerTask", DoNotGenerateAcw = true)]
	public abstract class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
	{
		internal bool Cancelled;

		protected TimerTask () { }

		public abstract void Run ();

		public bool Cancel ()
		{
			var was = !Cancelled;
			Cancelled = true;
			return was;
		}
	}

	// Scheduled tasks wait on the main looper with their delay (the host runs them with ActivityThread.RunPending).
	[Register ("java/util/Timer", DoNotGenerateAcw = true)]
	public class Timer : Java.Lang.Object
	{
		/// <summary>
		/// Runs on the main looper rather than on a timer thread, and a negative delay becomes 1 ms
		/// where Java throws.
		/// </summary>
		public void Schedule (TimerTask task, long delay) =>
			Android.OS.Looper.MainLooper.Enqueue (() => { if (!task.Cancelled) task.Run (); }, Math.Max (1, delay), this, task);

		public void Cancel () => Android.OS.Looper.MainLooper.Remove (this, null);
	}
}

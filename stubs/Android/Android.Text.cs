// Stands in for Android.Text of Mono.Android: spannable strings keep their text (spans are recorded, not rendered),
// text watchers and change events, input filters, Html.FromHtml (tags dropped) and TextUtils.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Android.Runtime;
using Java.Lang;

namespace Android.Text
{
	[Flags]
	public enum SpanTypes
	{
		InclusiveExclusive = 17,
		InclusiveInclusive = 18,
		ExclusiveExclusive = 33,
		ExclusiveInclusive = 34,
	}

	public enum FromHtmlOptions
	{
		ModeCompact = 63,
	}

	public interface ISpanned : ICharSequence
	{
	}

	public interface ISpannable : ISpanned
	{
		void SetSpan (Java.Lang.Object what, int start, int end, [GeneratedEnum] SpanTypes flags);
	}

	public interface IEditable : ISpannable
	{
		void Clear ();
		IEditable Delete (int st, int en);
		IEditable Insert (int where, string text);
		IEditable Replace (int st, int en, string text);
	}

	public interface ITextWatcher : IJavaObject
	{
		void AfterTextChanged (IEditable s);
		void BeforeTextChanged (ICharSequence s, int start, int count, int after);
		void OnTextChanged (ICharSequence s, int start, int before, int count);
	}

	public interface IInputFilter : IJavaObject
	{
		ICharSequence FilterFormatted (ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	[Register ("android/text/InputFilter$LengthFilter", DoNotGenerateAcw = true)]
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		readonly int max;

		public InputFilterLengthFilter (int max) { this.max = max; }

		/// <summary>
		/// dest, dstart and dend are ignored here; Android caps at max minus the dest length
		/// outside dstart..dend, so max 5, a 4-char dest and 3 chars typed keep 1 char there, all 3
		/// here.
		/// </summary>
		public ICharSequence FilterFormatted (ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend) =>
			end - start <= max ? null : source.SubSequenceFormatted (start, start + max);
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs (IEnumerable<char> text) { Text = text; }

		public IEnumerable<char> Text { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs (IEditable editable) { Editable = editable; }

		public IEditable Editable { get; }
	}

	// Text plus the spans set on it (kept for the host to read, never rendered).
	sealed class SpanBuffer
	{
		internal readonly System.Text.StringBuilder Chars = new System.Text.StringBuilder ();
		internal readonly List<(Java.Lang.Object What, int Start, int End)> Spans = new List<(Java.Lang.Object, int, int)> ();

		internal void Append (ICharSequence text)
		{
			var at = Chars.Length;
			Chars.Append (text?.ToString ());
			if (Of (text) is SpanBuffer other)
				foreach (var s in other.Spans)
					Spans.Add ((s.What, s.Start + at, s.End + at));
		}

		internal static SpanBuffer Of (ICharSequence text) => (text as SpannableString)?.Buffer ?? (text as SpannableStringBuilder)?.Buffer;
	}

	[Register ("android/text/SpannableString", DoNotGenerateAcw = true)]
	public class SpannableString : Java.Lang.Object, ISpannable
	{
		internal readonly SpanBuffer Buffer = new SpanBuffer ();

		public SpannableString (string source) { Buffer.Chars.Append (source); }

		public char CharAt (int index) => Buffer.Chars [index];

		public int Length () => Buffer.Chars.Length;

		public ICharSequence SubSequenceFormatted (int start, int end) => new Java.Lang.String (Buffer.Chars.ToString (start, end - start));

		public void SetSpan (Java.Lang.Object what, int start, int end, [GeneratedEnum] SpanTypes flags) => Buffer.Spans.Add ((what, start, end));

		public IEnumerator<char> GetEnumerator () => Buffer.Chars.ToString ().GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();

		public override string ToString () => Buffer.Chars.ToString ();
	}

	[Register ("android/text/SpannableStringBuilder", DoNotGenerateAcw = true)]
	public class SpannableStringBuilder : Java.Lang.Object, IEditable
	{
		internal readonly SpanBuffer Buffer = new SpanBuffer ();

		public SpannableStringBuilder () { }

		public SpannableStringBuilder (string text) { Buffer.Chars.Append (text); }

		public char CharAt (int index) => Buffer.Chars [index];

		public int Length () => Buffer.Chars.Length;

		public ICharSequence SubSequenceFormatted (int start, int end) => new Java.Lang.String (Buffer.Chars.ToString (start, end - start));

		public void SetSpan (Java.Lang.Object what, int start, int end, [GeneratedEnum] SpanTypes flags) => Buffer.Spans.Add ((what, start, end));

		public IEnumerator<char> GetEnumerator () => Buffer.Chars.ToString ().GetEnumerator ();

		IEnumerator IEnumerable.GetEnumerator () => GetEnumerator ();

		public override string ToString () => Buffer.Chars.ToString ();

		public SpannableStringBuilder Append (string text)
		{
			Buffer.Chars.Append (text);
			return this;
		}

		public SpannableStringBuilder Append (ICharSequence text)
		{
			Buffer.Append (text);
			return this;
		}

		public void Clear ()
		{
			Buffer.Chars.Clear ();
			Buffer.Spans.Clear ();
		}

		/// <summary>
		/// Spans keep their offsets through edits here; Android shifts or drops them with the text.
		/// </summary>
		public IEditable Delete (int st, int en)
		{
			Buffer.Chars.Remove (st, en - st);
			return this;
		}

		public IEditable Insert (int where, string text)
		{
			Buffer.Chars.Insert (where, text);
			return this;
		}

		public IEditable Replace (int st, int en, string text)
		{
			Buffer.Chars.Remove (st, en - st).Insert (st, text);
			return this;
		}

		public SpannableStringBuilder Replace (int start, int end, ICharSequence tb)
		{
			Replace (start, end, tb?.ToString () ?? "");
			if (SpanBuffer.Of (tb) is SpanBuffer other)
				foreach (var s in other.Spans)
					Buffer.Spans.Add ((s.What, s.Start + start, s.End + start));
			return this;
		}
	}

	public static class Html
	{
		public static ISpanned FromHtml (string source) => FromHtml (source, default);

		/// <summary>
		/// Android turns tags such as b and i into spans and collapses whitespace; this stub drops
		/// them, ignores flags and only trims the ends.
		/// </summary>
		public static ISpanned FromHtml (string source, [GeneratedEnum] FromHtmlOptions flags)
		{
			var text = Regex.Replace (source ?? "", @"<\s*br\s*/?>|</p>|</div>|</li>|</h\d>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace (text, "<[^>]*>", "");
			return new SpannableString (WebUtility.HtmlDecode (text).Trim ());
		}
	}

	public static class TextUtils
	{
		public static bool IsEmpty (string str) => string.IsNullOrEmpty (str);

		public static bool IsEmpty (ICharSequence str) => str == null || str.Length () == 0;

		/// <summary>
		/// Regex.Split keeps trailing empty strings, which Android's Java split drops: "a,b," split
		/// on "," gives three parts here, two on Android.
		/// </summary>
		public static string [] Split (string text, string expression) => text.Length == 0 ? new string [0] : Regex.Split (text, expression);
	}
}

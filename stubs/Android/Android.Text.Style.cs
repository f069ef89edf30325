// Stands in for Android.Text.Style of Mono.Android: the span objects keep their parameters; nothing is rendered.
using Android.Graphics;
using Android.Runtime;

namespace Android.Text.Style
{
	[Register ("android/text/style/ForegroundColorSpan", DoNotGenerateAcw = true)]
	public class ForegroundColorSpan : Java.Lang.Object
	{
		/// <summary>
		/// The colour is dropped in this stub; Android keeps it as ForegroundColor.
		/// </summary>
		public ForegroundColorSpan (Color color) { }
	}

	[Register ("android/text/style/StyleSpan", DoNotGenerateAcw = true)]
	public class StyleSpan : Java.Lang.Object
	{
		public StyleSpan ([GeneratedEnum] TypefaceStyle style) { Style = style; }

		public TypefaceStyle Style { get; }
	}

	[Register ("android/text/style/AbsoluteSizeSpan", DoNotGenerateAcw = true)]
	public class AbsoluteSizeSpan : Java.Lang.Object
	{
		public AbsoluteSizeSpan (int size) : this (size, false) { }

		public AbsoluteSizeSpan (int size, bool dip)
		{
			Size = size;
			Dip = dip;
		}

		public int Size { get; }

		public bool Dip { get; }
	}

	[Register ("android/text/style/BulletSpan", DoNotGenerateAcw = true)]
	public class BulletSpan : Java.Lang.Object
	{
		public BulletSpan (int gapWidth, Color color) { }

		public BulletSpan (int gapWidth, Color color, int bulletRadius) { }
	}
}

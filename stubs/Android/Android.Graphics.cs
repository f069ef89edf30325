// Stands in for Android.Graphics of Mono.Android: Color (a real ARGB value), Typeface, Paint, Canvas (draws nothing),
// Bitmap (keeps the encoded bytes it was made from; size read from a PNG header, else 1x1), rectangles, colour filters.
using System;
using System.Globalization;
using System.IO;
using Android.Runtime;

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color (int argb) { this.argb = argb; }

		public Color (int r, int g, int b) : this (r, g, b, 255) { }

		public Color (int r, int g, int b, int a) { argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }

		internal int ToArgb () => argb;

		public static implicit operator int (Color color) => color.argb;

		public static Color Transparent => new Color (0);
		public static Color White => new Color (unchecked ((int) 0xFFFFFFFF));
		public static Color Black => new Color (unchecked ((int) 0xFF000000));
		public static Color Red => new Color (unchecked ((int) 0xFFFF0000));

		public static Color Rgb (int red, int green, int blue) => new Color (red, green, blue);

		// "#RRGGBB", "#AARRGGBB", "#RGB", "#ARGB" or a colour name.
		public static Color ParseColor (string colorString)
		{
			var s = colorString?.Trim () ?? throw new ArgumentException ("Unknown color");
			if (s.StartsWith ("#")) {
				var hex = s.Substring (1);
				if (hex.Length == 3 || hex.Length == 4)
					hex = string.Concat (System.Linq.Enumerable.Select (hex, c => new string (c, 2)));
				if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse (hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var v))
					return new Color (unchecked ((int) (hex.Length == 6 ? 0xFF000000 | v : v)));
			} else {
				// Only four names are known here; Android also accepts names such as gray or blue.
				switch (s.ToLowerInvariant ()) {
				case "white": return White;
				case "black": return Black;
				case "red": return Red;
				case "transparent": return Transparent;
				}
			}
			throw new ArgumentException ("Unknown color");
		}

		public override string ToString () => "#" + argb.ToString ("X8");
	}

	public enum TypefaceStyle
	{
		Normal = 0,
		Bold = 1,
	}

	[Flags]
	public enum PaintFlags
	{
		UnderlineText = 8,
		StrikeThruText = 16,
	}

	[Register ("android/graphics/Typeface", DoNotGenerateAcw = true)]
	public class Typeface : Java.Lang.Object
	{
		Typeface (string family, TypefaceStyle style)
		{
			Family = family;
			Style = style;
		}

		internal string Family { get; }

		public TypefaceStyle Style { get; }

		internal static Typeface Create (Typeface family, [GeneratedEnum] TypefaceStyle style) => new Typeface (family?.Family ?? "sans-serif", style);

		public static Typeface CreateFromAsset (Android.Content.Res.AssetManager mgr, string path) => new Typeface (path, TypefaceStyle.Normal);
	}

	[Register ("android/graphics/Paint", DoNotGenerateAcw = true)]
	public class Paint : Java.Lang.Object
	{
		public Color Color { get; set; }

		public bool AntiAlias { get; set; }

		public float StrokeWidth { get; set; }

		public Cap StrokeCap { get; set; }

		public float TextSize { get; set; }

		public void SetStyle (Style style) { }

		/// <summary>
		/// An estimate of half the text size per character, e.g. 10 characters at size 20 give 100,
		/// where Android measures the glyphs.
		/// </summary>
		public float MeasureText (string text) => (text?.Length ?? 0) * TextSize / 2;

		public float Ascent () => -TextSize * 0.9f;

		public float Descent () => TextSize * 0.2f;

		public enum Style
		{
			Stroke = 1,
		}

		public enum Cap
		{
			Round = 1,
		}
	}

	[Register ("android/text/TextPaint", DoNotGenerateAcw = true)]
	public class TextPaint : Paint
	{
	}

	[Register ("android/graphics/Canvas", DoNotGenerateAcw = true)]
	public class Canvas : Java.Lang.Object
	{
		public void DrawArc (RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }

		public void DrawText (string text, float x, float y, Paint paint) { }

		/// <summary>
		/// Always 1, where Android returns the growing save count.
		/// </summary>
		public int Save () => 1;

		public void Restore () { }

		public void Translate (float dx, float dy) { }
	}

	[Register ("android/graphics/Rect", DoNotGenerateAcw = true)]
	public sealed class Rect : Java.Lang.Object
	{
		public int Top { get; set; }
	}

	[Register ("android/graphics/RectF", DoNotGenerateAcw = true)]
	public class RectF : Java.Lang.Object
	{
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }

		public void Set (float left, float top, float right, float bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}
	}

	static class PorterDuff
	{
		internal enum Mode
		{
			SrcAtop = 9,
			SrcIn = 5,
		}
	}

	[Register ("android/graphics/ColorFilter", DoNotGenerateAcw = true)]
	public class ColorFilter : Java.Lang.Object
	{
	}

	[Register ("android/graphics/PorterDuffColorFilter", DoNotGenerateAcw = true)]
	class PorterDuffColorFilter : ColorFilter
	{
		internal PorterDuffColorFilter (Color color, PorterDuff.Mode mode)
		{
			Color = color;
			Mode = mode;
		}

		internal Color Color { get; }

		internal PorterDuff.Mode Mode { get; }
	}

	[Register ("android/graphics/Bitmap", DoNotGenerateAcw = true)]
	public sealed class Bitmap : Java.Lang.Object
	{
		readonly byte [] data;

		internal Bitmap (byte [] data, int width, int height)
		{
			this.data = data ?? new byte [0];
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Any non-PNG data keeps a 1x1 size, where Android decodes the real size of a JPEG or
		/// other format.
		/// </summary>
		internal Bitmap (byte [] data) : this (data, 1, 1)
		{
			// PNG: width and height are the first fields of the IHDR chunk.
			if (this.data.Length >= 24 && this.data [0] == 0x89 && this.data [1] == (byte) 'P') {
				Width = this.data [16] << 24 | this.data [17] << 16 | this.data [18] << 8 | this.data [19];
				Height = this.data [20] << 24 | this.data [21] << 16 | this.data [22] << 8 | this.data [23];
			}
		}

		public int Width { get; }

		public int Height { get; }

		/// <summary>
		/// Only the reported size changes; the bytes stay the source's, unlike Android, which
		/// resamples.
		/// </summary>
		public static Bitmap CreateScaledBitmap (Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap (src.data, dstWidth, dstHeight);

		public bool Compress (CompressFormat format, int quality, Stream stream)
		{
			// Writes the original encoded bytes whatever the format and quality, where Android
			// re-encodes them.
			stream.Write (data, 0, data.Length);
			return true;
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			CompressFormat () { }

			public static CompressFormat Jpeg { get; } = new CompressFormat ();
		}
	}

	public static class BitmapFactory
	{
		public static Bitmap DecodeByteArray (byte [] data, int offset, int length)
		{
			var copy = new byte [length];
			Array.Copy (data, offset, copy, 0, length);
			return new Bitmap (copy);
		}

		public static Bitmap DecodeFile (string pathName) => File.Exists (pathName) ? new Bitmap (File.ReadAllBytes (pathName)) : null;

		public static Bitmap DecodeFile (string pathName, Options opts)
		{
			var bitmap = DecodeFile (pathName);
			if (opts != null && bitmap != null) {
				opts.OutWidth = bitmap.Width;
				opts.OutHeight = bitmap.Height;
			}
			return opts?.InJustDecodeBounds == true ? null : bitmap;
		}

		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}
	}
}

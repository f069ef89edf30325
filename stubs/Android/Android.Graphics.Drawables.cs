// Stands in for Android.Graphics.Drawables of Mono.Android: drawables remember what they were made from (a colour,
// a resource name, a bitmap, an inner drawable); nothing is drawn.
using System;
using Android.Content.Res;
using Android.Runtime;

namespace Android.Graphics.Drawables
{
	[Register ("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
	public abstract class Drawable : Java.Lang.Object
	{
		protected Drawable () { }

		public virtual int IntrinsicWidth => -1;

		public virtual int IntrinsicHeight => -1;

		internal ColorFilter ColorFilter { get; private set; }

		public void SetBounds (int left, int top, int right, int bottom) { }

		public virtual void Draw (Canvas canvas) { }

		internal void SetColorFilter (ColorFilter colorFilter) => ColorFilter = colorFilter;

		public virtual Drawable Mutate () => this;

		public void InvalidateSelf () { }
	}

	[Register ("android/graphics/drawable/ColorDrawable", DoNotGenerateAcw = true)]
	public class ColorDrawable : Drawable
	{
		public ColorDrawable (Color color) { Color = color; }

		internal Color Color { get; }
	}

	// A drawable resource (ResourceId, Name) or a bitmap.
	[Register ("android/graphics/drawable/BitmapDrawable", DoNotGenerateAcw = true)]
	public class BitmapDrawable : Drawable
	{
		internal BitmapDrawable () { }

		internal BitmapDrawable (Resources res, Bitmap bitmap) { Bitmap = bitmap; }

		internal Bitmap Bitmap { get; }

		internal int ResourceId { get; set; }

		internal string Name { get; set; }

		/// <summary>
		/// A drawable made from a resource holds no Bitmap here, so its size is 0, whereas Android
		/// reports the image's size.
		/// </summary>
		public override int IntrinsicWidth => Bitmap?.Width ?? 0;

		public override int IntrinsicHeight => Bitmap?.Height ?? 0;

		public override string ToString () => Name ?? base.ToString ();
	}

	// A <shape> drawable resource.
	[Register ("android/graphics/drawable/GradientDrawable", DoNotGenerateAcw = true)]
	public class GradientDrawable : Drawable
	{
		internal GradientDrawable () { }

		internal string Name { get; set; }

		internal Color Color { get; private set; }

		public void SetColor (int argb) => Color = new Color (argb);

		public override string ToString () => Name ?? base.ToString ();
	}

	[Register ("android/graphics/drawable/InsetDrawable", DoNotGenerateAcw = true)]
	public class InsetDrawable : Drawable
	{
		/// <summary>
		/// The inset is dropped here; Android keeps it and pads the inner drawable's bounds.
		/// </summary>
		public InsetDrawable (Drawable drawable, int inset) { Drawable = drawable; }

		public InsetDrawable (Drawable drawable, float fraction) { Drawable = drawable; }

		internal Drawable Drawable { get; }
	}
}

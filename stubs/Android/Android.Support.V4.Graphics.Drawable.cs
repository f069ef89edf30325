// Stands in for Android.Support.V4.Graphics.Drawable (Xamarin.Android.Support.Compat): DrawableCompat tints by colour filter.
using Android.Graphics;

namespace Android.Support.V4.Graphics.Drawable
{
	public static class DrawableCompat
	{
		public static global::Android.Graphics.Drawables.Drawable Wrap (global::Android.Graphics.Drawables.Drawable drawable) => drawable;

		/// <summary>
		/// Uses a SrcIn colour filter; Android calls the drawable's own SetTint.
		/// </summary>
		public static void SetTint (global::Android.Graphics.Drawables.Drawable drawable, int tint) =>
			drawable?.SetColorFilter (new PorterDuffColorFilter (new Color (tint), PorterDuff.Mode.SrcIn));
	}
}

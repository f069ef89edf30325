// Stands in for Android.Support.V4.Content (Xamarin.Android.Support.Compat): ContextCompat reads resources through the
// context; FileProvider hands out file: URIs; permissions are granted.
using System;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission (Context context, string permission) => context.CheckSelfPermission (permission);

		public static int GetColor (Context context, int id) => context.Resources.GetColor (id, null);

		public static Drawable GetDrawable (Context context, int id) => context.Resources.GetDrawable (id, null);
	}

	public static class FileProvider
	{
		public static Android.Net.Uri GetUriForFile (Context context, string authority, Java.IO.File file) => Android.Net.Uri.FromFile (file);
	}
}

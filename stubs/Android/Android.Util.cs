// Stands in for Android.Util of Mono.Android: IAttributeSet (the attributes of a layout tag), Log (to the trace
// listeners), DisplayMetrics (a 1080x1920 phone at density 3), TypedValue and Base64.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
		string GetAttributeValue (string namespaceURI, string name);
	}

	// The attributes of one layout element.
	sealed class XmlAttributes : Java.Lang.Object, IAttributeSet
	{
		internal const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
		internal const string AppNamespace = "http://schemas.android.com/apk/res-auto";

		readonly XAttribute [] attributes;

		internal XmlAttributes (XElement element)
		{
			attributes = element.Attributes ().Where (a => !a.IsNamespaceDeclaration).ToArray ();
		}

		public string GetAttributeValue (string namespaceURI, string name) =>
			attributes.FirstOrDefault (a => a.Name.LocalName == name && (namespaceURI == null || a.Name.NamespaceName == namespaceURI))?.Value;

		internal string Android (string name) => GetAttributeValue (AndroidNamespace, name);

		internal int Size (string name)
		{
			var value = Android (name);
			switch (value) {
			case null: return ViewGroup.LayoutParams.WrapContent;
			case "match_parent": case "fill_parent": return ViewGroup.LayoutParams.MatchParent;
			case "wrap_content": return ViewGroup.LayoutParams.WrapContent;
			default: return (int) ResourceTable.ParseDimension (ResourceTable.Resolve (value), Resources.Current.DisplayMetrics);
			}
		}

		internal static int IdOf (string reference)
		{
			var (_, name) = ResourceTable.ParseReference (reference);
			if (reference.StartsWith ("@android:"))
				return name == "content" ? global::Android.Resource.Id.Content : name == "message" ? global::Android.Resource.Id.Message : 0;
			return ResourceTable.IdOf ("id", name);
		}

		// android:background: a drawable or colour resource, or a colour literal.
		internal static global::Android.Graphics.Drawables.Drawable Drawable (string value, global::Android.Content.Context context)
		{
			var (kind, name) = ResourceTable.ParseReference (value);
			if (kind == null)
				return value.StartsWith ("#") ? new global::Android.Graphics.Drawables.ColorDrawable (global::Android.Graphics.Color.ParseColor (value)) : null;
			var id = ResourceTable.IdOf (kind, name);
			return id == 0 ? null : (context?.Resources ?? Resources.Current).GetDrawable (id, null);
		}

		internal static ViewStates Visibility (string value) =>
			value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
	}

	public static class Log
	{
		static int Write (string level, string tag, string msg)
		{
			System.Diagnostics.Trace.WriteLine (level + "/" + tag + ": " + msg);
			// Returns 0 here; Android returns the number of bytes written.
			return 0;
		}

		public static int Debug (string tag, string msg) => Write ("D", tag, msg);

		public static int Info (string tag, string msg) => Write ("I", tag, msg);

		public static int Error (string tag, string msg) => Write ("E", tag, msg);
	}

	[Register ("android/util/DisplayMetrics", DoNotGenerateAcw = true)]
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; } = 1080;
		public float Density { get; set; } = 3f;
		public float ScaledDensity { get; set; } = 3f;
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2,
	}

	static class TypedValue
	{
		internal static float ApplyDimension ([GeneratedEnum] ComplexUnitType unit, float value, DisplayMetrics metrics)
		{
			switch (unit) {
			case ComplexUnitType.Dip: return value * metrics.Density;
			case ComplexUnitType.Sp: return value * metrics.ScaledDensity;
			default: return value;
			}
		}
	}

	[Flags]
	public enum Base64Flags
	{
		Default = 0,
	}

	public static class Base64
	{
		public static byte [] Decode (string str, [GeneratedEnum] Base64Flags flags) => Convert.FromBase64String (str);

		/// <summary>
		/// Flags are ignored and the result has no line breaks; Android's Default wraps every 76
		/// characters and ends with a newline.
		/// </summary>
		public static string EncodeToString (byte [] input, [GeneratedEnum] Base64Flags flags) => Convert.ToBase64String (input);
	}
}

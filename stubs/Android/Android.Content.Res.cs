// Stands in for Android.Content.Res of Mono.Android: Resources (reads the app's values through ResourceTable), Configuration,
// AssetManager and TypedArray.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
	public enum Orientation
	{
		Portrait = 1,
		Landscape = 2,
	}

	// The app's resources: the int <-> name maps of its Resource class (Id, Layout, String, Color, ...) and the values and
	// layout files of its Resources folder. Filled by Application.RegisterResources.
	static class ResourceTable
	{
		static readonly Dictionary<int, (string Kind, string Name)> byValue = new Dictionary<int, (string, string)> ();
		static readonly Dictionary<string, int> byName = new Dictionary<string, int> (StringComparer.Ordinal);
		static readonly Dictionary<string, int []> styleables = new Dictionary<string, int []> ();
		static readonly Dictionary<string, string> values = new Dictionary<string, string> (StringComparer.Ordinal);

		internal static string Directory { get; private set; }

		internal static void Register (Type resourceClass, string resourcesDirectory)
		{
			Directory = resourcesDirectory;
			foreach (var nested in typeof (Android.Resource).GetNestedTypes ())
				foreach (var field in nested.GetFields (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
					byValue [(int) field.GetValue (null)] = (nested.Name.ToLowerInvariant (), field.Name.ToLowerInvariant ());
			foreach (var nested in resourceClass.GetNestedTypes ()) {
				var kind = nested.Name.ToLowerInvariant ();
				foreach (var field in nested.GetFields (BindingFlags.Public | BindingFlags.Static)) {
					if (field.FieldType == typeof (int)) {
						var value = (int) field.GetValue (null);
						byName [kind + "/" + field.Name] = value;
						if (kind != "styleable")
							byValue [value] = (kind, field.Name);
					} else if (field.FieldType == typeof (int [])) {
						styleables [field.Name] = (int []) field.GetValue (null);
					}
				}
			}
			var valuesDir = resourcesDirectory == null ? null : System.IO.Path.Combine (resourcesDirectory, "values");
			if (valuesDir == null || !System.IO.Directory.Exists (valuesDir))
				return;
			foreach (var file in System.IO.Directory.GetFiles (valuesDir, "*.xml")) {
				XDocument doc;
				try {
					doc = XDocument.Load (file);
				} catch (System.Xml.XmlException) {
					continue;
				}
				foreach (var e in doc.Root?.Elements () ?? Enumerable.Empty<XElement> ()) {
					var name = (string) e.Attribute ("name");
					if (name == null)
						continue;
					var kind = e.Name.LocalName == "item" ? (string) e.Attribute ("type") : e.Name.LocalName;
					switch (kind) {
					case "string": case "color": case "dimen": case "integer": case "bool":
						values [(kind == "dimen" ? "dimension" : kind) + "/" + name] = e.Value;
						break;
					}
				}
			}
		}

		internal static (string Kind, string Name) Lookup (int id) => byValue.TryGetValue (id, out var entry) ? entry : (null, null);

		internal static string NameOf (int id) => Lookup (id).Name;

		internal static int IdOf (string kind, string name) => name != null && byName.TryGetValue (kind + "/" + name, out var v) ? v : 0;

		static int nextLibraryId = 0x7e090000;

		// The id of a view a library builds itself (the app's Resource class doesn't hold it), made once under its name.
		internal static int LibraryId (string name)
		{
			var id = IdOf ("id", name);
			if (id == 0) {
				id = nextLibraryId++;
				byName ["id/" + name] = id;
				byValue [id] = ("id", name);
			}
			return id;
		}

		// "@string/x", "@+id/x", "@android:color/white", "?attr/x" -> (kind, name)
		internal static (string Kind, string Name) ParseReference (string reference)
		{
			if (string.IsNullOrEmpty (reference) || (reference [0] != '@' && reference [0] != '?'))
				return (null, null);
			var body = reference.Substring (1).TrimStart ('+');
			var colon = body.IndexOf (':');
			if (colon >= 0)
				body = body.Substring (colon + 1);
			var slash = body.IndexOf ('/');
			return slash < 0 ? (null, body) : (body.Substring (0, slash), body.Substring (slash + 1));
		}

		internal static string Value (string kind, string name) => name != null && values.TryGetValue (kind + "/" + name, out var v) ? v : null;

		internal static string Value (int id)
		{
			var (kind, name) = Lookup (id);
			return kind == null ? null : Value (kind, name);
		}

		// A literal or a @kind/name reference, followed through other references.
		internal static string Resolve (string text)
		{
			for (int depth = 0; depth < 8 && text != null && text.StartsWith ("@"); depth++) {
				var (kind, name) = ParseReference (text);
				if (kind == "dimen")
					kind = "dimension";
				text = Value (kind, name) ?? (kind == "color" ? FrameworkColor (name) : null);
			}
			return text;
		}

		static string FrameworkColor (string name)
		{
			switch (name) {
			case "white": return "#FFFFFF";
			case "black": return "#000000";
			case "transparent": return "#00000000";
			default: return null;
			}
		}

		internal static string LayoutPath (int layoutId)
		{
			var (kind, name) = Lookup (layoutId);
			if (kind != "layout" || Directory == null)
				return null;
			var path = System.IO.Path.Combine (Directory, "layout", name + ".xml");
			if (File.Exists (path))
				return path;
			var dir = System.IO.Path.Combine (Directory, "layout");
			return System.IO.Directory.Exists (dir)
				? System.IO.Directory.GetFiles (dir, "*.xml").FirstOrDefault (f => string.Equals (System.IO.Path.GetFileNameWithoutExtension (f), name, StringComparison.OrdinalIgnoreCase))
				: null;
		}

		// A drawable or mipmap resource written as <shape> XML (Android makes a GradientDrawable of it).
		internal static bool IsShape (string kind, string name)
		{
			if (Directory == null || name == null || !System.IO.Directory.Exists (Directory))
				return false;
			foreach (var dir in System.IO.Directory.GetDirectories (Directory, kind + "*")) {
				var path = System.IO.Path.Combine (dir, name + ".xml");
				if (!File.Exists (path))
					continue;
				try {
					return XDocument.Load (path).Root?.Name.LocalName == "shape";
				} catch (System.Xml.XmlException) {
					return false;
				}
			}
			return false;
		}

		internal static string AttributeName (int attrId) => Lookup (attrId).Kind == "attribute" ? Lookup (attrId).Name : null;

		internal static float ParseDimension (string text, DisplayMetrics metrics)
		{
			if (string.IsNullOrEmpty (text))
				return 0;
			var unit = new string (text.Reverse ().TakeWhile (char.IsLetter).Reverse ().ToArray ());
			if (!float.TryParse (text.Substring (0, text.Length - unit.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
				return 0;
			switch (unit) {
			case "dp": case "dip": return number * metrics.Density;
			case "sp": return number * metrics.ScaledDensity;
			default: return number;
			}
		}
	}

	[Register ("android/content/res/Resources", DoNotGenerateAcw = true)]
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Current = new Resources ();

		readonly DisplayMetrics metrics = new DisplayMetrics ();
		readonly Configuration configuration = new Configuration ();

		internal Resources () { }

		/// <summary>
		/// Returns the same object as the app's own Resources, whereas Android's
		/// Resources.getSystem gives only the framework's resources and none of the app's.
		/// </summary>
		public static Resources System => Current;

		public DisplayMetrics DisplayMetrics => metrics;

		public Configuration Configuration => configuration;

		public string GetString (int id) => ResourceTable.Resolve (ResourceTable.Value (id)) ?? throw new NotFoundException ("String resource ID #0x" + id.ToString ("x"));

		/// <summary>
		/// If the string doesn't fit the arguments, the unformatted string is returned here,
		/// whereas Android's formatter throws.
		/// </summary>
		public string GetString (int id, params Java.Lang.Object [] formatArgs)
		{
			var format = GetString (id);
			try {
				return Java.Lang.JavaSystem.Format (format, formatArgs?.Select (a => (object) a?.ToString ()).ToArray ());
			} catch (FormatException) {
				return format;
			}
		}

		/// <summary>
		/// defPackage is ignored, so only the app's own table is searched, unlike Android.
		/// </summary>
		public int GetIdentifier (string name, string defType, string defPackage) => ResourceTable.IdOf (defType == "dimen" ? "dimension" : defType, name);

		public string GetResourceEntryName (int resid) => ResourceTable.NameOf (resid) ?? throw new NotFoundException ("Unable to find resource ID #0x" + resid.ToString ("x"));

		public Color GetColor (int id) => GetColor (id, null);

		/// <summary>
		/// The theme is ignored, and an id with no colour value gives black here, where Android
		/// throws NotFoundException.
		/// </summary>
		public Color GetColor (int id, Theme theme)
		{
			switch (id) {
			case Android.Resource.Color.White: return Color.White;
			case Android.Resource.Color.Black: return Color.Black;
			case Android.Resource.Color.Transparent: return Color.Transparent;
			}
			var text = ResourceTable.Resolve (ResourceTable.Value (id));
			return text == null ? Color.Black : Color.ParseColor (text);
		}

		/// <summary>
		/// An id with no dimension value gives 0 here, where Android throws NotFoundException.
		/// </summary>
		public float GetDimension (int id) => ResourceTable.ParseDimension (ResourceTable.Resolve (ResourceTable.Value (id)), metrics);

		/// <summary>
		/// Math.Round rounds half to even, and sizes under half a pixel become 0, whereas Android
		/// rounds half up and gives at least one pixel to any nonzero size.
		/// </summary>
		public int GetDimensionPixelSize (int id) => (int) Math.Round (GetDimension (id));

		public Drawable GetDrawable (int id) => GetDrawable (id, null);

		/// <summary>
		/// Any id Lookup doesn't know still yields a BitmapDrawable here, where Android throws
		/// NotFoundException.
		/// </summary>
		public Drawable GetDrawable (int id, Theme theme)
		{
			var (kind, name) = ResourceTable.Lookup (id);
			if (kind == "color")
				return new ColorDrawable (GetColor (id));
			if (ResourceTable.IsShape (kind, name))
				return new GradientDrawable { Name = name };
			return new BitmapDrawable { ResourceId = id, Name = name };
		}

		public class NotFoundException : Java.Lang.Exception
		{
			public NotFoundException (string message) : base (message) { }
		}

		[Register ("android/content/res/Resources$Theme", DoNotGenerateAcw = true)]
		public sealed class Theme : Java.Lang.Object
		{
			/// <summary>
			/// defStyleAttr and defStyleRes are ignored, so no theme or style defaults are applied,
			/// unlike Android.
			/// </summary>
			public TypedArray ObtainStyledAttributes (IAttributeSet set, int [] attrs, int defStyleAttr, int defStyleRes) => new TypedArray (set, attrs);
		}
	}

	[Register ("android/content/res/Configuration", DoNotGenerateAcw = true)]
	public class Configuration : Java.Lang.Object
	{
		public Configuration () { }

		public Configuration (Configuration o)
		{
			if (o != null) {
				Locale = o.Locale;
				Orientation = o.Orientation;
			}
		}

		public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;

		public Orientation Orientation { get; set; } = Orientation.Portrait;

		public void SetLocale (Java.Util.Locale loc) => Locale = loc;
	}

	[Register ("android/content/res/AssetManager", DoNotGenerateAcw = true)]
	public sealed class AssetManager : Java.Lang.Object
	{
		internal static readonly AssetManager Current = new AssetManager ();

		AssetManager () { }


	}

	// The styled attributes of a layout tag: index i of the styleable names attribute attrs[i], read from the tag's
	// app: (or android:) attribute of that name.
	[Register ("android/content/res/TypedArray", DoNotGenerateAcw = true)]
	public class TypedArray : Java.Lang.Object
	{
		readonly IAttributeSet set;
		readonly int [] attrs;

		internal TypedArray (IAttributeSet set, int [] attrs)
		{
			this.set = set;
			this.attrs = attrs ?? new int [0];
		}

		string Raw (int index)
		{
			if (set == null || index < 0 || index >= attrs.Length)
				return null;
			var name = ResourceTable.AttributeName (attrs [index]);
			return name == null ? null : ResourceTable.Resolve (set.GetAttributeValue (XmlAttributes.AppNamespace, name) ?? set.GetAttributeValue (XmlAttributes.AndroidNamespace, name));
		}

		public string GetString (int index) => Raw (index);

		public Color GetColor (int index, int defValue) => Raw (index) is string s ? Color.ParseColor (s) : new Color (defValue);

		public float GetDimension (int index, float defValue) => Raw (index) is string s ? ResourceTable.ParseDimension (s, Resources.Current.DisplayMetrics) : defValue;

		public float GetFloat (int index, float defValue) => float.TryParse (Raw (index), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : defValue;

		public int GetInt (int index, int defValue) => int.TryParse (Raw (index), out var v) ? v : defValue;

		public void Recycle () { }
	}
}

// Stands in for Org.Json of Mono.Android: JSONObject, read with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;
using Android.Runtime;

namespace Org.Json
{
	[Register ("org/json/JSONObject", DoNotGenerateAcw = true)]
	public class JSONObject : Java.Lang.Object
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		public JSONObject () { }

		public JSONObject (string json)
		{
			using (var doc = JsonDocument.Parse (json))
				foreach (var p in doc.RootElement.EnumerateObject ())
					values [p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString () : p.Value.GetRawText ();
		}

		public bool Has (string name) => values.ContainsKey (name);

		public string GetString (string name) => values.TryGetValue (name, out var v) ? v : throw new JSONException ("No value for " + name);


		/// <summary>
		/// Every value is written as a JSON string here, so numbers come out quoted, unlike Java.
		/// </summary>
		public override string ToString () => JsonSerializer.Serialize (values);
	}

	public class JSONException : Java.Lang.Exception
	{
		public JSONException (string message) : base (message) { }
	}
}

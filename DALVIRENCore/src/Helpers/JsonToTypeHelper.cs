/*
 * Finds an embedded resource by the end of its name and deserializes it into T. It returns
 * default(T) when no stream is found or when any step throws.
 */
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace DALVIREN.Core.Helpers
{
    public static class JsonToTypeHelper<T>
    {
        public static T GetTypeFromJson(string jsonFileName)
        {
            T deserializedProduct = default;
            try
            {
                var assembly = typeof(JsonToTypeHelper<T>).GetTypeInfo().Assembly;
                var requiredResource = string.Empty;
                foreach (var resource in assembly.GetManifestResourceNames())
                {
                    // Accepts a name that ends with jsonFileName. For "X.Data.file.json" (16
                    // characters) and "file.json" (9), the search starts at index 7 and finds the
                    // match there.
                    if (resource.IndexOf(jsonFileName, resource.Length - jsonFileName.Length, StringComparison.Ordinal) > 0)
                    {
                        requiredResource = resource;
                        break;
                    }
                }
                using (var stream = assembly.GetManifestResourceStream(requiredResource))
                {
                    if (stream != null)
                        using (var reader = new StreamReader(stream))
                        {
                            deserializedProduct = JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
                        }
                }
                return deserializedProduct;
            }
            catch (Exception)
            {
                return default;
            }
        }
    }
}

/*
 * Small extension methods shared across the app. They cover null-guarded callbacks, dictionary
 * lookups with a fallback, splitting a double into whole and fractional parts, JSON conversion,
 * stripping HTML tags and copying properties by reflection. Each method stands alone, with no
 * shared state, so they can be called in any order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DALVIREN.Core.Helpers
{
    public static class OtherExts
    {
        /// <summary>
        /// Runs the callback only when both obj and callback are non-null. The callback receives no
        /// argument, so it must capture whatever it needs.
        /// </summary>
        public static void Let(this object obj, Action callback)
        {
            if (obj != null && callback!=null)
            {
                callback();
            }
        }

        /// <summary>
        /// Returns the stored value when the key exists, and defaultValue otherwise. A null key
        /// throws from TryGetValue.
        /// </summary>
        public static string GetValueOrDefault(this Dictionary<String, String> dictionary, string key, String defaultValue)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
        /// <summary>
        /// Same lookup for object-valued dictionaries. The fallback is still typed as a string.
        /// </summary>
        public static object GetValueOrDefault(this Dictionary<String, Object> dictionary, string key, String defaultValue)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>
        /// left is the whole part, truncated toward zero. right is the fraction rounded to two
        /// decimals, then scaled by 10^places. For example, 12.5 with places 2 gives 12 and 50, and
        /// -3.25 gives -3 and -25. With places 3, the value stays at two-decimal precision, so 1.25
        /// gives 250.
        /// </summary>
        public static void Split(this double value, long places, out long left, out long right)
        {
            left = Convert.ToInt64(Math.Truncate(value));
            right = Convert.ToInt64(Math.Round((value - left), 2, MidpointRounding.AwayFromZero) * Math.Pow(10, places));
        }

        public static String ToJson(this object input)
        {
            // Formatting.None gives compact JSON with no indentation or line breaks.
            return JsonConvert.SerializeObject(input, Formatting.None);
        }

        public static double ToDouble(this string input)
        {
            double value = 0.0;

            // Parses with the current culture. Null, empty or unparseable input gives 0.0 rather
            // than throwing, so a real "0" cannot be told apart from a failure.
            if (!string.IsNullOrEmpty(input) && Double.TryParse(input, out var parsed))
            {
                value = parsed;
                return value;
            }
            return value;
        }

        public static T DeserializeObject<T>(this string data)
        {
            // When T is string, the data comes back unchanged instead of being read as a JSON
            // string literal.
            if (typeof(T) == typeof(string))
            {
                return (T)(object)data;
            }
            else
            {
                // The StringEnumConverter with camel-case text lets enums be read from their names
                // as well as from numbers.
                return JsonConvert.DeserializeObject<T>(data, new JsonConverter[] { new StringEnumConverter() { CamelCaseText = true } });
            }
        }

        public static string RemoveHtmlTags(this string input)
        {
            // The non-greedy pattern removes each tag on its own. For example, "<b>Hi</b> there"
            // gives "Hi there". Because "." does not match a newline, a tag split across lines is
            // left in place. Null input throws.
            return Regex.Replace(input, "<.*?>", String.Empty);
        }

        /// <summary>
        /// Copies public properties that match by name and exact type. Target properties that cannot
        /// be written, and indexed properties on either side, are skipped. Any exception is logged and
        /// not rethrown, so properties copied before the failure keep their new values and the rest
        /// stay as they were.
        /// </summary>
        public static void CopyPropertiesFrom(this object target, object source)
        {
            try
            {
                // A null source or target throws here. The exception is caught and logged, and
                // nothing is copied.
                var copyFromProperties = source.GetType().GetProperties();
                var copyToProperties = target.GetType().GetProperties();

                foreach (PropertyInfo copyFromProperty in copyFromProperties)
                {
                    foreach (PropertyInfo copyToProperty in copyToProperties)
                    {
                        if (copyFromProperty.Name == copyToProperty.Name && copyFromProperty.PropertyType == copyToProperty.PropertyType)
                        {
                            if (copyToProperty.CanWrite && copyFromProperty.CanRead
                                && copyToProperty.GetIndexParameters().Length == 0
                                && copyFromProperty.GetIndexParameters().Length == 0)
                            {
                                copyToProperty.SetValue(target, copyFromProperty.GetValue(source));
                            }
                            // Stops searching the target after the first property that matches by
                            // name and type, even when that match was skipped for being read-only
                            // or indexed.
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "CopyPropertiesFrom");
            }
            
        }

        
    }
}

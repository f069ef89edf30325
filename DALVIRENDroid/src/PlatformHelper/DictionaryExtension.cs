/*
 * Converts a string dictionary into a new dictionary of Java objects for Android APIs.
 */
using System;
using System.Collections.Generic;
using Android.OS;

namespace DALVIREN.Droid.PlatformHelper
{
    public static class DictionaryExtension
    {
        //Convert Csharp Dictionary to Dictionary<string, Java.Lang.Object>
        public static IDictionary<string, Java.Lang.Object> ToNativeDictionary(this Dictionary<string, string> dict)
        {
            var retval = new Dictionary<string, Java.Lang.Object>();
            foreach (var key in dict.Keys)
            {
                var item = dict[key];
                // Keys are copied unchanged, and each value is wrapped in a new Java.Lang.String.
                retval.Add(key, new Java.Lang.String(item));
            }
            return retval;
        }
    }
}

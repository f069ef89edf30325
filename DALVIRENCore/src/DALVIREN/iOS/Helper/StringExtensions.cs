/*
 * Upper-cases only the first character of a string and leaves the rest unchanged. Null or empty
 * input throws instead of returning a value.
 */
using System;
using System.Linq;

namespace DALVIREN.iOS.Helper
{
    public static class StringExtensions
    {
        public static string FirstCharToUpper(this string input)
        {
            switch (input)
            {
                case null: throw new ArgumentNullException(@"input");
                case "" : throw new ArgumentException(@"input cannot be empty", @"input");
                // ToUpper without arguments uses the current culture; for example, "hello" becomes
                // "Hello".
                default : return input.First().ToString().ToUpper() + input.Substring(1);
            }
        }
    }
}

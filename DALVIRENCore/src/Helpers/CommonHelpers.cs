using System;
using System.Globalization;

namespace DALVIREN.Core.Helpers
{
    /// <summary>
    /// Small helpers for the booking search: network state, service dates and local names.
    /// </summary>
    public static class CommonHelpers
    {
        public static bool IsNetworkAvailable => DalvirenConnectivityHelper.Current.IsNetworkAvailable;

        /// <summary>
        /// The date part as the booking services take it, e.g. "2024-03-05".
        /// </summary>
        public static string ISODateConvertion(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The English name in English, otherwise the local name; each falls back to the other
        /// when empty.
        /// </summary>
        public static string GetCountryLocalName(string localName, string englishName)
        {
            if (CopyWriteHelper.Instance().CurrentLanguage == CopyWriteHelper.ENGLISH)
            {
                return string.IsNullOrEmpty(englishName) ? localName : englishName;
            }
            return string.IsNullOrEmpty(localName) ? englishName : localName;
        }
    }
}

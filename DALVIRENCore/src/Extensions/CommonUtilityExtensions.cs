/*
 * Each method passes its arguments unchanged to the CommonUtility method of the same name, so the
 * handling of null or empty input is whatever CommonUtility does.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Core.Extensions
{
    /// <summary>
    /// Extension forms of the CommonUtility helpers.
    /// </summary>
    public static class CommonUtilityExtensions
    {
        public static T GetFirstItem<T>(this List<T> list) where T : class
        {
            return CommonUtility.GetFirstItem(list);
        }

        /// <summary>
        /// When a caller omits defaultValue, empty text is passed on as the fallback.
        /// </summary>
        public static string ValidateString(this string actualValue, string defaultValue = "")
        {
            return CommonUtility.ValidateString(actualValue, defaultValue);
        }

        public static void ReportLog(this Exception exception, string webserviceName)
        {
            CommonUtility.ReportLog(exception, webserviceName);
        }
    }
}

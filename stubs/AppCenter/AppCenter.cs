// Stand-in for the Microsoft.AppCenter SDK (AppCenter, Crashes and Analytics), which is not served here.
// The user id, each tracked error and each tracked event are recorded in the log; nothing is ever sent.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static string UserId { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
            Trace.WriteLine("AppCenter user: " + userId);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static readonly List<string> Log = new List<string>();

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var line = exception?.GetType().Name + ": " + exception?.Message +
                (properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}");
            lock (Log) Log.Add(line);
            Trace.WriteLine("AppCenter error (not sent): " + line);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        public static readonly List<string> Log = new List<string>();

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            var line = name + (properties == null ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}");
            lock (Log) Log.Add(line);
            Trace.WriteLine("AppCenter event (not sent): " + line);
        }
    }
}

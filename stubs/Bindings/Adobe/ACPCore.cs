// Stand-in for Adobe Experience Platform Mobile SDK core (Com.Adobe.Marketing.Mobile, ACPCore): calls are recorded and
// nothing is sent; Start calls its callback back at once, as the SDK does once it has started.
using System.Collections.Generic;

namespace Com.Adobe.Marketing.Mobile
{
    public interface IAdobeCallback
    {
        void Call(Java.Lang.Object value);
    }

    public static class ACPCore
    {
        public static readonly List<string> Calls = new List<string>();

        public static string AppId { get; private set; }

        public static void Start(IAdobeCallback callback)
        {
            Record("Start");
            callback?.Call(null);
        }

        public static void ConfigureWithAppID(string appId)
        {
            AppId = appId;
            Record("ConfigureWithAppID");
        }

        static void Record(string call)
        {
            lock (Calls)
                Calls.Add(call);
        }
    }
}

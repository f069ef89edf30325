// Stand-in for the AppsFlyer SDK (Com.Appsflyer): the calls are recorded and nothing is sent; the listeners it is
// given hear a deep link only when the host delivers one (DeliverDeepLink); one delivered before a listener is
// subscribed waits for Start, as the link that opened the app does.
using System.Collections.Generic;
using Android.Content;
using Com.Appsflyer.Deeplink;
using Org.Json;

namespace Com.Appsflyer
{
    public interface IAppsFlyerConversionListener
    {
        void OnAppOpenAttribution(IDictionary<string, string> attributionData);
        void OnAttributionFailure(string error);
        void OnConversionDataFail(string error);
        void OnConversionDataSuccess(IDictionary<string, Java.Lang.Object> conversionData);
    }

    public class AppsFlyerLib : Java.Lang.Object
    {
        public static AppsFlyerLib Instance { get; } = new AppsFlyerLib();

        public static readonly List<string> Calls = new List<string>();

        IDeepLinkListener deepLinkListener;
        DeepLinkResult pendingDeepLink;

        public IAppsFlyerConversionListener ConversionListener { get; private set; }

        /// <summary>
        /// Only the conversion listener is kept: devKey and context are ignored, and nothing here
        /// ever calls the listener, whereas the real SDK reports conversion data to it.
        /// </summary>
        public AppsFlyerLib Init(string devKey, IAppsFlyerConversionListener conversionListener, Context context)
        {
            ConversionListener = conversionListener;
            Record("Init");
            return this;
        }

        /// <summary>
        /// devKey and context are ignored and no launch is reported; the only effect beyond
        /// recording is handing over a link DeliverDeepLink held back, which stays held while no
        /// listener is subscribed.
        /// </summary>
        public void Start(Context context, string devKey)
        {
            Record("Start");
            if (pendingDeepLink != null && deepLinkListener != null)
            {
                var result = pendingDeepLink;
                pendingDeepLink = null;
                deepLinkListener.OnDeepLinking(result);
            }
        }

        public void SubscribeForDeepLink(IDeepLinkListener listener)
        {
            deepLinkListener = listener;
            Record("SubscribeForDeepLink");
        }

        // The host's way in: a deep link (e.g. an AppsFlyer OneLink the user opened) reaches the subscribed listener.
        public void DeliverDeepLink(DeepLinkResult result)
        {
            if (deepLinkListener == null)
                pendingDeepLink = result;
            else
                deepLinkListener.OnDeepLinking(result);
        }

        static void Record(string call)
        {
            lock (Calls)
                Calls.Add(call);
        }
    }
}

namespace Com.Appsflyer.Deeplink
{
    public interface IDeepLinkListener
    {
        void OnDeepLinking(DeepLinkResult deepLinkResult);
    }

    public class DeepLinkResult : Java.Lang.Object
    {
        readonly Status status;
        readonly Error error;

        public DeepLinkResult(DeepLink deepLink, Error error = null)
        {
            DeepLink = deepLink;
            this.error = error;
            status = error != null ? Status.Error : deepLink != null ? Status.Found : Status.NotFound;
        }

        public DeepLink DeepLink { get; }

        public Status GetStatus() => status;

        public Error GetError() => error;

        public sealed class Status : Java.Lang.Object
        {
            public static readonly Status Found = new Status("FOUND");
            public static readonly Status NotFound = new Status("NOT_FOUND");
            public static readonly Status Error = new Status("ERROR");

            readonly string name;

            Status(string name)
            {
                this.name = name;
            }

            public override string ToString() => name;
        }

        public sealed class Error : Java.Lang.Object
        {
            public static readonly Error Timeout = new Error("TIMEOUT");
            public static readonly Error Network = new Error("NETWORK");
            public static readonly Error HttpStatusCode = new Error("HTTP_STATUS_CODE");
            public static readonly Error Unexpected = new Error("UNEXPECTED");

            readonly string name;

            Error(string name)
            {
                this.name = name;
            }

            public override string ToString() => name;
        }
    }

    // The click event holds the link's parameters (deep_link_value, deep_link_sub1, ...).
    public class DeepLink : Java.Lang.Object
    {
        readonly bool isDeferred;

        public DeepLink(JSONObject clickEvent, bool isDeferred)
        {
            ClickEvent = clickEvent ?? new JSONObject();
            this.isDeferred = isDeferred;
        }

        public JSONObject ClickEvent { get; }

        public string DeepLinkValue => GetStringValue("deep_link_value");

        public string GetStringValue(string key) => ClickEvent.Has(key) ? ClickEvent.GetString(key) : null;

        public bool? IsDeferred() => isDeferred;

        public override string ToString() => ClickEvent.ToString();
    }
}

using System;

namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// App-wide hosts, keys and switches. The environment variable DALVIREN_SERVER, when set,
    /// replaces the scheme and host of every API and chat host (e.g. http://127.0.0.1:5080).
    /// </summary>
    public static class DalvirenConfig
    {
        public const string ServerVariable = "DALVIREN_SERVER";

        public static string Host(string realHost)
        {
            var server = Environment.GetEnvironmentVariable(ServerVariable);
            return string.IsNullOrEmpty(server) ? realHost : server.TrimEnd('/');
        }

        public static string ChatHost => Host("https://api.example") + "/chat";

        public static string MainHost => Host("https://api.example") + "/main";

        public static string ChatWebSocket => Host("https://api.example");

        public static string BaseLiveDomain => Host("https://www.residences.example");

        public static string LoginExchangeUrl => BaseLiveDomain + "/bin/dalviren/login-exchange";

        public static string MainSubscriptionKey = "YOUR_MAIN_SUBSCRIPTION_KEY";

        public static string ChatSubScriptionKey = "YOUR_CHAT_SUBSCRIPTION_KEY";

        public static string ChatClientId = "YOUR_CHAT_CLIENT_ID";

        public static string Adobe_Analytics_App_Id_Cl = "YOUR_ADOBE_APP_ID";

        /// <summary>
        /// Key is the language code sent to the services, value the name shown in the list.
        /// </summary>
        public static string LanguageJson = "{\"EN\":\"English\",\"ZH\":\"简体中文\",\"JA\":\"日本語\",\"KO\":\"한국어\",\"FR\":\"Français\",\"ID\":\"Bahasa Indonesia\"}";

        /// <summary>
        /// When set, reservation screens read the bundled DALVIREN.Core.Configurations.*.json
        /// samples instead of calling the services. None are shipped, so it stays off.
        /// </summary>
        public static bool ShowDummyData = false;

        public static bool IsDebug = false;

        public static bool NotificationEnabled { get; set; }

        public static bool AutoMobileKeyInProgress { get; set; }

        public static bool DisableAutoMobileKey = false;

        /// <summary>
        /// Joins the three parts of a split key as they stand.
        /// </summary>
        public static string GetData(string key1, string key2, string key3)
        {
            return key1 + key2 + key3;
        }
    }
}

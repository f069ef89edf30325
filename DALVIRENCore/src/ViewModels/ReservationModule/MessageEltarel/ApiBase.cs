/*
 * Builds and sends JSON HTTP requests for the reservation messaging views, and turns the replies
 * into text or typed objects. Each sender first resolves its target with GetApiUrlString, where
 * relative paths go under MainHost and optional pairs become a query string. It then checks the
 * address by constructing a Uri, creates a fresh HttpClient through GetHttp, and fills that
 * client's default headers with AddHeaders before posting or getting. Replies are read as text
 * whatever the status code, and the typed senders pass that text to GetDatafromJsonString.
 * Exceptions are logged through CommonUtility.ReportLog and become a callback message, an empty
 * string or null rather than being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    public class ApiBase
    {
        /// <summary>
        /// Holds the subscription key last chosen by AddHeaders. It keeps its value between calls
        /// on the same instance, so a call made with an empty URL reuses whatever an earlier call
        /// left here.
        /// </summary>
        private string ApimSubscriptionKey = string.Empty;

        #region -- Constants --
        internal const string MainSubscriptionKey = "YOUR_MAIN_SUBSCRIPTION_KEY";
        internal const string ChatSubScriptionKey = "YOUR_CHAT_SUBSCRIPTION_KEY";

        internal const string api_update_username_encryptedid = "/api/userprofiles";

        /// <summary>
        /// GetApiUrlString appends relative API paths to MainHost, and AddHeaders picks the chat
        /// subscription key only for URLs that contain ChatHost.
        /// </summary>
        internal static readonly string MainHost = DalvirenConfig.Host("https://api.example") + "/main";
        internal static readonly string ChatHost = DalvirenConfig.Host("https://api.example") + "/chat";
        internal const string memberId = "demo.user";
        internal static string token =
            "YOUR_TOKEN";
        #endregion

        #region -- private function --

        /// <summary>
        /// Each call returns a new client over a new handler that follows redirects. With no
        /// timeout given the client waits up to 300 seconds, while passing 30 gives a 30-second
        /// limit.
        /// </summary>
        internal HttpClient GetHttp(string url, long? timeoutInSecond = null)
        {
            var handler = new HttpClientHandler()
            {
                AllowAutoRedirect = true
            };
            var client = new HttpClient(handler);
            if (timeoutInSecond.HasValue) //set Defaul
                client.Timeout = TimeSpan.FromSeconds(timeoutInSecond.Value);
            else
                client.Timeout = TimeSpan.FromSeconds(300);

            return client;
        }

        /// <summary>
        /// Callback form: the raw response body goes to result whatever the status code. When an
        /// exception occurs, the log is written and errorHandler receives the exception message.
        /// </summary>
        protected async Task DoPost(string apiFunction, Dictionary<string, object> requestParam, object messageBoard, Action<string> result, Action<string> errorHandler)
        {
            try
            {
                var url = GetApiUrlString(apiFunction, requestParam);
                // Constructing the Uri throws on a malformed address, which sends control to the
                // catch block before any request is made.
                _ = new Uri(url);

                // Json.NET writes a null argument as the text "null", so a null messageBoard is
                // sent as the JSON literal null rather than as no content.
                var json = JsonConvert.SerializeObject(messageBoard, Formatting.None);
                var content = string.IsNullOrEmpty(json) ? null : new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                var httpClient = GetHttp(url);
                AddHeaders(httpClient, null, url);
                var response = await httpClient.PostAsync(url, content);
                var dataResponse = await response.Content.ReadAsStringAsync();
                // The body is handed on even for error status codes. Because result runs inside
                // the try, an exception it throws is also logged and reported to errorHandler.
                result?.Invoke(dataResponse);
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "DoPost");
                errorHandler?.Invoke(ex.Message);
            }
        }

        /// <summary>
        /// Posts dataJson as a JSON body to an absolute URL or to a path under MainHost, and
        /// returns the raw reply text whatever the status code. Any exception, including a
        /// malformed URL, is logged and yields an empty string, which callers cannot tell apart
        /// from an empty reply body.
        /// </summary>
        protected async Task<string> DoPost(string url, Dictionary<string, string> headers, object dataJson)
        {
            try
            {
                var fullUrl = GetApiUrlString(url, null);
                _ = new Uri(fullUrl);

                var json = JsonConvert.SerializeObject(dataJson, Formatting.None);
                var content = string.IsNullOrEmpty(json) ? null : new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                var httpClient = GetHttp(fullUrl);
                AddHeaders(httpClient, headers, fullUrl);

                var response = await httpClient.PostAsync(fullUrl, content);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "DoPost");
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends a GET with no query string and returns the body text, or an empty string after
        /// logging an exception.
        /// </summary>
        protected async Task<string> GetData(string url, Dictionary<string, string> headers = null, object data = null)
        {
            try
            {
                var fullUrl = GetApiUrlString(url, null);
                _ = new Uri(fullUrl);

                var httpClient = GetHttp(fullUrl);
                AddHeaders(httpClient, headers, fullUrl);

                var response = await httpClient.GetAsync(fullUrl);
                return await response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "DoPost");
                return string.Empty;
            }
        }
        /// <summary>
        /// Posts messageBoard as JSON and maps the reply through GetDatafromJsonString. It returns
        /// null after a logged exception, including a reply that is not valid JSON, and also when
        /// the reply is neither a JSON array nor an object.
        /// </summary>
        protected async Task<T> PostDataAsync<T>(string url, Dictionary<string, object> parameters, Dictionary<string, string> headers, object messageBoard)
            where T : class
        {
            try
            {
                var fullUrl = GetApiUrlString(url, null);
                _ = new Uri(fullUrl);

                var json = JsonConvert.SerializeObject(messageBoard, Formatting.None);
                var content = string.IsNullOrEmpty(json) ? null : new StringContent(json, System.Text.Encoding.UTF8, "application/json");

                var httpClient = GetHttp(fullUrl);
                AddHeaders(httpClient, headers, fullUrl);

                var response = await httpClient.PostAsync(fullUrl, content);
                var dataResponse = await response.Content.ReadAsStringAsync();
                return GetDatafromJsonString<T>(dataResponse);
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "DoPost");
                return null;
            }
        }

        /// <summary>
        /// Unlike the other senders, this one passes parameters to GetApiUrlString, so they travel
        /// as a URL-encoded query string. For example, url ".../api/messages/42" with {skip: 0,
        /// limit: 50} requests ".../api/messages/42?skip=0&amp;limit=50".
        /// </summary>
        protected async Task<T> GetDataAsync<T>(string url, Dictionary<string, object> parameters, Dictionary<string, string> headers = null, object messageBoard = null)
            where T : class
        {
            try
            {
                var fullUrl = GetApiUrlString(url, parameters);
                // The checked Uri is also the one GetAsync receives, and the log tag below
                // includes the requested path.
                var uri = new Uri(fullUrl);

                var httpClient = GetHttp(fullUrl);
                AddHeaders(httpClient, headers, fullUrl);

                var response= await httpClient.GetAsync(uri);
                var dataResponse = await response.Content.ReadAsStringAsync();
                return GetDatafromJsonString<T>(dataResponse);
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetDataAsync: " + url);
                return null;
            }
        }
        /// <summary>
        /// Accepts either a bare JSON value or an envelope. An array is mapped directly, an object
        /// with a non-null "content" member has only that member mapped, and any other object is
        /// mapped whole, so {"content":{"count":"2","items":[]}} yields T built from the inner
        /// object. A reply that parses to a string or number leaves the result null, and text that
        /// is not JSON throws, which the calling senders catch.
        /// </summary>
        protected T GetDatafromJsonString<T>(string strResult)
             where T : class
        {
            T result;
            result = null;
            object deserialized = JsonConvert.DeserializeObject(strResult);
            if (deserialized is JArray)
            {
                result = JsonConvert.DeserializeObject<T>(strResult);
            }
            else if (deserialized is JObject)
            {
                // Re-parsing the text of the already parsed object gives a JObject on which the
                // content key can be looked up.
                var jsonObject = JObject.Parse(deserialized?.ToString());
                if (jsonObject.ContainsKey("content") && jsonObject["content"] != null)
                {
                    result = JsonConvert.DeserializeObject<T>(jsonObject["content"].ToString());
                }
                else
                {
                    result = JsonConvert.DeserializeObject<T>(strResult);
                }
            }
            return result;
        }

        internal string GetApiUrlString(string apiFunction, IDictionary<string, object> requestParam = null)
        {
            string url = null;
            // Contains is used rather than StartsWith, so a string that embeds a full URL anywhere
            // is also taken as absolute.
            if (apiFunction?.Contains("http://") == true || apiFunction?.Contains("https://") == true)
            {
                url = apiFunction;
            }
            else
            {
                url = $"{MainHost}{apiFunction}";
            }
            if (requestParam != null)
            {
                StringBuilder querySb = new StringBuilder("");
                // A URL that already holds "?" only gets more pairs joined with "&", e.g. "/a?x=1"
                // plus {y:2} becomes "/a?x=1&y=2".
                if (!url.Contains("?"))
                {
                    querySb.Append("?");
                }
                else if (!url.EndsWith("?") && !url.EndsWith("&"))
                {
                    querySb.Append("&");
                }

                foreach (var param in requestParam)
                {
                    if (param.Key != null && param.Value != null)
                    {
                        // WebUtility.UrlEncode turns a space into "+" and reserved characters such
                        // as "&" or "=" into percent escapes, so a value cannot split the query
                        // into extra pairs.
                        querySb.Append(param.Key).Append("=").Append(EncodeForUrl(param.Value.ToString())).Append("&");
                    }
                }

                // This drops the trailing "&". With an empty dictionary it drops the added "?"
                // instead, and if the URL already ended in "?" or "&" and every pair was skipped,
                // the buffer is empty and Remove throws.
                querySb.Remove(querySb.Length - 1, 1);
                url += querySb.ToString();
            }
            return url;
        }

        internal string EncodeForUrl(string input)
        {
            return WebUtility.UrlEncode(input);
        } 
        #endregion

        #region --helpers--

        /// <summary>
        /// Fills the client's default headers in a fixed order: the subscription key, the bearer
        /// token when a user token is present, Cache-Control, then the caller's headers.
        /// </summary>
        private void AddHeaders(HttpClient webClient, IDictionary<string, string> headers = null, string fullUrl = "")
        {
            if (!string.IsNullOrEmpty(fullUrl))
            {
                // Any URL containing ChatHost takes the chat key, and every other non-empty URL
                // takes the main key.
                if (fullUrl.Contains(ChatHost))
                {
                    if (ApimSubscriptionKey == null)
                        ApimSubscriptionKey = ChatSubScriptionKey;
                    else if (ApimSubscriptionKey != ChatSubScriptionKey)
                        ApimSubscriptionKey = ChatSubScriptionKey;
                }
                else
                {
                    ApimSubscriptionKey = MainSubscriptionKey;
                }
            }

            if (ApimSubscriptionKey != null)
            {
                webClient.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", ApimSubscriptionKey);
            }

            // The check reads the user's token, but the header carries OBMENEXManager.Instance.Token,
            // so the two sources must agree for the header to be right.
            if (!string.IsNullOrEmpty(AppSingletonHelper.Current?.User?.token))
            {
                webClient.DefaultRequestHeaders.Add("Authorization", "Bearer " + OBMENEXManager.Instance.Token);
            }
            // Sent on every request regardless of the target host.
            webClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache");

            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // A caller-supplied subscription key replaces the one added above instead of
                    // being sent alongside it. The ApimSubscriptionKey field still keeps the value
                    // chosen from the URL.
                    if ("Ocp-Apim-Subscription-Key".Equals(header.Key))
                    {
                        webClient.DefaultRequestHeaders.Remove(header.Key);
                    }
                    // Headers other than the subscription key are added with no removal first.
                    webClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                }
            }
        }

        #endregion
    }
}

/*
 * Shared HTTP helpers that derived services use to call remote APIs and wrap each outcome in a
 * DalvirenResult. GET, POST and DELETE all go through one static HttpClient, with headers set on
 * each request: an AppCode authorization when the device language is ZH, a bearer token when one
 * is given, and a subscription key chosen by URL fragment. Query strings come from GetApiUrlString
 * and JSON bodies from GetJson. A failing status yields a result carrying the body and the status
 * name. Exceptions are reported and become a result never marked successful, except in
 * PostRequest, which returns null.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Services.NetworkManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace DALVIREN.Core.Services.BaseService
{
    using System.Diagnostics;

    public class BaseService
    {
        protected const string LANGUAGE_CODE = "langCode";
        protected const string PROPERTY_ID = "propertyId";
        protected const string IS_GENERAL = "isGeneral";
        protected const string APP_KEY = "AppKey";
        protected const string APP_SECRET = "AppSecret";
        protected const string APP_CODE = "AppCode";
        protected const string APP_KEY_VALUE = "YOUR_APP_KEY";
        protected const string APP_SECRET_VALUE = "YOUR_APP_SECRET";
        protected const string APP_CODE_VALUE = "YOUR_APP_CODE";

        /// <summary>
        /// Reads the current copy language, not the device language that IsChinaLanguage checks, so
        /// the two can disagree. The value is always lowercased, so "EN" becomes "en", and it falls
        /// back to "zh" when no language is set.
        /// </summary>
        protected string LanguageCode => CopyWriteHelper.Instance().CurrentLanguage?.ToLower() ?? "ZH".ToLower();

        protected Random random = new Random();

        /// <summary>
        /// A client of its own, with APIManager's timeout, so APIManager's default headers neither
        /// reach these requests nor get cleared by them.
        /// </summary>
        static readonly HttpClient ServiceHttpClient = new HttpClient { Timeout = APIManager.HttpClient.Timeout };

        protected BaseService()
        {
        }

        /// <summary>
        /// Posts json to baseUrl using HeaderHash as the request headers. It hands the timing, the
        /// response, messageId and jwt to DalvirenApiLogger; jwt goes only to the logger and is not
        /// sent as a header. Unlike the other senders it returns null whenever anything throws, so
        /// callers must check for null before reading the result.
        /// </summary>
        protected async Task<DalvirenResult> PostRequest(Dictionary<string, string> HeaderHash, string json, string baseUrl, string messageId, string jwt)
        {
            DalvirenResult dalvirenResult = null;

            try
            {

                var httpClient = ServiceHttpClient;
                var request = new HttpRequestMessage(HttpMethod.Post, baseUrl);
                var headers = request.Headers;
                // The HttpClient is shared, so headers are set on this request only and never
                // on the client.
                headers.Clear();

                foreach (var item in HeaderHash)
                {
                    // HTTP header names compare case-insensitively. If the dictionary holds two
                    // keys differing only in case, the one enumerated later replaces the earlier
                    // one rather than adding a second value.
                    if (headers.Contains(item.Key))
                    {
                        headers.Remove(item.Key);
                    }
                    headers.Add(item.Key, item.Value);
                }
                // Added after the caller's headers, so an AppCode authorization is included on
                // every request made while the device language is ZH.
                if (IsChinaLanguage())
                {
                    headers.Add("Authorization", "AppCode YOUR_APP_CODE");
                }

                var formContent = new FormUrlEncodedContent(HeaderHash);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // The watch starts before the send, so the logged time covers the whole round
                // trip. Integer division turns milliseconds into whole seconds, truncated: 2,750
                // ms is logged as 2 and anything under 1,000 ms as 0.
                Stopwatch stopWatch = Stopwatch.StartNew();

                request.Content = content;
                var response = await httpClient.SendAsync(request);
                var dalvirenApiLogger = new DalvirenApiLogger(Convert.ToInt32(stopWatch.ElapsedMilliseconds / 1000), response, baseUrl, messageId, jwt);
                dalvirenApiLogger.LogApi();
                stopWatch.Stop();
                dalvirenResult = new DalvirenResult();

                // If the response were null, the status would read RequestTimeout and neither
                // message field would be set.
                dalvirenResult.StatusCode = response?.StatusCode ?? HttpStatusCode.RequestTimeout;
                dalvirenResult.url = baseUrl;

                if (response != null && response.IsSuccessStatusCode)
                {
                    // SendAsync with its default completion option buffers the whole body, so the
                    // content can be read here after the logger has seen the response.
                    dalvirenResult.ResponseMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.IsSuccess = true;
                }
                else if (response != null)
                {
                    dalvirenResult.ErrorMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.ErrorCode = response.StatusCode.ToString();
                }
                return dalvirenResult;
            }
            catch (Exception ex)
            {
                // The URL is attached to the crash event so the failing endpoint can be
                // identified, then the exception is also written to the general log.
                Configurations.DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string>() { { "URL", baseUrl } });
                CommonUtility.ReportLog(ex, "PostRequest");
                return null;
            }
        }

        /// <summary>
        /// The headers argument does not become HTTP headers. It is turned into query-string
        /// parameters by GetApiUrlString and serialized to JSON only for the test log. With a null
        /// dictionary the URL is used unchanged.
        /// </summary>
        protected async Task<DalvirenResult> GetDataAsync(string url, string token, Dictionary<string, string> headers = null)
        {
            DalvirenResult dalvirenResult = new DalvirenResult();
            try
            {
                var strUrl = GetApiUrlString(url, headers);
                var uri = new Uri(strUrl);
                var httpClient = ServiceHttpClient;
                var request = new HttpRequestMessage(HttpMethod.Get, uri);
                var httpHeaders = request.Headers;

                if (IsChinaLanguage())
                {
                    httpHeaders.Add("Authorization", "AppCode YOUR_APP_CODE");
                }

                // TryAddWithoutValidation is used for the bearer value, and its boolean result is
                // ignored, so a rejected value does not throw.
                if (!string.IsNullOrEmpty(token))
                {
                    httpHeaders.TryAddWithoutValidation("Authorization", "Bearer " + token);
                }
                // The subscription key is chosen by substring. Only URLs containing one of these
                // two fragments get a key; other hosts are called without one.
                if (url.Contains("lyfchatdftuat"))
                {
                    httpHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.ChatSubScriptionKey);
                }
                else if (url.Contains("obmenex-dftuat"))
                {
                    httpHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.MainSubscriptionKey);
                }

                // Get Request
                var response = await httpClient.SendAsync(request);
                // The body is read once for the test log and again below for the result; both
                // reads work because the content is already buffered.
                var returnResult = await response.Content.ReadAsStringAsync();
                CommonUtility.PrintTestLog(strUrl, GetJson(headers), returnResult);

                if (response.IsSuccessStatusCode)
                {
                    dalvirenResult.ResponseMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.IsSuccess = true;
                }
                else
                {
                    dalvirenResult.ErrorMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.ErrorCode = response.StatusCode.ToString();
                }
            }
            catch (TaskCanceledException wex)
            {
                // HttpClient reports its timeout as a TaskCanceledException. The function name is
                // derived from the URL for the log, and ErrorCode "999" marks this case so callers
                // can tell a timeout apart from an HTTP status name.
                string functionName = CommonUtility.GetFunctionName(url);
                CommonUtility.ReportLog(wex, functionName + " GetDataAsync");
                if (dalvirenResult == null)
                {
                    dalvirenResult = new DalvirenResult();
                    dalvirenResult.IsSuccess = false;
                    dalvirenResult.url = url;
                    dalvirenResult.StatusCode = HttpStatusCode.InternalServerError;
                }
                dalvirenResult.ErrorCode = "999";
            }
            catch (Exception ex)
            {
                // Any other failure, such as an invalid URL from new Uri, is logged and the result
                // is returned with IsSuccess false and no ErrorCode set.
                CommonUtility.ReportLog(ex, "GetDataAsync");
                if (dalvirenResult == null)
                {
                    dalvirenResult = new DalvirenResult();
                    dalvirenResult.url = url;
                    dalvirenResult.StatusCode = HttpStatusCode.InternalServerError;
                }
                dalvirenResult.IsSuccess = false;
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Posts jsonParameter as a JSON body. Optional parameters are appended to the URL as a
        /// query string, and a null or empty parameter leaves the URL as given.
        /// </summary>
        protected async Task<DalvirenResult> PostDataAsync(string url, string token, object jsonParameter, Dictionary<string, string> parameters = null)
        {
            DalvirenResult dalvirenResult = new DalvirenResult();

            try
            {

                var formData = GetJson(jsonParameter);

                // When GetJson yields an empty string, whether from a null parameter or an empty
                // string, no content is attached and the POST is sent without a body.
                var content = string.IsNullOrEmpty(formData) ? null : new StringContent(formData, Encoding.UTF8, "application/json");

                var httpClient = ServiceHttpClient;
                var request = new HttpRequestMessage { Method = HttpMethod.Post };
                var httpHeaders = request.Headers;
                if (IsChinaLanguage())
                {
                    httpHeaders.Add("Authorization", "AppCode YOUR_APP_CODE");
                }
                if (!string.IsNullOrEmpty(token))
                {
                    httpHeaders.TryAddWithoutValidation("Authorization", "Bearer " + token);
                }
                if (url.Contains("lyfchatdftuat"))
                {
                    httpHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.ChatSubScriptionKey);
                }
                else if (url.Contains("obmenex-dftuat") || url.Contains("lyfchat"))
                {
                    httpHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.MainSubscriptionKey);
                }
                // The query string is built after the headers are set. The final URI is assigned
                // only here, so an invalid URL fails at new Uri below and is handled by the
                // general catch.
                if (parameters != null)
                {
                    url = GetApiUrlString(url, parameters);
                }
                var uri = new Uri(url);
                request.RequestUri = uri;
                request.Content = content;
                var response = await httpClient.SendAsync(request);
                var result = await response.Content.ReadAsStringAsync();
                CommonUtility.PrintTestLog(url, formData, result);
                if (response.IsSuccessStatusCode)
                {
                    dalvirenResult.ResponseMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.IsSuccess = true;
                }
                else
                {
                    dalvirenResult.ErrorMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.ErrorCode = response.StatusCode.ToString();
                }
            }
            catch (TaskCanceledException wex)
            {
                string functionName = CommonUtility.GetFunctionName(url);
                CommonUtility.ReportLog(wex, functionName + " GetDataAsync");
                if (dalvirenResult == null)
                {
                    dalvirenResult = new DalvirenResult();
                    dalvirenResult.IsSuccess = false;
                    dalvirenResult.url = url;
                    dalvirenResult.StatusCode = HttpStatusCode.InternalServerError;
                }
                dalvirenResult.ErrorCode = "999";
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetDataAsync");
                if (dalvirenResult == null)
                {
                    dalvirenResult = new DalvirenResult();
                    dalvirenResult.url = url;
                    dalvirenResult.StatusCode = HttpStatusCode.InternalServerError;
                }
                dalvirenResult.IsSuccess = false;
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Sends a DELETE with an optional JSON body and no query parameters. The header rules
        /// match GetDataAsync, so a plain "lyfchat" URL gets no subscription key here.
        /// </summary>
        protected async Task<DalvirenResult> DeleteDataAsync(string url, string token, object jsonParameter)
        {
            DalvirenResult dalvirenResult = new DalvirenResult();

            try
            {
                // An invalid url throws here and is handled by the general catch.
                var uri = new Uri(url);

                var formData = GetJson(jsonParameter);

                // As in PostDataAsync, an empty serialization means no body is sent.
                var content = string.IsNullOrEmpty(formData) ? null : new StringContent(formData, Encoding.UTF8, "application/json");

                var httpClient = ServiceHttpClient;
                var request = new HttpRequestMessage
                {
                    Content = content,
                    Method = HttpMethod.Delete,
                    RequestUri = new Uri(url)
                };
                var httpHeaders = request.Headers;
                if (IsChinaLanguage())
                {
                    httpHeaders.Add("Authorization", "AppCode YOUR_APP_CODE");
                }
                if (!string.IsNullOrEmpty(token))
                {
                    httpHeaders.TryAddWithoutValidation("Authorization", "Bearer " + token);
                }
                if (url.Contains("lyfchatdftuat"))
                {
                    httpHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.ChatSubScriptionKey);
                }
                else if (url.Contains("obmenex-dftuat"))
                {
                    httpHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.MainSubscriptionKey);
                }

                var response = await httpClient.SendAsync(request);

                var result = await response.Content.ReadAsStringAsync();
                CommonUtility.PrintTestLog(url, formData, result);
                if (response.IsSuccessStatusCode)
                {
                    dalvirenResult.ResponseMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.IsSuccess = true;
                }
                else
                {
                    dalvirenResult.ErrorMessage = await response.Content.ReadAsStringAsync();
                    dalvirenResult.ErrorCode = response.StatusCode.ToString();
                }
            }
            catch (TaskCanceledException wex)
            {
                string functionName = CommonUtility.GetFunctionName(url);
                CommonUtility.ReportLog(wex, functionName + " GetDataAsync");
                if (dalvirenResult == null)
                {
                    dalvirenResult = new DalvirenResult();
                    dalvirenResult.IsSuccess = false;
                    dalvirenResult.url = url;
                    dalvirenResult.StatusCode = HttpStatusCode.InternalServerError;
                }
                dalvirenResult.ErrorCode = "999";
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetDataAsync");
                if (dalvirenResult == null)
                {
                    dalvirenResult = new DalvirenResult();
                    dalvirenResult.url = url;
                    dalvirenResult.StatusCode = HttpStatusCode.InternalServerError;
                }
                dalvirenResult.IsSuccess = false;
            }

            return dalvirenResult;
        }

        /// <summary>
        /// The comparison ignores case, so "zh" and "Zh" both count. DevicecLanguage must be
        /// non-null, since Equals is called on it directly.
        /// </summary>
        protected bool IsChinaLanguage()
        {
            var returnValue = false;
            if (AppConfigHelper.Current.DevicecLanguage.Equals("ZH", StringComparison.OrdinalIgnoreCase))
            {
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// A string is passed through unchanged, so already-serialized JSON is not encoded twice.
        /// Other objects are serialized with Json.NET, and null yields an empty string.
        /// </summary>
        protected string GetJson(object parameter)
        {
            string formData = string.Empty;
            if (parameter != null)
            {
                if (parameter is string) formData = parameter as string;
                else formData = JsonConvert.SerializeObject(parameter);
            }
            return formData;
        }

        /// <summary>
        /// Appends requestParam as key=value pairs with the right separator. For example, "api/x"
        /// with {q: "a b"} gives "api/x?q=a+b", "api/x?y=1" gives "api/x?y=1&amp;q=a+b", and
        /// "api/x?" gets no extra separator. Pairs with a null key or value are skipped.
        /// </summary>
        protected string GetApiUrlString(string apiFunction, IDictionary<string, string> requestParam = null)
        {
            var strUrlFunction = apiFunction;
            if (requestParam != null)
            {
                var param = new StringBuilder("");
                if (!strUrlFunction.Contains("?"))
                {
                    param.Append("?");
                }
                else if (!strUrlFunction.EndsWith("?") && !strUrlFunction.EndsWith("&"))
                {
                    param.Append("&");
                }
                foreach (KeyValuePair<string, string> pair in requestParam)
                {
                    // Only values are URL-encoded; keys are appended as they are, so they must
                    // already be safe for a query string.
                    if (pair.Key != null && pair.Value != null)
                        param.Append(pair.Key).Append("=").Append(EncodeForUrl(pair.Value))
                                        .Append("&");
                }
                // Drops the trailing "&". If every pair was skipped, it drops the lone "?" or "&"
                // instead, leaving the URL unchanged.
                if (param.Length > 0)
                    param.Remove(param.Length - 1, 1);
                strUrlFunction += param.ToString();
            }
            return strUrlFunction;
        }

        /// <summary>
        /// WebUtility.UrlEncode turns a space into "+" and "&amp;" into "%26", so a value cannot
        /// split into extra parameters.
        /// </summary>
        protected string EncodeForUrl(string input)
        {
            return WebUtility.UrlEncode(input);
        }

        /// <summary>
        /// Builds 16 characters, each drawn from the 62 letters and digits by
        /// RandomNumberGenerator.GetInt32, independent of the random field.
        /// </summary>
        protected string CreateRandomString()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Repeat(chars, 16)
              .Select(s => s[RandomNumberGenerator.GetInt32(s.Length)]).ToArray());

        }
    }
}

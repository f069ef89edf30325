/*
 * Records the outcome of one HTTP call as analytics events. The constructor stores the turnaround
 * seconds, the response, the URL, a message id and a dot-separated token. LogApi copies these into
 * a string property dictionary and passes it to the analytics instance's TraceViewModelCrashes. It
 * sends one slow-call event when the time exceeds 3, and one more event chosen by status code when
 * the response is not OK. The nested Exception subclasses carry no data; LogApi uses four of them
 * only as event labels.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Essentials;

namespace DALVIREN.Core.Services
{
    public class DalvirenApiLogger
    {
        private int TurnAroundTime { get; set; }
        private System.Net.Http.HttpResponseMessage Response { get; set; }
        private string URL { get; set; }
        private string MsgId { get; set; }
        private string Jwt { get; set; }
        /// <summary>
        /// The private parameterless constructor leaves the five-argument constructor as the only
        /// way callers can build a logger.
        /// </summary>
        private DalvirenApiLogger()
        { }
        /// <summary>
        /// The response may be null. LogApi then records Status as null and sends no status event,
        /// though it can still send the slow-call event.
        /// </summary>
        public DalvirenApiLogger(int sec, System.Net.Http.HttpResponseMessage response, string baseUrl, string msgId, string jwt)
        {
            this.TurnAroundTime = sec;
            this.Response = response;
            this.URL = baseUrl;
            this.MsgId = msgId;
            this.Jwt = jwt;
        }
        public void Log()
        {
        }

        public void LogApi()
        {
            Dictionary<string, string> props = new Dictionary<string, string>();
            props.Add("Url", URL);
            props.Add("Time", TurnAroundTime.ToString());
            props.Add("Status", Response?.StatusCode.ToString());
            props.Add("messageId", MsgId);
            // Jwt must not be null, or Split throws. The branches below are exclusive, so no key
            // is added twice. For "a.b.c" they give jwt1 "a", jwt2 "b", jwt3 "". A token with four
            // or more segments adds no jwt keys.
            string[] jwt = Jwt.Split('.');
            if (jwt != null && jwt.Length == 3)
            {
                props.Add("jwt1", jwt[0]);
                props.Add("jwt2", jwt[1]);
                props.Add("jwt3", "");
            }
            if (jwt != null && jwt.Length == 2)
            {
                props.Add("jwt1", jwt[0]);
                props.Add("jwt2", jwt[1]);
                props.Add("jwt3", "");
            }
            if (jwt != null && jwt.Length == 1)
            {
                props.Add("jwt1", jwt[0]);
                props.Add("jwt2", "");
                props.Add("jwt3", "");
            }
            if (jwt != null && jwt.Length == 0)
            {
                props.Add("jwt1", "");
                props.Add("jwt2", "");
                props.Add("jwt3", "");
            }

            // The comparison is strict, so a time of 3 sends nothing and 4 sends an ApiSlow event.
            if (TurnAroundTime > 3)
            {
                ApiSlow apiSlow = new ApiSlow();
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(apiSlow, props);
            }
            if (Response != null)
            {
                // 401 and 500 also differ from OK, so any status other than 200 enters this block.
                // For example, 201 or 404 reaches the ApiException branch.
                if (Response?.StatusCode == System.Net.HttpStatusCode.InternalServerError || Response?.StatusCode == System.Net.HttpStatusCode.Unauthorized || Response?.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // Exactly one status event is sent per non-OK response: 401 first, then 500,
                    // otherwise the generic label.
                    if (Response?.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        Api401 api401 = new Api401();
                        DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(api401, props);
                    }
                    else if (Response?.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                    {
                        Api500 api500 = new Api500();
                        DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(api500, props);
                    }
                    else
                    {
                        ApiException apiException = new ApiException();
                        DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(apiException, props);
                    }
                }
            }
        }
        /// <summary>
        /// These empty exception types are never thrown here. Their type name is the only thing
        /// that tells analytics events apart.
        /// </summary>
        public class ApiSlow : Exception
        { }
        public class Api500 : Exception
        { }
        public class Api401 : Exception
        { }
        public class ApiException : Exception
        { }
        public class ForcedLogout : Exception
        { }
        public class SystemTokenForcedLogout : Exception
        {}
        public class SaveTokenData : Exception
        { }
        public class ObmenexTokenData : Exception
        { }
        public class NBSearchCriteriaLogs : Exception
        { }
        public class LoginInfo : Exception
        { }
        public class RefreshTokenResponseData : Exception
        { }
        public class NBPaymentUrl : Exception
        { }
    }
}

/*
 * Wraps the outcome of an HTTP request: its status code, messages, URL and JWT, plus a retry
 * counter that callers compare against a limit.
 */
using DALVIREN.Core.Helpers;
using System.Net;

namespace DALVIREN.Core.Models
{
    public class DalvirenResult
    {
        public string ErrorCode { get; set; }
        public HttpStatusCode StatusCode { get; set; }
        public string ErrorMessage { get; set; }
        public string ResponseMessage { get; set; }
        public bool IsSuccess { get; set; }
        public string url { get; set; }
        public string Jwt { get; set; }
        /// <summary>
        /// A plain public counter. NeedRetry only reads it, so callers must increment it
        /// themselves.
        /// </summary>
        public int retry = 0;

        /// <summary>
        /// A 500 status is only logged with its URL and still returns false. Only 401 returns true,
        /// after logging the status and the URL.
        /// </summary>
        public bool IsUnauthorized()
        {
            if (StatusCode == HttpStatusCode.InternalServerError)
                DALVIRENLoger.Write("**************************** ODX REQ 500 for " + url, false);

            if (StatusCode == HttpStatusCode.Unauthorized)// Error code 401
            {
                DALVIRENLoger.Write("**************************** ODX REQ Unauthorized", false);
                DALVIRENLoger.Write("**************************** ODX REQ URL " + url, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only when retry equals retryCount exactly: with retry 2, NeedRetry(2) is true but
        /// NeedRetry(3) and NeedRetry(1) are false.
        /// </summary>
        public bool NeedRetry(int retryCount)
        {
            if (retry == retryCount)
                return true;

            return false;
        }
    }
}

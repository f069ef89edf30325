/*
 * Shape of a user response: message and error code as untyped objects, plus a Content with token,
 * expiry and profile. Content works out whether the token has expired.
 */
using Newtonsoft.Json;
using System;

namespace DALVIREN.Core.Models.MessageObmenex
{
    public class OBMENEXUser
    {
        [JsonProperty("message")]
        public object Message { get; set; }

        [JsonProperty("errorCode")]
        public object ErrorCode { get; set; }

        [JsonProperty("content")]
        public Content Content { get; set; }
    }

    public class Content
    {
        [JsonProperty("token")]
        public string Token { get; set; }

        [JsonProperty("tokenExpiry")]
        public DateTimeOffset TokenExpiry { get; set; }

        [JsonProperty("profileDto")]
        public EnProfile ProfileDto { get; set; }

        /// <summary>
        /// Converts the expiry to local time and compares it with the local clock. For example,
        /// expiry 10:00Z read at 16:59 in a UTC+7 zone gives 17:00 &gt; 16:59, so not expired. A
        /// missing tokenExpiry leaves the default minimum value, which reads as expired.
        /// </summary>
        public bool IsTokenExpired { get { return TokenExpiry.LocalDateTime < DateTime.Now; } }
    }
}

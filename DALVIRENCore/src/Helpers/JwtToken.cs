/*
 * Builds signed JWTs for requests with HMAC-SHA256. The signing key comes once from
 * DalvirenConfig.GetData, when the single shared instance is created.
 */
using JWT;
using JWT.Algorithms;
using JWT.Serializers;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Helpers
{
    public class JwtToken
    {
        IJwtEncoder encoder;

        /// <summary>
        /// Lets one caller at a time into getJwtToken; the finally block releases it on every path.
        /// </summary>
        private SemaphoreSlim secLock = new SemaphoreSlim(1, 1);

        IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
        IJsonSerializer serializer = new JsonNetSerializer();
        IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();

        string key1 = "-tydfjk-YOUR_KEY_PART_1-tydfjk-";
        string key2 = "-tydfjk-YOUR_KEY_PART_2-tydfjk-";
        string key3 = "-tydfjk-YOUR_KEY_PART_3-tydfjk-";

        private const string secret = "YOUR_JWT_SECRET";


        private const string iss = "DALVIREN Mobile APP";
        static JwtToken _tokenInstance;
        string temp = "";
        private JwtToken()
        {

            // temp is the signing key for every token this instance issues.
            temp = DalvirenConfig.GetData(key1, key2, key3);

            encoder = new JwtEncoder(algorithm, serializer, urlEncoder);
        }

        public static JwtToken Instance()
        {

            if (_tokenInstance == null)
            {
                _tokenInstance = new JwtToken();
            }
            return _tokenInstance;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public string getJwtToken(string body, string AuthToken = null, string url = "1")
        {
            secLock.Wait();
            try
            {
                // Only the last 20 characters of body are signed. A shorter body is signed whole,
                // and a null body is signed as an empty string. The url argument is
                // not used.
                string text = body ?? "";
                if (text.Length > 20)
                    text = text.Substring(text.Length - 20);

                // exp is one hour after the current UTC time, in Unix seconds. For a 25-character
                // body, data holds characters 5 to 24.
                var payLoad = new Dictionary<string, object>
                {
                    { "exp", DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() },
                    { "iss", iss },
                    { "data", text },

                };

                // The userToken claim is added only when AuthToken is non-empty.
                if (!string.IsNullOrEmpty(AuthToken))
                    payLoad["userToken"] = AuthToken;

                return encoder.Encode(payLoad, temp);
            }
            catch (Exception)
            {
                // Any encoding failure returns an empty string instead of throwing.
                return "";
            }
            finally
            {
                secLock.Release();
            }
        }
    }
}

/*
 * Builds and sends the app's social-wall requests for posts, comments, joins, mutes, reports,
 * usernames and avatars. The request methods choose a URL from the Use_OBMENEX_API field: either a
 * DalvirenConfig host with an /api path, or APIManager.ODXBASEURL followed by one of the relative
 * constants below. They then pass the URL, token and a body or query dictionary to the inherited
 * PostDataAsync, GetDataAsync or DeleteDataAsync. The two upload methods build a multipart body
 * themselves, send it on a per-call HttpClient wrapped in ProgressableStreamContent, and fill a
 * DalvirenResult from the response. Apart from the constants, Use_OBMENEX_API is the only field
 * declared here, so changing it redirects every later call on the same instance.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Services.NetworkManager;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DALVIREN.Core.Services.SocialWall
{
    /// <summary>
    /// Inherits LANGUAGE_CODE, PROPERTY_ID, LanguageCode and the PostDataAsync, GetDataAsync and
    /// DeleteDataAsync helpers, which carry every request here except the two multipart uploads.
    /// </summary>
    public class SocialWallService : ReservationService.ReservationService, ISocialWallService
    {
        // use obmenex api
        public bool Use_OBMENEX_API = false;

        /// <summary>
        /// Relative paths for the ODXBASEURL backend. They have no leading slash and are appended
        /// directly after the base URL. A {0} marks where string.Format inserts a post or comment
        /// id.
        /// </summary>
        private const string obmenex_create_post = "obmenex/post/create";
        private const string obmenex_create_post_complete = "lyfchat/posts";
        private const string obmenex_upload_images = "lyfchat/assets/{0}/upload";
        private const string obmenex_get_post_list = "lyfchat/posts/list";
        private const string obmenex_get_comments_by_postId = "lyfchat/comments";
        private const string obmenex_get_joiners_by_post_id = "lyfchat/posts/{0}/userjoin";
        private const string obmenex_get_report_reasons = "obmenex/mobile/mb/rationale/all";
        private const string obmenex_delete_post = "lyfchat/posts/{0}/delete";
        private const string obmenex_chat_delete_comment = "lyfchat/comments/{0}";
        private const string obmenex_report_comment = "lyfchat/comments/{0}/report";
        private const string obmenex_report_post = "lyfchat/posts/{0}/report";
        private const string obmenex_join_or_unjoin_post = "lyfchat/posts/action";
        private const string obmenex_mute_notification = "obmenex/mobile/mb/mute-notification";
        private const string obmenex_mute_post = "lyfchat/posts/{0}/mute";
        private const string obmenex_username_exists = "obmenex/authen/check-userName-exist";
        private const string obmenex_update_profile = "obmenex/update-profile";
        private const string obmenex_create_comment = "lyfchat/comments";
        private const string obmenex_comment_action_java_guest = "obmenex/comment";
        private const string obmenex_confirm_upload = "lyfchat/comments/confirm";
        private const string obmenex_post_detail = "lyfchat/posts/detail";
        private const string obmenex_get_avatar = "obmenex/get-avatar";
        private const string obmenex_update_username_encryptedid = "lyfchat/userprofiles";
        private const string obmenex_upload_avatar = "obmenex/upload-avatar/new";
        private const string obmenex_down_load_avatar = "obmenex/download-avatar";

        /// <summary>
        /// Paths for the Use_OBMENEX_API backend, appended to DalvirenConfig.ChatHost or MainHost,
        /// and each begins with a slash. Several methods build their OBMENEX URL inline instead of
        /// using these.
        /// </summary>
        private const string api_get_avatar_by_encrypted_id = "/api/get-avatar";
        private const string api_create_comment = "/api/comments";
        private const string api_comment_action_java_guest = "/api/mobile/mb/comment";
        private const string api_confirm_upload = "/api/comments/confirm";
        private const string api_delete_post = "/api/posts/{0}/delete";
        private const string api_guest_delete_own_post = "/api/post/guest-delete-own-post";
        private const string api_post_action_java_join_guest_node_js = "/api/mobile/mb/join";
        private const string api_join_post_action = "/api/posts/action";
        private const string api_comment_java = "/api/mobile/mb/comment";
        private const string api_post_detail = "/api/posts/detail";
        private const string api_edit_profile = "/api/editProfile";
        private const string api_update_username_encryptedid = "/api/userprofiles";
        private const string api_get_profile = "/api/profile";
        private const string api_upload_avatar = "/api/upload-avatar/new";
        private const string api_upload_avatar_guard = "/api/upload-avatar-guard";
        private const string api_down_load_avatar = "/api/download-avatar";
        private const string api_delete_comment = "/api/comments/{0}";

        /// <summary>
        /// Returns a new HttpClient with a bearer token taken from the app singleton and a
        /// five-minute timeout. The caller owns the returned client and has to dispose it.
        /// </summary>
        public HttpClient GetAuthenticatedHttpClient(bool isChatService)
        {
            // The argument is overwritten, so the subscription header below always carries
            // ChatSubScriptionKey, whatever the caller passed.
            isChatService = true; // sure to use CHAT host and Subscription key
            // A null singleton, null user data or null token all collapse to an empty string,
            // which gives an Authorization value of "Bearer " with nothing after it.
            var accessToken = AppSingletonHelper.Current?.ObmenexUserData?.Token ?? string.Empty;

            var client = new HttpClient();
            client.DefaultRequestHeaders?.Clear();
            client.DefaultRequestHeaders?.Add("Authorization", "Bearer " + accessToken);
            var subscriptKey = isChatService ? DalvirenConfig.ChatSubScriptionKey : DalvirenConfig.MainSubscriptionKey;
            client.DefaultRequestHeaders?.Add("Ocp-Apim-Subscription-Key", subscriptKey);
            client.Timeout = TimeSpan.FromMinutes(5);
            return client;
        }

        /// <summary>
        /// Reads the file at imagePath and posts it as one multipart part named "images" to the
        /// asset upload endpoint for postOrCommentId. On a success status the response text goes to
        /// ResponseMessage; otherwise it goes to ErrorMessage, with the status name (e.g.
        /// "NotFound") as ErrorCode. Exceptions are caught and reported, so callers get a result
        /// rather than an exception.
        /// </summary>
        public async Task<DalvirenResult> UploadImagesAsync(string token, string imagePath, string postOrCommentId, int index, Action<long, long> UploadProgressChanged)
        {
            // This upload has a client of its own, with the shared APIManager client's timeout,
            // so its default headers reach no other request. The clear has to come before the adds.
            HttpClient client = new HttpClient { Timeout = APIManager.HttpClient.Timeout };
            DalvirenResult result = new DalvirenResult();

            var content = new MultipartFormDataContent();
            var rawImageBytes = new byte[1];
            // Formatted up front for the ODXBASEURL case; the OBMENEX branch replaces it with its
            // own slash-prefixed /api path.
            var relativeUrl = string.Format(obmenex_upload_images, postOrCommentId);
            var host = string.Empty;

            // Example with the flag off, postOrCommentId "p1" and index 2: the post goes to
            // ODXBASEURL + "lyfchat/assets/p1/upload?index=2". With the flag on, the host gains
            // "/lyfchatdftuat" and the path becomes "/api/assets/p1/upload".
            if (Use_OBMENEX_API)
            {
                host = DalvirenConfig.Host("https://napi.example") + "/lyfchatdftuat";
                relativeUrl = string.Format("/api/assets/{0}/upload", postOrCommentId);
            }
            else
            {
                host = APIManager.ODXBASEURL;
            }

            // url, without the index, is what the logging and error reporting below receive;
            // requestUrl is the address actually posted to.
            string url = $"{host}{relativeUrl}";
            string requestUrl = $"{url}?index={index}";

            try
            {
                // Add authorization header
                client?.DefaultRequestHeaders?.Clear();

                // With a null or empty token the request goes out with neither an Authorization
                // header nor a subscription key header.
                if (!String.IsNullOrEmpty(token))
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                    if (Use_OBMENEX_API)
                    {
                        client.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.ChatSubScriptionKey);
                    }
                }

                // The whole file is loaded into memory before sending. A missing file, or a null
                // path, throws here and ends in the general catch with IsSuccess false.
                using (StreamReader reader = new StreamReader(imagePath))
                {
                    using (var memoryStream = new System.IO.MemoryStream())
                    {
                        reader.BaseStream.CopyTo(memoryStream);
                        rawImageBytes = memoryStream.ToArray();
                        memoryStream.Flush();
                        memoryStream.Close();
                        reader.Close();
                    }
                }

                // Pass the image bytes to the upload content
                var imageBytes = new ByteArrayContent(rawImageBytes, 0, rawImageBytes.Length);
                var imageContentType = "";
                // Picks the part's content type from the extension. For example, "Photo.PNG" gives
                // image/png, and an unlisted extension such as ".heic" falls through to the last
                // branch.
                var lowerCasedImagePath = imagePath?.ToLower();
                if (lowerCasedImagePath.EndsWith(".gif", StringComparison.OrdinalIgnoreCase))
                {
                    imageContentType = "image/gif"; // MediaTypeNames.Image.Gif;
                }
                else if (lowerCasedImagePath.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
                {
                    imageContentType = "image/jpeg"; // MediaTypeNames.Image.Jpeg;
                }
                else if (lowerCasedImagePath.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase))
                {
                    imageContentType = "image/jpg"; // MediaTypeNames.Image.Jpeg;
                }
                else if (lowerCasedImagePath.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                {
                    imageContentType = "image/png"; // MediaTypeNames.Image.Png;
                }
                else //assume, others can use jpg content type
                {
                    imageContentType = "image/jpg"; // MediaTypeNames.Image.Jpeg;
                }

                imageBytes.Headers.ContentType = new MediaTypeHeaderValue(imageContentType);
                // The part's file name is the MD5 hex of the full path, not the file's own name,
                // so the same path always gives the same 32-character name.
                content.Add(imageBytes, "images", CalculateMD5Hash(imagePath));

                // Wraps the multipart body so that ProgressableStreamContent calls
                // UploadProgressChanged while the body is sent; the 4096 argument is passed on to
                // that class.
                var uploadProgressContent = new ProgressableStreamContent(content, 4096, UploadProgressChanged);
                // Send Http Post Request for upload images/files
                var response = await client.PostAsync(requestUrl, uploadProgressContent);

                // The body is read whatever the status, so success and failure both carry the
                // server's text.
                string resultContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode)
                {
                    result.ResponseMessage = resultContent;
                    result.IsSuccess = true;
                }
                else
                {
                    result.ErrorMessage = resultContent;
                    result.ErrorCode = response.StatusCode.ToString();
                }

                // Logs the URL without the index, together with the path, the id and the response
                // text.
                CommonUtility.PrintTestLog(url, imagePath + " " + postOrCommentId, resultContent);
            }
            catch (TaskCanceledException et)
            {
                // HttpClient reports its timeout as a TaskCanceledException. That case is marked
                // with ErrorCode "999", which tells it apart from an HTTP failure, whose ErrorCode
                // is a status name.
                string FunctionName = CommonUtility.GetFunctionName(url);
                CommonUtility.ReportLog(et, FunctionName + " GetDataAsync");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.IsSuccess = false;
                    result.url = url;
                    result.StatusCode = HttpStatusCode.InternalServerError;
                }
                result.ErrorCode = "999";
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing file or an unreachable host, is reported
                // and marked unsuccessful.
                CommonUtility.ReportLog(ex, "GetDataAsync");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.url = url;
                    result.StatusCode = HttpStatusCode.InternalServerError;
                }
                result.IsSuccess = false;
            }
            finally
            {
                // Disposing here ends the per-call client on every path: success, HTTP error or
                // exception.
                client.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Returns the uppercase hex MD5 of the input's ASCII bytes. The 16 hash bytes, each
        /// formatted with X2, give 32 characters drawn from 0-9 and A-F. Encoding.ASCII turns any
        /// non-ASCII character into '?', so inputs that differ only in such characters hash alike.
        /// A null input makes GetBytes throw.
        /// </summary>
        public string CalculateMD5Hash(string input)
        {
            MD5 md5 = MD5.Create();
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Sends the posting to the create endpoint with the current UI language, lowercased, as a
        /// query value.
        /// </summary>
        public async Task<DalvirenResult> CreatePostAsync(string token, EnMessageBoardPosting messageBoardPosting)
        {
            // string.Format receives an already interpolated string with no placeholders, so it
            // returns the string unchanged. For example, a current language of "EN" gives "en",
            // and a null language gives an empty value.
            var strUrl = string.Format($"{Helpers.CopyWriteHelper.Instance().CurrentLanguage?.ToLower()}");
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/obmenex-dftuat/api/post/create?langCode={strUrl}";
            }
            else
            {
                // Example with "en": ODXBASEURL + "obmenex/post/create?" + the LANGUAGE_CODE key +
                // "=en".
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_create_post}?{LANGUAGE_CODE}={strUrl}";
            }
            return await PostDataAsync(strUrl, token, messageBoardPosting);
        }

        /// <summary>
        /// Posts the same EnMessageBoardPosting type as CreatePostAsync, but to the lyfchat posts
        /// endpoint and without a language query.
        /// </summary>
        public async Task<DalvirenResult> CreatePostComplete(string token, EnMessageBoardPosting messageBoardPosting)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/lyfchatdftuat/api/posts";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_create_post_complete}";
            }
            return await PostDataAsync(strUrl, token, messageBoardPosting);
        }

        /// <summary>
        /// Requests one page of posts for a property, user and tab; the dictionary keys become the
        /// body's field names.
        /// </summary>
        public async Task<DalvirenResult> GetPostAsync(string token, GetPostRequestInput inputRequest)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/lyfchatdftuat/api/posts/list";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_get_post_list}";
            }
            var requestBody = new Dictionary<string, object>
            {
                {PROPERTY_ID,inputRequest.PropertyId},
                {"userId",inputRequest.UserId },
                {"tab",inputRequest.Tab },
                {"limit",inputRequest.Limit },
                {"isUp",inputRequest.IsUp },
             };

            // lastPostId is added only when IsUp is false. With IsUp true the body has exactly
            // five keys: the property id, userId, tab, limit and isUp.
            if (!inputRequest.IsUp)
            {
                requestBody.Add("lastPostId", inputRequest.LastPostId);
            }
            return await PostDataAsync(strUrl, token, requestBody);
        }

        /// <summary>
        /// Deletes a post through DeleteDataAsync, with the id in the path and the flags in the
        /// query.
        /// </summary>
        public async Task<DalvirenResult> DeletePostAsync(string token, string postId, bool postDeactivate, string commentType)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.ChatHost + api_delete_post;
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_delete_post}";
            }
            // Formatting after the branch fills {0} in either URL; for example, postId "42" gives
            // ".../posts/42/delete".
            strUrl = string.Format(strUrl, postId);
            // bool.ToString gives "True" or "False", so ToLower is what makes postDeactive "true"
            // or "false".
            var queryParams = new Dictionary<string, string>
            {
                {"postDeactive", postDeactivate.ToString().ToLower() },
                {"type",commentType},
                {LANGUAGE_CODE,LanguageCode}
            };
            return await DeleteDataAsync(strUrl, token, queryParams);
        }

        /// <summary>
        /// Deletes one comment by CommentId, sending the input's reason id. postDeactive, type and
        /// reasonContent are fixed to "false", "dashboard" and an empty string.
        /// </summary>
        public async Task<DalvirenResult> DeleteCommentAsync(string token, DeletePostOrCommentInput inputRequest)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                // This {0} sits in a plain string, not an interpolated one, and is filled by the
                // Format call after the dictionary.
                strUrl = DalvirenConfig.Host("https://napi.example") + "/lyfchatdftuat/api/comments/{0}";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_chat_delete_comment}";
            }
            var queryParams = new Dictionary<string, string>
            {
                {"postDeactive","false" },
                {"type","dashboard" },
                {LANGUAGE_CODE,LanguageCode},
                {"reasonId",inputRequest.ReasonId.ToString()},
                {"reasonContent",string.Empty }
            };
            strUrl = String.Format(strUrl, inputRequest.CommentId);
            return await DeleteDataAsync(strUrl, token, queryParams);
        }

        /// <summary>
        /// Loads a page of comments through GetDataAsync, with every option sent as a query value.
        /// </summary>
        public async Task<DalvirenResult> GetCommentsByPostIdAsync(string token, GetCommentRequestInput inputRequest)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/lyfchatdftuat/api/comments";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_get_comments_by_postId}";
            }
            // These booleans use bool.ToString directly and go out as "True" or "False", unlike
            // the lowercased values in the delete and joiner requests. TotalLoadedComment feeds
            // both totalLoadedComment and totalOldComment. A repeated key in this initializer
            // would throw ArgumentException at run time.
            var queryParams = new Dictionary<string, string>
            {
                {"postId",inputRequest.PostId },
                {"isUp",inputRequest.IsUp.ToString() },
                {"limit",inputRequest.Limit },
                {"firstCommentId",inputRequest.FirstCommentId },
                {"y", inputRequest.NumberOfYConfiguration },
                {"totalLoadedComment",inputRequest.TotalLoadedComment.ToString() },
                // special case for notification
                { "isComeFromNoti",inputRequest.IsCameFromNotification.ToString()},
                {"commentIdToScrollTo",inputRequest?.CommenIdToScroll},
                {"totalOldComment",inputRequest.TotalLoadedComment.ToString() },
                // special case for guest
                {
                    "isGuard","false"
                },
                {"postDeactive",inputRequest.PostDeactive.ToString() },
                {LANGUAGE_CODE,LanguageCode}
            };
            return await GetDataAsync(strUrl, token, queryParams);
        }

        /// <summary>
        /// Lists the users who joined a post, with the post id in the path and the deactivation
        /// flag, lowercased, in the query.
        /// </summary>
        public async Task<DalvirenResult> GetJoinersByPostIdAsync(string token, string postId, bool postDeactive)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                // Inside an interpolated string, {{0}} becomes a literal {0}, which the Format
                // call below replaces with postId; for example, "p1" gives
                // ".../posts/p1/userjoin".
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/lyfchatdftuat/api/posts/{{0}}/userjoin";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_get_joiners_by_post_id}";
            }
            strUrl = string.Format(strUrl, postId);

            var queryParams = new Dictionary<string, string>
            {
                {"postDeactive", postDeactive.ToString().ToLower() },
                {LANGUAGE_CODE,LanguageCode}
            };
            return await GetDataAsync(strUrl, token, queryParams);
        }

        /// <summary>
        /// Fetches the report reasons by posting a body that holds only the language code, to an
        /// obmenex path rather than a lyfchat one.
        /// </summary>
        public async Task<DalvirenResult> GetReportReasonsAsync(string token, string postId)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/obmenex-dftuat/api/mobile/mb/rationale/all";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_get_report_reasons}";
            }
            var queryParams = new Dictionary<string, string>
            {
                {LANGUAGE_CODE,LanguageCode}
            };
            strUrl = String.Format(strUrl, postId);
            return await PostDataAsync(strUrl, token, queryParams);
        }

        /// <summary>
        /// Reports a post or a comment. ReportItem Post puts PostId in the path; any other value
        /// puts CommentId there. The whole input object is sent as the body.
        /// </summary>
        public async Task<DalvirenResult> ReportPostOrCommentAsync(string token, DeletePostOrCommentInput inputRequest)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                if (inputRequest.ReportItem == ReportType.Post)
                {
                    // {{0}} becomes {0} in the interpolated part, and Format then fills it, as in
                    // GetJoinersByPostIdAsync.
                    strUrl = string.Format(DalvirenConfig.Host("https://napi.example") + $"/lyfchatdftuat/api/posts/{{0}}/report", inputRequest.PostId);
                }
                else
                {
                    strUrl = string.Format(DalvirenConfig.Host("https://napi.example") + $"/lyfchatdftuat/api/comments/{{0}}/report", inputRequest.CommentId);
                }
            }
            else
            {
                if (inputRequest.ReportItem == ReportType.Post)
                {
                    strUrl = string.Format(obmenex_report_post, inputRequest.PostId);
                }
                else
                {
                    strUrl = string.Format(obmenex_report_comment, inputRequest.CommentId);
                }
                // For the non-OBMENEX backend the relative path is formatted first and the base URL is
                // prefixed after.
                strUrl = $"{APIManager.ODXBASEURL}{strUrl}";
            }
            // Sets LanguageCode on the caller's own input object before it is posted. "ja" is sent
            // as "en" and other codes pass through unchanged, so "vi" stays "vi".
            inputRequest.LanguageCode = LanguageCode == "ja" ? "en" : LanguageCode;
            return await PostDataAsync(strUrl, token, inputRequest);
        }

        /// <summary>
        /// Posts the caller's JoinUnjoinInput unchanged; whether this joins or leaves is decided by
        /// that object, not here.
        /// </summary>
        public async Task<DalvirenResult> JoinOrUnJoinPostAsync(string token, JoinUnjoinInput inputRequest)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.ChatHost + api_join_post_action;
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_join_or_unjoin_post}";
            }

            return await PostDataAsync(strUrl, token, inputRequest);
        }

        /// <summary>
        /// Turns notifications for one post on or off for memberId. With the flag on, the request
        /// goes to MainHost rather than ChatHost.
        /// </summary>
        public async Task<DalvirenResult> MuteOrUnMutePostNotificationAsync(string token, string userId, string postId, bool isMuted)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = $"{DalvirenConfig.MainHost}/api/mobile/mb/mute-notification";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_mute_notification}";
            }
            // mute is sent as "True" or "False", straight from bool.ToString.
            var requestBody = new Dictionary<string, string>
            {
                { "postId", postId },
                { "memberId", userId },
                {LANGUAGE_CODE,LanguageCode},
                {"mute",isMuted.ToString()}
            };
            return await PostDataAsync(strUrl, token, requestBody);
        }

        /// <summary>
        /// Mutes or unmutes the post itself, with postId in the path and the caller's action string
        /// as the only body field.
        /// </summary>
        public async Task<DalvirenResult> MuteOrUnMutePostAsync(string token, string postId, string action)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/lyfchatdftuat/api/posts/{{0}}/mute";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_mute_post}";
            }
            strUrl = String.Format(strUrl, postId);
            var requestBody = new Dictionary<string, string>
            {
                {"action",action },
            };

            return await PostDataAsync(strUrl, token, requestBody);
        }

        /// <summary>
        /// Asks whether a username is taken. A null memberId is sent as an empty string, while
        /// username is sent exactly as given.
        /// </summary>
        public async Task<DalvirenResult> UsernameExistsAsync(string token, string memberId, string username)
        {
            // check if username is exists in chat DB
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + "/obmenex-dftuat/api/authen/check-userName-exist";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_username_exists}";
            }
            var requestBody = new Dictionary<string, string>
            {
                {"memberId",memberId??"" },
                {"userName",username }
            };
            return await PostDataAsync(strUrl, token, requestBody);
        }

        /// <summary>
        /// Posts the whole EnProfile object to the update-profile endpoint.
        /// </summary>
        public async Task<DalvirenResult> UpdateUsernameAsync(string token, EnProfile profileObject)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.Host("https://napi.example") + $"/obmenex-dftuat/api/update-profile";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_update_profile}";
            }
            return await PostDataAsync(strUrl, token, profileObject);
        }

        /// <summary>
        /// Creates a comment from selected fields of commentItem. ContentPost is sent under
        /// "content", and the language code and property id are added alongside.
        /// </summary>
        public async Task<DalvirenResult> CreateCommentAsync(string token, EnMessageComment commentItem)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.ChatHost + api_create_comment;
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_create_comment}";
            }
            var requestObject = new Dictionary<string, object>
            {
                {"postId",commentItem.PostId },
                {"hasAssets",commentItem.HasAssets },
                {"content",commentItem.ContentPost },
                {"ownerId",commentItem.OwnerId },
                {LANGUAGE_CODE,LanguageCode },
                {PROPERTY_ID,commentItem.PropertyId },
            };
            return await PostDataAsync(strUrl, token, requestObject);
        }

        /// <summary>
        /// Sends the comment details as the fourth argument of PostDataAsync, with a null body
        /// object; isComment is always "true".
        /// </summary>
        public async Task<DalvirenResult> CommentActionJava(string token, string postId, string commentId, string pmsResId, string username, string ownerId)
        {
            var queryParams = new Dictionary<string, string>
            {
                {LANGUAGE_CODE,LanguageCode},
                {"isComment", "true" },
                { "postId",postId},
                { "commentId",commentId},
                { "pmsResId",pmsResId },
                { "userName",username },
                { "ownerId",ownerId },
            };
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = $"{DalvirenConfig.MainHost}/api/mobile/mb/comment";
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_comment_action_java_guest}";
            }
            return await PostDataAsync(strUrl, token, null, queryParams);
        }

        /// <summary>
        /// Tells the server that the asset for localTempId belongs to commentId. Both
        /// uploadAssetSuccess and hasAsset are always sent as true, so this call carries no failure
        /// case of its own.
        /// </summary>
        public async Task<DalvirenResult> ConfirmUploadImageForComment(string token, string localTempId, string commentId)
        {
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.ChatHost + api_confirm_upload;
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_confirm_upload}";
            }
            var requestObject = new Dictionary<string, object>
            {
                { "localTempId",localTempId },
                {"commentId", commentId },
                { "uploadAssetSuccess",true },
                {"hasAsset",true }
            };
            return await PostDataAsync(strUrl, token, requestObject);
        }

        /// <summary>
        /// Fetches one post as seen by userId, with both ids in the JSON body.
        /// </summary>
        public async Task<DalvirenResult> GetPostDetailAsync(string token, string postId, string userId)
        {
            var requestObject = new Dictionary<string, object>
            {
                {"postId",postId },
                {"userId",userId }
            };
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.ChatHost + api_post_detail;
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_post_detail}";
            }
            return await PostDataAsync(strUrl, token, requestObject);
        }

        public static string GetAvatarUrlByEncryptedId(string encryptedId)
        {
            return string.Empty;
        }

        /// <summary>
        /// Posts imageBytes as a multipart part named "file" to the avatar upload endpoint. Results
        /// follow UploadImagesAsync: a status name as ErrorCode on an HTTP error, "999" on timeout,
        /// and IsSuccess false on any other exception.
        /// </summary>
        public async Task<DalvirenResult> UploadAvatarAsync(string token, byte[] imageBytes, string userId, Action<long, long> UploadProgressChanged)
        {
            var formDatas = new Dictionary<string, string>();
            formDatas.Add("memberId", userId);

            // A client of its own, as in UploadImagesAsync, so its default headers reach no other
            // request.
            HttpClient client = new HttpClient { Timeout = APIManager.HttpClient.Timeout };
            DalvirenResult result = new DalvirenResult();

            var content = new MultipartFormDataContent();
            string url = string.Empty;
            if (Use_OBMENEX_API) //OBMENEX
            {
                url = DalvirenConfig.MainHost + api_upload_avatar;
            }
            else
            {
                url = $"{APIManager.ODXBASEURL}{obmenex_upload_avatar}";
            }

            try
            {
                // Add authorization header
                client?.DefaultRequestHeaders?.Clear();

                if (!String.IsNullOrEmpty(token))
                {
                    client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                    // The avatar upload carries MainSubscriptionKey, whereas the image upload
                    // carries ChatSubScriptionKey.
                    if (Use_OBMENEX_API)
                    {
                        client.DefaultRequestHeaders.Add("Ocp-Apim-Subscription-Key", DalvirenConfig.MainSubscriptionKey);
                    }
                }

                // Pass the image bytes to the upload content
                var uploadBytes = new ByteArrayContent(imageBytes, 0, imageBytes.Length);
                // Every avatar is labelled image/jpg and named by the MD5 of the fixed text
                // "avatarImage", so every upload carries the same 32-character file name. A null
                // imageBytes makes the line above throw into the general catch.
                uploadBytes.Headers.ContentType = new MediaTypeHeaderValue("image/jpg"); // MediaTypeNames.Image.Jpeg;
                content.Add(uploadBytes, "file", CalculateMD5Hash("avatarImage"));
                var uploadProgressContent = new ProgressableStreamContent(content, 4096, UploadProgressChanged);
                // Send Http Post Request for upload images/files
                var response = await client.PostAsync(url, uploadProgressContent);

                if (response.IsSuccessStatusCode)
                {
                    // Unlike UploadImagesAsync, the body is read inside each branch, and no test
                    // log is written.
                    result.ResponseMessage = await response.Content.ReadAsStringAsync();
                    result.IsSuccess = true;
                }
                else
                {
                    result.ErrorMessage = await response.Content.ReadAsStringAsync();
                    result.ErrorCode = response.StatusCode.ToString();
                }
            }
            catch (TaskCanceledException et)
            {
                // A timeout reaches here as a TaskCanceledException and is marked with ErrorCode
                // "999".
                string FunctionName = CommonUtility.GetFunctionName(url);
                CommonUtility.ReportLog(et, FunctionName + " GetDataAsync");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.IsSuccess = false;
                    result.url = url;
                    result.StatusCode = HttpStatusCode.InternalServerError;
                }
                result.ErrorCode = "999";
            }
            catch (Exception ex)
            {
                // Other failures, including a null imageBytes, are reported and marked
                // unsuccessful.
                CommonUtility.ReportLog(ex, "GetDataAsync");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.url = url;
                    result.StatusCode = HttpStatusCode.InternalServerError;
                }
                result.IsSuccess = false;
            }
            finally
            {
                client.Dispose();
            }
            return result;
        }

        /// <summary>
        /// Posts memberId, the encrypted id and the username to the userprofiles endpoint, with
        /// isGuard fixed to "false".
        /// </summary>
        public async Task<DalvirenResult> UpdateUsernameEncryptedIdAsync(string token, string encryptedId, string username, string memberId)
        {
            var formDatas = new Dictionary<string, string>
            {
                {"memberId",memberId },
                {"isGuard","false" },
                {"memberIdEncryptedMB",encryptedId},
                {"userName",username }
            };
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.ChatHost + api_update_username_encryptedid;
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_update_username_encryptedid}";
            }
            return await PostDataAsync(strUrl, token, formDatas);
        }

        /// <summary>
        /// Because the method is async void, the caller cannot await it or catch its exceptions,
        /// and control returns at the first await. The outcome arrives only through callback, with
        /// the response text, or through errorHandler, whose bool return is ignored.
        /// </summary>
        public async void DownLoadAvatar(string token, string memberId, Action<string> callback, Func<Exception, string, bool> errorHandler)
        {
            var formDatas = new Dictionary<string, string>
            {
                {"memberId",memberId }
            };
            string strUrl = string.Empty;
            if (Use_OBMENEX_API)
            {
                strUrl = DalvirenConfig.MainHost + api_down_load_avatar;
            }
            else
            {
                strUrl = $"{APIManager.ODXBASEURL}{obmenex_down_load_avatar}";
            }
            try
            {
                var result = await PostDataAsync(strUrl, token, formDatas);
                // A null result and an unsuccessful result both go to errorHandler. With a null
                // result the message is null, so the new Exception falls back to the framework's
                // default message.
                if (result != null && result.IsSuccess)
                {
                    callback?.Invoke(result.ResponseMessage);
                }
                else
                {
                    errorHandler?.Invoke(new Exception(result?.ErrorMessage), result?.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from PostDataAsync are handed to errorHandler here instead of
                // escaping the async void method.
                errorHandler?.Invoke(ex, ex.Message);
            }
        }
    }
}

/*
 * Wraps the chat and mobile messaging endpoints behind callback-style methods built on ApiBase's
 * request helpers. Most chat calls build a header dictionary carrying the chat client id and the
 * chat subscription key, and AddHeaders lets that key override its own. They compose an absolute
 * URL from DalvirenConfig.ChatHost plus a path, then send either a JSON body built from a
 * parameter dictionary or a query string. InitConversation and SendNotify pass a relative path
 * instead, so GetApiUrlString places them under ApiBase.MainHost, and they use AddHeaders' default
 * headers. Every method is async void, so a caller cannot await it, and any reported result
 * arrives through the onResult and errorHandler delegates.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    /// <summary>
    /// Shape of one message page. Json.NET honours the DataMember names, so the reply's "count" and
    /// "items" fill Count and ListMessages, and EmitDefaultValue false leaves null members out when
    /// serializing.
    /// </summary>
    [DataContract]
    public class ApiConversationResponse
    {
        [DataMember(EmitDefaultValue = false, Name = "count")]
        public string Count { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "items")]
        public List<EnMessage> ListMessages { get; set; }
    }
    public sealed class ApiConversation : ApiBase
    {
        /// <summary>
        /// Page size that GetListConversation sends as the limit query value.
        /// </summary>
        internal const int NUMBER_MESSAGE_PER_PAGE = 50;
        #region -- Constants --
        internal const string api_login = "/api/users/login";
        internal const string api_logout = "/api/users/logout";
        internal const string api_messages = "/api/messages";
        internal const string api_messages_check = "/api/messages/check";
        internal const string api_messages_check_all = "/api/messages/checkall";
        internal const string api_check_ticket_status = "/api/mobile/check-message-unread";
        internal const string api_messages_join = "/api/messages/join";
        internal const string api_messages_leave = "/api/messages/leave";
        internal const string api_messages_close = "/api/messages/close";
        internal const string api_get_user_offline = "/api/messages/useroffline";
        /// <summary>
        /// Contains a {0} placeholder, so it needs string.Format before it forms a usable path.
        /// </summary>
        internal static string api_upload = "/api/assets/{0}/upload";
        private const string api_send_notifycation = "/api/mobile/message-send-notification";
        internal const string api_upload_avatar = "/api/upload-avatar/new";
        internal const string api_post_create_step1 = "/api/post/create";
        internal const string api_upload_avatar_guard = "/api/upload-avatar-guard";
        internal const string api_init_conversation = "/api/mobile/init-conversation";
        #endregion
        #region -- method --

        /// <summary>
        /// Fetches one page of messages for a ticket by GET, with skip and limit in the query
        /// string. The skip value is pageIndex itself, so pageIndex 2 sends skip=2&amp;limit=50. An
        /// exception, a null result or a reply with no items all go to errorHandler with "response
        /// null", and only a non-empty list reaches onResult.
        /// </summary>
        public async void GetListConversation(string serviceRequestId, int pageIndex, string fromMessageId, Action<List<EnMessage>> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var param = new Dictionary<string, object>
            {
                {"skip", pageIndex},
                {"limit", NUMBER_MESSAGE_PER_PAGE}
            };
            // messageId is sent only when given, so an empty or null id leaves the query at skip
            // and limit.
            if (!string.IsNullOrEmpty(fromMessageId))
                param["messageId"] = fromMessageId;
            // serviceRequestId is concatenated unencoded as the last path segment, so "abc"
            // becomes ".../api/messages/abc".
            var url = DalvirenConfig.ChatHost + "/api/messages/" + serviceRequestId;
            var response = await GetDataAsync<ApiConversationResponse>(url, param, headers, null);
            // ApiConversationResponse does not override ToString, so this logs its type name, or
            // nothing after the label when the response is null.
            DALVIRENLoger.WriteLine("GetListConversation: " + response, false);
            if (response?.ListMessages?.Count > 0)
            {
                onResult?.Invoke(response.ListMessages);
            }
            else
            {
                errorHandler?.Invoke(null, "response null");
            }
        }

        /// <summary>
        /// DoPost returns an empty string on an exception or an empty body, so an empty response
        /// goes to errorHandler. Any non-empty reply reaches onResult(null).
        /// </summary>
        public async void Login(Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            // Sends the chat client id, plus a subscription key that replaces the one AddHeaders
            // picks from the URL.
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var url = DalvirenConfig.ChatHost + api_login;
            // No payload object is passed, so the request carries only headers and the serialized
            // null body.
            var response = await DoPost(url, headers, null);
            if (!string.IsNullOrEmpty(response))
            {
                onResult?.Invoke(null);
            }
            else
            {
                errorHandler?.Invoke(null, "");
            }
            // The log is written after the callbacks run, so an exception thrown by onResult or
            // errorHandler skips it.
            DALVIRENLoger.WriteLine("Login: " + response, false);
        }

        public async void Logout(Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var url = DalvirenConfig.ChatHost + api_logout;
            var response = await DoPost(url, headers, null);
            DALVIRENLoger.WriteLine("Logout: " + response, false);
        }

        /// <summary>
        /// Posts the dictionary as a JSON object such as {"propertyId":"p1","ticketId":"t9",...},
        /// with serviceRequestId travelling under the key ticketId.
        /// </summary>
        public async void JoinConversation(string propertyId, string serviceRequestId, string userId, string userName, string fullName, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var param = new Dictionary<string, object>
            {
                {"propertyId", propertyId},
                {"ticketId",  serviceRequestId},
                {"userId", userId},
                {"userName", userName},
                {"fullName", fullName}
            };
            var url = DalvirenConfig.ChatHost + api_messages_join;
            var response = await DoPost(url, headers, param);
            DALVIRENLoger.WriteLine("JoinConversation: " + response, false);
        }

        /// <summary>
        /// Uses the same join path with the guard fields added, and isAssignToMe is written as a
        /// JSON true or false under assignToMe.
        /// </summary>
        public async void JoinConversation(string propertyId, string serviceRequestId, string userId, string userName, string fullName, string guardId, string guardUserName, string guardFullName, bool isAssignToMe, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var param = new Dictionary<string, object>
            {
                {"propertyId", propertyId},
                {"ticketId",  serviceRequestId},
                {"userId", userId},
                {"userName", userName},
                {"fullName", fullName},
                {"guardId", guardId},
                {"guardUserName", guardUserName},
                {"guardFullName", guardFullName},
                {"assignToMe", isAssignToMe}
            };
            var url = DalvirenConfig.ChatHost + api_messages_join;
            var response = await DoPost(url, headers, param);
            DALVIRENLoger.WriteLine("JoinConversation: " + response, false);
        }

        /// <summary>
        /// Posts the same five fields as the shorter JoinConversation overload, but to the leave
        /// path.
        /// </summary>
        public async void LeaveConversation(string propertyId, string serviceRequestId, string userId, string userName, string fullName, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var param = new Dictionary<string, object>
            {
                {"propertyId", propertyId},
                {"ticketId",  serviceRequestId},
                {"userId", userId},
                {"userName", userName},
                {"fullName", fullName}
            };
            var url = DalvirenConfig.ChatHost + api_messages_leave;
            var response = await DoPost(url, headers, param);
            DALVIRENLoger.WriteLine("LeaveConversation: " + response, false);
        }

        /// <summary>
        /// Posts the same five fields to the close path with the chat headers.
        /// </summary>
        public async void CloseConversation(string propertyId, string serviceRequestId, string userId, string userName, string fullName, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var param = new Dictionary<string, object>
            {
                {"propertyId", propertyId},
                {"ticketId",  serviceRequestId},
                {"userId", userId},
                {"userName", userName},
                {"fullName", fullName}
            };
            var url = DalvirenConfig.ChatHost + api_messages_close;
            var response = await DoPost(url, headers, param);
            DALVIRENLoger.WriteLine("LeaveConversation: " + response, false);
        }

        /// <summary>
        /// Checks one ticket for unread messages by posting {"userId","ticketId"}. Both
        /// CheckNewMessage overloads take two strings first and differ in the onResult type, so the
        /// delegate passed decides which overload is called.
        /// </summary>
        public async void CheckNewMessage(string serviceRequestId, string userId, Action<bool> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var param = new Dictionary<string, object>
            {
                {"userId", userId},
                {"ticketId",  serviceRequestId}
            };
            var url = DalvirenConfig.ChatHost + api_messages_check;
            var response = await DoPost(url, headers, param);
            DALVIRENLoger.WriteLine("CheckNewMessage: " + response, false);
        }

        /// <summary>
        /// Property-wide variant that posts {"propertyId","userId"} to the checkall path.
        /// </summary>
        public async void CheckNewMessage(string propertyId, string userId, Action<ApiCheckNewMessageResponse> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var param = new Dictionary<string, object>
            {
                {"propertyId", propertyId},
                {"userId", userId}
            };
            var url = DalvirenConfig.ChatHost + api_messages_check_all;
            var response = await DoPost(url, headers, param);
            DALVIRENLoger.WriteLine("CheckNewMessage: " + response, false);
        }

        /// <summary>
        /// Forwards a chat check result to the unread-message endpoint on DalvirenConfig.MainHost.
        /// A null result skips the request and passes errorMessage to errorHandler.
        /// </summary>
        public async void CheckPrivateMessageTicketStatus(ApiCheckNewMessageResponse chatServiceResult, Action<ApiCheckNewMessageResponse> onResult = null, Func<Exception, string, bool> errorHandler = null, string errorMessage = null)
        {
            var url = DalvirenConfig.MainHost + api_check_ticket_status;
            if (chatServiceResult == null)
                errorHandler?.Invoke(null, errorMessage);
            else
            {
                // The whole check result object is serialized as the JSON body, and no extra
                // headers are given, so AddHeaders' own key choice and bearer token apply.
                var result = await DoPost(url, null, chatServiceResult);
                DALVIRENLoger.WriteLine("CheckNewMessage: " + result, false);
            }
        }

        /// <summary>
        /// GETs the offline user ids for a ticket. The reply must be a JSON array of strings, or an
        /// object whose content member is one, and an empty array is still non-null, so it goes to
        /// onResult.
        /// </summary>
        public async void GetListUserOffline(string serviceRequestId, Action<List<string>> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var headers = new Dictionary<string, string>
            {
                {"x-clientid",DalvirenConfig.ChatClientId},
                {"Ocp-Apim-Subscription-Key",DalvirenConfig.ChatSubScriptionKey}
            };
            var url = DalvirenConfig.ChatHost + api_get_user_offline + "/" + serviceRequestId;
            var response = await GetDataAsync<List<string>>(url, null, headers, null);

            if (response != null)
            {
                onResult?.Invoke(response);
            }
            else
            {
                // Reached after a logged exception or a reply that is neither a JSON array nor an
                // object.
                errorHandler?.Invoke(null, "empty or null");
            }
            // List<string> concatenates through ToString, so this logs the list's type name rather
            // than the ids.
            DALVIRENLoger.WriteLine("GetListUserOffline: " + response, false);
        }

        /// <summary>
        /// Uses a relative path, so the request lands under ApiBase.MainHost with AddHeaders'
        /// default headers. A null from PostDataAsync goes to errorHandler, whether it comes from
        /// an exception or from a reply that is neither an array nor an object.
        /// </summary>
        public async void InitConversation(string serviceRequestId, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler)
        {
            var param = new Dictionary<string, object>
            {
                {"ticketId", serviceRequestId},
            };
            var response = await PostDataAsync<EnBlankResult>(api_init_conversation, param, null, null);
            if (response != null)
            {
                onResult?.Invoke(response);
            }
            else
            {
                errorHandler?.Invoke(null, "Reponse null or failed");
            }
        }

        /// <summary>
        /// Follows the same pattern for the notification endpoint, where a typed reply goes to
        /// onResult and a null one to errorHandler.
        /// </summary>
        public async void SendNotify(string propertyId, string serviceRequestId, List<string> listUserId, string content, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler)
        {
            var param = new Dictionary<string, object>
            {
                {"userIds", listUserId},
                {"propertyId", propertyId},
                {"ticketId", serviceRequestId},
                {"onAppNotiContent", content}
            };
            var response = await PostDataAsync<EnBlankResult>(api_send_notifycation, param, null, null);
            if (response != null)
            {
                onResult?.Invoke(response);
            }
            else
            {
                errorHandler?.Invoke(null, "Reponse null or failed");
            }
        }
        #endregion
    }
}

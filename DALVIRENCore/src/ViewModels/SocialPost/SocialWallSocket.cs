/*
 * Manages one Socket.IO connection to the chat socket server for social-wall posts, and passes
 * post and comment events between the server and an ISocialWallSocketInteraction.
 * OpenWebSocketConnection must run first: it builds the client with the token as a query value,
 * sends authenticate on each connect and tells the interaction. Every emit and register helper
 * acts only while the current client reports connected, so calls made earlier do nothing.
 * RegisterHandlersOnPostDetail remembers which client already carries the post-detail listeners,
 * so a reopened connection gets them again. CloseWebSocketConnection disconnects, drops the client
 * and clears the open flag so a later open builds a fresh client.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using Newtonsoft.Json.Linq;
using SocketIOClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.SocialPost
{
    public class SocialWallSocket
    {
        /// <summary>
        /// The current client: null until opened and again after close, and read by every emit and
        /// register helper.
        /// </summary>
        protected SocketIO _WebSocket;
        /// <summary>
        /// Set before connecting so a second OpenWebSocketConnection call returns early instead of
        /// building another client; only CloseWebSocketConnection resets it.
        /// </summary>
        protected bool isOpenConnection;
        bool isConnecting;
        /// <summary>
        /// The client instance that already holds the post-detail listeners, compared by reference
        /// so they are added once per client rather than once per post.
        /// </summary>
        SocketIO _postDetailHandlersSocket;
        ISocialWallSocketInteraction Interaction;

        const string EVENT_AUTHENTICATE = "authenticate";
        /// <summary>
        /// Read from the app singleton on each access, so it gives the user logged in at call time,
        /// not at construction.
        /// </summary>
        public string UserId => AppSingletonHelper.Current.ObmenexUserData.ProfileDto.MemberId;
        public string Token => AppSingletonHelper.Current.ObmenexUserData.Token;
        public string EVENT_NAME_UPDATE_READ_POST = "update_read_post";
        string KEY_MEMBER_ID = "memberId";

        public static string EVENT_NAME_CONNECT_POST = "connect_post";
        public static string EVENT_NAME_LEAVE_POST = "leave_post";
        public static string EVENT_NAME_COMMENT = "comment";
        public static string EVENT_NAME_JOIN = "join_post";
        public static string EVENT_NAME_UNJOIN = "unjoin_post";
        public static string EVENT_REPORT_ITEM = "report_item";
        static string KEY_POST_ID = "postId";
        static string KEY_COMMENT_ID = "commentId";
        static string KEY_USER_ID = "userId";
        static string KEY_ITEM_ID = "itemId";
        static string KEY_REASON = "reason";
        public SocialWallSocket(ISocialWallSocketInteraction interaction)
        {
            Interaction = interaction;
        }

        public async Task OpenWebSocketConnection(bool postListing)
        {
            try
            {
                // A null interaction counts as not allowed, so nothing is opened.
                if (Interaction?.CanConnectSocket ?? false)
                {
                    if(isOpenConnection)
                    {
                        return;
                    }
                    isOpenConnection = true;
                    // The token goes in the connection query here and is sent again in the
                    // authenticate event after connecting; Reconnection lets the client retry
                    // after a drop.
                    var options = new SocketIOOptions
                    {
                        Query = new Dictionary<string, string>
                        {
                            { "token", Token }
                        }, Reconnection = true
                    };
                    _WebSocket = new SocketIO(DalvirenConfig.ChatWebSocket, options);
                    // Runs on every connect, including reconnects, so authenticate is re-sent each
                    // time the link comes back.
                    _WebSocket.OnConnected += async (sender, e) =>
                    {
                        if (_WebSocket?.Connected ?? false)
                        {
                            await _WebSocket?.EmitAsync(EVENT_AUTHENTICATE, new Dictionary<string, string> { { "token", Token } });
                            DALVIRENLoger.WriteLine("Socket Connected");
                            Interaction?.OnConnectedToWebSocket();
                        }
                    };
                    _WebSocket.OnReconnectAttempt += (sender, e) =>
                    {
                        DALVIRENLoger.WriteLine("Socket Reconnecting");
                    };
                    _WebSocket.OnDisconnected += (sender, e) =>
                    {
                        DALVIRENLoger.WriteLine("Socket Disconnected");
                    };
                    _WebSocket.On(EVENT_AUTHENTICATE, r =>
                    {
                        DALVIRENLoger.WriteLine("Socket is ON - Event Authenticate");
                    });
                    // Handlers are attached before ConnectAsync so events arriving right after the
                    // connection are not missed.
                    RegisterOtherEvents();
                    await _WebSocket?.ConnectAsync();
                }
            }
            catch(Exception ex)
            {
              // Errors are logged and not rethrown, so the caller's task still completes normally.
              ex.ReportLog("OpenWebSocketConnection");
            }
        }

        public async Task CloseWebSocketConnection()
        {
            try
            {
                // Closing uses the same gate as opening; when the interaction disallows sockets,
                // the client and open flag are left as they are.
                if (Interaction?.CanConnectSocket ?? false)
                {
                    UnregisterOtherEvents();
                    if (_WebSocket?.Connected ?? false)
                    {
                        await _WebSocket?.DisconnectAsync();
                    }
                    // With the reference cleared, the Connected checks in EmitEvent and
                    // RegisterEvent fail, so later calls are skipped until the connection is
                    // reopened.
                    _WebSocket = null;
                    isOpenConnection = false;
                }
                
            }
            catch (Exception ex)
            {
               ex.ReportLog("CloseWebSocketConnection");
            }
        }


        public void RegisterOtherEvents()
        {
        }
        public void UnregisterOtherEvents()
        {
        }


        public  void RegisterListenerForConnectPost(Action<object> actionOnEvent)
        {
            RegisterEvent(EVENT_NAME_CONNECT_POST, actionOnEvent);
        }

        public void EmitEventConnectPost(string postId)
        {
            var obj = new Dictionary<string, object>()
            {
                { KEY_POST_ID, postId },
            };
            EmitEvent(EVENT_NAME_CONNECT_POST, obj);
        }


        public void EmitEventDisconnectPost(string postId)
        {
            var obj = new Dictionary<string, object>()
            {
                { KEY_POST_ID, postId },
            };
            EmitEvent(EVENT_NAME_LEAVE_POST, obj);
        }


        public void EmitSocketUpdateReadPost(string postId, string memberId)
        {
            var obj = new Dictionary<string, object>()
            {
                { KEY_POST_ID, postId },
                { KEY_MEMBER_ID, memberId }
            };
            EmitEvent(EVENT_NAME_UPDATE_READ_POST, obj);
        }

        public void RegisterListenerForNewComment(Action<object> actionOnEvent)
        {
            RegisterEvent(EVENT_NAME_COMMENT, actionOnEvent);
        }
        public void EmitSocketNewComment(string commentId)
        {
            var obj = new Dictionary<string, object>()
            {
                { KEY_COMMENT_ID, commentId },
            };
            EmitEvent(EVENT_NAME_COMMENT, obj);
        }

        public void RegisterSocketListenerJoiningPost(string postId, bool isJoin, Action<object> actionOnEvent)
        {
            var userId = UserId;
            var obj = new Dictionary<string, object>
            {
                { KEY_POST_ID, postId },
                { KEY_USER_ID, userId },
            };
            // Only a listener is attached here; isJoin picks join_post when true and unjoin_post
            // when false.
            RegisterEvent(isJoin ? EVENT_NAME_JOIN : EVENT_NAME_UNJOIN, actionOnEvent);
        }

        /// <summary>
        /// Leaving isJoin at its default sends unjoin_post.
        /// </summary>
        public void EmitSocketJoiningPost(string postId, bool isJoin = false)
        {
            var userId = UserId;
            var obj = new Dictionary<string, object>()
            {
                { KEY_POST_ID, postId },
                { KEY_USER_ID, userId },
            };
            EmitEvent(isJoin ? EVENT_NAME_JOIN : EVENT_NAME_UNJOIN, obj);
        }

        #region Report item
        public void RegisterListenerReportItem(Action<object> actionOnEvent)
        {
            RegisterEvent(EVENT_REPORT_ITEM, actionOnEvent);
        }
        /// <summary>
        /// The reason value goes into the dictionary as it is and is serialized with the item id by
        /// ToJson.
        /// </summary>
        public void EmitSocketReportItem(string itemId, EnReasonItemNodeJS obj)
        {
            var dic = new Dictionary<string, object>()
            {
                { KEY_ITEM_ID, itemId },
                { KEY_REASON, obj }
            };
            EmitEvent(EVENT_REPORT_ITEM, dic);
        }
        #endregion
        /// <summary>
        /// The dictionary is turned into JSON text and parsed back into a JsonElement, so the
        /// server receives a JSON object payload; nothing is sent while disconnected.
        /// </summary>
        private void EmitEvent(string evenName, Dictionary<string, object> keyValuePairs)
        {
            if (_WebSocket?.Connected ?? false)
            {
                _WebSocket?.EmitAsync(evenName, System.Text.Json.JsonDocument.Parse(keyValuePairs.ToJson()).RootElement);
            }
        }

        /// <summary>
        /// Listeners attach only to the current client, so one registered before opening, or on a
        /// client since closed, is not present on a new client.
        /// </summary>
        private void RegisterEvent(string eventName, Action<object> action)
        {
            if (_WebSocket?.Connected ?? false)
            {
                _WebSocket?.On(eventName, action);
            }
        }

        public void RegisterHandlersOnPostDetail(string postId)
        {
            // Example: open, enter post A, listeners are added and the marker set; enter post B,
            // the marker equals the client, so only connect_post is emitted; close and reopen, the
            // new client differs, so listeners are added again.
            if (_postDetailHandlersSocket != _WebSocket && (_WebSocket?.Connected ?? false))
            {
                RegisterListenerForConnectPost(ConnectPostHandler);
                RegisterListenerForNewComment(ConnectCommentHandler);
                _postDetailHandlersSocket = _WebSocket;
            }

            EmitEventConnectPost(postId);
        }

        /// <summary>
        /// Only leave_post is emitted; the listeners stay attached to the client.
        /// </summary>
        public void UnRegisterHandlersOnPostDetail(string postId)
        {
            EmitEventDisconnectPost(postId);
        }

        public void EmitCommentCreted(string commentId)
        {
            EmitSocketNewComment(commentId);
        }

        public void EmitPostReported(string posId)
        {
            EmitEventConnectPost(posId);
        }

        public void JoinUnjoinPost(string postId, bool isJoined)
        {
            EmitSocketJoiningPost(postId, isJoined);
        }

        #region Handler
        private void ConnectPostHandler(object obj)
        {
            // The raw event payload is passed on unchanged to the interaction.
            Interaction?.PostConnected(obj);
        }
        private void ConnectCommentHandler(object obj)
        {
            DALVIRENLoger.WriteLine("New COmment Callback Received: ConnectCommentHandler" + obj?.ToString());
            Interaction?.NewCommentReceived(obj);
        }
        #endregion
    }
}

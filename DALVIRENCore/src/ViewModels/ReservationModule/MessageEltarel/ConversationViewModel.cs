/*
 * Drives one chat conversation tied to a service request. It loads history from the reservation
 * service in pages of 50, keeps a Socket.IO connection for live messages, read receipts and
 * presence, and passes list changes to the interaction callbacks. The socket handshake runs in a
 * fixed order: the client connects, emits authenticate with the token, and on the server's
 * authenticate reply emits connect_ticket carrying this instance's ConnectionId; only an echo of
 * that id marks the link live. Outgoing messages are shown at once with a fresh VerifyId and
 * confirmed when the server's message event echoes it. Users reported offline are kept in
 * LstOfflineUser, and a push notification goes to them after a sent message is confirmed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SocketIOClient;
using TinyIoC;

using Xamarin.Essentials;

using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Services.AccountService;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models.MessageObmenex;
using System.Runtime.Serialization;

namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    public class ConversationViewModel : BaseViewModel<LangMessageObmenexGuard>
    {
        /// <summary>
        /// Receives every UI callback. All calls go through the null-conditional operator, so a
        /// null interaction just drops updates.
        /// </summary>
        IConversationViewModelInteraction Interaction;
        public CurrentReservation Reservation;
        /// <summary>
        /// Kept oldest-first and shared by paging, live socket events and sending. All of them
        /// change it in place, except GetListConversationNew, which may replace it.
        /// </summary>
        public List<EnMessage> LstMessage;
        
        #region web socket

        /// <summary>
        /// Exposed as MaxInput, and also used as a 500 ms delay in WebSocket_Reconnect.
        /// </summary>
        const int MAX_INPUT = 500;

        public Content ObmenexUserData { get; set; }
        /// <summary>
        /// Member ids of participants who are currently offline. GetOfUserOffline fills it,
        /// user_update_status events maintain it, and while it is non-empty each confirmed sent
        /// message also triggers SendNotification.
        /// </summary>
        public List<string> LstOfflineUser { get; set; }
        public int MaxInput => MAX_INPUT;

        public EnServiceRequest ServiceReqeust { get; set; }

        const string EVENT_CONNECT = "connect";
        const string EVENT_DISCONNECT = "disconnect";
        const string EVENT_AUTHENTICATE = "authenticate";

        const string RECONNECT = "reconnect";
        const string RECONNECTING = "reconnecting";
        const string ERROR = "error";

        const string CONNECT_TICKET = "connect_ticket";
        const string SET_READ_MESAGE = "set_read_mesage";
        const string USER_UPDATE_STATUS = "user_update_status";
        const string MESSAGE = "message";

        /// <summary>
        /// Both start at -1 until the first refresh. The -1 count cannot equal a list size, so the
        /// end-of-list check never fires before the server has reported a total.
        /// </summary>
        int PageIndex = -1;
        int MessagesCount = -1;
        private CancellationTokenSource cancellation = new CancellationTokenSource();

        /// <summary>
        /// Created once per instance. It is sent as VerifyId in connect_ticket, and the server's
        /// echo is matched against it to tell this client's join from other participants' joins.
        /// </summary>
        string ConnectionId = Guid.NewGuid().ToString();

        SocketIO _WebSocket;
        /// <summary>
        /// Set on the first OpenWebSocketConnection call so that later calls return early; only
        /// CloseWebSocketConnection clears it.
        /// </summary>
        bool isInitConnection;
        /// <summary>
        /// True only after the matching connect_ticket echo. Disconnect, reconnect attempts, error
        /// events and closing the socket clear it.
        /// </summary>
        bool isConnecting;
        /// <summary>
        /// Deferred read-and-resend step stored by GetListConversationNew while the link is not
        /// live. WebSocket_ConnectTicket runs it once and clears it after the offline users have
        /// loaded, which only happens for in-progress requests.
        /// </summary>
        Action onConnected;


        public ConversationViewModel(CurrentReservation reservation, EnServiceRequest serviceRequest, IConversationViewModelInteraction interaction, Content userOBMENEX)
        {
            Interaction = interaction;
            ObmenexUserData = userOBMENEX;
            ServiceReqeust = serviceRequest;
            Reservation = reservation;
            LstMessage = new List<EnMessage>();
        }
        #endregion Constructors

        #region INIT DATA
        /// <summary>
        /// Does nothing and reports success when the conversation was never inited. Otherwise it
        /// always loads page 0, but a closed request gets its history without a socket.
        /// </summary>
        public async Task<bool> InitConversationView()
        {
            if (ServiceReqeust?.ConversationInited ?? false)
            {
                if (ServiceReqeust?.Status != ServiceRequestStatus.CLOSED)
                {
                    OpenWebSocketConnection();
                }
                return await GetConversation(true);
            }
            return true;
        }

        /// <summary>
        /// With refreshList it reloads page 0 and replaces the list. Otherwise it stops when the
        /// loaded count equals the server's MessageCount, or else asks for the next page. It
        /// returns false when offline, on an empty response or on an exception.
        /// </summary>
        public async Task<bool> GetConversation(bool refreshList = false)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            if (refreshList)
            {
                PageIndex = 0;
            } else
            {
                // Example: the server reports 120 messages and pages 0, 1 and 2 bring 50, 50 and
                // 20. The list then holds 120, so a fourth call logs and returns true without a
                // request.
                if (MessagesCount == LstMessage?.Count)
                {
                    DALVIRENLoger.WriteLine("You have reached to the end of list", false);
                    return true;
                }
                PageIndex++;
            }
            try
            {
                IsBusy = true;
                // Passes the page number and the page size of 50 as strings, plus the user's
                // token. The call dereferences ServiceReqeust, so a null request throws into the
                // catch below.
                var dalvirenResult = await TinyIoCContainer.Current.Resolve<IReservationService>()?.GetMessages(ServiceReqeust.Id, PageIndex.ToString(), "50", "", ObmenexUserData?.Token, 0);
                // An empty or missing response body counts as failure and is only logged.
                if (string.IsNullOrEmpty(dalvirenResult?.ResponseMessage))
                {
                    DALVIRENLoger.Write(dalvirenResult?.ResponseMessage);
                }
                else
                {
                    var response = JsonConvert.DeserializeObject<EnMessageResponse>(dalvirenResult.ResponseMessage);
                    MessagesCount = response?.MessageCount ?? 0;
                    // A refreshed page 0 replaces the list. Each later page holds older messages
                    // than those already shown, so it is inserted at the front to keep the list
                    // oldest-first.
                    if (refreshList)
                    {
                        LstMessage.Clear();
                    }
                    LstMessage.InsertRange(0, response?.Messages ?? new List<EnMessage>());
                    LstMessage.Select(item =>
                    {
                        item.Time = item.Time?.ToLocalTime();
                        return item;
                    }).ToList();
                    Interaction?.ReloadData(LstMessage);
                    isSuccess = true;
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "GetConversation");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
                // Runs in finally, so the time conversion runs after both a successful load and a
                // thrown exception, but not on the early offline or end-of-list returns.
                ProcessMessage();
            }
        }
        /// <summary>
        /// Converts the Time of every message in the list with ToLocalTime. It does nothing on a
        /// null or empty list.
        /// </summary>
        private void ProcessMessage()
        {
            if (LstMessage != null && LstMessage.Count > 0)
            {
                foreach (EnMessage item in LstMessage)
                {
                    item.Time = item.Time?.ToLocalTime();
                }
            }
        }
        /// <summary>
        /// Fetches the ids of offline participants for this request. successAction runs after both
        /// a parsed response and an empty one, but not when offline or after an exception, so a
        /// deferred onConnected step can still fire on an empty reply.
        /// </summary>
        public async Task<bool> GetOfUserOffline(Action successAction)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                var dalvirenResult = await TinyIoCContainer.Current.Resolve<IReservationService>()?.GetOfflineUser(ServiceReqeust.Id, ObmenexUserData?.Token, 0);
                if (string.IsNullOrEmpty(dalvirenResult?.ResponseMessage))
                {
                    DALVIRENLoger.Write(dalvirenResult?.ResponseMessage);
                }
                else
                {
                    // A body that deserializes to null leaves an empty list rather than null.
                    var response = JsonConvert.DeserializeObject<List<string>>(dalvirenResult.ResponseMessage ?? string.Empty);
                    LstOfflineUser = response ?? new List<string>();
                    isSuccess = true;
                }
                successAction?.Invoke();
                return isSuccess;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "GetOfUserOffline");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Posts a push notification with the message text to every id in LstOfflineUser, tagged as
        /// user type Guard. It returns true only when the service answers with a non-empty body; a
        /// missing ProfileDto throws into the catch and yields false.
        /// </summary>
        public async Task<bool> SendNotification(string message)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                EnSendNotificationRequest request = new EnSendNotificationRequest
                {
                    UserIds = LstOfflineUser,
                    ServiceReqeustId = ServiceReqeust.Id,
                    PropertyId = ServiceReqeust.PropertyId,
                    Content = message,
                    MemberId = ObmenexUserData.ProfileDto.MemberId,
                    UserType = "Guard"
                };
                var dalvirenResult = await TinyIoCContainer.Current.Resolve<IReservationService>()?.PostSendNotification(request, ObmenexUserData?.Token, 0);
                if (string.IsNullOrEmpty(dalvirenResult?.ResponseMessage))
                {
                    DALVIRENLoger.Write(dalvirenResult?.ResponseMessage);
                }
                else
                {
                    isSuccess = true;
                    DALVIRENLoger.WriteLine(dalvirenResult?.ResponseMessage, false);
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "SendNotification");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Appends two locally built messages to the list and redraws it, with no server call.
        /// </summary>
        public void AddDummyData()
        {
            AddDummyJson(null, null);
            AddDummyJson(null, "waht is the issue?");
            Interaction?.ReloadData(LstMessage);
        }
        /// <summary>
        /// Fills each field from the current user, request and reservation, falling back to fixed
        /// values when an argument or lookup is null.
        /// </summary>
        void AddDummyJson(string userId, string message)
        {
            EnMessage enTestData = new EnMessage
            {
                FullName = ObmenexUserData.ProfileDto.FullName,
                Time = DateTime.Now,
                Body = message ?? "hi " + User.profile.firstName,
                Id = "id1",
                PropertyId = Reservation?.PropertyCode ?? "007",
                TicketId = ServiceReqeust.Id,
                UserId = userId ?? "test.user@mail.example"
            };
            LstMessage.Add(enTestData);
        }
        #endregion INIT DATA

        #region handle events from server

        /// <summary>
        /// Serializes with Newtonsoft, so its attributes and naming decide the JSON. The text is
        /// then reparsed into a System.Text.Json element, which is the form handed to EmitAsync.
        /// </summary>
        public System.Text.Json.JsonElement ToJsonObject(object input)
        {
            return System.Text.Json.JsonDocument.Parse(JsonConvert.SerializeObject(input)).RootElement;
        }

        /// <summary>
        /// This is async void, so callers cannot await the connection, and failures are caught and
        /// reported here. The token travels both as a query parameter and later in the authenticate
        /// payload.
        /// </summary>
        public async void OpenWebSocketConnection()
        {
            try
            {
                if (isInitConnection)
                {
                    return;
                }
                // Set before ConnectAsync, so a second call made while the first connection is
                // still pending also returns early.
                isInitConnection = true;
                Interaction?.OnConnectingToWebSocket();

                var options = new SocketIOOptions
                {
                    Query = new Dictionary<string, string>
                    {
                        {"token", ObmenexUserData?.Token }
                    },
                    Reconnection = true
                };
                _WebSocket = new SocketIO(DalvirenConfig.ChatWebSocket, options);

                // Handlers are attached before ConnectAsync so that the first connect event
                // already starts authentication.
                _WebSocket.OnConnected += WebSocket_Connected;
                _WebSocket.OnDisconnected += WebSocket_Disconnected;
                _WebSocket.OnReconnectAttempt += WebSocket_Reconnecting;

                _WebSocket.On(EVENT_AUTHENTICATE, WebSocket_Authentication);
                _WebSocket.On(CONNECT_TICKET, WebSocket_ConnectTicket);
                _WebSocket.On(RECONNECT, WebSocket_Reconnect);
                _WebSocket.On(ERROR, WebSocket_Error);
                _WebSocket.On(USER_UPDATE_STATUS, WebSocket_UserUpdateStatus);
                _WebSocket.On(MESSAGE, WebSocket_NewMessage);
                await _WebSocket?.ConnectAsync();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "OpenWebSocketConnection");
                Interaction?.ShowMessageConnectionError("Unable to connect socket.");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The first emit after connecting is authenticate with the token. The server's
        /// authenticate reply continues the handshake in WebSocket_Authentication.
        /// </summary>
        private async void WebSocket_Connected(object sender, EventArgs e)
        {
            await InvokeSocket(EVENT_AUTHENTICATE, new Dictionary<string, string>()
            {
                {"token", ObmenexUserData?.Token }
            });
        }
        /// <summary>
        /// Only marks the link as not live and shows the connecting state. The socket object and
        /// isInitConnection stay, leaving recovery to the client's own reconnection.
        /// </summary>
        private void WebSocket_Disconnected(object sender, string e)
        {
            isConnecting = false;
            Interaction?.OnConnectingToWebSocket();
        }

        private void WebSocket_Reconnecting(object sender, int e)
        {
            isConnecting = false;
            Interaction?.OnConnectingToWebSocket();
        }

        /// <summary>
        /// Ignores the reply's content. It sends the join request with ConnectionId as VerifyId so
        /// the echo can be recognised, then announces this user online for the ticket.
        /// </summary>
        private async void WebSocket_Authentication(SocketIOResponse obj)
        {
            IsBusy = false;
            var response = new EnMessage
            {
                VerifyId = ConnectionId,
                PropertyId = ServiceReqeust.PropertyId,
                MessageType = EnMessageType.Event,
                UserId = ObmenexUserData?.ProfileDto?.MemberId,
                UserName = ObmenexUserData?.ProfileDto?.UserName,
                FullName = ObmenexUserData?.ProfileDto?.FullName,
                TicketId = ServiceReqeust.Id
            };
            await InvokeSocket(CONNECT_TICKET, response);
            UpdateUserStatus(true);
        }
        /// <summary>
        /// Every participant's join is broadcast, so only the echo whose VerifyId equals this
        /// instance's ConnectionId marks the link live. The finally block runs on every
        /// connect_ticket event, even an empty or unparsable one, and marks the newest message
        /// read.
        /// </summary>
        private async void WebSocket_ConnectTicket(SocketIOResponse obj)
        {
            try
            {
                if (obj.Count == 0)
                {
                    return;
                }
                var response = JsonConvert.DeserializeObject<EnMessage>(obj?.GetValue(0).ToString());
                if (ConnectionId.Equals(response.VerifyId))
                {
                    isConnecting = true;
                    Interaction?.OnOpenWebSocketSuccessfull();
                    // Offline users are only fetched for in-progress requests, so a pending
                    // onConnected step runs only there.
                    if (ServiceReqeust.Status == ServiceRequestStatus.INPROGRESS)
                    {
                        // Get Of User Offline
                        await GetOfUserOffline(successAction: () =>
                        {
                            onConnected?.Invoke();
                            onConnected = null;
                        });
                    }
                }
            }
            catch
            {
            } finally
            {
                if (LstMessage != null && LstMessage.Count > 0)
                {
                    SetRead(LstMessage.Last());
                }
            }
        }


        /// <summary>
        /// Waits MAX_INPUT (500 ms) on a thread-pool task and then redraws. ReloadData is therefore
        /// called off the socket's callback thread.
        /// </summary>
        private void WebSocket_Reconnect(SocketIOResponse obj)
        {
            Task.Run(async () =>
            {
                await Task.Delay(MAX_INPUT);
                Interaction?.ReloadData(LstMessage);
            });
        }

        private void WebSocket_Error(SocketIOResponse obj)
        {
            isConnecting = false;
            Interaction?.OnConnectingToWebSocket();
            Interaction?.ShowMessageConnectionError("Connection Lost");
        }

        /// <summary>
        /// Emits only while the socket reports itself connected. Otherwise it logs and drops the
        /// payload, since nothing is queued for later.
        /// </summary>
        async Task InvokeSocket(string command, object message)
        {
            if (_WebSocket?.Connected ?? false)
            {
                await _WebSocket?.EmitAsync(command, ToJsonObject(message));
            }
            else
            {
                DALVIRENLoger.WriteLine("WebSocket is not connected");
            }
        }

        /// <summary>
        /// Parses only the first event argument. A parse failure is reported and that event is
        /// dropped.
        /// </summary>
        private void WebSocket_NewMessage(SocketIOResponse obj)
        {
            try
            {
                var response = JsonConvert.DeserializeObject<EnMessage>(obj?.GetValue(0).ToString());
                EventNewMessage(response);
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "WebSocket_NewMessage");
            }
        }

        private void WebSocket_UserUpdateStatus(SocketIOResponse obj)
        {
            try
            {
                var response = JsonConvert.DeserializeObject<UserStatus>(obj?.GetValue(0).ToString());
                EventUserUpdateStatus(response);
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "WebSocket_UserUpdateStatus");
            }
        }


        /// <summary>
        /// The offline status is emitted before disconnecting because InvokeSocket needs a
        /// connected socket. Clearing both flags afterwards lets OpenWebSocketConnection build a
        /// fresh socket; any exception is swallowed.
        /// </summary>
        public async void CloseWebSocketConnection()
        {
            try
            {
                UpdateUserStatus(false);
                await _WebSocket?.DisconnectAsync();
                _WebSocket = null;
                isConnecting = false;
                isInitConnection = false;
            }
            catch
            {
            }
        }

        #endregion handle events from server

        #region handle messages 

        /// <summary>
        /// Shows the message at once: it is appended with IsMessageSending set and a new VerifyId,
        /// redrawn, emitted, and returned so the caller can track it. EventNewMessage later matches
        /// the server echo by that VerifyId, clears the flag and copies the server Id.
        /// </summary>
        public EnMessage SendMessage(string message)
        {
            EnMessage response = new EnMessage
            {
                IsMessageSending = true,
                VerifyId = Guid.NewGuid().ToString(),
                UserName = ObmenexUserData?.ProfileDto?.UserName,
                UserId = ObmenexUserData?.ProfileDto?.MemberId,
                FullName = ObmenexUserData?.ProfileDto?.FullName,
                PropertyId = ServiceReqeust.PropertyId,
                TicketId = ServiceReqeust.Id,
                MessageType = EnMessageType.Text,
                Time = DateTime.Now,
                Body = message
            };
            LstMessage.Add(response);
            Interaction?.ReloadData(LstMessage);
            SendMessage(response);
            return response;
        }
        /// <summary>
        /// The clone is emitted, so the entry shown in the list keeps its local Time.
        /// </summary>
        private async void SendMessage(EnMessage message)
        {
            // Khỏi cần thiết require time.
            message = message.Clone();
            message.Time = null;
            await InvokeSocket(MESSAGE, message);
        }

        /// <summary>
        /// A list entry with the same VerifyId means the event is the echo of this client's own
        /// send. Otherwise the message is new and may be appended.
        /// </summary>
        private void EventNewMessage(EnMessage message)
        {
            if (message != null)
            {
                EnMessage oldMessage = LstMessage?.Find(item => item?.VerifyId == message?.VerifyId);
                if (oldMessage != null)
                {
                    // When the confirmed entry is at the front of the list, the first message is
                    // emitted once more, on its first echo only, so the echo of that repeat does
                    // not send it again.
                    if (oldMessage.IsMessageSending && LstMessage.IndexOf(oldMessage) == 0)
                    {
                        if (LstMessage.Count > 0)
                        {
                            SendMessage(LstMessage.First());
                        }
                    }
                    oldMessage.IsMessageSending = false;
                    oldMessage.Id = message.Id;
                    OnSentMessage(oldMessage);
                }
                else
                {
                    // Only incoming event messages are inspected. A join_ticket event asks to
                    // reopen only while the request is closed.
                    if (message.IsInComingMessage() && message.MessageType == EnMessageType.Event)
                    {
                        // handle close request
                        if (message.Body == "close_ticket")
                        {
                            Interaction?.OnConversationClosed();
                        }
                        // handle reopen when receive join request when service request is closed
                        else if ((ServiceReqeust.Status == ServiceRequestStatus.CLOSED) && message.Body == "join_ticket")
                        {
                            Interaction?.OnReopenConversation();
                        }
                    }
                    // add message to cache , don't show if reservation is not connected
                    if ((ServiceReqeust?.ConversationInited ?? false) || message.MessageType != EnMessageType.Event)
                    {
                        LstMessage?.Add(message);
                        Interaction?.ReloadData(LstMessage);
                    }
                }
            }
        }
        /// <summary>
        /// The UI update waits 300 ms on a thread-pool task. The notification call is not awaited,
        /// so its result and any failure do not reach this method.
        /// </summary>
        private void OnSentMessage(EnMessage message)
        {
            Task.Run(async () =>
            {
                await Task.Delay(300);
                Interaction?.UpdateMessage(message);
            });
            if (LstOfflineUser?.Count > 0)
            {
                SendNotification(message.Body);
            }
        }

        /// <summary>
        /// Ignores this user's own status, and also a null status or user id, because the null
        /// result falls back to false. Going online removes the id and going offline adds it only
        /// if absent: example, user B reported offline twice appears once.
        /// </summary>
        private void EventUserUpdateStatus(UserStatus userStatus)
        {
            if (!userStatus?.userId?.Equals(ObmenexUserData?.ProfileDto?.MemberId) ?? false)
            {
                int indexOf = LstOfflineUser?.FindIndex(userId => userId.Equals(userStatus.userId)) ?? -1;
                var isExistUser = indexOf >= 0;
                if (userStatus.IsOnline)
                {
                    if (isExistUser)
                    {
                        LstOfflineUser?.RemoveAt(indexOf);
                    }
                }
                else
                {
                    if (!isExistUser)
                    {
                        if (LstOfflineUser == null)
                        {
                            LstOfflineUser = new List<string>();
                        }
                        LstOfflineUser.Add(userStatus.userId);
                    }
                }
            }
        }

        /// <summary>
        /// Emits this user's presence for the ticket. While the socket is not connected it only
        /// logs.
        /// </summary>
        public async void UpdateUserStatus(bool online)
        {
            UserStatus userStatus = new UserStatus();
            userStatus.userId = ObmenexUserData?.ProfileDto?.MemberId;
            userStatus.IsOnline = online;
            userStatus.TicketId = ServiceReqeust.Id;

            await InvokeSocket(USER_UPDATE_STATUS, userStatus);
        }

        /// <summary>
        /// Sends only ids and user fields, without the message body. It does nothing for a null
        /// message or while the socket is not connected.
        /// </summary>
        public async void SetRead(EnMessage message)
        {
            if (message != null)
            {
                if (_WebSocket?.Connected ?? false)
                {
                    EnMessage response = new EnMessage
                    {
                        Id = message.Id,
                        PropertyId = ServiceReqeust.PropertyId,
                        TicketId = ServiceReqeust.Id,
                        UserId = ObmenexUserData?.ProfileDto?.MemberId,
                        UserName = ObmenexUserData?.ProfileDto.UserName
                    };
                    await InvokeSocket(SET_READ_MESAGE, response);
                    DALVIRENLoger.WriteLine("SetRead InvokeSocket");
                }
            }
        }
        #endregion handle messages 

        #region API CALL
        /// <summary>
        /// Merges a page fetched elsewhere. For page 0 it drops local entries whose VerifyId
        /// appears in the result, and adopts the result as the list only if nothing local remains.
        /// For later pages with local messages it appends them after the result, which is then
        /// displayed while LstMessage itself is kept.
        /// </summary>
        public void GetListConversationNew(List<EnMessage> result, int pageIndex)
        {
            IsBusy = true;
            try
            {
                if (pageIndex == 0)
                {
                    // Example: a pending local message with VerifyId a, when the result also holds
                    // a, is removed so the server copy stands alone.
                    LstMessage?.RemoveAll(item => result.Exists(m => !string.IsNullOrEmpty(m?.VerifyId) && m.VerifyId.Equals(item.VerifyId)));
                    if ((LstMessage?.Count ?? 0) == 0)
                    {
                        LstMessage = result;
                        Interaction?.ReloadData(LstMessage);
                    }
                }
                if (pageIndex > 0)
                {
                    if (LstMessage?.Count > 0)
                    {
                        // Taken before the local messages are appended, so the read receipt names
                        // the newest fetched message rather than a local one.
                        EnMessage lastMessage = result.Count > 0 ? result.Last() : null;
                        result.AddRange(LstMessage);
                        if (isConnecting)
                        {
                            SetMessageRead(lastMessage, true);
                        } else
                        {
                            // The link is not live yet, so the step is stored and replayed from
                            // WebSocket_ConnectTicket. A later call overwrites an earlier stored
                            // step.
                            onConnected = () => SetMessageRead(lastMessage, true);
                        }
                    }
                    else if (result?.Count > 0)
                    {
                        EnMessage lastMessage = result.Last();
                        if (isConnecting)
                        {
                            SetMessageRead(lastMessage, false);
                        }
                        else
                        {
                            onConnected = () => SetMessageRead(lastMessage, false);
                        }
                    }
                }
                Interaction?.ReloadData(result);
                IsBusy = false;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "GetListConversationNew");
            }
        }

        /// <summary>
        /// Marks the message read, then, when shallSend is set, emits the first list entry again
        /// through the private SendMessage.
        /// </summary>
        private void SetMessageRead(EnMessage message, bool shallSend)
        {
            SetRead(message);
            if (shallSend)
            {
                SendMessage(LstMessage?.First());
            }
        }
        

        #endregion API CALL
    }

#region class equal
    /// <summary>
    /// Two requests are equal when their Ids match after ToLower. Example: "AB12" equals "ab12",
    /// and two null Ids are equal. A null object or Id hashes to 0.
    /// </summary>
    public class ServiceRequestEqualityComparer : IEqualityComparer<EnServiceRequest>
    {
        public bool Equals(EnServiceRequest x, EnServiceRequest y) => x.Id?.ToLower() == y.Id?.ToLower();
        public int GetHashCode(EnServiceRequest obj) => obj?.Id?.ToLower()?.GetHashCode() ?? 0;

    }
#endregion

    /// <summary>
    /// Newtonsoft honours these contract attributes, so the JSON keys are isOnline, userId and
    /// ticketId. A false IsOnline or a null field is left out of the JSON.
    /// </summary>
    [DataContract]
    internal class UserStatus
    {
        [DataMember(EmitDefaultValue = false, Name = "isOnline")]
        public bool IsOnline { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "userId")]
        public string userId { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "ticketId")]
        public string TicketId { get; set; }
        public string ToJObject()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}

// Stand-in for the chat socket server (socket.io): the Engine.IO/Socket.IO server side that the
// app's SocketIOClient 3.0.6 speaks (EIO 4, also 3; the polling handshake offers the upgrade and the
// session runs over an ASP.NET Core WebSocket at /socket.io/), with the chat and social-wall events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalvirenServer
{
    public partial class ServerStore
    {
        /// <summary>The sockets connected now.</summary>
        [JsonIgnore]
        public List<SocketSession> Sockets { get; } = new List<SocketSession>();
    }

    public class SocketSession
    {
        public string Sid { get; } = Guid.NewGuid().ToString("N");
        public Member Member { get; set; }
        /// <summary>Set once the client has sent "authenticate" with a valid token.</summary>
        public bool Authenticated { get; set; }
        /// <summary>Rooms joined: "ticket:{id}" (with whether the member shows online there) and "post:{id}".</summary>
        public Dictionary<string, bool> Rooms { get; } = new Dictionary<string, bool>();
        internal WebSocket Socket;
        internal readonly SemaphoreSlim Sending = new SemaphoreSlim(1, 1);
    }

    public static class SocialSocket
    {
        const int PingInterval = 25000, PingTimeout = 20000;

        public static void Map(WebApplication app, ServerStore store)
        {
            app.UseWebSockets();
            app.Map("/socket.io", http => Handle(http, store));
        }

        /// <summary>Whether the member has the enquiry's conversation open on a socket now.</summary>
        public static bool IsOnline(ServerStore store, string ticketId, string memberId) =>
            store.Sockets.Any(s => s.Member?.MemberId == memberId && s.Rooms.TryGetValue("ticket:" + ticketId, out var online) && online);

        static string Open(string sid, params string[] upgrades) =>
            "0" + JsonConvert.SerializeObject(new { sid, upgrades, pingInterval = PingInterval, pingTimeout = PingTimeout, maxPayload = 1000000 });

        static async Task Handle(HttpContext http, ServerStore store)
        {
            int.TryParse(http.Request.Query["EIO"], out var eio);
            if (http.WebSockets.IsWebSocketRequest)
            {
                var session = new SocketSession { Socket = await http.WebSockets.AcceptWebSocketAsync() };
                lock (store)
                {
                    session.Member = store.MemberByToken(http.Request.Query["token"]);
                    store.Sockets.Add(session);
                }
                try
                {
                    await Run(session, store, eio);
                }
                finally
                {
                    await Left(session, store);
                }
                return;
            }
            // Only the first polling GET, the one without a sid, is answered. Any later polling
            // request falls through to the 400 reply, so a client has to upgrade to the WebSocket.
            // An Engine.IO server would instead serve such requests as long-polls or as posted
            // packets.
            if (http.Request.Method == "GET" && http.Request.Query["transport"] == "polling" && string.IsNullOrEmpty(http.Request.Query["sid"]))
            {
                // The long-polling handshake: this server offers only the upgrade to a WebSocket.
                var open = Open(Guid.NewGuid().ToString("N"), "websocket");
                http.Response.ContentType = "text/plain; charset=UTF-8";
                await http.Response.WriteAsync(eio == 3 ? open.Length + ":" + open : open);
                return;
            }
            http.Response.StatusCode = 400;
            await http.Response.WriteAsJsonAsync(new { code = 3, message = "Bad request" });
        }

        static async Task Run(SocketSession session, ServerStore store, int eio)
        {
            using var stop = new CancellationTokenSource();
            await Send(session, Open(session.Sid));
            if (eio == 3)
                await Send(session, "40");
            else
                _ = Task.Run(async () =>
                {
                    while (!stop.IsCancellationRequested && session.Socket.State == WebSocketState.Open)
                    {
                        await Task.Delay(PingInterval, stop.Token).ContinueWith(_ => { });
                        if (!stop.IsCancellationRequested)
                            await Send(session, "2");
                    }
                });
            try
            {
                var buffer = new byte[16 * 1024];
                while (session.Socket.State == WebSocketState.Open)
                {
                    var text = new StringBuilder();
                    WebSocketReceiveResult result;
                    do
                    {
                        result = await session.Socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (result.MessageType == WebSocketMessageType.Close)
                            return;
                        text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    } while (!result.EndOfMessage);
                    var packet = text.ToString();
                    // A "41" packet ends the whole session whatever namespace follows it.
                    // Likewise, a "40" packet is answered the same way for any namespace. A
                    // Socket.IO server keeps namespaces apart and disconnects only the one named.
                    if (packet == "1" || packet.StartsWith("41"))
                        return;
                    // Pong packets ("3") from the client are ignored, and no timer waits for them.
                    // A client that stops answering pings therefore stays connected until its
                    // socket closes. An Engine.IO server would drop a session whose pong does not
                    // arrive within pingInterval plus pingTimeout.
                    if (packet == "2")
                        await Send(session, "3");
                    else if (packet.StartsWith("40") && eio != 3)
                        await Send(session, "40" + JsonConvert.SerializeObject(new { sid = session.Sid }));
                    else if (packet.StartsWith("42"))
                        await Event(session, store, packet.Substring(2));
                }
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                stop.Cancel();
            }
        }

        /// <summary>A Socket.IO EVENT: an optional ack id, then ["name", data...].</summary>
        static async Task Event(SocketSession session, ServerStore store, string payload)
        {
            var digits = new string(payload.TakeWhile(char.IsDigit).ToArray());
            JArray args;
            try { args = JArray.Parse(payload.Substring(digits.Length)); }
            catch (JsonException) { return; }
            var data = args.Count > 1 ? args[1] as JObject ?? new JObject() : new JObject();
            var sends = new List<(SocketSession To, string Event, JToken Data)>();
            lock (store)
            {
                try
                {
                    On(session, store, (string)args[0], data, sends);
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidCastException || e is FormatException || e is JsonException)
                {
                    sends.Clear();
                    sends.Add((session, "error", new JObject { ["message"] = "Bad payload" }));
                }
            }
            foreach (var (to, name, value) in sends)
                await Emit(to, name, value);
            if (digits.Length > 0)
                await Send(session, "43" + digits + "[]");
        }

        static void On(SocketSession session, ServerStore store, string name, JObject data, List<(SocketSession, string, JToken)> sends)
        {
            void Error(string message) => sends.Add((session, "error", new JObject { ["message"] = message }));
            IEnumerable<SocketSession> Room(string room, bool others) =>
                store.Sockets.Where(s => s.Rooms.ContainsKey(room) && !(others && s == session));

            if (name == "authenticate")
            {
                session.Member = store.MemberByToken((string)data["token"]);
                session.Authenticated = session.Member != null;
                if (session.Member == null)
                    Error("Unauthorized");
                else
                    sends.Add((session, "authenticate", new JObject { ["success"] = true, ["userId"] = session.Member.MemberId }));
                return;
            }
            var member = session.Member;
            if (member == null || store.MemberById(member.MemberId) == null)
            {
                Error("Unauthorized");
                return;
            }
            var ticket = store.TicketById((string)data["ticketId"]);
            switch (name)
            {
                case "connect_ticket":
                    if (ticket == null || !SocialApi.Participants(ticket).Contains(member.MemberId))
                    {
                        Error("Not your enquiry");
                        return;
                    }
                    session.Rooms["ticket:" + ticket.TicketId] = true;
                    sends.Add((session, "connect_ticket", data));
                    break;
                case "user_update_status":
                    if (ticket == null || !session.Rooms.ContainsKey("ticket:" + ticket.TicketId))
                        return;
                    session.Rooms["ticket:" + ticket.TicketId] = (bool?)data["isOnline"] == true;
                    foreach (var other in Room("ticket:" + ticket.TicketId, true))
                        sends.Add((other, "user_update_status", Status(member, ticket, IsOnline(store, ticket.TicketId, member.MemberId))));
                    break;
                case "message":
                    if (ticket == null || !session.Rooms.ContainsKey("ticket:" + ticket.TicketId))
                    {
                        Error("Connect to the enquiry first");
                        return;
                    }
                    var verifyId = (string)data["verifyId"];
                    // A message sent again (same verifyId) is stored and told once.
                    if (!string.IsNullOrEmpty(verifyId) && store.ChatMessages.Any(m => m.VerifyId == verifyId))
                        return;
                    if (ticket.Status == ServiceRequestStatus.CLOSED || string.IsNullOrWhiteSpace((string)data["body"]))
                    {
                        Error(ticket.Status == ServiceRequestStatus.CLOSED ? "This enquiry is closed" : "Empty message");
                        return;
                    }
                    var message = new ChatMessage
                    {
                        Id = store.Next().ToString(),
                        VerifyId = verifyId,
                        TicketId = ticket.TicketId,
                        PropertyId = ticket.PropertyId,
                        UserId = member.MemberId,
                        UserName = member.Nickname ?? (string)data["userName"],
                        FullName = (member.FirstName + " " + member.LastName).Trim(),
                        Body = (string)data["body"],
                        MessageType = Enum.TryParse<EnMessageType>((string)data["messageType"], out var type) ? type : EnMessageType.Text,
                        CreatedDate = DateTime.UtcNow,
                        ReadBy = new List<string> { member.MemberId }
                    };
                    store.ChatMessages.Add(message);
                    if (ticket.Status == ServiceRequestStatus.NEW && message.UserId == ticket.StaffId)
                        ticket.Status = ServiceRequestStatus.INPROGRESS;
                    var json = JObject.FromObject(SocialApi.ToEnMessage(message));
                    foreach (var to in Room("ticket:" + ticket.TicketId, false))
                        sends.Add((to, "message", json));
                    break;
                case "set_read_mesage":
                    var read = store.ChatMessages.FirstOrDefault(m => m.Id == (string)data["_id"]);
                    if (read == null || ticket == null || read.TicketId != ticket.TicketId || !SocialApi.Participants(ticket).Contains(member.MemberId))
                        return;
                    foreach (var m in store.ChatMessages.Where(m => m.TicketId == ticket.TicketId && m.CreatedDate <= read.CreatedDate && !m.ReadBy.Contains(member.MemberId)))
                        m.ReadBy.Add(member.MemberId);
                    break;
                case "connect_post":
                    var post = store.PostById((string)data["postId"]);
                    if (post == null || !post.Published)
                    {
                        Error("No such post");
                        return;
                    }
                    session.Rooms["post:" + post.PostId] = true;
                    sends.Add((session, "connect_post", new JObject { ["postId"] = post.PostId, ["userId"] = member.MemberId }));
                    break;
                case "leave_post":
                    session.Rooms.Remove("post:" + (string)data["postId"]);
                    break;
                case "comment":
                    var comment = store.CommentById((string)data["commentId"]);
                    if (comment == null || comment.OwnerId != member.MemberId)
                        return;
                    var item = JObject.FromObject(SocialApi.CommentItem(store, comment));
                    foreach (var to in Room("post:" + comment.PostId, true))
                        sends.Add((to, "comment", item));
                    break;
                case "join_post":
                case "unjoin_post":
                    var joined = store.PostById((string)data["postId"]);
                    if (joined == null)
                        return;
                    foreach (var to in Room("post:" + joined.PostId, true))
                        sends.Add((to, name, new JObject { ["postId"] = joined.PostId, ["userId"] = member.MemberId, ["totalOfJoin"] = joined.Joiners.Count }));
                    break;
                case "report_item":
                    var itemId = (string)data["itemId"];
                    var postId = store.PostById(itemId)?.PostId ?? store.CommentById(itemId)?.PostId;
                    if (postId == null)
                        return;
                    foreach (var to in Room("post:" + postId, true))
                        sends.Add((to, name, new JObject { ["itemId"] = itemId, ["userId"] = member.MemberId }));
                    break;
            }
        }

        static JObject Status(Member member, EnquiryTicket ticket, bool online) =>
            new JObject { ["userId"] = member.MemberId, ["ticketId"] = ticket.TicketId, ["isOnline"] = online };

        /// <summary>A socket that closed: the others on its enquiries see the member go offline.</summary>
        static async Task Left(SocketSession session, ServerStore store)
        {
            var sends = new List<(SocketSession To, JObject Data)>();
            lock (store)
            {
                store.Sockets.Remove(session);
                var member = session.Member;
                foreach (var room in session.Rooms.Keys.Where(r => r.StartsWith("ticket:")))
                {
                    var ticket = store.TicketById(room.Substring(7));
                    if (member == null || ticket == null || IsOnline(store, ticket.TicketId, member.MemberId))
                        continue;
                    foreach (var other in store.Sockets.Where(s => s.Rooms.ContainsKey(room)))
                        sends.Add((other, Status(member, ticket, false)));
                }
            }
            foreach (var (to, data) in sends)
                await Emit(to, "user_update_status", data);
            if (session.Socket.State == WebSocketState.Open || session.Socket.State == WebSocketState.CloseReceived)
                await session.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None).ContinueWith(_ => { });
        }

        static Task Emit(SocketSession to, string name, JToken data) =>
            Send(to, "42" + new JArray(name, data).ToString(Formatting.None));

        static async Task Send(SocketSession session, string packet)
        {
            await session.Sending.WaitAsync();
            try
            {
                if (session.Socket.State == WebSocketState.Open)
                    await session.Socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(packet)), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                session.Sending.Release();
            }
        }
    }
}

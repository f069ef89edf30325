// Stand-in for the app's backend: the social area -- the social wall (posts, comments, joins, mutes,
// reports, nicknames and avatars), the guest's enquiries with the property and their chat history,
// and the planned messages. The chat socket is in SocialSocket.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.Models.Output;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DalvirenServer
{
    public static class SocialApi
    {
        const string Lyfchat = Gateway.OdxBase + "lyfchat/";
        const string Obmenex = Gateway.OdxBase + "obmenex/";
        const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

        public static void Map(WebApplication app, ServerStore store)
        {
            SocialSocket.Map(app, store);

            // Sign-in to the social wall and chat (a token of its own, for the bearer calls below).
            Gateway.Api("POST", Obmenex + "obmenex-login", call =>
            {
                var member = call.Store.MemberByEmail(call.Str("username"));
                if (member == null || !member.Active || member.Password != call.Str("password"))
                    throw new ApiError(HttpStatusCode.Unauthorized, new { errorCode = "401", message = "Invalid username or password" });
                return Ok(new DALVIREN.Core.Models.MessageObmenex.Content
                {
                    Token = call.Store.IssueToken(member),
                    TokenExpiry = DateTimeOffset.UtcNow + call.Store.TokenLifetime,
                    ProfileDto = Profile(member)
                });
            });

            // ---- Profiles ----
            Gateway.Api("POST", Obmenex + "authen/check-userName-exist", call =>
            {
                var member = call.RequireMember();
                return Ok(new Dictionary<string, object> { { "isUserNameExist", NicknameTaken(call.Store, member, call.Str("userName")) } });
            });
            Gateway.Api("POST", Obmenex + "update-profile", call =>
            {
                var member = Own(call, call.Str("memberId"));
                var nickname = call.Str("userName")?.Trim();
                if (string.IsNullOrEmpty(nickname))
                    throw ApiError.Bad("USERNAME_EMPTY", "A nickname is required");
                if (NicknameTaken(call.Store, member, nickname))
                    throw ApiError.Bad("USERNAME_EXIST", "This nickname is already taken");
                member.Nickname = nickname;
                return Ok(new Dictionary<string, object> { { "status", "success" }, { "profile", Profile(member) } });
            });
            Gateway.Api("POST", Lyfchat + "userprofiles", call =>
            {
                var member = Own(call, call.Str("memberId"));
                if (call.Str("memberIdEncryptedMB") != member.EncryptedMemberId)
                    throw ApiError.Bad("INVALID_ID", "Unknown encrypted member id");
                if (!string.IsNullOrEmpty(call.Str("userName")) && NicknameTaken(call.Store, member, call.Str("userName")))
                    throw ApiError.Bad("USERNAME_EXIST", "This nickname is already taken");
                member.Nickname = call.Str("userName") ?? member.Nickname;
                return Ok(Profile(member));
            });
            app.MapPost(Obmenex + "upload-avatar/new", http => Upload(http, store, "file", (member, file, bytes) =>
            {
                member.SocialAvatar = bytes;
                member.SocialAvatarVersion++;
                return Ok(new Dictionary<string, object> { { "status", "success" }, { "avatarVersion", member.SocialAvatarVersion } });
            }));

            // ---- Posts ----
            Gateway.Api("POST", Lyfchat + "posts/list", call =>
            {
                var member = call.RequireMember();
                var mine = call.Str("tab") == "You";
                var posts = call.Store.Posts
                    .Where(p => p.Published && !p.Deleted && (string.IsNullOrEmpty(call.Str("propertyId")) || p.PropertyId == call.Str("propertyId")))
                    .OrderByDescending(p => p.IsPin).ThenByDescending(p => p.CreatedDate).ToList();
                var own = posts.Where(p => IsActivityOf(call.Store, p, member.MemberId)).ToList();
                if (mine)
                    posts = own;
                var lastPostId = (bool?)call.Body["isUp"] == true ? null : call.Str("lastPostId");
                if (!string.IsNullOrEmpty(lastPostId))
                    posts = posts.SkipWhile(p => p.PostId != lastPostId).Skip(1).ToList();
                int.TryParse(call.Str("limit"), out var limit);
                var items = posts.Take(limit > 0 ? limit : 10).Select(p => Item(call.Store, p, member)).ToList();
                return new DALVIRENFeedMessage
                {
                    Content = new EnListOfMBPostResponse
                    {
                        CurrentDateUTC = DateTime.UtcNow,
                        Count = items.Count,
                        Items = items,
                        TotalBluedot = own.Count(p => HasBlueDot(call.Store, p, member.MemberId)),
                        TotalPostIsPin = posts.Count(p => p.IsPin)
                    }
                };
            });
            Gateway.Api("POST", Lyfchat + "posts/detail", call =>
            {
                var member = call.RequireMember();
                var post = Post(call, call.Str("postId"), allowDeleted: true);
                post.ReadDates[member.MemberId] = DateTime.UtcNow;
                return Item(call.Store, post, member);
            });
            // Creating a post: "create" gives it its id, the images are uploaded under that id, and
            // "complete" publishes it.
            Gateway.Api("POST", Obmenex + "post/create", call =>
            {
                var member = Own(call, call.Str("ownerId"));
                if (string.IsNullOrEmpty(call.Str("propertyId")))
                    throw ApiError.Bad("PROPERTY_REQUIRED", "A post belongs to a property");
                var now = DateTime.UtcNow;
                var post = new SocialPost
                {
                    PostId = call.Store.Next().ToString(),
                    OwnerId = member.MemberId,
                    PropertyId = call.Str("propertyId"),
                    Content = call.Str("content"),
                    AllowUserJoin = (bool?)call.Body.GetValue("allowUserJoin", StringComparison.OrdinalIgnoreCase) ?? false,
                    CreatedDate = now,
                    LastActivityDate = now,
                    Published = false
                };
                call.Store.Posts.Add(post);
                return Ok(Item(call.Store, post, member));
            });
            Gateway.Api("POST", Lyfchat + "posts", call =>
            {
                var member = call.RequireMember();
                var post = call.Store.PostById(call.Str("postId"));
                if (post == null || post.Published || post.OwnerId != member.MemberId)
                    throw NotFound("No post in creation with this id");
                post.Content = call.Str("content") ?? post.Content;
                if (string.IsNullOrWhiteSpace(post.Content) && !AssetsOf(call.Store, post.PostId).Any())
                    throw ApiError.Bad("EMPTY_POST", "A post needs a text or an image");
                post.Published = true;
                post.CreatedDate = post.LastActivityDate = DateTime.UtcNow;
                return Item(call.Store, post, member);
            });
            app.MapPost(Lyfchat + "assets/{id}/upload", http => Upload(http, store, "images", (member, file, bytes) =>
            {
                var itemId = (string)http.Request.RouteValues["id"];
                var post = store.PostById(itemId);
                var ownerId = post != null && !post.Deleted ? post.OwnerId : store.CommentById(itemId)?.OwnerId;
                if (ownerId == null)
                    throw NotFound("No post or comment with this id");
                if (ownerId != member.MemberId)
                    throw Forbidden("Only the owner adds images");
                int.TryParse(http.Request.Query["index"], out var index);
                var asset = new SocialAsset
                {
                    Id = store.Next().ToString(),
                    PublicId = Guid.NewGuid().ToString("N"),
                    ItemId = itemId,
                    Index = index,
                    MimeType = file.ContentType,
                    Bytes = bytes
                };
                store.Assets.RemoveAll(a => a.ItemId == itemId && a.Index == index);
                store.Assets.Add(asset);
                return new EnTempAsset { Id = asset.Id, PublicId = asset.PublicId, HyperLink = AssetUrl(asset) };
            }));
            // Where the app shows the images from (EnAsset.FullUrl and EnTempAsset.FormattedId: ChatHost + url).
            app.MapGet("/chat/api/assets/{publicId}/stream", http =>
            {
                SocialAsset asset;
                lock (store)
                    asset = store.Assets.FirstOrDefault(a => a.PublicId == (string)http.Request.RouteValues["publicId"]);
                if (asset == null)
                    return Gateway.Write(http, HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "No such image" });
                http.Response.ContentType = asset.MimeType ?? "image/jpeg";
                return http.Response.Body.WriteAsync(asset.Bytes, 0, asset.Bytes.Length);
            });
            Gateway.Api("POST", Lyfchat + "posts/action", call =>
            {
                var member = call.RequireMember();
                var post = Post(call, call.Str("postId"));
                switch (call.Str("action"))
                {
                    case "join":
                        if (!post.Joiners.Contains(member.MemberId))
                            post.Joiners.Add(member.MemberId);
                        break;
                    case "unjoin":
                        post.Joiners.Remove(member.MemberId);
                        break;
                    default:
                        throw ApiError.Bad("INVALID_ACTION", "The action is join or unjoin");
                }
                return Wrapped(Item(call.Store, post, member));
            });
            Gateway.Api("POST", Lyfchat + "posts/{id}/mute", call =>
            {
                var member = call.RequireMember();
                var post = Post(call, call.Route["id"]);
                switch (call.Str("action"))
                {
                    case "mute":
                        if (!post.Mutes.Contains(member.MemberId))
                            post.Mutes.Add(member.MemberId);
                        break;
                    case "unmute":
                        post.Mutes.Remove(member.MemberId);
                        break;
                    default:
                        throw ApiError.Bad("INVALID_ACTION", "The action is mute or unmute");
                }
                return Wrapped(Item(call.Store, post, member));
            });
            // "mute" carries the state the member sees now: a muted post gets its notifications back.
            Gateway.Api("POST", Obmenex + "mobile/mb/mute-notification", call =>
            {
                var member = Own(call, call.Str("memberId"));
                var post = Post(call, call.Str("postId"));
                if (string.Equals(call.Str("mute"), "true", StringComparison.OrdinalIgnoreCase))
                    post.NotificationMutes.Remove(member.MemberId);
                else if (!post.NotificationMutes.Contains(member.MemberId))
                    post.NotificationMutes.Add(member.MemberId);
                return Ok(new Dictionary<string, object> { { "postId", post.PostId }, { "mute", post.NotificationMutes.Contains(member.MemberId) } });
            });
            Gateway.Api("DELETE", Lyfchat + "posts/{id}/delete", call =>
            {
                var member = call.RequireMember();
                var post = Post(call, call.Route["id"]);
                if (post.OwnerId != member.MemberId)
                    throw Forbidden("Only the owner deletes a post");
                post.Deleted = true;
                return Wrapped(Item(call.Store, post, member));
            });
            Gateway.Api("GET", Lyfchat + "posts/{id}/userjoin", call =>
            {
                call.RequireMember();
                var post = Post(call, call.Route["id"], allowDeleted: true);
                return new
                {
                    content = new
                    {
                        content = post.Joiners.Select(call.Store.MemberById).Where(m => m != null).Select(m => new EnMessageJoiningUser
                        {
                            MemberID = m.MemberId,
                            MemberIdEncryptedMB = EncryptedId(m),
                            UserName = m.Nickname
                        }).ToList()
                    }
                };
            });

            // ---- Reports ----
            Gateway.Api("POST", Obmenex + "mobile/mb/rationale/all", call =>
            {
                call.RequireMember();
                return Ok(call.Store.ReportReasons);
            });
            Gateway.Api("POST", Lyfchat + "posts/{id}/report", call =>
            {
                var member = call.RequireMember();
                var post = Post(call, call.Route["id"]);
                Report(call, member, post.OwnerId, post.Reports);
                return Wrapped(Item(call.Store, post, member));
            });
            Gateway.Api("POST", Lyfchat + "comments/{id}/report", call =>
            {
                var member = call.RequireMember();
                var comment = Comment(call, call.Route["id"]);
                Report(call, member, comment.OwnerId, comment.Reports);
                return Wrapped(CommentItem(call.Store, comment));
            });

            // ---- Comments ----
            Gateway.Api("GET", Lyfchat + "comments", call =>
            {
                call.RequireMember();
                var post = Post(call, call.Query("postId"), allowDeleted: true);
                // Oldest first; a page is the newest "limit" comments older than the anchor.
                var comments = call.Store.Comments.Where(c => c.PostId == post.PostId && !c.Deleted).OrderBy(c => c.CreatedDate).ToList();
                var anchor = call.Query("firstCommentId");
                if (!string.IsNullOrEmpty(anchor) && comments.Any(c => c.CommentId == anchor))
                    comments = comments.TakeWhile(c => c.CommentId != anchor).ToList();
                int.TryParse(call.Query("limit"), out var limit);
                var page = limit > 0 ? comments.Skip(Math.Max(0, comments.Count - limit)).ToList() : comments;
                return new
                {
                    content = new
                    {
                        content = new EnListCommentOfMB
                        {
                            Count = page.Count,
                            EnMessageComments = page.Select(c => CommentItem(call.Store, c)).ToList(),
                            HasPreviousComment = comments.Count > page.Count
                        }
                    }
                };
            });
            Gateway.Api("POST", Lyfchat + "comments", call =>
            {
                var member = Own(call, call.Str("ownerId"));
                var post = Post(call, call.Str("postId"));
                var comment = new SocialComment
                {
                    CommentId = call.Store.Next().ToString(),
                    PostId = post.PostId,
                    OwnerId = member.MemberId,
                    PropertyId = call.Str("propertyId") ?? post.PropertyId,
                    Content = call.Str("content"),
                    CreatedDate = DateTime.UtcNow
                };
                call.Store.Comments.Add(comment);
                return Wrapped(CommentItem(call.Store, comment));
            });
            Gateway.Api("POST", Lyfchat + "comments/confirm", call =>
            {
                var member = call.RequireMember();
                var comment = Comment(call, call.Str("commentId"));
                if (comment.OwnerId != member.MemberId)
                    throw Forbidden("Only the owner confirms a comment's images");
                if (!AssetsOf(call.Store, comment.CommentId).Any())
                    throw ApiError.Bad("NO_ASSET", "No image was uploaded for this comment");
                comment.LocalTempId = call.Str("localTempId");
                return Wrapped(CommentItem(call.Store, comment));
            });
            // The comment's activity on its post (what raises the blue dots of the others on it).
            Gateway.Api("POST", Obmenex + "comment", call =>
            {
                var member = call.RequireMember();
                var comment = Comment(call, call.Query("commentId"));
                if (comment.OwnerId != member.MemberId || comment.PostId != call.Query("postId"))
                    throw NotFound("No such comment of yours on this post");
                var post = Post(call, comment.PostId);
                post.LastActivityDate = DateTime.UtcNow;
                long.TryParse(post.PostId, out var postId);
                return Ok(new EnUserPost
                {
                    Id = comment.CommentId,
                    PostId = postId,
                    MemberId = member.MemberId,
                    CommentNumber = call.Store.Comments.Count(c => c.PostId == post.PostId && !c.Deleted),
                    Join = post.Joiners.Contains(member.MemberId),
                    Mute = post.Mutes.Contains(member.MemberId)
                });
            });
            Gateway.Api("DELETE", Lyfchat + "comments/{id}", call =>
            {
                var member = call.RequireMember();
                var comment = Comment(call, call.Route["id"]);
                if (comment.OwnerId != member.MemberId)
                    throw Forbidden("Only the owner deletes a comment");
                comment.Deleted = true;
                return Wrapped(CommentItem(call.Store, comment));
            });

            // ---- Enquiries and their chat ----
            Gateway.Api("GET", Obmenex + "get-list-category", call =>
            {
                call.RequireMember();
                return Ok(call.Store.EnquiryCategories);
            });
            Gateway.Api("GET", Obmenex + "is-max-tickets", call =>
            {
                var member = call.RequireMember();
                return Ok(OpenTickets(call.Store, member, call.Query("propertyId"), call.Query("roomNumber")) >= call.Store.MaxOpenEnquiries);
            });
            Gateway.Api("POST", Obmenex + "guest-submit-new-ticket", call =>
            {
                var member = call.RequireMember();
                var category = call.Store.EnquiryCategories.FirstOrDefault(c => c.CategoryId == call.Str("categoryId"));
                if (category == null)
                    throw ApiError.Bad("INVALID_CATEGORY", "Choose a category");
                if (string.IsNullOrWhiteSpace(call.Str("description")))
                    throw ApiError.Bad("DESCRIPTION_REQUIRED", "Describe your enquiry");
                if (string.IsNullOrEmpty(call.Str("propertyId")))
                    throw ApiError.Bad("PROPERTY_REQUIRED", "An enquiry goes to a property");
                if (OpenTickets(call.Store, member, call.Str("propertyId"), call.Str("roomNumber")) >= call.Store.MaxOpenEnquiries)
                    throw ApiError.Bad("MAX_TICKETS", "This room has reached its number of open enquiries");
                var ticket = new EnquiryTicket
                {
                    TicketId = call.Store.Next().ToString(),
                    MemberId = member.MemberId,
                    PropertyId = call.Str("propertyId"),
                    ReservationId = call.Str("resId"),
                    RoomNumber = call.Str("roomNumber"),
                    CategoryId = category.CategoryId,
                    CategoryName = category.CategoryName,
                    Title = call.Str("title") ?? category.CategoryName,
                    Description = call.Str("description"),
                    Status = ServiceRequestStatus.NEW,
                    ConversationInited = true,
                    CreateDate = DateTime.UtcNow
                };
                call.Store.Tickets.Add(ticket);
                return Ok(Ticket(call.Store, ticket, member));
            });
            Gateway.Api("GET", Obmenex + "get-tickets-by-guestId", call =>
            {
                var member = call.RequireMember();
                var reservationId = call.Query("reservationId");
                var status = call.Query("ticketStatus");
                int.TryParse(call.Query("pageIndex"), out var page);
                return Ok(call.Store.Tickets
                    .Where(t => t.MemberId == member.MemberId && (string.IsNullOrEmpty(reservationId) || t.ReservationId == reservationId)
                        && (string.IsNullOrEmpty(status) || string.Equals(t.Status.ToString(), status, StringComparison.OrdinalIgnoreCase)))
                    .OrderByDescending(t => t.CreateDate).Skip(page * 20).Take(20)
                    .Select(t => Ticket(call.Store, t, member)).ToList());
            });
            Gateway.Api("POST", Lyfchat + "check-message-unread", call =>
            {
                var member = call.RequireMember();
                return Unread(call.Store, member, null);
            });
            Gateway.Api("POST", Lyfchat + "messages/checkall", call =>
            {
                var member = Own(call, call.Str("userId"));
                return Unread(call.Store, member, call.Str("propertyId"));
            });
            Gateway.Api("GET", Lyfchat + "messages/{ticketId}", call =>
            {
                var member = call.RequireMember();
                var ticket = TicketOf(call, member, call.Route["ticketId"]);
                var messages = call.Store.ChatMessages.Where(m => m.TicketId == ticket.TicketId).OrderBy(m => m.CreatedDate).ToList();
                int.TryParse(call.Query("skip"), out var page);
                int.TryParse(call.Query("limit"), out var limit);
                limit = limit > 0 ? limit : 50;
                // Page 0 is the newest "limit" messages, page 1 the ones before them, and so on.
                var end = Math.Max(0, messages.Count - page * limit);
                var start = Math.Max(0, end - limit);
                return new EnMessageResponse { MessageCount = messages.Count, Messages = messages.Skip(start).Take(end - start).Select(ToEnMessage).ToList() };
            });
            Gateway.Api("GET", Lyfchat + "messages/useroffline/{ticketId}", call =>
            {
                var member = call.RequireMember();
                var ticket = TicketOf(call, member, call.Route["ticketId"]);
                return Participants(ticket).Where(id => !SocialSocket.IsOnline(call.Store, ticket.TicketId, id)).ToList();
            });
            Gateway.Api("POST", Obmenex + "message-send-notification", call =>
            {
                var member = call.RequireMember();
                var request = call.As<EnSendNotificationRequest>();
                var ticket = TicketOf(call, member, request.ServiceReqeustId);
                if (string.IsNullOrWhiteSpace(request.Content))
                    throw ApiError.Bad("CONTENT_REQUIRED", "Nothing to notify");
                request.UserIds = (request.UserIds ?? new List<string>()).Intersect(Participants(ticket)).Where(id => id != member.MemberId).ToList();
                call.Store.ChatNotifications.Add(request);
                return Ok(new Dictionary<string, object> { { "notified", request.UserIds } });
            });

            // ---- Planned messages (ODX, signed without a user token) ----
            Gateway.Odx("getplannedmessages", call =>
            {
                var request = call.As<PlannedMessageRequest>();
                var properties = (request.Reservations ?? new List<ReservationDetail>()).Select(r => r.PropertyId).ToList();
                var now = DateTime.UtcNow;
                var message = call.Store.PlannedMessages
                    .Where(m => m.DisplayStartDate <= now && now <= m.DisplayEndDate && (m.PropertyCodes.Count == 0 || m.PropertyCodes.Intersect(properties).Any()))
                    .OrderByDescending(m => m.PropertyCodes.Count).FirstOrDefault();
                if (message == null)
                    return new PlannedMessageResponse { Status = false };
                return new PlannedMessageResponse
                {
                    Id = message.Id,
                    Title = message.Title,
                    Description = message.Description,
                    ShortDescription = message.ShortDescription,
                    Url = message.Url,
                    MessageType = message.MessageType,
                    ImpactType = message.ImpactType,
                    StartDate = message.StartDate.ToString(DateFormat),
                    EndDate = message.EndDate.ToString(DateFormat),
                    DisplayStartDate = message.DisplayStartDate.ToString(DateFormat),
                    DisplayEndDate = message.DisplayEndDate.ToString(DateFormat),
                    Status = true
                };
            });
        }

        static object Ok(object content) => new { message = "success", errorCode = (string)null, content };

        static object Wrapped(object item) => new { content = new { content = item, message = "success", errorCode = (string)null } };

        static ApiError NotFound(string message) => new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", message });

        static ApiError Forbidden(string message) => new ApiError(HttpStatusCode.Forbidden, new { errorCode = "403", message });

        /// <summary>The caller, who must be the member the body names.</summary>
        static Member Own(Call call, string memberId)
        {
            var member = call.RequireMember();
            if (memberId != member.MemberId)
                throw Forbidden("Not your member id");
            return member;
        }

        static SocialPost Post(Call call, string postId, bool allowDeleted = false)
        {
            var post = call.Store.PostById(postId);
            if (post == null || !post.Published || (post.Deleted && !allowDeleted))
                throw NotFound("No such post");
            return post;
        }

        static SocialComment Comment(Call call, string commentId) =>
            call.Store.CommentById(commentId) ?? throw NotFound("No such comment");

        static bool NicknameTaken(ServerStore store, Member member, string nickname) =>
            !string.IsNullOrWhiteSpace(nickname) && store.Members.Any(m => m != member && string.Equals(m.Nickname, nickname.Trim(), StringComparison.OrdinalIgnoreCase));

        static string EncryptedId(Member member) => member.EncryptedMemberId ??= Guid.NewGuid().ToString("N");

        static EnProfile Profile(Member member) => new EnProfile
        {
            MemberId = member.MemberId,
            UserName = member.Nickname,
            MessageBoardUserName = member.Nickname,
            FirstName = member.FirstName,
            LastName = member.LastName,
            FullName = (member.FirstName + " " + member.LastName).Trim(),
            Salutation = member.Title,
            Email = member.Email,
            MobileNumber = member.MobileNumber,
            CountryCode = member.CountryCode,
            Language = member.Language,
            Points = member.Points,
            MemberIdEncryptedMB = EncryptedId(member),
            HasAvatar = member.SocialAvatar != null,
            AvatarVersion = member.SocialAvatarVersion.ToString()
        };

        static void Report(Call call, Member member, string ownerId, List<SocialReport> reports)
        {
            if (ownerId == member.MemberId)
                throw ApiError.Bad("OWN_ITEM", "You cannot report your own post or comment");
            if (reports.Any(r => r.MemberId == member.MemberId))
                throw ApiError.Bad("ALREADY_REPORTED", "You have already reported this");
            var reasonId = (int?)call.Body["reasonId"] ?? 0;
            if (!call.Store.ReportReasons.Any(r => r.Id == reasonId))
                throw ApiError.Bad("INVALID_REASON", "Choose a reason");
            reports.Add(new SocialReport { MemberId = member.MemberId, ReasonId = reasonId, ReasonContent = call.Str("reasonContent"), Date = DateTime.UtcNow });
        }

        /// <summary>My activity: the member's own posts and those they joined or commented on.</summary>
        static bool IsActivityOf(ServerStore store, SocialPost post, string memberId) =>
            post.OwnerId == memberId || post.Joiners.Contains(memberId) || store.Comments.Any(c => c.PostId == post.PostId && c.OwnerId == memberId && !c.Deleted);

        /// <summary>Someone else commented on a post of the member's activity since they last opened it.</summary>
        static bool HasBlueDot(ServerStore store, SocialPost post, string memberId)
        {
            post.ReadDates.TryGetValue(memberId, out var read);
            return store.Comments.Any(c => c.PostId == post.PostId && c.OwnerId != memberId && !c.Deleted && c.CreatedDate > read);
        }

        static IEnumerable<SocialAsset> AssetsOf(ServerStore store, string itemId) =>
            store.Assets.Where(a => a.ItemId == itemId).OrderBy(a => a.Index);

        static string AssetUrl(SocialAsset asset) => "/api/assets/" + asset.PublicId + "/stream";

        static List<EnAsset> Assets(ServerStore store, string itemId) =>
            AssetsOf(store, itemId).Select(a => new EnAsset { AssetId = a.Id, PublicId = a.PublicId, MimeType = a.MimeType, Url = AssetUrl(a) }).ToList();

        static List<EnUserReport> Reports(List<SocialReport> reports) =>
            reports.Select(r => new EnUserReport { MemberId = r.MemberId, ReasonId = r.ReasonId.ToString(), ReportedDate = r.Date.ToString(DateFormat) }).ToList();

        /// <summary>A post as the member sees it.</summary>
        static EnMessageItem Item(ServerStore store, SocialPost post, Member viewer)
        {
            var owner = store.MemberById(post.OwnerId);
            var assets = Assets(store, post.PostId);
            return new EnMessageItem
            {
                Id = post.PostId,
                PostId = post.PostId,
                OwnerId = post.OwnerId,
                UserName = owner?.Nickname,
                PostOwnerName = owner?.Nickname,
                MemberIdEncryptedMB = owner == null ? null : EncryptedId(owner),
                OwnerHasAvatar = owner?.SocialAvatar != null,
                IsGuestPost = true,
                GuestPost = true,
                PropertyId = post.PropertyId,
                ContentPost = post.Content,
                UtcCreatedAt = post.CreatedDate,
                CreatedAt = post.CreatedDate,
                UtcLastActivityDate = post.LastActivityDate,
                LastActivityDate = post.LastActivityDate.ToString(DateFormat),
                AllowUserJoin = post.AllowUserJoin,
                IsJoined = post.Joiners.Contains(viewer.MemberId),
                TotalOfJoin = post.Joiners.Count,
                IsPin = post.IsPin,
                Comments = store.Comments.Count(c => c.PostId == post.PostId && !c.Deleted),
                IsRead = post.ReadDates.ContainsKey(viewer.MemberId),
                IsBlueDot = IsActivityOf(store, post, viewer.MemberId) && HasBlueDot(store, post, viewer.MemberId),
                UserMute = post.Mutes.Select(m => new EnUserMute { MemberId = m }).ToList(),
                UserReports = Reports(post.Reports),
                Assets = assets,
                HasAssets = assets.Count > 0,
                Deleted = post.Deleted,
                IsDelete = post.Deleted
            };
        }

        internal static EnMessageComment CommentItem(ServerStore store, SocialComment comment)
        {
            var owner = store.MemberById(comment.OwnerId);
            var assets = Assets(store, comment.CommentId);
            return new EnMessageComment
            {
                CommentId = comment.CommentId,
                PostId = comment.PostId,
                OwnerId = comment.OwnerId,
                UserName = owner?.Nickname,
                MemberIdEncryptedMB = owner == null ? null : EncryptedId(owner),
                PropertyId = comment.PropertyId,
                ContentPost = comment.Content,
                UtcCreatedAt = comment.CreatedDate,
                CreatedAt = comment.CreatedDate,
                LocalTempId = comment.LocalTempId,
                HasAssets = assets.Count > 0 ? "true" : "false",
                Assets = assets,
                UserReports = Reports(comment.Reports),
                IsGuestPost = true
            };
        }

        /// <summary>Multipart uploads (read as bytes, which the gateway's text body would spoil).</summary>
        static async Task Upload(HttpContext http, ServerStore store, string field, Func<Member, IFormFile, byte[], object> handler)
        {
            var auth = http.Request.Headers["Authorization"].FirstOrDefault();
            Member member;
            lock (store)
                member = auth != null && auth.StartsWith("Bearer ") ? store.MemberByToken(auth.Substring(7)) : null;
            if (member == null)
            {
                await Gateway.Write(http, HttpStatusCode.Unauthorized, new { errorCode = "401", errorMessage = "Unauthorized" });
                return;
            }
            var file = http.Request.HasFormContentType ? (await http.Request.ReadFormAsync()).Files.GetFile(field) : null;
            if (file == null || file.Length == 0)
            {
                await Gateway.Write(http, HttpStatusCode.BadRequest, new { errorCode = "NO_FILE", errorMessage = "No image in the request" });
                return;
            }
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                await file.CopyToAsync(stream);
                bytes = stream.ToArray();
            }
            object result;
            try
            {
                lock (store)
                    result = handler(member, file, bytes);
            }
            catch (ApiError error)
            {
                await Gateway.Write(http, error.Status, error.Body);
                return;
            }
            await Gateway.Write(http, HttpStatusCode.OK, result);
        }

        // ---- Enquiries ----

        static int OpenTickets(ServerStore store, Member member, string propertyId, string roomNumber) =>
            store.Tickets.Count(t => t.MemberId == member.MemberId && t.PropertyId == propertyId && t.RoomNumber == roomNumber && t.Status != ServiceRequestStatus.CLOSED);

        /// <summary>The enquiry, which only its guest (or the staff member on it) may see.</summary>
        static EnquiryTicket TicketOf(Call call, Member member, string ticketId)
        {
            var ticket = call.Store.TicketById(ticketId) ?? throw NotFound("No such enquiry");
            if (!Participants(ticket).Contains(member.MemberId))
                throw Forbidden("Not your enquiry");
            return ticket;
        }

        public static List<string> Participants(EnquiryTicket ticket) =>
            new[] { ticket.MemberId, ticket.StaffId }.Where(id => !string.IsNullOrEmpty(id)).ToList();

        static int UnreadCount(ServerStore store, EnquiryTicket ticket, string memberId) =>
            store.ChatMessages.Count(m => m.TicketId == ticket.TicketId && m.UserId != memberId && !m.ReadBy.Contains(memberId));

        static ApiCheckNewMessageResponse Unread(ServerStore store, Member member, string propertyId)
        {
            var tickets = store.Tickets.Where(t => t.MemberId == member.MemberId && (propertyId == null || t.PropertyId == propertyId))
                .Select(t => new ApiCheckNewMessageResponse.NewMessageTicket { TicketId = t.TicketId, MessageUnread = UnreadCount(store, t, member.MemberId) })
                .Where(t => t.MessageUnread > 0).ToList();
            return new ApiCheckNewMessageResponse { hasMessageUnread = tickets.Count > 0, ListNewMessageTickets = tickets };
        }

        static EnServiceRequest Ticket(ServerStore store, EnquiryTicket ticket, Member member) => new EnServiceRequest
        {
            Id = ticket.TicketId,
            MsgCount = store.ChatMessages.Count(m => m.TicketId == ticket.TicketId),
            ticketName = ticket.Title,
            Title = ticket.Title,
            PropertyId = ticket.PropertyId,
            ConversationInited = ticket.ConversationInited,
            HaveNewMessage = UnreadCount(store, ticket, member.MemberId) > 0,
            CategoryName = ticket.CategoryName,
            CreateDate = ticket.CreateDate,
            Description = ticket.Description,
            GuestName = (member.FirstName + " " + member.LastName).Trim(),
            ResolvedDate = ticket.ResolvedDate,
            RoomNumber = ticket.RoomNumber,
            Status = ticket.Status,
            ListGuardsAssign = string.IsNullOrEmpty(ticket.StaffId) ? null
                : new List<EnGuardAssign> { new EnGuardAssign { userName = ticket.StaffId, DisplayName = ticket.StaffName, TicketId = ticket.TicketId, GuardType = GuardType.PIC } }
        };

        public static EnMessage ToEnMessage(ChatMessage message) => new EnMessage
        {
            Id = message.Id,
            VerifyId = message.VerifyId,
            TicketId = message.TicketId,
            PropertyId = message.PropertyId,
            UserId = message.UserId,
            UserName = message.UserName,
            FullName = message.FullName,
            Body = message.Body,
            MessageType = message.MessageType,
            Time = message.CreatedDate
        };
    }
}

// Stand-in for the app's backend: what the social wall, the enquiries (tickets) with their chat and
// the planned messages keep, as part of the in-memory store.
using System;
using System.Collections.Generic;
using System.Linq;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using Newtonsoft.Json;

namespace DalvirenServer
{
    public partial class ServerStore
    {
        public List<SocialPost> Posts { get; set; } = new List<SocialPost>();
        public List<SocialComment> Comments { get; set; } = new List<SocialComment>();
        public List<ReportReason> ReportReasons { get; set; } = new List<ReportReason>();
        [JsonIgnore]
        public List<SocialAsset> Assets { get; } = new List<SocialAsset>();

        public List<EnServiceRequestCategory> EnquiryCategories { get; set; } = new List<EnServiceRequestCategory>();
        /// <summary>How many enquiries a room may have open at once.</summary>
        public int MaxOpenEnquiries { get; set; } = 3;
        public List<EnquiryTicket> Tickets { get; set; } = new List<EnquiryTicket>();
        public List<ChatMessage> ChatMessages { get; set; } = new List<ChatMessage>();
        /// <summary>Push notifications asked for chat users who were offline.</summary>
        [JsonIgnore]
        public List<EnSendNotificationRequest> ChatNotifications { get; } = new List<EnSendNotificationRequest>();

        public List<PlannedMessage> PlannedMessages { get; set; } = new List<PlannedMessage>();

        public SocialPost PostById(string postId) => Posts.FirstOrDefault(p => p.PostId == postId);

        public SocialComment CommentById(string commentId) => Comments.FirstOrDefault(c => c.CommentId == commentId && !c.Deleted);

        public EnquiryTicket TicketById(string ticketId) => Tickets.FirstOrDefault(t => t.TicketId == ticketId);
    }

    public partial class Member
    {
        /// <summary>The name shown on the social wall and in chats (set by the member).</summary>
        public string Nickname { get; set; }
        /// <summary>The opaque id the social wall knows the member by.</summary>
        public string EncryptedMemberId { get; set; }
        public int SocialAvatarVersion { get; set; }
        [JsonIgnore]
        public byte[] SocialAvatar { get; set; }
    }

    public class SocialReport
    {
        public string MemberId { get; set; }
        public int ReasonId { get; set; }
        public string ReasonContent { get; set; }
        public DateTime Date { get; set; }
    }

    public class SocialPost
    {
        public string PostId { get; set; }
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string Content { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime LastActivityDate { get; set; }
        /// <summary>False between "create" and "complete" (while its images upload).</summary>
        public bool Published { get; set; } = true;
        public bool Deleted { get; set; }
        public bool IsPin { get; set; }
        /// <summary>An event: other guests may join it.</summary>
        public bool AllowUserJoin { get; set; }
        public List<string> Joiners { get; set; } = new List<string>();
        public List<string> Mutes { get; set; } = new List<string>();
        public List<string> NotificationMutes { get; set; } = new List<string>();
        public List<SocialReport> Reports { get; set; } = new List<SocialReport>();
        /// <summary>When each member last opened the post (its detail).</summary>
        public Dictionary<string, DateTime> ReadDates { get; set; } = new Dictionary<string, DateTime>();
    }

    public class SocialComment
    {
        public string CommentId { get; set; }
        public string PostId { get; set; }
        public string OwnerId { get; set; }
        public string PropertyId { get; set; }
        public string Content { get; set; }
        public DateTime CreatedDate { get; set; }
        public string LocalTempId { get; set; }
        public bool Deleted { get; set; }
        public List<SocialReport> Reports { get; set; } = new List<SocialReport>();
    }

    /// <summary>An image uploaded for a post or a comment (ItemId), served back by its PublicId.</summary>
    public class SocialAsset
    {
        public string Id { get; set; }
        public string PublicId { get; set; }
        public string ItemId { get; set; }
        public int Index { get; set; }
        public string MimeType { get; set; }
        public byte[] Bytes { get; set; }
    }

    /// <summary>An enquiry a guest opened with the property, and the conversation on it.</summary>
    public class EnquiryTicket
    {
        public string TicketId { get; set; }
        public string MemberId { get; set; }
        public string PropertyId { get; set; }
        public string ReservationId { get; set; }
        public string RoomNumber { get; set; }
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public ServiceRequestStatus Status { get; set; }
        public bool ConversationInited { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime? ResolvedDate { get; set; }
        /// <summary>The property's staff member on the enquiry, if one has picked it up.</summary>
        public string StaffId { get; set; }
        public string StaffName { get; set; }
    }

    public class ChatMessage
    {
        public string Id { get; set; }
        public string VerifyId { get; set; }
        public string TicketId { get; set; }
        public string PropertyId { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string FullName { get; set; }
        public string Body { get; set; }
        public EnMessageType MessageType { get; set; }
        public DateTime CreatedDate { get; set; }
        public List<string> ReadBy { get; set; } = new List<string>();
    }

    /// <summary>An announcement shown in the app between its display dates (to guests of the given properties, or to all).</summary>
    public class PlannedMessage
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ShortDescription { get; set; }
        public string Url { get; set; }
        public PlannedMessageType MessageType { get; set; }
        public string ImpactType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime DisplayStartDate { get; set; }
        public DateTime DisplayEndDate { get; set; }
        public List<string> PropertyCodes { get; set; } = new List<string>();
    }
}

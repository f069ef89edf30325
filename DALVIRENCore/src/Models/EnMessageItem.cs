/*
 * Models a message board post or comment read by DataContract key names, with false, zero and null
 * values left out when written, plus client-side state. It builds display text from the data: a
 * relative age, comment and join counts, a short title and a deleted-by label. It checks reports
 * and mutes against the signed-in member's profile, which is read from AppSingletonHelper on every
 * access. A System.Timers timer advances a progress counter that raises OnProgressChanged between
 * StartProcess and StopProcess. Paging state keeps the first and last loaded comment ids. Several
 * members are aliases: NumberOfJoinedGuest for TotalOfJoin, NumberOfComments for Comments, and
 * Status for messageStatus.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Services.SocialWall;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Timers;
using MessageObmenex = DALVIREN.Core.Models.MessageObmenex;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnMessageItem
    {
        /// <summary>
        /// Leaves every member at its default. The subclass constructors that copy fields from
        /// another item chain to this one implicitly.
        /// </summary>
        public EnMessageItem() { }
        /// <summary>
        /// Sets the backing fields directly. The joined-guest count goes through the
        /// NumberOfJoinedGuest property, so it lands in TotalOfJoin.
        /// </summary>
        public EnMessageItem(string userName, string contentPost, DateTime timeDuration, int numberOfJoinedGuest, int numberOfComment, MessageStatus messageStatus = MessageStatus.Normal)
        {
            UserName = userName;
            ContentPost = contentPost;
            NumberOfJoinedGuest = numberOfJoinedGuest;
            NumberOfComments = numberOfComment;
            // Only TimeDuration reads this field. The Duration text is computed from UtcCreatedAt,
            // so the DateTime passed here does not affect it.
            this.timeDuration = timeDuration;
            this.messageStatus = messageStatus;
        }

        #region DataMember

        /// <summary>
        /// Deleted and IsDelete are separate server flags; IsPostDeleted and GetStringDeletedBy
        /// treat either one as deleted.
        /// </summary>
        [DataMember(Name = "deleted", EmitDefaultValue = false)]
        public bool Deleted { get; set; }

        [DataMember(Name = "isDelete", EmitDefaultValue = false)]
        public bool IsDelete { get; set; }

        [DataMember(Name = "isDeletedByGuard", EmitDefaultValue = false)]
        public bool IsDeletedByGuard { get; set; }

        [DataMember(Name = "deletedDate", EmitDefaultValue = false)]
        public string DeletedDate { get; set; }

        [DataMember(Name = "lastReportedDate", EmitDefaultValue = false)]
        public string LastReportedDate { get; set; }

        [DataMember(Name = "postId", EmitDefaultValue = false)]
        public string PostId { get; set; }

        [DataMember(Name = "ownerId", EmitDefaultValue = false)]
        public string OwnerId { get; set; }

        [DataMember(Name = "postOwnerName", EmitDefaultValue = false)]
        public string PostOwnerName { get; set; }

        /// <summary>
        /// This member and the two flags below carry no DataMember attribute, so DataContract
        /// serialization skips them and they hold client-side state only.
        /// </summary>
        public int ImageCount { get; set; }

        public bool IsSeen { get; set; }
        public bool IsShowedLoading { get; set; }

        /// <summary>
        /// Evaluated on each access. It is null when the singleton, its user data or the profile is
        /// missing, and every current-user check below depends on it.
        /// </summary>
        protected MessageObmenex.EnProfile ObmenexUser { get { return AppSingletonHelper.Current?.ObmenexUserData?.ProfileDto; } }

        /// <summary>
        /// False when OwnerId is null. With no profile, OwnerId.Equals(null) is also false. The
        /// comparison is exact and case-sensitive.
        /// </summary>
        public bool CurrentUserIsPostOwner() => OwnerId?.Equals(ObmenexUser?.MemberId) ?? false;

        [DataMember(Name = "memberIdEncryptedMB", EmitDefaultValue = false)]
        public string MemberIdEncryptedMB { get; set; }

        [DataMember(Name = "userName", EmitDefaultValue = false)]
        public string UserName { get; set; }

        [DataMember(Name = "isGuestPost", EmitDefaultValue = false)]
        public bool IsGuestPost { get; set; }

        [DataMember(Name = "hasAssets", EmitDefaultValue = false)]
        public bool HasAssets { get; set; }

        /// <summary>
        /// Each read asks SocialWallService for the URL built from MemberIdEncryptedMB, so it
        /// follows any change to that id.
        /// </summary>
        public string AvatarUrl
        {
            get => SocialWallService.GetAvatarUrlByEncryptedId(MemberIdEncryptedMB);
            // A set value is not kept; reads always compute the URL.
            set { }
        }

        [DataMember(Name = "guestPost", EmitDefaultValue = false)]
        public bool GuestPost { get; set; }

        [DataMember(Name = "propertyId", EmitDefaultValue = false)]
        public string PropertyId { get; set; }

        [DataMember(Name = "ownerHasAvatar", EmitDefaultValue = false)]
        public bool OwnerHasAvatar { get; set; }

        /// <summary>
        /// Mapped from "createdDate" and used for the relative age text. The separate CreatedAt
        /// below comes from "createdAt" and only feeds GetCreatedDate.
        /// </summary>
        [DataMember(Name = "createdDate", EmitDefaultValue = false)]
        public DateTime? UtcCreatedAt { get; set; }

        [DataMember(Name = "createdAt", EmitDefaultValue = false)]
        public DateTime? CreatedAt { get; set; }

        [DataMember(Name = "modifiedDate", EmitDefaultValue = false)]
        public DateTime? UtcLastActivityDate { get; set; }

        [DataMember(Name = "content", EmitDefaultValue = false)]
        public string ContentPost { get; set; }

        [DataMember(Name = "allowUserJoin", EmitDefaultValue = false)]
        public bool AllowUserJoin { get; set; }

        [DataMember(Name = "isJoined", EmitDefaultValue = false)]
        public bool IsJoined { get; set; }

        [DataMember(Name = "isPin", EmitDefaultValue = false)]
        public bool IsPin { get; set; }

        [DataMember(Name = "pinDate", EmitDefaultValue = false)]
        public DateTime? PinDate { get; set; }

        [DataMember(Name = "isGuard", EmitDefaultValue = false)]
        public bool IsGuard { get; set; }

        [DataMember(Name = "totalOfJoin", EmitDefaultValue = false)]
        public int TotalOfJoin { get; set; }

        [DataMember(Name = "_id", EmitDefaultValue = false)]
        public string Id { get; set; }

        /// <summary>
        /// Kept as a string. IsComment treats a null or empty value as marking a comment rather
        /// than a post.
        /// </summary>
        [DataMember(Name = "lastActivityDate", EmitDefaultValue = false)]
        public string LastActivityDate { get; set; }

        [DataMember(Name = "isRead", EmitDefaultValue = false)]
        public bool IsRead { get; set; }

        [DataMember(Name = "isBlueDot", EmitDefaultValue = false)]
        public bool IsBlueDot { get; set; }

        [DataMember(Name = "comments", EmitDefaultValue = false)]
        public long Comments { get; set; }

        [DataMember(Name = "isReviewed", EmitDefaultValue = false)]
        public bool IsReviewed { get; set; }

        [DataMember(Name = "reviewBy", EmitDefaultValue = false)]
        public string ReviewBy { get; set; }

        [DataMember(Name = "isReviewedForDeletedItem", EmitDefaultValue = false)]
        public bool IsReviewedForDeletedItem { get; set; }

        [DataMember(Name = "reviewByForDeletedItem", EmitDefaultValue = false)]
        public string ReviewByForDeletedItem { get; set; }

        [DataMember(Name = "memberId", EmitDefaultValue = false)]
        public string MemberId { get; set; }

        [DataMember(Name = "reasonId", EmitDefaultValue = false)]
        public int ReasonId { get; set; }

        [DataMember(Name = "reasonContent", EmitDefaultValue = false)]
        public string ReasonContent { get; set; }

        [DataMember(Name = "deleteReasonContent", EmitDefaultValue = false)]
        public string DeleteReasonContent { get; set; }

        [DataMember(Name = "reportedDate", EmitDefaultValue = false)]
        public DateTime? ReportedDate { get; set; }

        [DataMember(Name = "userRelationship", EmitDefaultValue = false)]
        public List<EnUserRelationship> UserRelationship { get; set; }

        [DataMember(Name = "userReports", EmitDefaultValue = false)]
        public List<EnUserReport> UserReports { get; set; }

        [DataMember(Name = "userMute", EmitDefaultValue = false)]
        public List<EnUserMute> UserMute { get; set; }

        [DataMember(Name = "assets", EmitDefaultValue = false)]
        public List<EnAsset> Assets { get; set; }

        /// <summary>
        /// The getter recomputes from UtcCreatedAt on every read, so serialization writes freshly
        /// computed text and a value given to the setter is not what the next read returns.
        /// </summary>
        [DataMember(Name = "duration", EmitDefaultValue = false)]
        public string Duration { get { return GetStringTimeDuration(); } set { duration = value; } }

        public int NumberOfJoinedGuest { get { return TotalOfJoin; } set { TotalOfJoin = value; } }
        public long NumberOfComments { get { return Comments; } set { Comments = value; } }

        #endregion

        public DateTime TimeDuration { get { return timeDuration; } set { timeDuration = value; } }
        public List<string> ContentImages { get { return contentImages; } set { contentImages = value; } }

        #region Method
        /// <summary>
        /// Parses the argument, not the LastActivityDate property, against a fixed UTC pattern with
        /// milliseconds and a trailing Z. Any parse exception is swallowed, and the current local
        /// time is returned instead.
        /// </summary>
        public DateTime getLastActivityDate(string date)
        {
            DateTime result = DateTime.Now;
            try
            {
                result = CommonUtility.GetDateTimeFromFormattedString(date, "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fff'Z'");
            }
            catch (Exception) { }
            return result;
        }

        /// <summary>
        /// A null CreatedAt gives an empty string. Otherwise the date is formatted with the current
        /// culture's default DateTime format.
        /// </summary>
        public string GetCreatedDate()
        {
            return CreatedAt.ToString();
        }

        public string GetReportedDate()
        {
            return ReportedDate.ToString();
        }

        /// <summary>
        /// Content longer than 20 characters is cut to its first 20 plus "...", so 25 characters
        /// become 23. Content of 20 characters or fewer comes back whole, and null or empty content
        /// gives an empty string.
        /// </summary>
        public string GetTitleByLangCode()
        {
            if (string.IsNullOrEmpty(ContentPost))
                return string.Empty;

            var contentLength = ContentPost.Length;
            if (contentLength > 20)
            {
                return ContentPost.Substring(0, 20) + "...";
            }
            else
            {
                if (contentLength > 30)
                {
                    return ContentPost.Substring(0, 30) + "...";
                }
            }
            return ContentPost;
        }

        /// <summary>
        /// Comments answer with Id and posts with PostId, following IsComment.
        /// </summary>
        public string GetIdOfPostOrComment() => IsComment() ? Id : PostId;

        public bool IsComment() => string.IsNullOrEmpty(LastActivityDate);

        public string GetDeletedDate()
        {
            return DeletedDate;
        }

        /// <summary>
        /// Only the owner-deletion flags are checked here; IsDeletedByGuard does not change the
        /// result.
        /// </summary>
        public string GetStringDeletedBy()
        {
            if (IsDelete || Deleted)
            {
                return "DeletedByOwner";
            }

            return "";
        }

        /// <summary>
        /// CurrentUserIsReported
        /// </summary>
        /// <returns></returns>
        public bool IsReportedByCurrentUser()
        {
            // A true JustHaveBeenReported answers yes without looking at UserReports.
            if (JustHaveBeenReported)
                return true;

            if (UserReports?.Count > 0)
            {
                var memberId = ObmenexUser?.MemberId ?? string.Empty;
                // Matches by exact, case-sensitive MemberId. Null entries and entries with a null
                // MemberId never match, because the null-conditional chain yields null rather than
                // true.
                var index = UserReports?.FindIndex(obj => obj?.MemberId?.Equals(memberId) == true);
                if (index > -1)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// CurrentUserIsMuted
        /// </summary>
        /// <returns></returns>
        public bool IsMutedByCurrentUser()
        {
            if (UserMute?.Count > 0)
            {
                var memberId = ObmenexUser?.MemberId ?? string.Empty;
                // Same exact MemberId match as the report check, applied to UserMute. There is no
                // local override flag for mutes.
                var index = UserMute?.FindIndex(obj => obj?.MemberId?.Equals(memberId) == true);
                if (index > -1)
                    return true;
            }

            return false;
        }

        public bool IsPostDeleted() => Deleted || IsDelete;

        public string StringReported()
        {
            return "Reported";
        }

        /// <summary>
        /// Returns the computed Duration text, or an empty string if it is null.
        /// </summary>
        public string StringDuration()
        {
            if (!string.IsNullOrEmpty(Duration))
                if (Duration.Equals("Just now"))
                    return "Just now";
            return Duration ?? "";
        }

        /// <summary>
        /// The checks run in order and the first match wins. A different calendar year gives the
        /// difference in years, even for spans of a few days across a new year. Otherwise 7 or more
        /// whole days give whole weeks (20 days gives "2w"), 1 to 6 days give "Nd", then whole
        /// hours give "Nh", and more than 4 minutes gives "Nm". Anything shorter, including a
        /// creation time in the future, gives "Just now".
        /// </summary>
        public string GetStringTimeDuration()
        {
            DateTime utcNow = DateTime.UtcNow;
            DateTime dateCreated = UtcCreatedAt != null ? UtcCreatedAt.Value : DateTime.Now;
            TimeSpan timespan = utcNow - dateCreated;
            // 1-> Years, 2-> Weeks (7d = 1w), 3-> Day, 4-> |Hour, 5-> Minutes, 6-> |Just Now
            if (utcNow.Year != dateCreated.Year)
            {// if year != currentYear
                int Years = utcNow.Year - dateCreated.Year;
                return Years.ToString() + "y";
            }
            int days = timespan.Days;
            if (days > 6)
            {
                int Weeks = days / 7;
                return Weeks.ToString() + "w";
            }
            if (days >= 1)
            {
                return days.ToString() + "d";
            }
            int Hour = timespan.Hours;
            if (Hour >= 1)
            {
                return Hour.ToString() + "h";
            }
            int Minutes = timespan.Minutes;
            if (Minutes > 4)
            {
                return Minutes.ToString() + "m";
            }
            return "Just now";
        }

        /// <summary>
        /// A numberOfComments of -1 means "use Comments". The number leads the text, for example
        /// "1 Comment", "12 Comments", "99+ Comments" in a post cell, "2k Comments"; values of
        /// 100000 or more show as "99k".
        /// </summary>
        public string GetStringNumberOfComments(int numberOfComments = -1, bool isPostCell = false)
        {
            long number = Comments;
            // Any value other than -1 replaces Comments, so a real count of -1 cannot be passed
            // through this parameter.
            if (numberOfComments != -1)
                number = numberOfComments;
            if (number < 1000)
            {
                if (number == 1 || number == 0)
                    return string.Format("{0} Comment", number);
                else
                    if (isPostCell && number >= 100)
                    return string.Format("{0} Comments", "99+");
                else
                {
                    // Negative counts that reach this branch are shown as zero: -5 gives "0
                    // Comments". Outside a post cell, 100 to 999 appear as the plain number.
                    if (number < 0) number = 0;
                    return string.Format("{0} Comments", number);
                }
            }
            if (number == 1000)
                return string.Format("{0} Comments", "1k");
            else
                if (number > 1000 && number < 100000)
                return string.Format("{0} Comments", (number / 1000) + "k");
            return string.Format("{0} Comments", "99k");
        }

        public string GetStringNumberOfJoined()
        {
            // Values up to 99 are printed as is, including negative ones such as "-1 Joined". 100
            // or more gives "99+ Joined".
            var numberOfJoined = (TotalOfJoin <= 99)
                ? TotalOfJoin.ToString() //int to string
                : "99+";
            return string.Format("{0} Joined", numberOfJoined);
        }
        #endregion

        #region NotDataMember
        /// <summary>
        /// StringEnumConverter makes Json.NET write the names "All" and "You", which are also the
        /// EnumMember values.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public enum MessageTab
        {
            [EnumMember(Value = nameof(All))]
            All,
            [EnumMember(Value = nameof(You))]
            You
        }

        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread, so OnProgressChanged can
        /// fire away from the thread that called StartProcess.
        /// </summary>
        protected Timer Timer;
        public PostStatus PostStatus;

        public MessageStatus Status { get { return messageStatus; } set => messageStatus = value; }

        [JsonIgnore]
        public bool IsUploadedItem { get; set; }

        private string duration;
        private DateTime timeDuration;
        private List<string> contentImages;
        private MessageStatus messageStatus;

        /// <summary>
        /// Both image lists start empty rather than null, so callers can add to them without
        /// creating them first.
        /// </summary>
        public List<EnImagePost> ListPostImage = new List<EnImagePost>();
        public List<EnImagePost> LocalImage = new List<EnImagePost>();

        public bool IsCurrentUserJoinedThisPost()
        {
            return IsJoined;
        }

        public bool IsExpandedImages = false;
        public long ReasonCount = 0;

        public bool JustHaveBeenReported = false;

        #region Progress
        /// <summary>
        /// This is the ceiling for the progress counter. With the default of 0, the first tick
        /// pushes the counter to 100 and then clamps it back to 0 and stops the timer.
        /// </summary>
        public int MaxProgress = 0;

        public event Action<int> OnProgressChanged;

        private int currentProcess;

        public int CurrentProcess
        {
            get => currentProcess;
            // The event is raised only when the value actually changes, so setting the same number
            // twice notifies once.
            set
            {
                if (currentProcess != value)
                {
                    currentProcess = value;
                    OnProgressChanged?.Invoke(currentProcess);
                }
            }
        }

        /// <summary>
        /// Resets the counter to 0, which notifies listeners if the value was not already 0. The
        /// timer is created on the first call only and reused after that. Each 100 ms tick adds
        /// 100. With a MaxProgress of 450, listeners see 100, 200, 300, 400 and 500, then 450 once
        /// the value is clamped and the timer stops.
        /// </summary>
        public void StartProcess()
        {
            CurrentProcess = 0;
            if (Timer == null)
            {
                Timer = new Timer(interval: 100); // 100ms
                Timer.Elapsed += (_, __) =>
                {
                    //Update Progress
                    CurrentProcess += 100;
                    if (CurrentProcess >= MaxProgress)
                    {
                        CurrentProcess = MaxProgress;//Limit large than MaxProgress
                        Timer?.Stop();
                    }
                };
            }
            Timer.Start();
        }

        /// <summary>
        /// Drops every subscriber as well as stopping the timer, so listeners must subscribe again
        /// before the next StartProcess if they want updates. The timer object is kept for reuse.
        /// </summary>
        public void StopProcess()
        {
            OnProgressChanged = null;
            Timer?.Stop();
        }
        #endregion

        #region Refresh-Loadmore Comments
        public int NumberOfLoadingTime { get; set; }

        /// <summary>
        /// Recorded first comment id to avoid loading duplicated comments
        /// </summary>
        public string PreLoadedFirstCommentId { get; set; }

        /// <summary>
        /// Used to load more old comments and avoid duplicated loading
        /// </summary>
        public string PreLoadedLastCommentId { get; set; }

        /// <summary>
        /// Sets all three paging values together so the first id, last id and load count stay in
        /// step.
        /// </summary>
        public void UpdateFirstLastCommentIds(string firstCommentId, string lastCommentId, int numberOfLoadingTime)
        {
            PreLoadedFirstCommentId = firstCommentId;
            PreLoadedLastCommentId = lastCommentId;
            NumberOfLoadingTime = numberOfLoadingTime;
        }
        #endregion

        public string GetStringReplyTo() => string.Format("InReplyTo", PostOwnerName);

        public int DeletingReasonId { get; set; }

        public string ReportingReasonId { get; set; }
        #endregion
    }
}

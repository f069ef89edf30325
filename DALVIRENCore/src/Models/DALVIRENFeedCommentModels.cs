/*
 * Data shapes for comment, joiner, report-reason and asset responses, read with Newtonsoft. Most
 * responses nest the payload under repeated content keys, so one wrapper class per level leads to
 * the real item. For example, DALVIRENFeedComments.Content.Content holds the EnListCommentOfMB
 * page of comments. EnMessageComment extends EnMessageItem and can be built from an
 * EnMessageBoardPosting by copying shared fields; EnMessageCommentPosting reuses that constructor.
 * Some types bind through DataMember names and others through JsonProperty, and Newtonsoft honors
 * both.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models
{
    //============================GetComments============================
    public class DALVIRENFeedComments
    {
        [JsonProperty("content")]
        public TempContent Content { get; set; }
    }

    /// <summary>
    /// Wrapper chain content, then content, then EnMessageComment for a single-comment reply. If
    /// any level is missing in the JSON, the inner property stays null.
    /// </summary>
    public class ResponseCommentContent
    { 
        [JsonProperty("content")]
        public CommentOptionResponse Content { get; set; }
    }

    public class CommentOptionResponse {
        [JsonProperty("content")]
        public EnMessageComment Content { get; set; }
    }

    public class ResponseContent
    {
        [JsonProperty("content")]
        public PostOptionResponse Content { get; set; }
    }
    /// <summary>
    /// Unlike the other wrappers, this level also carries message and errorCode beside content, so
    /// an error reply can be read with the same shape.
    /// </summary>
    public class PostOptionResponse
    {
        [JsonProperty("content")]
        public EnMessageItem Content { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }
    }

    public class CreateCommentResponse {
        [JsonProperty("content")]
        public CommentResponseItem Content { get; set; }
    }

    public class CommentResponseItem {
       [JsonProperty("content")]
        public EnMessageComment Content { get; set; }
    }

    public class TempContent
    {
        [JsonProperty("content")]
        public EnListCommentOfMB Content { get; set; }
    }

    /// <summary>
    /// With DataContract present, Newtonsoft reads and writes only members marked DataMember, under
    /// the given names. EmitDefaultValue = false drops a zero Count, a false HasPreviousComment or
    /// a null list when writing.
    /// </summary>
    [DataContract]
    public class EnListCommentOfMB
    {
        [DataMember(Name = "count", EmitDefaultValue = false)]
        public int Count { get; set; }

        /// <summary>
        /// Null rather than empty when the items key is absent, so code that iterates it must check
        /// for null.
        /// </summary>
        [DataMember(Name = "items", EmitDefaultValue = false)]
        public List<EnMessageComment> EnMessageComments { get; set; }

        [DataMember(Name = "hasPreviousComment", EmitDefaultValue = false)]
        public bool HasPreviousComment { get; set; }

    }

    /// <summary>
    /// Inherits EnMessageItem's properties; the copying constructor below assigns several of them.
    /// </summary>
    [DataContract]
    public class EnMessageComment : EnMessageItem
    {
        EnMessageBoardPosting enMessageBoardPosting;

        [DataMember(Name = "_id", EmitDefaultValue = false)]
        public string CommentId { get; set; }

        [DataMember(Name = "hasAssets", EmitDefaultValue = false)]
        public string HasAssets { get; set; }

        [DataMember(Name = "localTempId", EmitDefaultValue = false)]
        public string LocalTempId {get; set;}

        [DataMember(Name = "propertyId", EmitDefaultValue = false)]
        public string PropertyId { get; set; }

        /// <summary>
        /// Has no DataMember, so in this DataContract class Newtonsoft neither reads nor writes it.
        /// It only holds state set in code and starts as false.
        /// </summary>
        public bool IsSeen { get; set; }


        public EnMessageComment() { }

        /// <summary>
        /// Copies the posting's ids, assets, content, timestamps and encrypted member id into the
        /// inherited properties; every other member keeps its default. A null argument throws
        /// NullReferenceException at the first read.
        /// </summary>
        public EnMessageComment(EnMessageBoardPosting enMessageBoardPosting)
        {
            Id = enMessageBoardPosting.Id;
            PostId = enMessageBoardPosting.PostId;
            Assets = enMessageBoardPosting.Assets;
            ContentPost = enMessageBoardPosting.ContentPost;
            ContentImages = enMessageBoardPosting.ContentImages;
            UtcCreatedAt = enMessageBoardPosting.UtcCreatedAt;
            LastActivityDate = enMessageBoardPosting.LastActivityDate;
            UtcLastActivityDate = enMessageBoardPosting.UtcLastActivityDate;
            MemberIdEncryptedMB = enMessageBoardPosting.MemberIdEncryptedMB;
        }

        //convert utcCreatedAt to date string with local time
        public string GetCommentCreatedDateString()
        {
            // A missing UtcCreatedAt falls back to the current local time, so today's date is
            // shown. ToLocalTime treats Utc and Unspecified kinds as UTC and shifts them by the
            // local offset: 23:30 UTC becomes the next day in a zone one hour ahead.
            // ToShortDateString then formats with the current culture and drops the time.
            var utcDate = UtcCreatedAt ?? DateTime.Now;
            var localTime = utcDate.ToLocalTime();
            return localTime.ToShortDateString();
        }
    
    }

    //============================Joining============================
    public class EnMessageJoiners
    {
        [JsonProperty("content")]
        public JoinersContent Content { get; set; }
    }
    public class JoinersContent
    {
        [JsonProperty("content")]
        public List<EnMessageJoiningUser> Joiners { get; set; }
    }

    [DataContract]
    public class EnMessageJoiningUser
    {
        /// <summary>
        /// MemberID is filled from the isJoined key. DataMember names decide binding, so changing
        /// this Name changes which JSON value lands here.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "isJoined")]
        public string MemberID { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "memberIdEncryptedMB")]
        public string MemberIdEncryptedMB { get; set; }

        [DataMember(EmitDefaultValue = false, Name = "userName")]
        public string UserName { get; set; }

        /// <summary>
        /// A public field rather than a property. DataMember works on fields, and the value is
        /// false when the key is absent.
        /// </summary>
        [DataMember(EmitDefaultValue = false, Name = "isGuard")]
        public bool IsGuard;


        public string GetUserName()
        {
            return UserName;
        }

        public bool GetIsGuard() {
            return IsGuard;
        }

        public string GetAvatarUrl()
        {
            // The URL comes entirely from SocialWallService, computed from MemberIdEncryptedMB as
            // it stands.
            return Core.Services.SocialWall.SocialWallService.GetAvatarUrlByEncryptedId(MemberIdEncryptedMB);
        }
    }

    public class EnMessageCommentPosting: EnMessageComment {
        public EnMessageCommentPosting(EnMessageBoardPosting enMessageBoardPosting): base (enMessageBoardPosting) { }
        public EnMessageCommentPosting() { }
    }

    //============================ Report this comment ============================
    public class ReportReasonOutPut
    {
        /// <summary>
        /// A public field with no attribute. This class has no DataContract, so Newtonsoft
        /// overwrites this default text when the response has a title key; otherwise the fixed text
        /// remains.
        /// </summary>
        public string Title = "What's wrong with this comment?";

		/// <summary>
		/// Typed as object so any JSON value fits. Newtonsoft stores objects and arrays as JToken
		/// values and primitives as boxed values, so callers must check the runtime type.
		/// </summary>
		[JsonProperty("message")]
		public Object Message { get; set; }

		[JsonProperty("errorCode")]
		public Object ErrorCode { get; set; }

		[JsonProperty("content")]
		public List<ReportReason> Reasons { get; set; }
    }
    public class ReportReason
	{
		[JsonProperty("id")]
		public int Id { get; set; }

		[JsonProperty("rationaleDescription")]
		public string RationaleDescription { get; set; }

		[JsonProperty("rationaleKey")]
		public string RationaleKey { get; set; }

		[JsonProperty("rationaleMultilanguageId")]
		public string RationaleMultilanguageId { get; set; }

		[JsonProperty("langCode")]
		public Object LangCode { get; set; }
	}

    public class EnTempAsset
    {
        [JsonProperty("_id")]
        public string Id { get; set; }

        [JsonProperty("hyperlink")]
        public string HyperLink { get; set; }

        [JsonProperty("publicId")]
        public string PublicId { get; set; }

        [JsonIgnore]
        public string FormattedId {
            // Built on each read from the configured chat host and PublicId. With host H and
            // PublicId abc, the result is H/api/assets/abc/stream; a null PublicId leaves that
            // segment empty. JsonIgnore keeps it out of serialized JSON.
            get{ 
                return string.Format("{0}/api/assets/{1}/stream",
                    Configurations.DalvirenConfig.ChatHost, PublicId);
            }
        }
    }
}

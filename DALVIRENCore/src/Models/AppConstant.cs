using System;
using Newtonsoft.Json;
using Xamarin.Essentials;
using DALVIREN.Core.Configurations;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace DALVIREN.Core.Models
{
    public enum DeletedItemType
    {
        Post,
        Comment,
        Reason
    }

    public enum MobileKeyStatusType
    {
        RequestForKey,
        ReadyForUnlock,
        // The key screens' names: the first two for the states above, the last two for Saflok keys.
        RequestMobileKey = RequestForKey,
        Unlocking = ReadyForUnlock,
        UnAvailable,
        KeyCreatedSuccessfully
    }

    /// <summary>
    /// StringEnumConverter writes these values as the EnumMember strings, for example "INPROGRESS",
    /// not as numbers.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ServiceRequestStatus
    {
        [EnumMember(Value = ("NEW"))]
        NEW,
        [EnumMember(Value = ("INPROGRESS"))]
        INPROGRESS,
        [EnumMember(Value = ("CLOSED"))]
        CLOSED,
        // The names the messaging screens use: a new request has no staff yet, a closed one is resolved.
        Pending = NEW,
        Resolved = CLOSED
    }

    public enum MobileKeyAction
    {
        AddOrUpdate,
        Remove
    }

    /// <summary>
    /// Serialized as the EnumMember text "PIC", "ONSHIFT" or "OFFSHIFT".
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GuardType
    {
        [EnumMember(Value = "PIC")]
        PIC,
        [EnumMember(Value = "ONSHIFT")]
        ONSHIFT,
        [EnumMember(Value = "OFFSHIFT")]
        OFFSHIFT
    }

    /// <summary>
    /// User Relationship with respective objects
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UserRelationship
    {
        [EnumMember(Value = "join")]
        Join,
        /// <summary>
        /// Unjoin follows Join and the members after it continue in order.
        /// </summary>
        [EnumMember(Value = "unjoin")]
        Unjoin,
        [EnumMember(Value = "comment")]
        Comment,
        [EnumMember(Value = "read")]
        Read,
        [EnumMember(Value = "none")]
        None,
        [EnumMember(Value = "owner")]
        Owner
    }

    /// <summary>
    /// Enum that represents a type of <see cref="DALVIRENMessage"/>
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum EnMessageType
    {
        [EnumMember(Value = ("Text"))]
        Text,
        [EnumMember(Value = ("Icon"))]
        Icon,
        [EnumMember(Value = ("Image"))]
        Image,
        [EnumMember(Value = ("Audio"))]
        Audio,
        [EnumMember(Value = ("Video"))]
        Video,
        [EnumMember(Value = ("Event"))]
        Event,
        // The name the chat list uses for an event line (someone joined, the request closed).
        ActionMessage = Event
    }

    /// <summary>
    /// Progress of a social post upload. UploadImageFail separates an image failure from a general
    /// Fail.
    /// </summary>
    public enum PostStatus
    {
        Inprocess,
        Done,
        Fail,
        UploadImageFail
    }

    public enum UploadStatus
    {
        None,
        Success,
        Error
    }
    /// <summary>
    /// Display state of a chat message in the list.
    /// </summary>
    public enum MessageStatus
    {
        Normal,
        Loading,
        InProcess,
        PostFailed
    }
}

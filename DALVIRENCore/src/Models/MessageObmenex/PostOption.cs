/*
 * Post and comment actions, plus report targets. ReportType's EnumMember values give lowercase
 * names to serializers that read them.
 */
using System.Runtime.Serialization;
namespace DALVIREN.Core.Models.MessageObmenex
{
    public enum PostOption
    {
        MutePostNotification,
        PinPost,
        Delete,
        Report,
        // The names the comment action dialog uses.
        MessageItem = Report,
        Deletemessage = Delete,
        Mutenotification = MutePostNotification
    }
    public enum ReportType
    {
        [EnumMember(Value = ("post"))]
        Post,
        [EnumMember(Value = ("comment"))]
        Comment,
        /// <summary>
        /// POST and Report_Comment carry no EnumMember attribute but share the values of Post and
        /// Comment.
        /// </summary>
        POST = Post,
        Report_Comment = Comment
    }
}

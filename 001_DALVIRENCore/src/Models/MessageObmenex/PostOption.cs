using System.Runtime.Serialization;
namespace DALVIREN.Core.Models.MessageObmenex
{
    /// <summary>
    /// Actions offered on a social post.
    /// </summary>
    public enum PostOption
    {
        MutePostNotification,
        PinPost,
        Delete,
        Report
    }
    /// <summary>
    /// The EnumMember strings "post" and "comment" only take effect with a converter that reads
    /// EnumMember.
    /// </summary>
    public enum ReportType
    {
        [EnumMember(Value = ("post"))]
        Post,
        [EnumMember(Value = ("comment"))]
        Comment
    }
}

/*
 * Declares the social wall calls for posts, comments, image and avatar uploads, joins, reports,
 * mutes and usernames. Every Task-returning call takes the token as its first argument.
 * GetAuthenticatedHttpClient instead returns an HttpClient directly and takes an isChatService
 * flag.
 */
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.MessageObmenex;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace DALVIREN.Core.Services.SocialWall
{
    /// <summary>
    /// Contract for community wall posts, comments, joins, mutes and usernames. Every call except
    /// the client getter returns a DalvirenResult.
    /// </summary>
    public interface ISocialWallService
    {
        HttpClient GetAuthenticatedHttpClient(bool isChatService);
        Task<DalvirenResult> CreatePostAsync(string token, EnMessageBoardPosting messageBoardPosting);
        /// <summary>
        /// The progress callback of two long values is required here, unlike UploadAvatarAsync's,
        /// which defaults to null.
        /// </summary>
        Task<DalvirenResult> UploadImagesAsync(string token, string imagePath, string postOrCommentId, int index, Action<long, long> UploadProgressChanged);
        Task<DalvirenResult> CreatePostComplete(string token, EnMessageBoardPosting messageBoardPosting);
        Task<DalvirenResult> GetPostAsync(string token, GetPostRequestInput inputRequest);
        Task<DalvirenResult> DeletePostAsync(string token, string postId, bool postDeactivate, string commentType);
        Task<DalvirenResult> GetCommentsByPostIdAsync(string token, GetCommentRequestInput inputRequest);
        Task<DalvirenResult> GetJoinersByPostIdAsync(string token, string postId, bool postDeactive);
        Task<DalvirenResult> GetReportReasonsAsync(string token, string postId);
        /// <summary>
        /// Deleting a comment and reporting a post or comment share one input type,
        /// DeletePostOrCommentInput.
        /// </summary>
        Task<DalvirenResult> DeleteCommentAsync(string token, DeletePostOrCommentInput inputRequest);
        Task<DalvirenResult> ReportPostOrCommentAsync(string token, DeletePostOrCommentInput inputRequest);
        Task<DalvirenResult> JoinOrUnJoinPostAsync(string token, JoinUnjoinInput inputRequest);
        /// <summary>
        /// Notification muting takes a userId and a bool, while MuteOrUnMutePostAsync takes a
        /// string action instead.
        /// </summary>
        Task<DalvirenResult> MuteOrUnMutePostNotificationAsync(string token, string userId, string postId, bool isMuted);
        Task<DalvirenResult> MuteOrUnMutePostAsync(string token, string postId, string action);
        Task<DalvirenResult> UsernameExistsAsync(string token, string memberId, string username);
        Task<DalvirenResult> UpdateUsernameAsync(string token, EnProfile profileObject);
        Task<DalvirenResult> CreateCommentAsync(string token, EnMessageComment commentItem);
        Task<DalvirenResult> CommentActionJava(string token, string postId, string commentId, string pmsResId, string username, string ownerId);
        Task<DalvirenResult> ConfirmUploadImageForComment(string token, string localTempId, string commentId);
        Task<DalvirenResult> GetPostDetailAsync(string token, string postId, string userId);
        /// <summary>
        /// The order here is encryptedId, username, memberId, but UsernameExistsAsync takes
        /// memberId before username. All are strings, so a swap still compiles.
        /// </summary>
        Task<DalvirenResult> UpdateUsernameEncryptedIdAsync(string token, string encryptedId, string username, string memberId);
        /// <summary>
        /// Takes the image as a byte array rather than a string, together with the user id.
        /// </summary>
        Task<DalvirenResult> UploadAvatarAsync(string token, byte[] imagePath, string userId, Action<long, long> UploadProgressChanged = null);
    }
}

/*
 * Holds the state behind a social feed screen: the user's own posts, all posts, the comments of
 * one selected post, its joiners and the report reasons. Each action goes through the resolved
 * social wall service, deserializes the JSON ResponseMessage with Newtonsoft.Json, patches the
 * local lists in place and then asks Interaction to reload the view. ViewType decides which post
 * list paging, refresh and comment counting act on, so callers set it before fetching. IsFetching
 * stops post and comment page loads from overlapping, and IsBusy is raised while each request
 * runs. The socket built in the constructor gets this instance as its callback target, so comments
 * it receives are merged into LstComments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.SocialWall;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using Newtonsoft.Json;
using TinyIoC;
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.SocialPost
{
    /// <summary>
    /// Implements the socket callback interface, so the methods in the Socket region are both
    /// called by the view (to emit events) and called back by the socket (connection events and
    /// received comments).
    /// </summary>
    public class HomeFeedViewModel : BaseViewModel<LangSocialWall>, ISocialWallSocketInteraction
    {
        #region Member Variable

        /// <summary>
        /// Backing field for ViewType; the constructor starts it at AllPost.
        /// </summary>
        private FeedType viewType;
        /// <summary>
        /// View callbacks for reloads, success and errors; can be swapped with UpdateInteraction,
        /// and every use goes through ?. so a null value just skips the view update.
        /// </summary>
        private ISocialWallVMInteraction Interaction;
        public CurrentReservation Reservation;
        private ISocialWallService Service;
        /// <summary>
        /// Page size for posts and comments, sent to the service as the string "10".
        /// </summary>
        private const int Limit = 10;
        /// <summary>
        /// Larger page size ("30") used only while searching the comments for one opened from a
        /// notification.
        /// </summary>
        private const int LimitForNotification = 30;
        /// <summary>
        /// Created in the constructor with this instance; every socket method here calls it through
        /// ?.
        /// </summary>
        SocialWallSocket WebSocketInstance = null;
        #endregion
        #region Proprety

        /// <summary>
        /// Posts for the MyActivity tab; replaced with a new list on refresh and appended to when
        /// paging.
        /// </summary>
        public List<EnMessageItem> LstOwnMessages { get; set; }
        /// <summary>
        /// Posts for the AllPost tab; paged and refreshed like LstOwnMessages but chosen when
        /// ViewType is AllPost.
        /// </summary>
        public List<EnMessageItem> LstOthersMessages { get; set; }
        /// <summary>
        /// Comments of the selected post, cleared on refresh and on loading post details, and
        /// prepended to by new or received comments.
        /// </summary>
        public List<EnMessageComment> LstComments { get; set; }
        /// <summary>
        /// Set only by GetJoinersAsync, and may be null after it.
        /// </summary>
        public List<EnMessageJoiningUser> LstJoiners { get; set; }
        /// <summary>
        /// When set, the screen counts as opened from a notification (see IsFromNotification) and
        /// its Title and Descripttion feed ShowDeleteNotificationMessage.
        /// </summary>
        public DalvirenNavigation DalvirenNavigationResponse;
        /// <summary>
        /// Set once a MyActivity page comes back with Content.Count of 0; blocks further
        /// non-refresh loads for that tab.
        /// </summary>
        public bool IsEndOfListMyActivity { get; set; }
        /// <summary>
        /// Shared by post and comment loading, so a comment load in progress also makes
        /// GetPostAsync return false at once.
        /// </summary>
        public bool IsFetching { get; set; }
        public bool IsEndOfListAllPost { get; set; }
        /// <summary>
        /// Set when the server reports HasPreviousComment false; only a refresh or a notification
        /// load clears it.
        /// </summary>
        public bool IsEndOfCommentList { get; set; }
        /// <summary>
        /// True when at least one own post has IsBlueDot set; a null list or no flagged posts gives
        /// false.
        /// </summary>
        public bool IsBlueDotOnMyActivity
        {
            get
            {
                return (LstOwnMessages?.FindAll(item => item.IsBlueDot)?.Count ?? 0) > 0;
            }
        }
        /// <summary>
        /// The post whose details or comments are shown; several operations copy server changes
        /// into it when its PostId matches.
        /// </summary>
        public EnMessageItem SelectedPost { get; set; }
        public List<ReportReason> LstReasons { get; set; }
        /// <summary>
        /// Read from AppSingletonHelper in the constructor; its Token and ProfileDto are used for
        /// nearly every service call.
        /// </summary>
        public Models.MessageObmenex.Content ObmenexUserData { get; set; }
        public FeedType ViewType { get => viewType; set => viewType = value; }
        /// <summary>
        /// Built again on every read from the encrypted member id, and from an empty string when
        /// the profile or its id is missing.
        /// </summary>
        public string ProfileUrl => SocialWallService.GetAvatarUrlByEncryptedId(ObmenexUserData?.ProfileDto?.MemberIdEncryptedMB ?? string.Empty);
        /// <summary>
        /// True exactly when DalvirenNavigationResponse is not null.
        /// </summary>
        public bool IsFromNotification
        {
            get
            {
                return DalvirenNavigationResponse != null;
            }
        }
        #endregion
        #region Constructor(s)

        /// <summary>
        /// Starts the login on a background task without waiting for it, so ObmenexUserData read
        /// here may not reflect that login yet. Registers the social wall service in the container
        /// only if it is not already registered, so an existing registration is reused.
        /// </summary>
        public HomeFeedViewModel(CurrentReservation reservation, ISocialWallVMInteraction interaction)
        {
            // The returned task is discarded, so the constructor continues straight on to service
            // registration.
            _ = Task.Run(DoObmenexLogin);
            if (!TinyIoCContainer.Current.CanResolve<ISocialWallService>())
            {
                TinyIoCContainer.Current.Register<ISocialWallService, SocialWallService>();
            }
            Service = TinyIoCContainer.Current.Resolve<ISocialWallService>();
            Interaction = interaction;
            ViewType = FeedType.AllPost;
            Reservation = reservation;
            ObmenexUserData = AppSingletonHelper.Current.ObmenexUserData;
            LstComments = new();
            LstOwnMessages = new();
            LstOthersMessages = new();
            LstReasons = new();
            // The socket is given this instance, so its events arrive at the callbacks at the end
            // of the class.
            WebSocketInstance = new(this);
        }
        /// <summary>
        /// Lets a new view take over callbacks from the same view model; later reloads go only to
        /// the newest one.
        /// </summary>
        public void UpdateInteraction(ISocialWallVMInteraction interaction)
        {
            Interaction = interaction;
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Copies one group of fields from a server copy of a post into SelectedPost, but only when
        /// SelectedPost has the same PostId. isMute wins over isReported; with both false, the join
        /// state (IsJoined and TotalOfJoin) is copied.
        /// </summary>
        private void UpdateDetailsPostItem(EnMessageItem enMessageItem, bool isMute = false, bool isReported = false)
        {
            if (SelectedPost != null && SelectedPost.PostId == enMessageItem.PostId)
            {
                if (isMute)
                {
                    SelectedPost.UserMute = enMessageItem.UserMute;
                }
                else if (isReported)
                {
                    SelectedPost.JustHaveBeenReported = true;
                }
                else
                {
                    SelectedPost.IsJoined = enMessageItem.IsJoined;
                    SelectedPost.TotalOfJoin = enMessageItem.TotalOfJoin;
                }
            }
        }


        /// <summary>
        /// Replaces a post object in the list for the current tab, matched by PostId; isBlueDot
        /// true forces both lists. For example, with ViewType AllPost and isBlueDot false, only
        /// LstOthersMessages changes, and a PostId missing from a list leaves that list as it was.
        /// </summary>
        private void UpdateCollection(EnMessageItem messageItem, bool isBlueDot = false)
        {

            if (ViewType == FeedType.AllPost || isBlueDot)
            {
                int index = LstOthersMessages.FindIndex(item => item.PostId == messageItem.PostId);
                if (index > -1)
                {
                    // The whole entry is replaced with the new object, not merged field by field.
                    LstOthersMessages[index] = messageItem;
                }
            }
            if (ViewType == FeedType.MyActivity || isBlueDot)
            {
                int index = LstOwnMessages.FindIndex(item => item.PostId == messageItem.PostId);
                if (index > -1)
                {
                    LstOwnMessages[index] = messageItem;
                }
            }
        }

        /// <summary>
        /// Clears IsBlueDot on every own post; ConvertAll runs the assignment for each item and the
        /// list it returns is discarded.
        /// </summary>
        private void UpdateBlueDotsForMyActivity()
        {
            _ = LstOwnMessages?.ConvertAll(item => item.IsBlueDot = false);
        }

        #endregion
        #region Override Methods
        /// <summary>
        /// Adds nothing to the base load step.
        /// </summary>
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        #endregion
        #region Public Methods


        /// <summary>
        /// Builds the menu for a post: report is always first, mute second, and delete is added
        /// only for the post's owner, so the list has two or three entries. Reads
        /// ObmenexUserData.ProfileDto.MemberId directly to decide ownership.
        /// </summary>
        public List<PostItemMoreOption> GetPostItemMoreOptions(EnMessageItem enMessageItem)
        {


            // Throws if ObmenexUserData or its ProfileDto is null.
            bool isCurrentUserPost = (enMessageItem?.OwnerId ?? string.Empty) == ObmenexUserData.ProfileDto.MemberId;

            var lstOptions = new List<PostItemMoreOption>();

            // Report is enabled only for someone else's post that the current user has not
            // reported yet; for a null item IsReportedByCurrentUser() gives null, and null ==
            // false is false, so report is disabled.
            var isReportnableComment = !isCurrentUserPost && enMessageItem?.IsReportedByCurrentUser() == false;
            // The text switches between unmute and mute from IsMutedByCurrentUser(), and the
            // option is disabled on the user's own posts.
            var muteOptions = new PostItemMoreOption
            {
                DisplayText = (enMessageItem?.IsMutedByCurrentUser() == true) ? Language.Social_wall_unmute_post_notification : Language.Social_wall_mute_post_notification,
                PostOption = PostOption.MutePostNotification,
                AlignTextCenter = true,
                Enable = !isCurrentUserPost

            };
            var reportOptions = new PostItemMoreOption
            {
                DisplayText = Language.Social_wall_report_title,
                PostOption = PostOption.Report,
                AlignTextCenter = true,
                Enable = isReportnableComment
            };
            var deleteOption = new PostItemMoreOption
            {
                DisplayText = Language.Social_wall_delete,
                PostOption = PostOption.Delete,
                AlignTextCenter = true,
                Enable = enMessageItem?.CurrentUserIsPostOwner() ?? false
            };
            lstOptions.Add(reportOptions);
            lstOptions.Add(muteOptions);
            // A disabled delete option is left out entirely rather than shown disabled, unlike
            // report and mute.
            if (deleteOption.Enable)
            {
                lstOptions.Add(deleteOption);
            }



            return lstOptions;

        }

        /// <summary>
        /// Comment menu: report first, delete only when CurrentUserIsPostOwner() is true, so one or
        /// two entries. Ownership is compared with ObmenexUserData.ProfileDto.MemberId without null
        /// checks on the profile.
        /// </summary>
        public List<PostItemMoreOption> GetCommentItemMoreOptions(EnMessageComment enMessageComment)
        {


            var lstOptions = new List<PostItemMoreOption>();

            bool isCurrentUserPost = (enMessageComment?.OwnerId ?? string.Empty) == ObmenexUserData.ProfileDto.MemberId;

            // As for posts, a null comment or one already reported by the current user gives a
            // disabled report option.
            var isReportnableComment = !isCurrentUserPost && enMessageComment?.IsReportedByCurrentUser() == false;

            var reportOptions = new PostItemMoreOption
            {
                DisplayText = Language.Social_wall_report_title,
                PostOption = PostOption.Report,
                AlignTextCenter = true,
                Enable = isReportnableComment
            };
            var deleteOption = new PostItemMoreOption
            {
                DisplayText = Language.Social_wall_delete,
                PostOption = PostOption.Delete,
                AlignTextCenter = true,
                Enable = enMessageComment?.CurrentUserIsPostOwner() ?? false
            };
            lstOptions.Add(reportOptions);
            if (deleteOption.Enable)
            {
                lstOptions.Add(deleteOption);
            }



            return lstOptions;
        }
        /// <summary>
        /// Refreshes both tabs in turn by switching ViewType, since GetPostAsync works only on the
        /// current tab. MyActivity loads first, then AllPost, and the tab the caller was on is put
        /// back afterwards. If a fetch is already running, each refresh returns false and leaves
        /// its list as it was.
        /// </summary>
        private async Task RefreshAllPosts()
        {
            var tempTab = ViewType;
            ViewType = FeedType.MyActivity;
            _ = await GetPostAsync(isRefresh: true);
            ViewType = FeedType.AllPost;
            _ = await GetPostAsync(isRefresh: true);
            ViewType = tempTab;
        }
        /// <summary>
        /// Turns a post time into a relative label, checked from the largest unit down: calendar
        /// year, then weeks, days, hours and minutes. A null time is replaced by DateTime.Now.
        /// </summary>
        public string GetStringTimeDuration(DateTime? dateTime)
        {
            var currentDateTime = DateTime.UtcNow;
            var dateSent = dateTime ?? DateTime.Now;

            var timeDifference = currentDateTime - dateSent;

            // Compares calendar years only, so 31 December against 1 January gives "1 year" even
            // one day apart.
            if (currentDateTime.Year != dateSent.Year)
            {
                var totalYear = currentDateTime.Year - dateSent.Year;
                return string.Format(Language.Social_wall_years_ago, totalYear);
            }
            // Days is the whole-day part of the span; more than 6 days becomes whole weeks by
            // integer division, so 15 days gives 15 / 7 = 2 weeks.
            var totalDays = timeDifference.Days;
            if (totalDays > 6)
            {
                var totalWeeks = totalDays / 7;
                return string.Format(Language.Social_wall_weeks_ago, totalWeeks);
            }
            if (totalDays >= 1)
            {
                return string.Format(Language.Social_wall_days_ago, totalDays);
            }

            // Hours and Minutes are components of the span, not totals; because Days is 0 by this
            // point, Hours equals the total hours, so 3 h 20 min gives "3 hours". A time in the
            // future has negative parts and ends at "just now".
            var totalHours = timeDifference.Hours;
            if (totalHours >= 1)
            {
                return string.Format(Language.Social_wall_hour_ago, totalHours);
            }

            var totalMins = timeDifference.Minutes;
            // Up to 4 minutes counts as "just now"; from 5 minutes the minute count is shown.
            if (totalMins > 4)
            {
                return string.Format(Language.Social_wall_mins_ago, totalMins);
            }
            return Language.Social_wall_just_now;

        }

        /// <summary>
        /// Shows the title and description of the notification that opened the screen with a single
        /// OK button and no handler; does nothing when not opened from a notification.
        /// </summary>
        public void ShowDeleteNotificationMessage()
        {
            if (IsFromNotification)
            {
                ShowMessageWithOneHandler(DalvirenNavigationResponse.Title, DalvirenNavigationResponse.Descripttion, Language.Go_green_ok, null);
            }
        }
        /// <summary>
        /// Get Post
        /// </summary>
        /// <param name="isRefresh">true if refreshed</param>
        /// <returns>Async true if function is successfull</returns>

        public async Task<bool> GetPostAsync(bool isRefresh = false)

        {
            // A second call while a post or comment load runs returns false without touching the
            // lists.
            if (IsFetching)
            {
                return false;
            }
            // The end-of-list flags stop only paging; a refresh always goes ahead.
            if (!isRefresh)
            {
                if (ViewType == FeedType.AllPost && IsEndOfListAllPost)
                {
                    return false;
                }
                else if (ViewType == FeedType.MyActivity && IsEndOfListMyActivity)
                {
                    return false;
                }
            }
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            try
            {
                Console.WriteLine($"******* List count: {LstOthersMessages?.Count}");
                IsFetching = true;
                IsBusy = true;
                // Without a token no request is sent and the method ends at the final return
                // false, though the flags are still raised and then cleared in finally.
                if (!string.IsNullOrEmpty(ObmenexUserData?.Token))
                {

                    // Tab is sent as "All" or "You" from ViewType, and IsUp carries the refresh
                    // flag.
                    var request = new Models.Inpute.GetPostRequestInput
                    {
                        PropertyId = CommonUtility.GetPropertyCode(Reservation),
                        Limit = Limit.ToString(),
                        IsUp = isRefresh,
                        Tab = ViewType == FeedType.AllPost ? "All" : "You",
                        UserId = ObmenexUserData?.ProfileDto?.MemberId
                    };
                    // Paging sends the PostId of the last loaded post as the cursor; an empty list
                    // sends no cursor and gets the first page.
                    if (!isRefresh)
                    {
                        if (ViewType == FeedType.AllPost)
                        {
                            IsEndOfListAllPost = false;
                            if (LstOthersMessages?.Count > 0)
                            {
                                request.LastPostId = LstOthersMessages?.Last()?.PostId;
                            }
                        }
                        else
                        {
                            IsEndOfListMyActivity = false;
                            if (LstOwnMessages?.Count > 0)
                            {
                                request.LastPostId = LstOwnMessages?.Last()?.PostId;
                            }
                        }
                    }
                    else
                    {
                        // On refresh the tab's list is replaced by a new empty list before the
                        // request, so a failed refresh leaves that tab empty.
                        if (ViewType == FeedType.AllPost)
                        {
                            IsEndOfListAllPost = false;
                            LstOthersMessages = new();
                        }
                        else
                        {
                            IsEndOfListMyActivity = false;
                            LstOwnMessages = new();
                        }
                    }

                    var result = await Service?.GetPostAsync(ObmenexUserData?.Token, request);

                    if (result != null)
                    {
                        // A null ResponseMessage becomes an empty string, which Json.NET turns
                        // into null, so it falls into the else branch below.
                        var resultJsonData = JsonConvert.DeserializeObject<DALVIRENFeedMessage>(result?.ResponseMessage ?? string.Empty);
                        if (resultJsonData != null && resultJsonData.Content != null)
                        {
                            if (ViewType == FeedType.AllPost)
                            {

                                LstOthersMessages?.AddRange(resultJsonData.Content.Items ?? new List<EnMessageItem>());
                                Console.WriteLine($"********************* List Items Receied count: {resultJsonData?.Content?.Items?.Count}");
                                // End of list is taken from the response's Count field, not from
                                // the number of items added.
                                IsEndOfListAllPost = resultJsonData.Content.Count == 0;
                            }
                            else
                            {
                                LstOwnMessages?.AddRange(resultJsonData.Content.Items ?? new List<EnMessageItem>());
                                IsEndOfListMyActivity = resultJsonData.Content.Count == 0;
                            }
                            Interaction?.ReloadPosts();
                            return true;
                        }
                        else
                        {
                            // The view is reloaded here too, because a refresh may already have
                            // emptied the list.
                            Interaction?.ReloadPosts();
                            return false;
                        }
                    }
                }
                // Reached with no token or with a null service result.
                return false;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                Interaction?.ShowGenericException(nameof(GetPostAsync), e);
                CommonUtility.ReportLog(e, nameof(GetPostAsync));
                return false;
            }
            finally
            {
                // Runs on every path, including the early returns inside try, so both flags are
                // always cleared afterwards.
                IsBusy = false;
                IsFetching = false;
            }
        }


        /// <summary>
        /// Loads one post in full. SelectedPost is set to the argument first and replaced with the
        /// server copy only on success; on success the comment list is also cleared and the new
        /// copy is written into both post lists.
        /// </summary>
        public async Task<bool> GetPostDetailsAsync(EnMessageItem messageItem)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                SelectedPost = messageItem;
                var result = await Service?.GetPostDetailAsync(ObmenexUserData.Token, messageItem.PostId, ObmenexUserData.ProfileDto.MemberId);

                if (result?.IsSuccess == true)
                {
                    var postDeatisl = JsonConvert.DeserializeObject<EnMessageItem>(result.ResponseMessage ?? "");
                    if (postDeatisl != null)
                    {
                        SelectedPost = postDeatisl;
                        LstComments = new();
                        // isBlueDot true makes UpdateCollection touch both lists whatever the
                        // current tab.
                        UpdateCollection(postDeatisl, isBlueDot: true);
                        isSuccess = true;
                    }
                }
                return isSuccess;

            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(e, nameof(GetPostDetailsAsync));
                Interaction?.ShowGenericException(nameof(GetPostDetailsAsync), e);
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
                IsFetching = false;
            }
        }


        /// <summary>
        /// Loads one page of comments for a post into LstComments. A notification comment id forces
        /// a refresh, clears IsFetching and sends the id to scroll to; useNotificationLimit asks
        /// for LimitForNotification items.
        /// </summary>
        public async Task<bool> GetCommentsAsync(EnMessageItem enMessageItem, bool isRefresh = false, string notificationCommentId = "", bool useNotificationLimit = false)
        {
            if (!string.IsNullOrEmpty(notificationCommentId))
            {
                isRefresh = true;
                // Clearing the flag lets a notification load go ahead even while another load
                // holds it.
                IsFetching = false;
            }
            if (IsFetching)
            {
                return false;
            }
            if (IsEndOfCommentList && !isRefresh)
            {
                return false;
            }
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            try
            {
                IsFetching = true;
                // A null post returns false after IsFetching is set; finally still clears it.
                if (enMessageItem == null)
                {
                    return false;
                }

                IsBusy = true;

                if (isRefresh)
                {
                    LstComments = new();
                    IsEndOfCommentList = false;
                }
                // An existing SelectedPost is kept; the argument is used only when none is
                // selected yet.
                if (SelectedPost == null)
                {
                    SelectedPost = enMessageItem;
                }
                // Both counters report how many comments are already held, and IsUp is always
                // true.
                var requestModel = new Models.Inpute.GetCommentRequestInput
                {
                    PostId = enMessageItem.PostId,
                    Limit = Limit.ToString(),
                    NumberOfYConfiguration = Limit.ToString(),
                    TotalLoadedComment = LstComments?.Count ?? 0,
                    TotalOldComments = LstComments?.Count ?? 0,
                    IsGuard = false,
                    PostDeactive = false,
                    IsCameFromNotification = false,
                    CommenIdToScroll = "",
                    IsUp = true
                };
                // The first page is sent with IsLoadMore false; later pages send the CommentId of
                // the last item in LstComments as FirstCommentId.
                if (isRefresh || LstComments?.Count == 0)
                {

                    requestModel.IsLoadMore = false;
                }
                else
                {
                    requestModel.FirstCommentId = LstComments?.Last()?.CommentId;
                    requestModel.IsLoadMore = true;
                }

                // For a notification, Limit and NumberOfYConfiguration are sent as "0" and the
                // comment id to scroll to is passed along. useNotificationLimit is applied after
                // this, so it overrides the "0" limit with LimitForNotification.
                if (!string.IsNullOrEmpty(notificationCommentId))
                {
                    requestModel.NumberOfYConfiguration = "0";
                    requestModel.Limit = "0";
                    requestModel.IsCameFromNotification = true;
                    requestModel.CommenIdToScroll = notificationCommentId;
                }
                if (useNotificationLimit)
                {
                    requestModel.Limit = LimitForNotification.ToString();
                }

                var result = await Service?.GetCommentsByPostIdAsync(ObmenexUserData.Token, requestModel);
                if (result?.IsSuccess == true)

                {
                    var data = JsonConvert.DeserializeObject<DALVIRENFeedComments>(result.ResponseMessage ?? "");

                    var newCOmments = data?.Content?.Content?.EnMessageComments ?? new List<EnMessageComment>();
                    // Each page is reversed before it is appended, so the last comment of the
                    // response comes first in its block of LstComments.
                    newCOmments.Reverse();
                    LstComments?.AddRange(newCOmments);

                    // Only an explicit false ends the list; a missing value leaves
                    // IsEndOfCommentList unchanged.
                    if (data?.Content?.Content?.HasPreviousComment == false)
                    {

                        DALVIRENLoger.WriteLine("End Of List reached");
                        IsEndOfCommentList = true;
                    }
                    Interaction?.ReloadComments();
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                Interaction?.ShowGenericException(nameof(GetCommentsAsync), e);
                CommonUtility.ReportLog(e, nameof(GetCommentsAsync));
                return false;
            }
            finally
            {
                IsBusy = false;
                IsFetching = false;
            }
        }

        /// <summary>
        /// Publishes a post in steps: fill in local fields, create the post to get the server
        /// PostId, upload each image under that id, confirm with CreatePostComplete, then insert
        /// the returned post at the top of both lists. Image upload failures are only marked on
        /// each image and do not stop the completion step.
        /// </summary>
        public async Task<bool> CreatePostAsync(EnMessageBoardPosting messageBoardPosting, bool isRepublishing, Action<long, long> uploadingProgressChanged)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            if (messageBoardPosting == null)
            {
                return false;
            }
            bool isSuccess = false;
            IsBusy = true;

            try
            {
                var userName = ObmenexUserData.ProfileDto.UserName;
                if (messageBoardPosting != null)
                {
                    // A local 32-hex-digit id ("N" format) used for the create call; it is
                    // overwritten by the server's PostId once creation succeeds.
                    var uniquePostId = Guid.NewGuid().ToString("N");
                    messageBoardPosting.PostId = uniquePostId;
                    messageBoardPosting.UserName = userName;
                    messageBoardPosting.OwnerId = User.profile.memberId;
                    if (messageBoardPosting.ListPostImage?.Count > 0)
                    {
                        long totalSizeImageInByte = 0;
                        // Progress maximum is the sum of image sizes cast to int; a total above
                        // int.MaxValue bytes wraps to a negative number.
                        messageBoardPosting.ListPostImage.ForEach(item => totalSizeImageInByte += item.SizeInByte);
                        messageBoardPosting.CurrentProcess = 0;
                        messageBoardPosting.MaxProgress = (int)totalSizeImageInByte;
                    }
                    else
                    {
                        // Without images a fixed maximum of 3000 is used and progress is started
                        // at once.
                        messageBoardPosting.MaxProgress = 3000;
                        messageBoardPosting.StartProcess();
                    }

                    messageBoardPosting.IsGuard = false;
                    messageBoardPosting.IsGuestPost = true;
                    messageBoardPosting.PropertyId = CommonUtility.GetPropertyCode(Reservation);
                    messageBoardPosting.Duration = Language.Social_wall_just_now;
                    messageBoardPosting.GuestPost = true;

                }
                var result = await Service?.CreatePostAsync(ObmenexUserData.Token, messageBoardPosting);
                // A null result is not caught here but goes to the else branch, where the empty
                // string deserializes to null and nothing more happens.
                if (result?.IsSuccess == false)
                {
                    DALVIRENLoger.WriteLine("Error in creating post");
                }
                else
                {
                    var messageData = JsonConvert.DeserializeObject<CreatePostResponse>(result?.ResponseMessage ?? string.Empty);
                    if (messageData != null)
                    {
                        messageBoardPosting.PostId = messageData?.PostContent?.PostId;

                        int index = 0;
                        foreach (var item in messageBoardPosting?.ListPostImage)
                        {
                            // index is the image's position in the list (0, 1, 2, ...) and is
                            // passed to each upload call.
                            var fileUploadResult = await Service?.UploadImagesAsync(ObmenexUserData.Token, item.ImagePath, messageBoardPosting.PostId, index, uploadingProgressChanged);
                            if (fileUploadResult?.IsSuccess ?? false)
                            {
                                item.UploadStatus = UploadStatus.Success;
                            }
                            else
                            {
                                item.UploadStatus = UploadStatus.Error;
                            }
                            index++;
                        }
                        var completeResult = await Service?.CreatePostComplete(ObmenexUserData.Token, messageBoardPosting);
                        if (completeResult?.IsSuccess == true)
                        {
                            var postItemMessage = JsonConvert.DeserializeObject<EnMessageItem>(completeResult.ResponseMessage);
                            // Marks the new post when the server returned a different number of
                            // assets than images were sent, for example 3 images and 2 assets.
                            if (messageBoardPosting?.ListPostImage?.Count != postItemMessage?.Assets?.Count)
                            {
                                postItemMessage.IsUploadedItem = true;
                            }
                            // The same object goes to index 0 of both lists, so a later change to
                            // it shows in both tabs.
                            LstOwnMessages.Insert(0, postItemMessage);
                            LstOthersMessages.Insert(0, postItemMessage);
                            Interaction?.PostCreatedSuccess();
                            isSuccess = true;
                        }
                    }
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(e, nameof(CreatePostAsync));
                Interaction?.ShowGenericException(nameof(CreatePostAsync), e);
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Adds a comment: copies the input into a new comment, creates it on the server to get a
        /// CommentId, uploads any images under that id, confirms the uploads with LocalTempId, and
        /// only then inserts it locally through CommentActionJavaAsync. A failed upload or
        /// confirmation leaves isSuccess false and the comment is not added to LstComments.
        /// </summary>
        public async Task<bool> CreateCommentAsync(EnMessageComment enComment, bool isRepublishing, Action<long, long> uploadingProgressChanged)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            if (enComment == null)
            {
                return false;
            }
            bool isSuccess = false;
            IsBusy = true;

            try
            {
                // PostId falls back to the selected post when the input has none.
                EnMessageComment messageBoardPosting = new()
                {
                    PostId = enComment.PostId ?? SelectedPost?.PostId,
                    ContentPost = enComment.ContentPost,
                    ListPostImage = enComment.ListPostImage
                };
                var userName = ObmenexUserData.ProfileDto.UserName;
                if (messageBoardPosting != null)
                {
                    var uniquePostId = Guid.NewGuid().ToString("N");
                    messageBoardPosting.Id = uniquePostId;
                    messageBoardPosting.UserName = userName;
                    messageBoardPosting.OwnerId = User.profile.memberId;
                    messageBoardPosting.PostStatus = PostStatus.Inprocess;

                    if (messageBoardPosting.ListPostImage?.Count > 0)
                    {
                        long totalSizeImageInByte = 0;
                        messageBoardPosting.ListPostImage.ForEach(item => totalSizeImageInByte += item.SizeInByte);
                        messageBoardPosting.CurrentProcess = 0;
                        messageBoardPosting.MaxProgress = (int)totalSizeImageInByte;
                    }
                    else
                    {
                        messageBoardPosting.MaxProgress = 3000;
                        messageBoardPosting.StartProcess();
                    }

                    var currentDate = DateTime.Now;
                    // LocalTempId is the member id followed by the local time in default text
                    // form, which has a resolution of one second, so two comments made within the
                    // same second get the same value.
                    var milliSeconds = ObmenexUserData.ProfileDto?.MemberId + currentDate.ToString();
                    messageBoardPosting.LocalTempId = milliSeconds;

                    messageBoardPosting.IsGuard = false;
                    messageBoardPosting.IsGuestPost = true;
                    messageBoardPosting.AllowUserJoin = true;
                    messageBoardPosting.PropertyId = CommonUtility.GetPropertyCode(Reservation);
                    messageBoardPosting.Duration = Language.Social_wall_just_now;
                    messageBoardPosting.GuestPost = true;
                }
                var result = await Service?.CreateCommentAsync(ObmenexUserData.Token, messageBoardPosting);
                if (result?.IsSuccess == false)
                {
                    DALVIRENLoger.WriteLine("Error in creating post");
                }
                else
                {
                    var messageData = JsonConvert.DeserializeObject<CreateCommentResponse>(result?.ResponseMessage ?? string.Empty);
                    if (messageData != null && messageData.Content != null)
                    {
                        // The server's CommentId replaces the local Id for uploads, confirmation
                        // and the socket event.
                        messageBoardPosting.CommentId = messageData.Content.Content.CommentId;

                        if (messageBoardPosting?.ListPostImage?.Count > 0 == true)
                        {
                            int index = 0;
                            // Any failed or unreadable upload response sets this to false, which
                            // skips confirmation below.
                            bool isUploadingSuccess = true;
                            messageBoardPosting.Assets = new List<EnAsset>();
                            foreach (var item in messageBoardPosting.ListPostImage)
                            {
                                var fileUploadResult = await Service?.UploadImagesAsync(ObmenexUserData.Token, item.ImagePath, messageBoardPosting.CommentId, index, uploadingProgressChanged);
                                EnTempAsset asset = JsonConvert.DeserializeObject<EnTempAsset>(fileUploadResult?.ResponseMessage ?? string.Empty);

                                // An upload whose response does not deserialize adds no asset and
                                // is recorded as failed.
                                if (asset != null)
                                {
                                    EnAsset enAsset = new()
                                    {
                                        Url = asset.FormattedId,
                                        AssetId = asset.Id
                                    };
                                    messageBoardPosting.Assets.Add(enAsset);

                                    if (fileUploadResult?.IsSuccess == true)
                                    {
                                        item.UploadStatus = UploadStatus.Success;
                                    }
                                    else
                                    {
                                        item.UploadStatus = UploadStatus.Error;
                                        isUploadingSuccess = false;
                                    }
                                }
                                else
                                {
                                    item.UploadStatus = UploadStatus.Error;
                                    isUploadingSuccess = false;
                                }

                                index++;
                            }
                            // The && means the confirmation request is sent only when every upload
                            // succeeded.
                            if (isUploadingSuccess && (await Service?.ConfirmUploadImageForComment(ObmenexUserData.Token, messageBoardPosting.LocalTempId, messageBoardPosting.CommentId)).IsSuccess)
                            {
                                messageBoardPosting.IsUploadedItem = false;
                                isSuccess = await CommentActionJavaAsync(messageBoardPosting);
                            }
                        }
                        else
                        {
                            isSuccess = await CommentActionJavaAsync(messageBoardPosting);
                        }
                    }
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                Interaction?.ShowGenericException(nameof(CreateCommentAsync), e);
                CommonUtility.ReportLog(e, nameof(CreateCommentAsync));
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Tells the service about the new comment; on success marks it Done, inserts it at the top
        /// of LstComments, adds one to the comment count of the post in the list for the current
        /// tab, and emits it over the socket. Returns false without any local change when the call
        /// fails.
        /// </summary>
        private async Task<bool> CommentActionJavaAsync(EnMessageComment comment)
        {
            var result = await Service?.CommentActionJava(ObmenexUserData.Token, comment.PostId, comment.CommentId, Reservation.PmsResId, ObmenexUserData.ProfileDto.UserName, SelectedPost?.OwnerId);

            if (result?.IsSuccess == true)
            {
                var commentResult = JsonConvert.DeserializeObject<Models.Inpute.CommentJavaResponse>(result.ResponseMessage);
                comment.PostStatus = PostStatus.Done;
                LstComments.Insert(0, comment);
                // Only the list for the current tab is updated; the same post in the other list
                // keeps its old count.
                if (ViewType == FeedType.AllPost)
                {
                    var index = LstOthersMessages.FindIndex(itemPost => itemPost.PostId == comment.PostId);
                    if (index > -1)
                    {
                        LstOthersMessages[index].Comments++;
                    }
                }
                else
                {
                    var index = LstOwnMessages.FindIndex(itemPost => itemPost.PostId == comment.PostId);
                    if (index > -1)
                    {
                        LstOwnMessages[index].Comments++;
                    }
                }
                // Emits the new comment over the socket, after the local list has been updated.
                NewCommentCreated(comment?.CommentId);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the joiners of a post and stores them in LstJoiners. Returns null when offline,
        /// on a null result or on an exception, and may also return null when the response has no
        /// joiners.
        /// </summary>
        public async Task<List<EnMessageJoiningUser>> GetJoinersAsync(EnMessageItem enMessageItem)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return null;
            }
            try
            {
                IsBusy = true;

                var result = await Service?.GetJoinersByPostIdAsync(ObmenexUserData?.Token, enMessageItem.PostId, enMessageItem?.IsPostDeleted() ?? false);

                if (result != null)
                {

                    var resultJsonData = JsonConvert.DeserializeObject<EnMessageJoiners>(result.ResponseMessage ?? "");
                    LstJoiners = resultJsonData?.Content?.Joiners;
                    return LstJoiners;
                }
                return null;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                Interaction?.ShowGenericException(nameof(GetJoinersAsync), e);
                CommonUtility.ReportLog(e, nameof(GetJoinersAsync));
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Loads the reasons offered when reporting a post. LstReasons is reset first and stays
        /// empty when the response has none; any non-null result counts as success. The catch
        /// reports the error to Interaction but shows no unexpected-error message.
        /// </summary>
        public async Task<bool> GetReportReasonsAsync(EnMessageItem enMessageItem)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                IsBusy = true;
                LstReasons = new();
                var result = await Service?.GetReportReasonsAsync(ObmenexUserData.Token, enMessageItem.PostId);

                if (result != null)
                {
                    var resultJsonData = JsonConvert.DeserializeObject<ReportReasonOutPut>(result.ResponseMessage ?? "");
                    LstReasons = resultJsonData?.Reasons ?? LstReasons;
                    isSuccess = true;
                }
                return isSuccess;

            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(GetReportReasonsAsync));
                Interaction?.ShowGenericException(nameof(GetReportReasonsAsync), e);
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Reports a post or comment with a reason id and text; contentId goes to CommentId or
        /// PostId according to reportType. On success the matching local item is flagged
        /// JustHaveBeenReported.
        /// </summary>
        public async Task<bool> ReportCommentOrPostAsync(ReportType reportType, string contentId, int reportId, string reportContent)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                DalvirenResult result;
                Models.Inpute.DeletePostOrCommentInput request = new()
                {
                    PostDeactive = "false",
                    ReasonContent = reportContent,
                    ReasonId = reportId,
                    ReportItem = reportType
                };
                if (reportType == ReportType.Comment)
                {
                    request.CommentId = contentId;

                }
                else
                {
                    request.PostId = contentId;
                }

                result = await Service?.ReportPostOrCommentAsync(ObmenexUserData.Token, request);

                if (result != null && result.IsSuccess)
                {
                    if (reportType == ReportType.Comment)
                    {

                        var resultJsonData = JsonConvert.DeserializeObject<Models.ResponseCommentContent>(result.ResponseMessage ?? string.Empty);
                        // The reported comment is found by CommentId and gets the UserReports
                        // returned by the server.
                        var index = LstComments?.FindIndex(item => item.CommentId == contentId) ?? 0;
                        if (index > -1)
                        {
                            LstComments[index].JustHaveBeenReported = true;
                            LstComments[index].UserReports = resultJsonData?.Content?.Content?.UserReports;
                            Interaction?.ReloadComments();
                        }
                    }
                    else
                    {
                        var resultJsonData = JsonConvert.DeserializeObject<Models.ResponseContent>(result.ResponseMessage ?? string.Empty);
                        var index = LstOthersMessages?.FindIndex(item => item.PostId == contentId) ?? 0;
                        if (index > -1)
                        {
                            // Also flags SelectedPost when it is the reported post.
                            UpdateDetailsPostItem(resultJsonData.Content.Content, isReported: true);
                            LstOthersMessages[index].JustHaveBeenReported = true;
                        }
                        // Both lists are checked, since one post can appear in both tabs.
                        index = LstOwnMessages?.FindIndex(item => item.PostId == contentId) ?? 0;
                        if (index > -1)
                        {
                            UpdateDetailsPostItem(resultJsonData.Content.Content, isReported: true);
                            LstOwnMessages[index].JustHaveBeenReported = true;
                        }
                    }
                    // Posts are reloaded for comment reports too.
                    Interaction?.ReloadPosts();
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(ReportCommentOrPostAsync));
                Interaction?.ShowGenericException(nameof(ReportCommentOrPostAsync), e);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Toggles mute for a post with two requests: first the notification setting with the
        /// current mute state, then the mute action. Local state changes, and true is returned,
        /// only when the post is found in LstOthersMessages.
        /// </summary>
        public async Task<bool> MuteOrUnMutePostAsync(EnMessageItem enMessageItem)
        {

            bool IsSuccess = false;

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return IsSuccess;
            }
            try
            {


                if (enMessageItem == null)
                {
                    return IsSuccess;
                }
                IsBusy = true;
                var isMuted = enMessageItem?.IsMutedByCurrentUser() ?? false;
                var result = await Service?.MuteOrUnMutePostNotificationAsync(ObmenexUserData.Token, ObmenexUserData.ProfileDto.MemberId, enMessageItem.PostId, isMuted);

                if (result != null && result.IsSuccess)
                {
                    // The action is the opposite of the current state: a muted post sends
                    // "unmute", an unmuted one "mute".
                    var currentAction = isMuted ? "unmute" : "mute";
                    result = await Service?.MuteOrUnMutePostAsync(ObmenexUserData.Token, enMessageItem.PostId, currentAction);

                    var resultJsonData = JsonConvert.DeserializeObject<Models.ResponseContent>(result.ResponseMessage ?? "");
                    var index = LstOthersMessages.FindIndex(item => item.PostId == enMessageItem.PostId);

                    // A post that is only in LstOwnMessages gives false even when both requests
                    // succeeded.
                    if (index > -1)
                    {
                        IsSuccess = true;
                        enMessageItem = resultJsonData?.Content?.Content;
                        UpdateDetailsPostItem(enMessageItem, isMute: true);

                        LstOthersMessages[index].UserMute = enMessageItem.UserMute;
                        Interaction?.ReloadPosts();
                    }
                }

                return IsSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(e, nameof(MuteOrUnMutePostAsync));
                Interaction?.ShowGenericException(nameof(MuteOrUnMutePostAsync), e);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Deletes a post on the server, then removes that exact object from both lists. Success
        /// needs the server call to succeed and the object to be removed from at least one list;
        /// List.Remove matches with Equals.
        /// </summary>
        public async Task<bool> DeletePostAsync(EnMessageItem enMessageItem)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {

                if (enMessageItem == null)
                {
                    return isSuccess;
                }
                IsBusy = true;

                // Passes false and "dashboard" through to the delete request.
                var result = await Service?.DeletePostAsync(ObmenexUserData.Token, enMessageItem.PostId, false, "dashboard");
                if (result?.IsSuccess == true)
                {

                    var isRemovedFromMyActivity = LstOwnMessages.Remove(enMessageItem);
                    var isRemovedFromAllPost = LstOthersMessages.Remove(enMessageItem);
                    isSuccess = isRemovedFromAllPost || isRemovedFromMyActivity;

                    // With both flags false this copies IsJoined and TotalOfJoin into SelectedPost
                    // when it has the same PostId.
                    UpdateDetailsPostItem(enMessageItem, isMute: false, isReported: false);

                    Interaction?.ReloadPosts();
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(e, nameof(DeletePostAsync));
                Interaction?.ShowGenericException(nameof(DeletePostAsync), e);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Joins or leaves a post, chosen from its current IsJoined. On a valid response both lists
        /// get the new join state, but true is returned only when the post is in LstOthersMessages.
        /// </summary>
        public async Task<bool> JoinOrUnJoinPostAsync(EnMessageItem enMessageItem)
        {


            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {

                if (enMessageItem == null)
                {
                    return isSuccess;
                }
                IsBusy = true;

                var request = new Models.Inpute.JoinUnjoinInput
                {
                    CurrentAction = enMessageItem.IsJoined ? "unjoin" : "join",
                    Userame = ObmenexUserData.ProfileDto.UserName,
                    PmsResId = Reservation.PmsResId,
                    PostId = enMessageItem.PostId,
                    PostDeactive = enMessageItem.IsPostDeleted().ToString(),
                    MemberId = ObmenexUserData.ProfileDto.MemberId

                };

                var result = await Service?.JoinOrUnJoinPostAsync(ObmenexUserData.Token, request);

                if (result != null && result.IsSuccess)
                {

                    var resultJsonData = JsonConvert.DeserializeObject<Models.ResponseContent>(result.ResponseMessage ?? "");
                    enMessageItem = resultJsonData?.Content?.Content;
                    // A response with no post, or one carrying an error code, shows an error and
                    // changes nothing.
                    if (resultJsonData.Content?.Content == null || !string.IsNullOrEmpty(result.ErrorCode))
                    {
                        ShowUnexpectedError();
                        Interaction?.ShowGenericException(nameof(JoinOrUnJoinPostAsync), null);
                    }
                    else
                    {
                        var index = LstOthersMessages.FindIndex(item => item.PostId == enMessageItem.PostId);
                        if (index > -1)
                        {
                            enMessageItem = resultJsonData?.Content?.Content;
                            LstOthersMessages[index].IsJoined = enMessageItem.IsJoined;
                            LstOthersMessages[index].TotalOfJoin = enMessageItem.TotalOfJoin;
                            UpdateDetailsPostItem(enMessageItem, isMute: false, isReported: false);
                            Interaction?.ReloadPosts();
                            isSuccess = true;
                        }
                        // The own list is matched by PostId.
                        index = LstOwnMessages.FindIndex(item => item.PostId == enMessageItem.PostId);
                        if (index > -1)
                        {
                            LstOwnMessages[index].IsJoined = enMessageItem.IsJoined;
                            LstOwnMessages[index].TotalOfJoin = enMessageItem.TotalOfJoin;
                        }
                    }
                }
                return isSuccess;

            }
            catch (Exception e)
            {
                ShowUnexpectedError();

                CommonUtility.ReportLog(e, nameof(JoinOrUnJoinPostAsync));
                Interaction?.ShowGenericException(nameof(JoinOrUnJoinPostAsync), e);
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Deletes a comment by CommentId, sending an empty PostId and ReasonId -1. Local state
        /// changes only when the response echoes the same CommentId; then the comment is removed,
        /// comments reload and SelectedPost.Comments goes down by one.
        /// </summary>
        public async Task<bool> DeleteCommentAsync(EnMessageComment comment, string postId)
        {

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            bool isSuccess = false;
            try
            {
                IsBusy = true;

                Models.Inpute.DeletePostOrCommentInput request = new()
                {
                    PostDeactive = "false",
                    ReasonContent = string.Empty,
                    ReasonId = -1,
                    CommentId = comment.CommentId,
                    PostId = ""
                };
                var result = await Service?.DeleteCommentAsync(ObmenexUserData.Token, request);

                if (result != null && result.IsSuccess)
                {

                    var resultJsonData = JsonConvert.DeserializeObject<ResponseCommentContent>(result.ResponseMessage ?? string.Empty);

                    if (resultJsonData?.Content?.Content?.CommentId == comment.CommentId)
                    {
                        LstComments.Remove(comment);
                        Interaction?.ReloadComments();
                        isSuccess = true;
                        SelectedPost.Comments--;
                        return isSuccess;
                    }
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(DeleteCommentAsync));
                Interaction?.ShowGenericException(nameof(DeleteCommentAsync), e);
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Returns the server's isUserNameExist flag. Offline, a failed call, a missing key or a
        /// non-bool value all give false, since the as cast yields null there. IsBusy is not raised
        /// here.
        /// </summary>
        public async Task<bool> VerifyNicknameExistsAsync(string username)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            bool isSuccess = false;
            try
            {
                var result = await Service?.UsernameExistsAsync(ObmenexUserData.Token, ObmenexUserData.ProfileDto.MemberId, username);


                if (result?.IsSuccess == true)
                {
                    var resultJsonData = JsonConvert.DeserializeObject<Models.Inpute.UsernameExistResponse>(result?.ResponseMessage ?? string.Empty);

                    if (resultJsonData?.Content != null && resultJsonData.Content.ContainsKey("isUserNameExist"))
                    {
                        isSuccess = resultJsonData.Content["isUserNameExist"] as bool? ?? false;

                    }
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(e, nameof(VerifyNicknameExistsAsync));
                Interaction?.ShowGenericException(nameof(VerifyNicknameExistsAsync), e);
                return isSuccess;
            }
        }

        /// <summary>
        /// Returns true when username updatation is successfull
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public async Task<bool> UpdateUsernameAsync(string username)
        {

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return false;
            }
            bool isSuccess = false;
            try
            {
                IsBusy = true;
                // The new name is written to the shared profile before the request; the previous
                // name is put back if the update fails.
                var previousUserName = ObmenexUserData.ProfileDto.UserName;
                ObmenexUserData.ProfileDto.UserName = username;
                // The whole profile, carrying the new name, is sent to the service.
                var result = await Service?.UpdateUsernameAsync(ObmenexUserData.Token, ObmenexUserData.ProfileDto);

                if (result?.IsSuccess == true)
                {

                    var jsonData = JsonConvert.DeserializeObject<Models.Inpute.UsernameExistResponse>(result?.ResponseMessage ?? string.Empty);


                    if (jsonData?.Content != null && jsonData.Content.ContainsKey("status"))
                    {
                        // Success needs a "status" value whose text is exactly "success".
                        isSuccess = jsonData.Content["status"]?.ToString() == "success";
                        if (!isSuccess)
                        {
                            ObmenexUserData.ProfileDto.UserName = previousUserName;
                        }
                        // The profile is saved even after a rejected update, with the old name
                        // already restored, then the encrypted-id record is updated and both tabs
                        // are refreshed so posts show the current name.
                        await PreferenceDataHelper.Instance.SetSensitiveInfo("obmenexUserInfo", ObmenexUserData.ToJson());
                        _ = await UpdateEncryptedMemberId(ObmenexUserData.ProfileDto.MemberIdEncryptedMB);
                        await RefreshAllPosts();
                    }
                }
                if (!isSuccess)
                {
                    ObmenexUserData.ProfileDto.UserName = previousUserName;
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(e, nameof(UpdateUsernameAsync));
                Interaction?.ShowGenericException(nameof(UpdateUsernameAsync), e);
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Uploads through APIHelper with the token and member id from User instead of Service. The
        /// request runs on a background task and the method returns at once; the outer catch only
        /// sees exceptions thrown before that task starts.
        /// </summary>
        [Obsolete]
        public void UpdateProfileImageAsync(string base64ImageString, Action<bool> completionHandler)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return;
            }
            try
            {
                IsBusy = true;
                var imageInput = new UploadProfielmageInput
                {
                    base64Image = base64ImageString ?? string.Empty,
                };
                string token = string.Empty;
                // When User is null, no member id is set and the token stays empty.
                if (User != null)
                {
                    imageInput.memberId = User.profile.memberId ?? string.Empty;
                    imageInput.messageId = string.Empty;
                    token = User.token ?? string.Empty;
                }


                _ = Task.Run(async () =>
                {
                    var result = await APIHelper.GetInstance().RestService.UploadProfilePicture(imageInput, token);
                    IsBusy = false;
                    if (!result.IsSuccess)
                    {
                        completionHandler?.Invoke(false);
                    }
                    else
                    {
                        completionHandler?.Invoke(true);
                    }
                });
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(UpdateProfileImageAsync));
            }
        }
        /// <summary>
        /// Decodes and uploads on a background task and returns at once; the outcome reaches
        /// completionHandler, which runs on that background thread. An exception inside the task
        /// is logged there and reported to completionHandler as a failure.
        /// </summary>
        public void UploadProfileImageAsync(string base64ImageString, Action<bool> completionHandler)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return;
            }
            try
            {
                IsBusy = true;
                _ = Task.Run(async () =>
                {
                    try
                    {
                        var base64EncodedBytes = Convert.FromBase64String(base64ImageString ?? string.Empty);



                        var result = await Service?.UploadAvatarAsync(ObmenexUserData.Token, base64EncodedBytes, ObmenexUserData.ProfileDto.MemberId);
                        IsBusy = false;
                        if (!result.IsSuccess)
                        {
                            completionHandler?.Invoke(false);
                        }
                        else
                        {
                            // After a successful upload the encrypted-id record is updated before
                            // true is reported; that update's own result is ignored.
                            _ = await UpdateEncryptedMemberId(ObmenexUserData.ProfileDto.MemberIdEncryptedMB);
                            completionHandler?.Invoke(true);
                        }
                    }
                    catch (Exception taskException)
                    {
                        IsBusy = false;
                        CommonUtility.ReportLog(taskException, nameof(UploadProfileImageAsync));
                        completionHandler?.Invoke(false);
                    }
                });
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(UpdateProfileImageAsync));
                Interaction?.ShowGenericException(nameof(UpdateProfileImageAsync), e);
            }
        }
        /// <summary>
        /// Sends the encrypted member id with the current user name and member id. Exceptions are
        /// logged and swallowed, and any failure returns false.
        /// </summary>
        private async Task<bool> UpdateEncryptedMemberId(string encryptedMemberId)
        {
            bool isSuccess = false;
            try
            {


                var result = await Service?.UpdateUsernameEncryptedIdAsync(ObmenexUserData.Token, encryptedMemberId, ObmenexUserData.ProfileDto.UserName, ObmenexUserData.ProfileDto.MemberId);
                if (result?.IsSuccess ?? false)
                {
                    isSuccess = true;
                }
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(UpdateProfileImageAsync));
            }
            return isSuccess;
        }

        /// <summary>
        /// Builds an item holding only PostId and loads its details; SelectedPost is this stub
        /// until the server copy replaces it.
        /// </summary>
        public async Task<bool> GetPostDetailsFromPostIdAsync(string postId)

        {
            EnMessageItem enMessageItem = new()
            {
                PostId = postId
            };
            return await GetPostDetailsAsync(enMessageItem);
        }

        /// <summary>
        /// Loads comment pages until the given comment id shows up in LstComments, and returns its
        /// index, or -1 when a load returns false. The first pass refreshes because the list is
        /// empty; each pass scans from index 0 up to the list's current size.
        /// </summary>
        public async Task<int> GetCommentFromNotificationIdAsync(string postId, string commentId)
        {
            bool itemFound = false;
            int verifiedTillIndex = 0;
            int indexToScroll = -1;
            do
            {
                verifiedTillIndex = LstComments.Count;
                // useNotificationLimit makes the request ask for LimitForNotification comments
                // instead of Limit.
                if (await GetCommentsAsync(SelectedPost, LstComments.Count == 0, useNotificationLimit: true))
                {
                    // For example, if 30 comments were held before a load, the scan limit is 30 +
                    // 30 + 30 = 90 and is bounded by the list size anyway.
                    verifiedTillIndex += LimitForNotification;
                    for (int index = 0; index < verifiedTillIndex + LimitForNotification; index++)
                    {
                        if (LstComments?.Count > index)
                        {
                            itemFound = LstComments[index].CommentId == commentId;
                            if (itemFound)
                            {
                                indexToScroll = index;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A failed, blocked or end-of-list load ends the loop with -1 instead of
                    // retrying.
                    itemFound = true;
                    indexToScroll = -1;
                }
            } while (!itemFound);

            return indexToScroll;
        }

        #endregion

        #region Socket
        /// <summary>
        /// Always reports that the socket may connect.
        /// </summary>
        public bool CanConnectSocket => true;
        /// <summary>
        /// Opens the socket connection, passing true to the socket's open call.
        /// </summary>
        public async Task OpenSocketConnection()
        {
            await WebSocketInstance?.OpenWebSocketConnection(true);
        }
        public async Task CloseSocketConnection()
        {
            await WebSocketInstance?.CloseWebSocketConnection();
        }
        /// <summary>
        /// Exceptions from registering the detail handlers are logged and swallowed; unregistering
        /// below is not wrapped.
        /// </summary>
        public void RegisterPostDetailHandlers(string postId)
        {
            try
            {
                WebSocketInstance?.RegisterHandlersOnPostDetail(postId);
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(RegisterPostDetailHandlers));
            }
        }
        public void UnRegisterPostDetailHandlers(string postId)
        {
            WebSocketInstance?.UnRegisterHandlersOnPostDetail(postId);
        }
        /// <summary>
        /// Emits a created comment over the socket; CommentActionJavaAsync calls this after adding
        /// the comment locally.
        /// </summary>
        public void NewCommentCreated(string commentId)
        {
            WebSocketInstance?.EmitCommentCreted(commentId);
        }
        public void OnPostReported(string posId)
        {
            WebSocketInstance?.EmitPostReported(posId);
        }
        public void JoinUnjoinPost(string postId, bool isJoined)
        {
            WebSocketInstance?.JoinUnjoinPost(postId, isJoined);
        }
        /// <summary>
        /// This socket callback and the next two have no effect.
        /// </summary>
        public void ShowMessage(string message)
        {
            return;
        }
        public void OnConnectingToWebSocket()
        {
            return;
        }
        public void OnConnectedToWebSocket()
        {
            return;
        }
        /// <summary>
        /// Handles a socket message holding a list of comments. When the first comment's id is not
        /// already held, the whole batch is put at the top of LstComments and SelectedPost.Comments
        /// goes up by one for the batch. Comments reload whenever the batch is non-empty, and parse
        /// errors are logged and dropped.
        /// </summary>
        public void NewCommentReceived(object obj)
        {
            try
            {
                DALVIRENLoger.WriteLine("New Comment Received");
                if (obj != null)
                {
                    var json = obj?.ToString();
                    var data = JsonConvert.DeserializeObject<List<Models.EnMessageComment>>(json);


                    if (data?.Count > 0)
                    {
                        var commentId = data?.First()?.CommentId;
                        var postId = data?.First()?.PostId;

                        // Only the first comment of the batch is checked against LstComments.
                        var commentIndex = LstComments?.FindIndex(item => item.CommentId == commentId) ?? -1;
                        if (commentIndex == -1)
                        {
                            LstComments?.InsertRange(0, data);
                            SelectedPost.Comments++;
                        }

                        Interaction?.ReloadComments();
                    }
                }
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, nameof(NewCommentReceived));
                return;
            }
        }
        /// <summary>
        /// Only logs the received object.
        /// </summary>
        public void PostConnected(object obj)
        {
            DALVIRENLoger.WriteLine(obj?.ToString());
        }
        #endregion
    }
}

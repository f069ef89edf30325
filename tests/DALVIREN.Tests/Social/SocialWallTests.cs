/*
 * Tests the social wall through HomeFeedViewModel against the server from ServerFixture. It covers
 * posting with and without an image, comments, joining, muting, reporting, deleting, nicknames and
 * avatars, the My Activity feed, and live comments over Socket.IO. Each test gets its feed from
 * OpenWall, already signed in and loaded with the wall's posts. Effects are checked in the view
 * model's lists and, where the app cannot show them, in the server's store. The store is shared by
 * all tests of the class, so the tests mostly look posts up by Id.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.Services.SocialWall;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Tests.Account;
using SocketIOClient;
using Xunit;

namespace DALVIREN.Tests.Social
{
    class WallScreen : ISocialWallVMInteraction
    {
        /// <summary>
        /// Counts PostCreatedSuccess calls; checked after the first post.
        /// </summary>
        public int PostsCreated;
        public void ReloadPosts() { }
        public void ReloadComments() { }
        public void PostCreatedSuccess() => PostsCreated++;
        public void ShowGenericException(string functionaName, object error) { }
    }

    /// <summary>Job 22: the social wall.</summary>
    public class SocialWallTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public SocialWallTests(ServerFixture server) => this.server = server;

        static CurrentReservation Stay => new CurrentReservation { PropertyCode = "SGCEN", PmsResId = "5550001", RoomNumber = "1203" };

        /// <summary>Signs Alex in and opens the wall once the wall's own sign-in is done.</summary>
        static async Task<HomeFeedViewModel> OpenWall(WallScreen screen)
        {
            await Session.SignInAsync();
            // The wall's own sign-in runs on a throwaway feed. The feed returned is built only
            // after that sign-in has succeeded, then loaded.
            Assert.True(await new HomeFeedViewModel(Stay, screen).DoObmenexLogin());
            var wall = new HomeFeedViewModel(Stay, screen);
            Assert.True(await wall.GetPostAsync(true));
            return wall;
        }

        /// <summary>
        /// PostIds in list order, for comparing feeds in order.
        /// </summary>
        static string[] Ids(System.Collections.Generic.IEnumerable<EnMessageItem> posts) => posts.Select(p => p.PostId).ToArray();

        [Fact]
        public async Task GuestPostsWithAnImageCommentsJoinsMutesReportsAndSeesTheirActivity()
        {
            var screen = new WallScreen();
            var wall = await OpenWall(screen);
            // The three seeded posts, in the order the feed shows them.
            Assert.Equal(new[] { "900101", "900103", "900102" }, Ids(wall.LstOthersMessages));

            var image = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            // Written to a temporary file; the test checks that the same bytes come back from the
            // server.
            var bytes = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 1, 2, 3, 250 };
            File.WriteAllBytes(image, bytes);
            var posting = new EnMessageBoardPosting { ContentPost = "Sunset from the roof terrace" };
            posting.ListPostImage.Add(new EnImagePost { ImagePath = image, SizeInByte = bytes.Length });
            Assert.True(await wall.CreatePostAsync(posting, false, null));
            Assert.Equal(1, screen.PostsCreated);
            // The new post is first in the feed.
            var created = wall.LstOthersMessages[0];
            Assert.Equal("Sunset from the roof terrace", created.ContentPost);
            // Downloading the single asset's FullUrl must yield exactly the bytes written.
            Assert.Equal(bytes, await new HttpClient().GetByteArrayAsync(Assert.Single(created.Assets).FullUrl));

            var run = wall.LstOthersMessages.First(p => p.PostId == "900103");
            // Opening the post sets SelectedPost, which the comment calls act on.
            Assert.True(await wall.GetPostDetailsAsync(run));
            Assert.True(await wall.GetCommentsAsync(wall.SelectedPost, true));
            var comments = wall.LstComments.Count;
            Assert.True(await wall.CreateCommentAsync(new EnMessageComment { ContentPost = "I'll be there!" }, false, null));
            Assert.True(await wall.GetCommentsAsync(wall.SelectedPost, true));
            Assert.Equal(comments + 1, wall.LstComments.Count);
            // The new comment is listed first.
            Assert.Equal("I'll be there!", wall.LstComments[0].ContentPost);

            Assert.True(await wall.JoinOrUnJoinPostAsync(run));
            // After the join the joiners come back in the order 100002, then the signed-in member
            // 100001.
            Assert.Equal(new[] { "100002", "100001" }, (await wall.GetJoinersAsync(run)).Select(j => j.MemberID));
            Assert.True(await wall.MuteOrUnMutePostAsync(run));
            // Looked up again so the checks see the list's entry after the join and the mute.
            run = wall.LstOthersMessages.First(p => p.PostId == "900103");
            Assert.True(run.IsJoined && run.IsMutedByCurrentUser());
            // Two joiners in all, matching the list above.
            Assert.Equal(2, run.TotalOfJoin);

            var welcome = wall.LstOthersMessages.First(p => p.PostId == "900101");
            Assert.True(await wall.GetReportReasonsAsync(welcome));
            // The server offers four reasons; the first one is used for the report.
            Assert.Equal(4, wall.LstReasons.Count);
            Assert.True(await wall.ReportCommentOrPostAsync(ReportType.Post, welcome.PostId, wall.LstReasons[0].Id, wall.LstReasons[0].RationaleDescription));

            // My activity: own posts, and those joined or commented on.
            wall.ViewType = FeedType.MyActivity;
            Assert.True(await wall.GetPostAsync(true));
            // My Activity lists the member's own posts together with those joined or commented on,
            // with the new post second.
            Assert.Equal(new[] { "900101", created.PostId, "900103", "900102" }, Ids(wall.LstOwnMessages));
            wall.ViewType = FeedType.AllPost;
            Assert.True(await wall.GetPostAsync(true));
            Assert.True(wall.LstOthersMessages.First(p => p.PostId == "900101").IsReportedByCurrentUser());
            // Once reported, the post's Report option is disabled.
            Assert.False(wall.GetPostItemMoreOptions(wall.LstOthersMessages.First(p => p.PostId == "900101")).First(o => o.PostOption == PostOption.Report).Enable);
        }

        [Fact]
        public async Task JoiningAPostFromTheWallShowsInMyActivity()
        {
            var wall = await OpenWall(new WallScreen());
            wall.ViewType = FeedType.MyActivity;
            Assert.True(await wall.GetPostAsync(true));
            // Taken from the My Activity list, while the joins are made on the same post's entry
            // in the other list.
            var mine = wall.LstOwnMessages.First(p => p.PostId == "900101");
            for (int i = 0; i < 2; i++)
            {
                var joined = mine.IsJoined;
                Assert.True(await wall.JoinOrUnJoinPostAsync(wall.LstOthersMessages.First(p => p.PostId == "900101")));
                // Each toggle flips the join state and keeps the join counts equal in both lists;
                // two rounds leave the post as it started.
                Assert.Equal(!joined, mine.IsJoined);
                Assert.Equal(wall.LstOthersMessages.First(p => p.PostId == "900101").TotalOfJoin, mine.TotalOfJoin);
            }
        }

        [Fact]
        public async Task APostsCommentCountShowsTheNumberOfComments()
        {
            var wall = await OpenWall(new WallScreen());
            var cafe = wall.LstOthersMessages.First(p => p.PostId == "900102");
            // The seeded post has one comment, shown in the singular; a count passed in replaces
            // the post's own.
            Assert.Equal("1 Comment", cafe.GetStringNumberOfComments());
            Assert.Equal("3 Comments", cafe.GetStringNumberOfComments(3));
            Assert.Equal("999 Comments", cafe.GetStringNumberOfComments(999));
        }

        [Fact]
        public async Task GuestChoosesAFreeNicknameAndAnAvatar()
        {
            var wall = await OpenWall(new WallScreen());
            // True means the nickname is taken. Updating to it in other letter case is refused,
            // and no name is set.
            Assert.True(await wall.VerifyNicknameExistsAsync("beal"));
            Assert.False(await wall.UpdateUsernameAsync("BeaL"));
            Assert.Null(AppSingletonHelper.Current.ObmenexUserData.ProfileDto.UserName);

            Assert.False(await wall.VerifyNicknameExistsAsync("AlexT"));
            // A free nickname is accepted and shows both in the profile and on the member's own
            // seeded post.
            Assert.True(await wall.UpdateUsernameAsync("AlexT"));
            Assert.Equal("AlexT", AppSingletonHelper.Current.ObmenexUserData.ProfileDto.UserName);
            Assert.Equal("AlexT", wall.LstOthersMessages.First(p => p.PostId == "900102").UserName);

            var uploaded = new TaskCompletionSource<bool>();
            // The upload reports through a callback, turned into a task that must complete with
            // true within 10 seconds.
            wall.UploadProfileImageAsync(Convert.ToBase64String(new byte[] { 255, 216, 255, 224, 1, 2 }), ok => uploaded.SetResult(ok));
            Assert.True(await uploaded.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            // The store holds the member's avatar as exactly the bytes encoded above.
            Assert.Equal(new byte[] { 255, 216, 255, 224, 1, 2 }, server.Store.MemberById("100001").SocialAvatar);
        }

        [Fact]
        public async Task OnlyOthersPostsAreReportedOnceAndOnlyOwnPostsAreDeleted()
        {
            var wall = await OpenWall(new WallScreen());
            // Ids at the start, compared at the end to show the test leaves the feed as it found
            // it.
            var listed = Ids(wall.LstOthersMessages);
            // Reporting one's own post is refused, and a second report of the same post is refused
            // after the first succeeds.
            Assert.False(await wall.ReportCommentOrPostAsync(ReportType.Post, "900102", 1, "own post"));
            Assert.True(await wall.ReportCommentOrPostAsync(ReportType.Post, "900103", 2, "first"));
            Assert.False(await wall.ReportCommentOrPostAsync(ReportType.Post, "900103", 2, "again"));

            // Deleting another member's post is refused and a blank post is refused, while the
            // member's own new post, first in the feed, can be deleted.
            Assert.False(await wall.DeletePostAsync(wall.LstOthersMessages.First(p => p.PostId == "900103")));
            Assert.False(await wall.CreatePostAsync(new EnMessageBoardPosting { ContentPost = " " }, false, null));
            Assert.True(await wall.CreatePostAsync(new EnMessageBoardPosting { ContentPost = "Lost umbrella at the lobby?" }, false, null));
            Assert.True(await wall.DeletePostAsync(wall.LstOthersMessages[0]));
            Assert.True(await wall.GetPostAsync(true));
            Assert.Equal(listed, Ids(wall.LstOthersMessages));
        }

        [Fact]
        public async Task APostIsAnEventOnlyWhenTheGuestMarksIt()
        {
            var wall = await OpenWall(new WallScreen());
            Assert.True(await wall.CreatePostAsync(new EnMessageBoardPosting { ContentPost = "Lost a blue umbrella" }, false, null));
            // Each new post is first in the feed when read.
            var plain = wall.LstOthersMessages[0];
            Assert.True(await wall.CreatePostAsync(new EnMessageBoardPosting { ContentPost = "Yoga at 8", AllowUserJoin = true }, false, null));
            var yoga = wall.LstOthersMessages[0];
            // Only the post created with AllowUserJoin set is joinable; both posts are deleted so
            // the shared feed keeps only its earlier posts.
            Assert.False(plain.AllowUserJoin);
            Assert.True(yoga.AllowUserJoin);
            Assert.True(await wall.DeletePostAsync(plain) && await wall.DeletePostAsync(yoga));
        }

        [Fact]
        public async Task ANewCommentByAnotherGuestLightsMyActivityUntilThePostIsOpened()
        {
            var wall = await OpenWall(new WallScreen());
            wall.ViewType = FeedType.MyActivity;
            Assert.True(await wall.GetPostAsync(true));
            // A comment on the seeded post that the member has not seen lights both the tab and
            // the post.
            Assert.True(wall.IsBlueDotOnMyActivity);
            Assert.True(wall.LstOwnMessages.First(p => p.PostId == "900102").IsBlueDot);
            Assert.True(await wall.GetPostDetailsAsync(wall.LstOwnMessages.First(p => p.PostId == "900102")));
            // Reloading after opening the post shows its dot cleared.
            Assert.True(await wall.GetPostAsync(true));
            Assert.False(wall.LstOwnMessages.First(p => p.PostId == "900102").IsBlueDot);
        }

        [Fact]
        public async Task AGuestOnAPostSeesAnotherGuestsCommentLiveOverTheSocket()
        {
            var wall = await OpenWall(new WallScreen());
            var run = wall.LstOthersMessages.First(p => p.PostId == "900103");
            Assert.True(await wall.GetPostDetailsAsync(run));
            Assert.True(await wall.GetCommentsAsync(wall.SelectedPost, true));
            // The comment count before the live comment arrives.
            var comments = wall.SelectedPost.Comments;
            await wall.OpenSocketConnection();
            // The store's socket records confirm this member's socket has authenticated and then
            // joined the post's room before the other member comments.
            Assert.True(await Session.Eventually(() => server.Store.Sockets.Any(s => s.Authenticated && s.Member.MemberId == "100001")));
            wall.RegisterPostDetailHandlers(run.PostId);
            Assert.True(await Session.Eventually(() => server.Store.Sockets.Any(s => s.Rooms.ContainsKey("post:900103"))));

            // Bea, on another phone, comments on the post and tells the others on it.
            string beaToken;
            lock (server.Store)
                beaToken = server.Store.IssueToken(server.Store.MemberById("100002"));
            var comment = await new SocialWallService().CreateCommentAsync(beaToken,
                new EnMessageComment { PostId = run.PostId, ContentPost = "See you at 7!", OwnerId = "100002", PropertyId = "SGCEN" });
            // The new comment's Id, read from the service response, is what the socket event
            // carries.
            var commentId = Newtonsoft.Json.JsonConvert.DeserializeObject<CreateCommentResponse>(comment.ResponseMessage).Content.Content.CommentId;
            // A second socket client with that token in its query stands in for the other member's
            // phone.
            var bea = new SocketIO(DalvirenConfig.ChatWebSocket, new SocketIOOptions { Query = new System.Collections.Generic.Dictionary<string, string> { { "token", beaToken } } });
            await bea.ConnectAsync();
            Assert.True(await Session.Eventually(() => bea.Connected));
            // Joins the post's room first, then announces the comment, so the event reaches
            // members on that post.
            await bea.EmitAsync("connect_post", new { postId = run.PostId });
            await bea.EmitAsync("comment", new { commentId });

            // The comment appears in the open post's list and its count rises by one without any
            // reload.
            Assert.True(await Session.Eventually(() => wall.LstComments.Any(c => c.ContentPost == "See you at 7!")));
            Assert.Equal(comments + 1, wall.SelectedPost.Comments);
            // Both sockets are closed so none stays open into later tests.
            await bea.DisconnectAsync();
            await wall.CloseSocketConnection();
        }
    }
}

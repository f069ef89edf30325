/*
 * Checks the session lifecycle against the in-memory store. Signing in fills
 * AppSingletonHelper.Current.User and a token that the store maps to the member, and signing out
 * or deactivating ends that token. In the refresh tests the token is expired or the sessions are
 * ended on the server, then one dashboard call is made with the old token. The outcome is read
 * from the object AppStart.Register returns and from the crash log.
 */
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Helper;
using Microsoft.AppCenter.Crashes;
using Xunit;

namespace DALVIREN.Tests.Account
{
    /// <summary>Job 2: sign in with token refresh; sign out; deactivate.</summary>
    public class SignInTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public SignInTests(ServerFixture server) => this.server = server;

        static UserInfo User => AppSingletonHelper.Current.User;

        [Fact]
        public async Task MemberSignsInAndOut()
        {
            var screen = await Session.SignInAsync();

            Assert.True(screen.Succeeded);
            var token = User.token;
            Assert.Equal("100001", User.profile.memberId);
            // Compared by reference: the store resolves the token to its own Member object.
            Assert.Same(server.Store.MemberById("100001"), server.Store.MemberByToken(token));
            Assert.Equal("EN", PreferenceDataHelper.Instance.GetUserPreferences().language);

            PreferenceDataHelper.Instance.ClearUserData(false);
            Assert.Null(User);
            // Polled with Session.Eventually rather than checked once, so the revocation may land
            // after ClearUserData returns.
            Assert.True(await Session.Eventually(() => server.Store.MemberByToken(token) == null));
        }

        [Fact]
        public async Task WrongPasswordIsRefusedWithTheLoginFailedMessage()
        {
            // Starts with no user, so the final null check reflects this refusal and not a session
            // left by an earlier test.
            PreferenceDataHelper.Instance.ClearUserData(true);
            var screen = await Session.SignInAsync(Session.AlexEmail, "wrong");

            Assert.False(screen.Succeeded);
            Assert.Equal(CopyWriteHelper.Instance().LanguageData<LangLoginModel>().PopupLoginFailedMessageText, screen.FailureMessage);
            Assert.Null(User);
        }

        [Fact]
        public async Task ExpiredTokenIsRefreshedOnceAndTheCallRetried()
        {
            await Session.SignInAsync();
            var start = AppStart.Register();
            var oldToken = User.token;
            server.Store.ExpireToken(oldToken);

            // The call is made with the expired token. It must renew it, retry and succeed,
            // recording one config success and no forced logout.
            var result = await APIHelper.GetInstance().RestService.GetMemberDashBoardInfo(oldToken, "100001", "SGD", "EN");

            Assert.True(result.IsSuccess);
            Assert.NotEqual(oldToken, User.token);
            Assert.Same(server.Store.MemberById("100001"), server.Store.MemberByToken(User.token));
            Assert.Equal(1, start.ConfigSuccesses);
            Assert.Null(start.ForcedLogout);
        }

        [Fact]
        public async Task RenewalIsReportedWithoutTheNewTokens()
        {
            await Session.SignInAsync();
            AppStart.Register();
            server.Store.ExpireToken(User.token);

            await APIHelper.GetInstance().RestService.GetMemberDashBoardInfo(User.token, "100001", "SGD", "EN");

            // The renewal response is logged under its logger method's name, but no logged line
            // may contain the new access token or refresh token.
            lock (Crashes.Log)
            {
                Assert.Contains(Crashes.Log, line => line.StartsWith(nameof(DalvirenApiLogger.RefreshTokenResponseData)));
                Assert.DoesNotContain(Crashes.Log, line => line.Contains(User.token) || line.Contains(User.refreshToken));
            }
        }

        [Fact]
        public async Task RefusedRefreshSignsTheMemberOut()
        {
            await Session.SignInAsync();
            var start = AppStart.Register();
            // Ending the member's sessions on the server makes the refresh itself fail. The call
            // then fails and the app is told to sign the member out.
            server.Store.EndSessions(server.Store.MemberById("100001"));

            var result = await APIHelper.GetInstance().RestService.GetMemberDashBoardInfo(User.token, "100001", "SGD", "EN");

            Assert.False(result.IsSuccess);
            Assert.True(start.ForcedLogout);
        }

        [Fact]
        public async Task DeactivatedMemberCannotSignInAgain()
        {
            await Session.SignInAsync(Session.BeaEmail, Session.BeaPassword);
            var token = User.token;

            var result = await APIHelper.GetInstance().RestService.DeactivateAccount(new DeactivateAccount { memberId = User.profile.memberId }, token);

            Assert.True(result.IsSuccess);
            // Deactivation also invalidates the token the request was made with.
            Assert.Null(server.Store.MemberByToken(token));
            // The session is cleared before signing in again, so the failure message comes from
            // the deactivated account.
            PreferenceDataHelper.Instance.ClearUserData(true);
            var screen = await Session.SignInAsync(Session.BeaEmail, Session.BeaPassword);
            Assert.Equal(CopyWriteHelper.Instance().LanguageData<LangLoginModel>().Login_accout_deactivated, screen.FailureMessage);
        }
    }
}

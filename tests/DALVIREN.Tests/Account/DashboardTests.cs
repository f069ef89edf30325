/*
 * Tests the home card's tier and points and how dashboard data is fetched. The class passes itself
 * to BookViewModel as the view; its callback does nothing. One test changes the server's record
 * and expects the card to show the new values only after the dashboard is fetched again and the
 * view model is refreshed. Another expects tier amounts in the member's own currency whatever
 * currency is asked for, and the last expects a dashboard failure during sign-in to clear the
 * stored user.
 */
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Helper;
using Newtonsoft.Json;
using Xunit;

namespace DALVIREN.Tests.Account
{
    /// <summary>Job 4: dashboard with the member's tier and points on the home card.</summary>
    public class DashboardTests : IClassFixture<ServerFixture>, IBookViewInteraction
    {
        readonly ServerFixture server;

        public DashboardTests(ServerFixture server) => this.server = server;

        public void DidReceiveSuccess(bool showReservationTab) { }

        [Fact]
        public async Task HomeCardShowsTheMembersTierAndPoints()
        {
            await Session.SignInAsync();

            var home = new BookViewModel(this);
            Assert.Equal(home.Language.Dashboard_Gold, home.TierTitle);
            Assert.Equal(UserCardType.Gold, home.TierType);
            // Points are shown with a thousands separator: 12500 appears as "12,500".
            Assert.Equal("12,500", home.DalvirenPoints);

            var alex = server.Store.MemberById("100001");
            alex.Points += 1500;
            alex.Tier = "Platinum";
            // The card is not updated by the change itself; only a new fetch into the signed-in
            // user followed by RefreshData shows it, and 12,500 + 1,500 gives "14,000".
            await new LoginViewModel().FetchMemberDashboardDataAsync(AppSingletonHelper.Current.User);
            home.RefreshData();
            Assert.Equal(home.Language.Dashboard_Platinum, home.TierTitle);
            Assert.Equal("14,000", home.DalvirenPoints);
        }

        [Fact]
        public async Task TierAmountsAreInTheMembersCurrencyWhateverTheRequestAsks()
        {
            await Session.SignInAsync();
            var token = AppSingletonHelper.Current.User.token;

            // The same member is queried with two currencies; both answers must report SGD and an
            // equal next-tier amount.
            var asked = JsonConvert.DeserializeObject<MemberDashboardOutput>((await APIHelper.GetInstance().RestService.GetMemberDashBoardInfo(token, "100001", "CNY", "EN")).ResponseMessage);
            var own = JsonConvert.DeserializeObject<MemberDashboardOutput>((await APIHelper.GetInstance().RestService.GetMemberDashBoardInfo(token, "100001", "SGD", "EN")).ResponseMessage);

            Assert.Equal("SGD", asked.memberDashboard.preference[0].currency);
            Assert.Equal(own.memberDashboard.memberPointsandTier[0].nextTierAmount, asked.memberDashboard.memberPointsandTier[0].nextTierAmount);
        }

        [Fact]
        public async Task DashboardThatFailsDuringSignInDropsTheSession()
        {
            // A zero token lifetime makes the dashboard request inside sign-in fail. It is set
            // back to one hour before the assertions, so later tests sharing the fixture get
            // tokens that last.
            server.Store.TokenLifetime = System.TimeSpan.Zero;
            var screen = await Session.SignInAsync(Session.BeaEmail, Session.BeaPassword);
            server.Store.TokenLifetime = System.TimeSpan.FromHours(1);

            Assert.False(screen.Succeeded);
            Assert.Equal("unexpected", screen.FailureMessage);
            // After the failure the stored user info is an empty string.
            Assert.Equal(string.Empty, await PreferenceDataHelper.Instance.GetSensitiveInfoAsync("userInfo"));
        }
    }
}

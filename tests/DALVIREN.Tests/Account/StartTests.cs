/*
 * Tests app launch: configuration from the server, copy text, terms acceptance, forced updates and
 * the first offer guests see. xUnit creates a new instance for each test, so the constructor
 * clears Xamarin.Essentials preferences and every test starts without stored acceptance. Tests
 * change the shared launch config on the server and set it back themselves.
 */
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.ViewModels.BookModule;
using Xamarin.Essentials;
using Xunit;

namespace DALVIREN.Tests.Account
{
    /// <summary>Job 1: app launch config, copy text, terms acceptance.</summary>
    public class StartTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public StartTests(ServerFixture server)
        {
            this.server = server;
            Preferences.Clear();
        }

        [Fact]
        public async Task FirstStartAsksForTermsUntilAcceptedAndAgainForNewTerms()
        {
            var start = AppStart.Register();
            await AppConfigHelper.Current.GetLatestAppConfigAsync();
            // After a first start, terms are shown once, the local config holds the server's terms
            // text, copy text is English and the marketing consent comes from the server.
            await AppConfigHelper.Current.GetMarketingConsent();

            Assert.Equal(1, start.TermsShown);
            Assert.Equal(server.Store.LaunchConfig.AppTncContent, AppConfigHelper.Current.GetLocalAppConfig().appTncContent);
            Assert.Equal("EN", CopyWriteHelper.Instance().CurrentLanguage);
            Assert.False(string.IsNullOrEmpty(CopyWriteHelper.Instance().LanguageData<LangLoginModel>().Login_accout_deactivated));
            Assert.Equal(server.Store.LaunchConfig.ConsentForBookAsGuest, AppConfigHelper.Current.MarketingConsentForBookAsGuestCase);

            AppConfigHelper.Current.TermsAndConditionsAccepted = true;
            // Once terms are accepted, a fresh AppStart (counter at zero) sees no terms prompt.
            start = AppStart.Register();
            await AppConfigHelper.Current.GetLatestAppConfigAsync();
            Assert.Equal(0, start.TermsShown);

            // Raising the server's terms version shows the terms again on the same AppStart and
            // clears the acceptance.
            server.Store.LaunchConfig.AppTncVersion = "2.0";
            await AppConfigHelper.Current.GetLatestAppConfigAsync();
            Assert.Equal(1, start.TermsShown);
            Assert.False(AppConfigHelper.Current.TermsAndConditionsAccepted);
        }

        [Fact]
        public async Task AppBelowTheMinimumVersionIsToldToUpdate()
        {
            // With the minimum at "2.0", version "1.0" is told to update and "2.0" is not; the
            // minimum is reset at the end so later tests in the fixture are unaffected.
            server.Store.LaunchConfig.MinAppVersion = "2.0";

            var start = AppStart.Register("1.0");
            await AppConfigHelper.Current.GetLatestAppConfigAsync();
            Assert.Equal(1, start.ForceUpdateShown);
            Assert.True(AppConfigHelper.Current.ApplicationForceUpdateStatus);

            start = AppStart.Register("2.0");
            await AppConfigHelper.Current.GetLatestAppConfigAsync();
            Assert.Equal(0, start.ForceUpdateShown);
            Assert.False(AppConfigHelper.Current.ApplicationForceUpdateStatus);
            server.Store.LaunchConfig.MinAppVersion = "1.0";
        }

        [Fact]
        public async Task GuestsOffersBeginWithATitledJoinNowOffer()
        {
            await Booking.BookingKit.StartAsGuestAsync();
            var offers = new OffersViewModel();
            await offers.GetOffersAsync();
            // For a guest the first offer has the guest login type and a non-empty title.
            Assert.Equal(LoginType.GuestLogin, offers.LstDalvirenOffer[0].UserType);
            Assert.False(string.IsNullOrEmpty(offers.LstDalvirenOffer[0].Title));
        }
    }
}

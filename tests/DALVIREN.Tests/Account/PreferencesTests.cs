/*
 * Tests saving interests, currency, language, room choices and the notification switch through
 * PreferenceViewModel, checking both the view model and the server's stored member. The Alex
 * property reads the seeded member from the fixture store on every access, so assertions see
 * server-side changes. Each test signs in first and builds its own view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.AccountModule;
using Xunit;

namespace DALVIREN.Tests.Account
{
    /// <summary>Job 6: preferences and interests; language and currency.</summary>
    public class PreferencesTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public PreferencesTests(ServerFixture server) => this.server = server;

        DalvirenServer.Member Alex => server.Store.MemberById("100001");

        [Fact]
        public async Task ChosenInterestsAreSavedAndShownChosenNextTime()
        {
            await Session.SignInAsync();
            var preferences = new PreferenceViewModel(new Screen());

            Assert.True(await preferences.GetInterestPreferences());
            Assert.Equal(server.Store.Interests.Count, preferences.LstInterestPreference.Count);
            // The server lists every interest, and only FOOD comes pre-selected.
            Assert.Equal(new[] { "FOOD" }, preferences.LstInterestPreference.Where(i => i.PreSelected).Select(i => i.Code));
            // The form is invalid until something beyond the pre-selected interests is chosen.
            Assert.False(preferences.IsInterestPreferenceFormValid());
            preferences.LstInterestPreference.Single(i => i.Code == "ARTS").IsSelected = true;
            Assert.True(preferences.IsInterestPreferenceFormValid());

            Assert.True(await preferences.SaveInterestPreference());
            // The server keeps the earlier choice first and the new one after it, while the
            // analytics list holds only the newly chosen interest.
            Assert.Equal(new[] { "FOOD", "ARTS" }, Alex.EventsAndActivities);
            Assert.Equal(new[] { "ARTS" }, preferences.LstIntPrefAnalytics);

            var again = new PreferenceViewModel(new Screen());
            await again.GetInterestPreferences();
            // A new view model reloads from the server and shows the saved interest as
            // pre-selected.
            Assert.True(again.LstInterestPreference.Single(i => i.Code == "ARTS").PreSelected);
        }

        [Fact]
        public async Task CurrencyLanguageAndRoomChoicesAreKeptByTheServer()
        {
            await Session.SignInAsync();
            var preferences = new PreferenceViewModel(new Screen());

            await preferences.SaveData(new KeyValuePair<string, string>("EUR", "Euro"), PreferenceType.Currency);
            Assert.Equal("EUR", Alex.Currency);
            Assert.Equal("EUR", preferences.UserCurrency);

            // The language goes to the server and to the local preference data; switching back to
            // EN also leaves the copy text in English, as checked below.
            await preferences.SaveData(new KeyValuePair<string, string>("JA", "日本語"), PreferenceType.Language);
            Assert.Equal("JA", Alex.Language);
            Assert.Equal("JA", PreferenceDataHelper.Instance.GetPreferenceData().language);
            await preferences.SaveData(new KeyValuePair<string, string>("EN", "English"), PreferenceType.Language);
            Assert.Equal("EN", CopyWriteHelper.Instance().CurrentLanguage);

            var rooms = preferences.LstRoomPreference;
            // Exactly one option is selected in each of the first two room groups, matched by Id.
            rooms[0].LstRoomPreference.ForEach(p => p.IsSelected = p.Id == "LOFPRE");
            rooms[1].LstRoomPreference.ForEach(p => p.IsSelected = p.Id == "NSMPRE");
            Assert.True(preferences.IsValidateForm());
            Assert.True(await preferences.SaveData(rooms));
            Assert.Equal(new[] { "LOFPRE", "NSMPRE" }, Alex.RoomPreferences);
            // Saving rooms leaves the currency saved earlier unchanged.
            Assert.Equal("EUR", Alex.Currency);
        }

        [Fact]
        public async Task NotificationSwitchChangesOnlyWhenTheServerAccepts()
        {
            await Session.SignInAsync();
            var preferences = new PreferenceViewModel(new Screen());

            // Switching off succeeds, and both the server record and the local flag become false.
            Assert.True(await preferences.UpdateNotificationSubscription(false));
            Assert.False(Alex.AppNotification);
            Assert.False(DalvirenConfig.NotificationEnabled);

            AppStart.Register();
            // With the member's sessions ended on the server, switching back on fails and neither
            // the server nor the local flag changes.
            server.Store.EndSessions(Alex);
            Assert.False(await preferences.UpdateNotificationSubscription(true));
            Assert.False(Alex.AppNotification);
            Assert.False(DalvirenConfig.NotificationEnabled);
        }
    }
}

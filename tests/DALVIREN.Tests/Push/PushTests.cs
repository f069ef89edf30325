/*
 * Feeds a data-only push payload to the notification manager and checks where it routes and what
 * it stores. The payload nests the alert text under "notify" and the type and url under
 * "dalviren". Type "8" routes to the guest satisfaction survey with its url, and the stored
 * description is the "asrb" text.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Tests.Account;
using System.Threading.Tasks;
using Xunit;

namespace DALVIREN.Tests.Push
{
    /// <summary>Job 24: a push message, in the data-only shape the app's messaging service hands on, routes to its screen.</summary>
    public class PushTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The JSON is built by concatenation, so type and url must not contain quotes.
        /// </summary>
        static string DataOnly(string type, string url) =>
            "{\"notify\": {\"asrt\":\"How was your stay?\",\"asrb\":\"Tell us in two minutes.\"},\"dalviren\":{\"type\":\"" + type + "\",\"url\":\"" + url + "\"}}";

        [Fact]
        public async Task SurveyPushOpensItsWebPage()
        {
            await Session.SignInAsync();
            var manager = DalvirenNotificationManager.Instance;
            // Clearing first makes the single stored notification the one just saved.
            manager.ClearAllNotifications();

            var navigation = manager.SaveNotification(DataOnly("8", "https://survey.example/s?id=7"), PlatformType.Android);

            Assert.Equal(NotificationScreen.GuestSatisfactionSurvey, navigation.NavigationScreen);
            Assert.Equal("https://survey.example/s?id=7", navigation.RWDUrl);
            Assert.Equal("Tell us in two minutes.", Assert.Single(manager.GetNotifications()).Descrition);
        }
    }
}

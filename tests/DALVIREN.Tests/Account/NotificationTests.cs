/*
 * Tests notifications kept on the device and the device's push registration. The class passes
 * itself to NotificationViewModel as the view, and loads counts its success callbacks. Push builds
 * a payload by plain concatenation, so values go in without escaping. DalvirenNotificationManager
 * is a single instance that keeps notifications between tests, so each test clears it before
 * saving.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.AccountModule;
using Xunit;

namespace DALVIREN.Tests.Account
{
    /// <summary>Job 8: notifications (kept on the device from push) and the device's registration for them.</summary>
    public class NotificationTests : IClassFixture<ServerFixture>, INotificationViewModelInteraction
    {
        readonly ServerFixture server;
        /// <summary>
        /// Counts success callbacks; the first test expects four across its two list creations, the
        /// delete and the clear-all.
        /// </summary>
        int loads;

        public NotificationTests(ServerFixture server) => this.server = server;

        public void DidReceiveSuccess(NotificationViewModel notificationViewModel) => loads++;

        /// <summary>
        /// A null desc concatenates as an empty string, so "desc" is then empty in the payload.
        /// </summary>
        static string Push(string type, string title, string body, string desc = null) =>
            "{\"notification\":{\"title\":\"" + title + "\",\"body\":\"" + body + "\"},\"dalviren\":{\"type\":\"" + type + "\",\"desc\":\"" + desc + "\",\"from\":\"Front desk\"}}";

        [Fact]
        public async Task BroadcastIsListedOpenedRemovedAndCleared()
        {
            await Session.SignInAsync();
            var manager = DalvirenNotificationManager.Instance;
            manager.ClearAllNotifications();

            // A non-null result means the notification was kept; this one has an empty body but a
            // description.
            Assert.NotNull(manager.SaveNotification(Push("4", "Pool closed", "", "The pool is closed today."), PlatformType.Android));

            var list = new NotificationViewModel(this);
            var broadcast = Assert.Single(list.LstNotifications);
            var detail = manager.GetNotificationNavigation(broadcast);
            Assert.Equal(NotificationScreen.Broadcast, detail.NavigationScreen);
            Assert.Equal("Pool closed", detail.Title);
            Assert.Equal("The pool is closed today.", detail.Descripttion);
            // The manager appends " - " and more to the sender given in the payload.
            Assert.StartsWith("Front desk - ", detail.NotificationData.From);

            await Task.Delay(5);
            manager.SaveNotification(Push("4", "Breakfast", "", "Breakfast moves to level 2."), PlatformType.Android);
            // Deleting the first notification leaves only the one saved after it.
            list.HandleDeleteNotification(broadcast);
            Assert.Equal("Breakfast", Assert.Single(list.LstNotifications).Title);

            list.HandleClearAllNotifications();
            Assert.Empty(list.LstNotifications);
            // A newly created view model is also empty, so clear-all removed the stored items and
            // not only the list on screen.
            Assert.Empty(new NotificationViewModel(this).LstNotifications);
            Assert.Equal(4, loads);
        }

        [Fact]
        public async Task NotificationWithoutTextIsNotKeptAndARepeatIsKeptOnce()
        {
            await Session.SignInAsync();
            var manager = DalvirenNotificationManager.Instance;
            manager.ClearAllNotifications();

            // With both body and description empty, nothing is saved and null is returned.
            Assert.Null(manager.SaveNotification(Push("4", "No text", "", ""), PlatformType.Android));
            manager.SaveNotification(Push("1", "Check in", "Your room is ready."), PlatformType.Android);
            await Task.Delay(5);
            manager.SaveNotification(Push("1", "Check in", "Your room is ready."), PlatformType.Android);

            // Two identical saves leave one stored item, whose text comes from the body because
            // its description is empty.
            Assert.Equal("Your room is ready.", Assert.Single(manager.GetNotifications()).Descrition);
        }

        [Fact]
        public async Task DeviceIsRegisteredForTheMemberAndMuted()
        {
            await Session.SignInAsync();
            var manager = DalvirenNotificationManager.Instance;

            Assert.True(await manager.RegisterOrDeResigsterDevice("fcm-token-1", PlatformType.Android, RegisterDeviceType.login, ServiceProvider.FCM));
            // device is the server's own record, so the mute assertion below sees the update
            // without looking it up again.
            var device = server.Store.Devices.Single(d => d.RegistrationId == "fcm-token-1");
            Assert.Equal("100001", device.MemberId);
            Assert.Equal("login", device.NotificationStatus);
            Assert.Equal("FCM", device.Provider);

            // The same registration id with the mute type changes the existing record's status.
            Assert.True(await manager.RegisterOrDeResigsterDevice("fcm-token-1", PlatformType.Android, RegisterDeviceType.mute, ServiceProvider.FCM));
            Assert.Equal("mute", device.NotificationStatus);
        }
    }
}

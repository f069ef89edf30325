/*
 * Tests the guest side of property messaging against the server from ServerFixture: listing and
 * opening enquiries for a stay, chatting over the web socket, the unread flag on a stay, and
 * planned messages shown as a banner. Small screen classes stand in for the views, recording the
 * callbacks the view models make so the tests can wait on or count them. Results are read both
 * from the view models and straight from the server's store. The seeded enquiry belongs to one
 * stay, while enquiries that tests create go to a second stay, so the first stay's list keeps its
 * seeded contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.PlannedMessage;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel;
using DALVIREN.Tests.Account;
using Xunit;

namespace DALVIREN.Tests.Social
{
    class EnquiryScreen : IMessageObmenexGuardViewModelInteraction
    {
        /// <summary>
        /// Counts each DidReceiveSuccess call.
        /// </summary>
        public int Reloads;
        public void DidReceiveSuccess() => Reloads++;
        public void ShowUploadProgress(long progress) { }
    }

    class ChatScreen : IConversationViewModelInteraction
    {
        /// <summary>
        /// Completed on the first socket open; TrySetResult lets later opens pass without throwing,
        /// and OpenChat waits on it with a time limit.
        /// </summary>
        public readonly TaskCompletionSource<bool> Connected = new TaskCompletionSource<bool>();
        /// <summary>
        /// Connection error messages, added under a lock against concurrent callbacks.
        /// </summary>
        public readonly List<string> Errors = new List<string>();
        public void ReloadData(List<EnMessage> listMessages) { }
        public void OnConversationClosed() { }
        public void OnReopenConversation() { }
        public void OnOpenWebSocketSuccessfull() => Connected.TrySetResult(true);
        public void OnConnectingToWebSocket() { }
        public void ShowMessageConnectionError(string message) { lock (Errors) Errors.Add(message); }
        public void UpdateMessage(EnMessage message) { }
    }

    class Banner : IPlannedMessageInteraction
    {
        public bool CanShow;
        public PlannedMessageResponse Message;
        /// <summary>
        /// Keeps only the latest result, so a test reads what the last GetPlannedMessagesAsync
        /// reported.
        /// </summary>
        public void PlannedMessageResult(bool canShowAnnouncement, PlannedMessageResponse response) => (CanShow, Message) = (canShowAnnouncement, response);
    }

    /// <summary>Job 21: messages with the property (enquiries, their chat over the socket) and planned messages.</summary>
    public class MessagesTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public MessagesTests(ServerFixture server) => this.server = server;

        /// <summary>Alex's current stay, which the seeded enquiry belongs to.</summary>
        static CurrentReservation Stay => new CurrentReservation { PropertyCode = "SGCEN", PmsResId = "5550001", RoomNumber = "1203" };

        /// <summary>Alex's other current stay, for enquiries a test opens itself.</summary>
        static CurrentReservation OtherStay => new CurrentReservation { PropertyCode = "SGCEN", PmsResId = "5550004", RoomNumber = "1507" };

        /// <summary>
        /// Opens an enquiry on the second stay and returns it as listed after a refresh. It is
        /// found by description, so each caller passes a description no other enquiry uses.
        /// </summary>
        static async Task<EnServiceRequest> NewEnquiry(string category, string description)
        {
            var list = new MessageObmenexGuardViewModel(new EnquiryScreen(), OtherStay);
            await list.GetServiceCategoryList();
            Assert.True(await list.PostNewTicket(list.LstServiceCatory.First(c => c.CategoryName == category), description));
            await list.RefreshData();
            return list.LstServiceRequest.First(t => t.Description == description);
        }

        static async Task<ConversationViewModel> OpenChat(EnServiceRequest enquiry, ChatScreen screen)
        {
            // The chat user data is taken from AppSingletonHelper as it stands after sign-in.
            // WaitAsync throws TimeoutException if no socket opens within 10 seconds, failing the
            // test.
            var chat = new ConversationViewModel(Stay, enquiry, screen, AppSingletonHelper.Current.ObmenexUserData);
            await chat.InitConversationView();
            await screen.Connected.Task.WaitAsync(TimeSpan.FromSeconds(10));
            return chat;
        }

        [Fact]
        public async Task GuestListsEnquiriesOpensOneAndChatsWithTheProperty()
        {
            await Session.SignInAsync();
            var list = new MessageObmenexGuardViewModel(new EnquiryScreen(), Stay);
            Assert.True(await list.RefreshData());
            // The seeded stay has exactly one enquiry, holding one unread reply.
            var enquiry = Assert.Single(list.LstServiceRequest);
            Assert.Equal(1, enquiry.UnReadMessageCount);

            Assert.True(await list.GetServiceCategoryList());
            // True here means the room is still below the open-enquiry limit; the limit test shows
            // it turning false at three.
            Assert.True(await list.GetIsMaxTicketCount());
            Assert.True(await list.PostNewTicket(list.LstServiceCatory.First(c => c.CategoryName == "Housekeeping"), "Two extra towels, please"));

            var screen = new ChatScreen();
            var chat = await OpenChat(enquiry, screen);
            // The seeded history of two messages is shown.
            Assert.Equal(2, chat.LstMessage.Count);
            // On connecting, the app marks the last message it shows as read.
            Assert.True(await Session.Eventually(() => server.Store.ChatMessages.Single(m => m.Id == "900402").ReadBy.Contains("100001")));
            var sent = chat.SendMessage("Has my parcel arrived?");
            // SendMessage returns the message at once. It counts as stored once sending has ended
            // and the server has given it an Id.
            Assert.True(await Session.Eventually(() => !sent.IsMessageSending && sent.Id != null));
            chat.CloseWebSocketConnection();

            // The message is stored: a fresh load of the conversation shows it after the history.
            var again = new ConversationViewModel(Stay, enquiry, new ChatScreen(), AppSingletonHelper.Current.ObmenexUserData);
            // A new view model with its own screen loads only from the server, so finding the sent
            // message here shows it was stored and is not just in the first view model's list.
            await again.GetConversation(true);
            Assert.Equal(new[] { "Could I have a parcel delivered to my room when it arrives?", "Of course! We will bring it up as soon as it arrives.", "Has my parcel arrived?" },
                again.LstMessage.Select(m => m.Body));
            // The staff member was offline: the message went to them as a notification.
            Assert.Contains(server.Store.ChatNotifications, n => n.Content == "Has my parcel arrived?" && n.UserIds.Contains("staff-sgcen-01"));

            // The new enquiry is listed, and the reply seen is no longer unread.
            await list.RefreshData();
            // The ticket posted earlier in this test is listed before the seeded one.
            Assert.Equal(new[] { "Housekeeping", "Front desk" }, list.LstServiceRequest.Select(t => t.CategoryName));
            // Opening the chat marked the seeded reply read, so no enquiry counts an unread
            // message.
            Assert.All(list.LstServiceRequest, t => Assert.Equal(0, t.UnReadMessageCount));
        }

        [Fact]
        public async Task LoadingAConversationAgainReportsSuccessAndShowsEachMessageOnce()
        {
            await Session.SignInAsync();
            var list = new MessageObmenexGuardViewModel(new EnquiryScreen(), Stay);
            await list.RefreshData();
            var chat = new ConversationViewModel(Stay, list.LstServiceRequest.First(t => t.Id == "900301"), new ChatScreen(), AppSingletonHelper.Current.ObmenexUserData);
            // Loading twice must give the same Ids in the same order, so a reload replaces the
            // list instead of appending to it.
            Assert.True(await chat.GetConversation(true));
            var shown = chat.LstMessage.Select(m => m.Id).ToList();
            Assert.True(await chat.GetConversation(true));
            Assert.Equal(shown, chat.LstMessage.Select(m => m.Id));
        }

        [Fact]
        public async Task AFirstMessageSentAgainByTheAppIsStoredOnce()
        {
            await Session.SignInAsync();
            // A fresh enquiry has no history, so the message sent is its first.
            var fresh = await NewEnquiry("Other", "Is there a late check-out option?");
            var chat = await OpenChat(fresh, new ChatScreen());
            var sent = chat.SendMessage("Hello?");
            Assert.True(await Session.Eventually(() => sent.Id != null));
            // After the Id arrives, half a second is left for any repeated send to reach the store
            // before the messages are counted.
            await Task.Delay(500);
            chat.CloseWebSocketConnection();
            Assert.Single(server.Store.ChatMessages, m => m.TicketId == fresh.Id);
        }

        [Fact]
        public async Task EnquiriesNeedADescriptionAndARoomHasAtMostThreeOpen()
        {
            await Session.SignInAsync();
            // A stay no other test here uses, so its count of open enquiries starts from none.
            var list = new MessageObmenexGuardViewModel(new EnquiryScreen(), new CurrentReservation { PropertyCode = "SGCEN", PmsResId = "5550009", RoomNumber = "0808" });
            await list.GetServiceCategoryList();
            var category = list.LstServiceCatory[0];
            // A description of only whitespace is refused.
            Assert.False(await list.PostNewTicket(category, " "));
            for (int i = 0; i < 3; i++)
                Assert.True(await list.PostNewTicket(category, "Request " + i));
            // With three open, the limit check turns false and a fourth post is refused; the list
            // confirms that only three were stored.
            Assert.False(await list.GetIsMaxTicketCount());
            Assert.False(await list.PostNewTicket(category, "One more"));
            await list.RefreshData();
            Assert.Equal(3, list.LstServiceRequest.Count);
        }

        [Fact]
        public async Task AnotherMemberCanNeitherReadNorJoinTheEnquiry()
        {
            await Session.SignInAsync();
            var alexs = new MessageObmenexGuardViewModel(new EnquiryScreen(), Stay);
            await alexs.RefreshData();
            var enquiry = alexs.LstServiceRequest.First(t => t.Id == "900301");

            // Bea, on her own phone, tries to open it.
            var alexsPhone = Environment.GetEnvironmentVariable("DALVIREN_APP_DATA");
            // Pointing DALVIREN_APP_DATA at another folder gives the second member separate
            // preferences, like a second phone. The finally block restores it so later tests see
            // the first folder.
            Environment.SetEnvironmentVariable("DALVIREN_APP_DATA", alexsPhone + "-bea");
            try
            {
                await Session.SignInAsync(Session.BeaEmail, Session.BeaPassword);
                // The chat sign-in runs through the first member's list view model, but under the
                // second member's session now signed in.
                Assert.True(await alexs.DoObmenexLogin());
                var bea = new ChatScreen();
                var chat = new ConversationViewModel(Stay, enquiry, bea, AppSingletonHelper.Current.ObmenexUserData);
                await chat.InitConversationView();
                // The second member gets no messages, an error is reported, and the socket never
                // reports open.
                Assert.Empty(chat.LstMessage);
                Assert.True(await Session.Eventually(() => bea.Errors.Count > 0));
                Assert.False(bea.Connected.Task.IsCompleted);
                chat.CloseWebSocketConnection();
            }
            finally
            {
                Environment.SetEnvironmentVariable("DALVIREN_APP_DATA", alexsPhone);
            }
        }

        [Fact]
        public async Task TheStayShowsAReplyFromThePropertyNotYetRead()
        {
            await Session.SignInAsync();
            // The first time, no chat session is stored yet.
            var enquiry = await NewEnquiry("Front desk", "Where can I leave my luggage?");
            // Clearing obmenexUserInfo removes the stored chat session, so the unread check has to
            // start one itself.
            await PreferenceDataHelper.Instance.SetSensitiveInfo("obmenexUserInfo", "");
            // The store is locked while the reply is added, since the running server uses it too.
            // The reply is marked read only by the staff member, so it counts as unread for the
            // guest.
            lock (server.Store)
                server.Store.ChatMessages.Add(new DalvirenServer.ChatMessage { Id = "staff-reply", TicketId = enquiry.Id, PropertyId = "SGCEN", UserId = "staff-sgcen-01",
                    Body = "At the front desk, any time.", CreatedDate = DateTime.UtcNow, ReadBy = { "staff-sgcen-01" } });
            // A new instance of the second stay, so the flag the check sets lands on this object
            // only.
            var stay = OtherStay;
            var checkedUnread = new TaskCompletionSource<bool>();
            // As the current-stay screen, which takes no refresh messages: a later test's refresh does not reload it.
            new ActiveReservationsViewModel(DALVIREN.Tests.Stay.Phone.Current, ReservationType.Current).CheckUnreadMessageAvailable(stay, checkedUnread.SetResult);
            // The callback's argument completes the task. It must be true within 10 seconds, and
            // the flag must be set on the stay passed in.
            Assert.True(await checkedUnread.Task.WaitAsync(TimeSpan.FromSeconds(10)));
            Assert.True(stay.HasUnreadMessageFromGuard);
        }

        [Fact]
        public async Task APlannedMessageShowsForTheGuestsOfItsPropertyUntilDismissed()
        {
            await Session.SignInAsync();
            // At first start nothing is cached yet: no reservations, no message seen.
            Xamarin.Essentials.Preferences.Remove("plannedMessage");
            Xamarin.Essentials.Preferences.Remove("upcomingReservations");
            var banner = new Banner();
            var planned = new PlannedMessageViewModel(banner);
            // With nothing cached the call still succeeds, but the banner stays hidden.
            Assert.True(await planned.GetPlannedMessagesAsync());
            Assert.False(banner.CanShow);

            // Caching the stay as an upcoming reservation makes its property's planned message
            // show on the next fetch.
            PreferenceDataHelper.Instance.SetObjectKey("upcomingReservations", new List<Reservation> { Stay });
            await planned.GetPlannedMessagesAsync();
            Assert.True(banner.CanShow);
            Assert.Equal("Pool upgrade at Central Residences", banner.Message.Title);

            banner.Message.IsDismissed = true;
            // The message is marked dismissed and passed to DismissClicked; the next fetch then
            // reports nothing to show.
            planned.DismissClicked(banner.Message);
            await planned.GetPlannedMessagesAsync();
            Assert.False(banner.CanShow);
        }
    }
}

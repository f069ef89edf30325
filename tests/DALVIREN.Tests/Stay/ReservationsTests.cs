/*
 * Exercises the reservation screens and stay actions against the fixture's server. It covers which
 * stays appear as current, upcoming, past and cancelled, and a past stay's bill and emailed
 * invoice. It also covers adding and removing guests up to occupancy, the feedback page behind the
 * app's link, and the go-green estimate, acceptance and messages. Checkout has its own class and
 * so its own fixture instance, because it moves stays to past and would change what the listing
 * tests expect. Most tests load current stays first, then check results in the server store.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule;
using Xunit;

namespace DALVIREN.Tests.Stay
{
    /// <summary>Job 16: reservations, details, guests, bill, invoice, checkout, go green.</summary>
    public class ReservationsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fixture;

        public ReservationsTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            StaySession.SignIn(fixture);
        }

        [Fact]
        public async Task TabsFollowStatusAndDates()
        {
            var active = await StaySession.Reservations();
            // The current tab must hold exactly these three checked-in stays. Both sides are
            // sorted so that the server's order does not matter.
            Assert.Equal(new[] { "DV10003", "DV10004", "DV10009" }, active.CurrentReservations.Select(r => r.ConfirmationNumber).OrderBy(x => x));
            // Upcoming stays come in groups, so they are flattened first, and only DV-prefixed
            // confirmation numbers are compared.
            Assert.Equal(new[] { "DV10002", "DV10005" }, active.LstReservations.SelectMany(g => g).Select(r => r.ConfirmationNumber).Where(c => c.StartsWith("DV")).OrderBy(x => x));
            Assert.Equal("1203", active.Current("DV10003").RoomNumber);
            Assert.Equal(BubbleType.RegisterFormBubble, active.Upcoming("DV10002").ReservationBubble);
            Assert.True((await active.GetPropertDetails("SGCEN")).PropertyDetails.IsMobileKeyEnabled);

            // The past and cancelled screens each load with a forced refresh and hold a single
            // stay apiece.
            var past = new PastReservationsViewModel(null);
            await past.GetReservations(forceRefresh: true);
            Assert.Equal("DV10006", past.PastReservations.Single().ConfirmationNumber);

            var cancelled = new CancelReservationsViewModel(null);
            await cancelled.GetReservations(forceRefresh: true);
            Assert.Equal("DV10007", cancelled.CancelReservations.Single().ConfirmationNumber);
        }

        [Fact]
        public async Task PastStayDetailsShowTheBillAndMailTheInvoice()
        {
            var past = new PastReservationsViewModel(null);
            await past.GetReservations(forceRefresh: true);
            var details = new ReservationDetailViewModel(past.PastReservations.Single());

            // Amounts are checked by prefix, so the currency and the figure must match while any
            // trailing text is ignored.
            var bill = await details.GetReservationDetailsByResID(details.ReservationDetail);
            Assert.StartsWith("SGD 360.00", bill.ReservationTotalCharge);
            Assert.StartsWith("SGD 360.00", bill.ReservationAmountPaid);
            Assert.True(details.CanShowMailIcon);

            // Emailing must put exactly one message in the store, addressed to the member and
            // naming the stay's confirmation number.
            Assert.True(await details.EmailInvoice());
            var mail = fixture.Store.SentInvoices.Single();
            Assert.Equal("alex.tan@example.com", mail.To);
            Assert.Contains("DV10006", mail.Subject);
        }

        [Fact]
        public async Task PrimaryGuestAddsGuestsUpToOccupancyAndRemovesThem()
        {
            var active = await StaySession.Reservations();
            var edit = new EditGuestViewModel(active.Current("DV10004"));

            // One added guest fills the stay: the store then holds two guests, the full flag is
            // set, and a further add returns null.
            var added = await edit.AddGuest("Mei", "Tan", "mei.tan@example.com");
            Assert.Equal("Success", added.Status);
            Assert.Equal(2, fixture.Stay("DV10004").Stay.Guests.Count);
            Assert.True(edit.CanShowMaxOcuupencyFilled);
            Assert.Null(await edit.AddGuest("Kai", "Tan", "kai.tan@example.com"));

            // The guest to remove is picked by email from the view model's own list.
            var removed = await edit.RemoveGuest(edit.LstGuests.Single(g => g.Email == "mei.tan@example.com"));
            Assert.Equal("Success", removed.Status);
            Assert.Single(fixture.Stay("DV10004").Stay.Guests);
        }

        [Fact]
        public async Task FeedbackLinkOpensTheStaysPageAndKeepsTheFeedback()
        {
            var active = await StaySession.Reservations();
            // The link built by the view model is fetched over HTTP to check the page, then posted
            // with a feedback form field that the store must keep.
            var url = active.GetFeedBackUrl(active.Current("DV10003"));

            using var http = new HttpClient();
            Assert.Contains("Room 1203", await http.GetStringAsync(url));
            var sent = await http.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string> { ["feedback"] = "Lovely stay" }));
            Assert.True(sent.IsSuccessStatusCode);
            Assert.Equal("Lovely stay", fixture.Stay("DV10003").Stay.Feedback);
            // Changing the app value in the link's query must make the request fail.
            Assert.False((await http.GetAsync(url.Replace("xs_app=pulse", "xs_app=other"))).IsSuccessStatusCode);
        }

        [Fact]
        public async Task GoGreenIsEstimatedThenAccepted()
        {
            var active = await StaySession.Reservations();
            // Go-green is tried on a stay that has not checked in, converted into the
            // current-reservation shape the manager takes.
            var stay = active.Upcoming("DV10005").ConvertToCurrentReservation();

            // The estimate comes back editable with 400 points. Accepting it sets the go-green
            // flag on the stored stay.
            var estimate = await ReservationManager.GetInstance().GetGoGreenEstitmates(stay, null);
            Assert.Equal("400", estimate.GoGreenPoints);
            Assert.False(estimate.IsReadOnly);

            Assert.True(await ReservationManager.GetInstance().SaveGoGreen(stay, true));
            Assert.True(fixture.Stay("DV10005").Stay.GoGreen);
        }

        [Fact]
        public void GoGreenMessagesHoldTheirFigures()
        {
            // The message builders only have to place the given figures in their text. The wording
            // itself is not checked.
            var language = CopyWriteHelper.Instance().LanguageData<LangReservation>();
            var offer = language.GetGoGreenMessageText("3", "400");
            Assert.Contains("400", offer);
            Assert.Contains("3", offer);
            Assert.Contains("2", language.GetGoGreenSuccessMessage("2"));
        }
    }

    /// <summary>Job 16: checkout, on a store of its own (it ends a stay).</summary>
    public class CheckoutTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fixture;

        public CheckoutTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            StaySession.SignIn(fixture);
        }

        [Fact]
        public async Task CheckoutEndsAPaidStayAndWaitsForThePaymentOfWhatIsDue()
        {
            var active = await StaySession.Reservations();

            // DV10004 owes 380.00, so the payment status routes to the payment screen.
            var bill = await active.GetPaymentStatus(new List<Reservation> { active.Current("DV10004") });
            Assert.Equal(NavigationScreen.PaymentScreen, bill.NextScreen);
            Assert.Equal("380.00", bill.ReservationCharges.AmountDue);

            // Checking out with money still due returns paymentDue and leaves the stored stay
            // current.
            var due = await active.HandleCheckOutClick(active.Current("DV10004"));
            Assert.Equal("paymentDue", due.Status);
            Assert.Equal(NavigationScreen.PaymentScreen, due.NextScreen);
            Assert.Equal("current", fixture.Stay("DV10004").Status);

            // Paying the bill: the gateway's page takes no money, so the stay stays open until the order is paid.
            var payment = new ReservationPaymentViewmodel(due.ReservationCharges);
            var order = await payment.GetPaymentUrl();
            Assert.False(string.IsNullOrEmpty(order.PaymentURL));
            // Checkout is refused before the order is paid. Once MarkPaid finds the order, the
            // status reads code 0 and checkout succeeds, moving the stay to past.
            Assert.Null(await payment.ProcessCheckout());
            Assert.True(fixture.Store.MarkPaid(order.OrderId));
            Assert.Equal("0", (await payment.GetTransactionStatus(string.Empty)).ResponseCode);
            Assert.True((await payment.ProcessCheckout()).ShowCheckoutSuccessAlert);
            Assert.Equal("past", fixture.Stay("DV10004").Status);

            // This stay checks out directly with the success alert, without going through the
            // payment screen.
            var paid = await active.HandleCheckOutClick(active.Current("DV10003"));
            Assert.True(paid.ShowCheckoutSuccessAlert);
            Assert.Equal("past", fixture.Stay("DV10003").Status);
        }
    }
}

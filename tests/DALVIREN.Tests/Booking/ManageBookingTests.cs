/*
 * Drives the reservation screens against the server from ServerFixture. A member opens an upcoming
 * stay, edits its airport transfer, adds an add-on through the booking view model's modify flow,
 * then cancels. Other tests check that changes are refused where the stay is non-refundable or
 * belongs to another member. Effects are asserted on the server's store rather than on the app, so
 * the tests check what the server kept. The fixture is shared by every test of the class, so a
 * booking cancelled in one test stays cancelled for the others.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.ViewModels.ReservationModule;
using Xunit;

namespace DALVIREN.Tests.Booking
{
    /// <summary>Job 15: manage a booking (airport transfer, add-ons, cancel).</summary>
    public class ManageBookingTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fixture;

        public ManageBookingTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Called again after each step instead of held in a variable, so each assertion reads the
        /// store's record as it is at that moment.
        /// </summary>
        DalvirenServer.Reservation Stay(string confirmationNumber) => fixture.Store.ReservationByConfirmation(confirmationNumber);

        [Fact]
        public async Task MemberEditsTheAirportTransferAddsCleaningThenCancels()
        {
            await BookingKit.SignInAsync();
            var detail = new UpcomingReservationDetailViewModel(null, await BookingKit.ListedAsync("NB20001"));
            var manage = await detail.GetManageReservationDetails();
            var transfer = manage.DisplayAddOnOutputList.Single();
            // The stay comes with exactly one add-on, the transfer, for two adults; the adult
            // count is compared as the string the model holds.
            Assert.Equal(("AT1W", "2"), (transfer.ServiceInventoryCode, manage.NoOfAdults));

            Assert.Equal("success", (await detail.CallAirportAddOns(transfer, "SQ318", "21:05")).Status);
            Assert.Equal(("SQ318", "21:05"), (Stay("NB20001").AddOns.Single().FlightNumber, Stay("NB20001").AddOns.Single().ArrivalTime));

            var vm = BookingKit.NewBooking();
            Assert.NotNull(await vm.InitializeModifyReserVationData(detail.ReservationDetail, manage));
            var room = await vm.ChooseRoomAsync("SGCEN", "STU", "FLEX");
            Assert.True(await vm.GetAddOns());
            // In the modify flow the stay's existing transfer, the add-on whose AirportTransfer
            // list is non-empty, comes back already selected without the test choosing it.
            Assert.True(room.AddOnList.Single(a => a.AirportTransfer?.Count > 0).IsAddOnSelected);
            // No adult count is passed, so SelectAddOn sets the line amount to TotalPrice ×
            // Math.Max(1, 0), the add-on's price once.
            vm.SelectAddOn(room, "CLN");
            Assert.True(await vm.PriceDistribution());
            var changed = await vm.CallModifyReservation();
            Assert.True(changed.Item1, changed.Item2);
            Assert.Equal(new[] { "AT1W", "CLN" }, Stay("NB20001").AddOns.Select(a => a.Code).OrderBy(c => c));
            // A Friday or Saturday night costs 30 more, with its tax.
            var weekendNights = Enumerable.Range(0, 2).Count(n => Stay("NB20001").CheckIn.Date.AddDays(n).DayOfWeek is System.DayOfWeek.Friday or System.DayOfWeek.Saturday);
            // The check covers the two nights starting at check-in. A Thursday check-in counts
            // only Friday: 506 + 33 = 539. A Friday check-in counts both nights: 572. The transfer
            // still carries the flight set before the change.
            Assert.Equal((506m + 33m * weekendNights, "SQ318"), (Stay("NB20001").TotalAmount, Stay("NB20001").AddOns.Single(a => a.Code == "AT1W").FlightNumber));

            var cancelled = await detail.HandleCancelReservation();
            Assert.Equal("success", cancelled.Status);
            // The cancellation number returned is the confirmation number with an X in front, and
            // the store marks the stay cancelled.
            Assert.Equal(("cancelled", "XNB20001"), (Stay("NB20001").Status, cancelled.CancellationNumber.Single()));
            Assert.DoesNotContain(await BookingKit.UpcomingAsync(), r => r.ConfirmationNumber == "NB20001");
        }

        [Fact]
        public async Task NonRefundableStaysStayAndOnlyATransferCanBeEdited()
        {
            await BookingKit.SignInAsync();
            var detail = new UpcomingReservationDetailViewModel(null, await BookingKit.ListedAsync("NB20002"));
            // The non-refundable stay offers no editable add-on, so the transfer call gets null.
            // Both it and the cancel are refused, and the store still shows the stay as upcoming.
            Assert.Empty((await detail.GetManageReservationDetails()).DisplayAddOnOutputList);
            Assert.Equal("failure", (await detail.CallAirportAddOns(null, "SQ318", "21:05")).Status);
            Assert.Equal("failure", (await detail.HandleCancelReservation()).Status);
            Assert.Equal("upcoming", Stay("NB20002").Status);
        }

        [Fact]
        public async Task AnotherMembersBookingCannotBeManaged()
        {
            await BookingKit.SignInAsync();
            var listed = await BookingKit.ListedAsync("NB20002");
            await BookingKit.StartAsGuestAsync();
            // Signs in as a second member with an error callback that ignores its message, so this
            // step's outcome is shown only by the calls that follow.
            await new DALVIREN.Core.ViewModels.BookModule.NativeBookingViewModel().PerformLoginAsync("bea.lim@example.com", "Secret#22", (t, m) => { });
            var detail = new UpcomingReservationDetailViewModel(null, listed);
            // Both calls return null rather than a failure status. The store is unchanged, which
            // holds whether or not the non-refundable test ran first.
            Assert.Null(await detail.GetManageReservationDetails());
            Assert.Null(await detail.HandleCancelReservation());
            Assert.Equal("upcoming", Stay("NB20002").Status);
        }
    }
}

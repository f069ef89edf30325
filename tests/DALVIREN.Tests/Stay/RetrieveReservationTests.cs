/*
 * Exercises finding a stay booked outside the member's account, both by name, dates and property,
 * and by confirmation number. The search helper fills the form from the stored stay's own dates
 * and can shift check-in, so each test changes one field at a time. A found stay, once added,
 * appears among the upcoming reservations flagged as retrieved. A different first name, a moved
 * check-in or another signed-in member finds nothing.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;
using Xunit;

namespace DALVIREN.Tests.Stay
{
    /// <summary>Job 17: a stay booked outside the account, found by name and dates or by number.</summary>
    public class RetrieveReservationTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fixture;

        /// <summary>
        /// Nothing is signed in here, because each test signs in for itself and one of them signs
        /// in as a second member.
        /// </summary>
        public RetrieveReservationTests(ServerFixture fixture) => this.fixture = fixture;

        /// <summary>
        /// Dates are written year-month-day from the stored stay. shiftDays moves only check-in, so
        /// any shift other than zero makes the dates stop matching.
        /// </summary>
        Task<DALVIREN.Core.Models.Output.ReservationDetails> Search(string firstName, int shiftDays = 0)
        {
            var stay = fixture.Stay("DV10008");
            return new RetrieveReservationViewModel().GetReservationDetailsByName(
                stay.CheckIn.AddDays(shiftDays).ToString("yyyy-MM-dd"), stay.CheckOut.ToString("yyyy-MM-dd"), firstName, "Tan", "SGCEN");
        }

        [Fact]
        public async Task StayFoundByNameJoinsTheReservationList()
        {
            StaySession.SignIn(fixture);
            var retrieve = new RetrieveReservationViewModel();
            var stay = fixture.Stay("DV10008");

            var found = await retrieve.GetReservationDetailsByName(stay.CheckIn.ToString("yyyy-MM-dd"), stay.CheckOut.ToString("yyyy-MM-dd"), "Alex", "Tan", "SGCEN");
            Assert.Equal("DV10008", found.Reservations.Single().ConfirmationNumber);

            // Adding the retrieved stay is what lets the next reservations load list it as
            // retrieved.
            retrieve.AddRetrievedReservations();
            var active = await StaySession.Reservations();
            Assert.True(active.Upcoming("DV10008").IsRetrievedReservation);
        }

        [Fact]
        public async Task OtherNamesDatesOrMembersFindNothing()
        {
            StaySession.SignIn(fixture);
            Assert.Null(await Search("Bob"));
            Assert.Null(await Search("Alex", shiftDays: 1));

            // Signed in as a different member, the same search returns null.
            StaySession.SignIn(fixture, "100002");
            Assert.Null(await Search("Alex"));
        }

        [Fact]
        public async Task StayFoundByConfirmationNumber()
        {
            var alex = StaySession.SignIn(fixture);
            // The service returns JSON text in ResponseMessage, which is parsed here into the
            // reservation list.
            var result = await new ReservationService().GetReservationById(new ReservationByIdInput { confirmationNumber = "DV10008" }, alex.token);
            var found = JsonConvert.DeserializeObject<DALVIREN.Core.Models.ReservationResponse>(result.ResponseMessage).ReservationList.Single();
            Assert.True(found.IsRetrievedReservation);

            var bea = StaySession.SignIn(fixture, "100002");
            result = await new ReservationService().GetReservationById(new ReservationByIdInput { confirmationNumber = "DV10008" }, bea.token);
            // For the other member's token the list comes back empty rather than null.
            Assert.Empty(JsonConvert.DeserializeObject<DALVIREN.Core.Models.ReservationResponse>(result.ResponseMessage).ReservationList);
        }

        [Fact]
        public async Task FoundStayShowsItsCharges()
        {
            StaySession.SignIn(fixture);
            var found = (await Search("Alex")).Reservations.Single();
            // These charges are formatted with no space between the currency and the amount,
            // unlike the past-stay bill.
            Assert.StartsWith("SGD400", found.ReservationAccomCharge);
            Assert.StartsWith("SGD400", found.ReservationTotalCharge);
            Assert.StartsWith("SGD0", found.ReservationTax);
        }
    }
}

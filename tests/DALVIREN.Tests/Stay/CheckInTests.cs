/*
 * Exercises online check-in against a test server, driving the app's registration-form and
 * health-declaration view models and then reading the server's stored reservations through the
 * fixture. Each test first loads the reservations screen so it has the app's own Reservation
 * object for a confirmation number. It then hands that object to the form view models. A paid stay
 * (DV10002) is checked in and declares its health. An unpaid stay (DV10005) is routed to payment
 * and keeps its upcoming status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Tests.Account;
using Xunit;

namespace DALVIREN.Tests.Stay
{
    /// <summary>Job 18: online check-in with the registration form, its terms and the health declaration.</summary>
    public class CheckInTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fixture;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts signed in with no keys
        /// or cached stays left over from the one before.
        /// </summary>
        public CheckInTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            StaySession.SignIn(fixture);
        }

        /// <summary>
        /// Both form tests share this helper; it fills only passport and nationality, so any other
        /// mandatory field must already come from the server.
        /// </summary>
        static async Task<RegisterFormViewModel> FilledForm(Reservation stay)
        {
            var form = new RegisterFormViewModel(null, new List<Reservation> { stay });
            // The form must be loaded before UpdateListItem, which edits fields in the loaded
            // field list.
            Assert.True(await form.GetRegistrationForm());
            form.UpdateListItem("passport", "K1234567");
            form.UpdateListItem("nationality", "SG");
            return form;
        }

        [Fact]
        public async Task PaidStayIsCheckedInAndDeclaresItsHealth()
        {
            var active = await StaySession.Reservations();
            var stay = active.Upcoming("DV10002");

            var form = await FilledForm(stay);
            Assert.Contains("house rules", form.RegistrationForm.TnC);
            // The email field is prefilled with the signed-in member's address.
            Assert.Equal("alex.tan@example.com", form.RegistrationForm.FieldList.Single(f => f.FieldName == "email").FieldValue);
            var submitted = await form.SubmitRegistrationForm();
            Assert.True(submitted.FormSubmitted);
            // A paid stay skips payment; compare PaymentScreen for the unpaid stay below.
            Assert.Equal(NavigationScreen.BubbleScreen, submitted.NextScreen);

            // Only after this call does the server mark the stay current and give it a room.
            await form.SaveCheckedInStatus();
            Assert.Equal("current", fixture.Stay("DV10002").Status);
            Assert.NotNull(fixture.Stay("DV10002").Stay.RoomNumber);

            var health = new HealthDeclarationViewModel(new List<Reservation> { stay });
            Assert.True(await health.GetQuestoinsAsync());
            Assert.Equal(3, health.DalvirenQuestionList.Count);
            // Every part of the declaration is set here so that IsFormValid can pass.
            health.DalvirenQuestionList.ForEach(q => q.SelectedAnswer = "No");
            health.LstAddress[0].IsAddressValid = true;
            health.SetTravelReason(health.LstReason[0].Reason, "");
            health.WeAgreeToComplySocialDistance = health.AnsweredDeclarationIsAccurate = true;
            Assert.True(health.IsFormValid());
            Assert.True(await health.SubmitHealthDeclarationFormAsync());
            Assert.Equal("alex.tan@example.com", fixture.Stay("DV10002").Stay.HealthDeclaration.HealthFormReservations.Single().Guests.Single().Email);
        }

        [Fact]
        public async Task AFailedHealthDeclarationShowsThatItWasNotSubmitted()
        {
            var active = await StaySession.Reservations();
            var health = new HealthDeclarationViewModel(new List<Reservation> { active.Upcoming("DV10005") });
            // With no guest selected, the submission is expected to report failure.
            health.DeclarationGuests.ForEach(g => g.Selected = false);
            Assert.False(await health.SubmitHealthDeclarationFormAsync());
            // Registered before the message is shown, so the alert is captured in Shown.
            Alerts.Register();
            health.ShowFormSubmitFailureMessage(null);
            Assert.Equal(health.Language.Health_Declaration_form_unable_to_submit, Alerts.Shown.Single().Message);
        }

        [Fact]
        public async Task FormNeedsItsMandatoryFieldsAndAWholePhoneNumber()
        {
            var active = await StaySession.Reservations();
            var form = new RegisterFormViewModel(null, new List<Reservation> { active.Upcoming("DV10005") });
            Assert.True(await form.GetRegistrationForm());
            Assert.False(form.ValidateModel());

            form.UpdateListItem("passport", "K1234567");
            form.UpdateListItem("nationality", "SG");
            // A country code with nothing after the separator still fails validation.
            form.UpdateListItem("phoneNumber", "+65|");
            Assert.False(form.ValidateModel());
            form.UpdateListItem("phoneNumber", "+65|91234567");
            Assert.True(form.ValidateModel());
        }

        [Fact]
        public async Task UnpaidStayGoesToPaymentAndCannotCheckInBeforeItsDay()
        {
            var active = await StaySession.Reservations();
            var form = await FilledForm(active.Upcoming("DV10005"));

            var submitted = await form.SubmitRegistrationForm();
            Assert.Equal(NavigationScreen.PaymentScreen, submitted.NextScreen);
            Assert.Equal("585.00", submitted.ReservationCharges.AmountDue);
            Assert.True(fixture.Stay("DV10005").Stay.RegistrationFormUploaded);

            // Unlike DV10002, this stay's server status stays upcoming after the same call.
            await form.SaveCheckedInStatus();
            Assert.Equal("upcoming", fixture.Stay("DV10005").Status);
        }
    }
}

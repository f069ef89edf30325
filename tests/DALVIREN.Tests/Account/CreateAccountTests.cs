/*
 * Tests account creation and password reset against the server that xUnit shares across this
 * class. NewForm fills in a complete registration form. The first test checks the email is free,
 * registers, presses OK on the last alert, then expects the email to be taken, the offers stored
 * and sign-in to work with the new password. The second expects a taken email or mobile number to
 * be reported as unavailable and a second registration to fail while the stored member stays
 * unchanged.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Helper;
using Xunit;

namespace DALVIREN.Tests.Account
{
    /// <summary>Job 3: create account; forgot password.</summary>
    public class CreateAccountTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public CreateAccountTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Every field gets a fixed value except the email, and terms agreement is set to true.
        /// </summary>
        static AccountRegisterationViewModel NewForm(Screen screen, string email)
        {
            var form = new AccountRegisterationViewModel(screen);
            form.RegisterationInput.salutation = "Mr";
            form.RegisterationInput.firstName = "Chris";
            form.RegisterationInput.lastName = "Ng";
            form.RegisterationInput.email = email;
            form.RegisterationInput.mobileNumber = "+65|90001111";
            form.RegisterationInput.password = "N3w#member";
            form.RegisterationInput.IsTermsNConditionAgree = true;
            return form;
        }

        [Fact]
        public async Task NewMemberIsCreatedAndCanSignIn()
        {
            AppStart.Register();
            Alerts.Register();
            var screen = new Screen();
            var form = NewForm(screen, "chris.ng@example.com");
            // True here means the value is not taken yet; the second argument is true for an email
            // and false for a mobile number, as the other test shows.
            Assert.True(await form.IsUserAuthentic("chris.ng@example.com", true));

            await form.RegisterUserAsync();

            // The last alert is the account-created one; screen success is asserted only after its
            // OK handler has been called.
            var (title, _, ok) = Alerts.Shown.Last();
            Assert.Equal(form.Language.Account_Created, title);
            ok();
            Assert.Equal(1, screen.Successes);
            Assert.False(await form.IsUserAuthentic("chris.ng@example.com", true));
            // The stored member must hold exactly these two offer codes, in this order.
            Assert.Equal(new[] { "M", "C" }, server.Store.MemberByEmail("chris.ng@example.com").Offers);

            var signIn = await Session.SignInAsync("chris.ng@example.com", "N3w#member");
            Assert.True(signIn.Succeeded);
            // The profile loaded at sign-in carries the first name entered on the form.
            Assert.Equal("Chris", AppSingletonHelper.Current.User.profile.firstName);
        }

        [Fact]
        public async Task TakenEmailOrMobileIsNotFreeAndCannotRegisterAgain()
        {
            Alerts.Register();
            var screen = new Screen();
            var form = NewForm(screen, Session.AlexEmail);

            Assert.False(await form.IsUserAuthentic(Session.AlexEmail, true));
            Assert.False(await form.IsUserAuthentic("91234567", false));
            // A number that differs from the seeded member's one is reported as free.
            Assert.True(await form.IsUserAuthentic("+65|90009999", false));

            // Registering with a taken email shows the unexpected-error alert, reports no success
            // and leaves the existing password unchanged.
            await form.RegisterUserAsync();
            Assert.Equal(form.Language.Unexpected_error_popup_title, Alerts.Shown.Last().Title);
            Assert.Equal(0, screen.Successes);
            Assert.Equal("Passw0rd!", server.Store.MemberByEmail(Session.AlexEmail).Password);
        }

        [Fact]
        public async Task ForgotPasswordAnswersOnlyForAKnownEmail()
        {
            // No sign-in is needed beforehand; only an email the server knows gets a success.
            Assert.True((await APIHelper.GetInstance().RestService.ForgotPassword(Session.BeaEmail)).IsSuccess);
            Assert.False((await APIHelper.GetInstance().RestService.ForgotPassword("nobody@example.com")).IsSuccess);
        }
    }
}

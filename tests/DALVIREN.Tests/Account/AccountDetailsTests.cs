/*
 * Runs the account screens' server calls against the in-memory store held by ServerFixture and
 * checks the results in one of two places: the profile or preferences the app reloads, or the
 * stored Member itself. Session.SignInAsync() signs in member 100001 unless an email and password
 * are given. The class shares one fixture, so a changed password or name stays in place for the
 * tests that run after it. The last test expires the token first, so the upload goes through the
 * renewal that AppStart.Register sets up.
 */
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.AccountDetail;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Helper;
using Xunit;

namespace DALVIREN.Tests.Account
{
    /// <summary>Job 5: personal information, contact and company details, change password, profile photo.</summary>
    public class AccountDetailsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public AccountDetailsTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Read on every access rather than cached, because signing in again replaces the current
        /// user.
        /// </summary>
        static UserInfo User => AppSingletonHelper.Current.User;

        [Fact]
        public async Task EditedDetailsComeBackWithTheProfile()
        {
            await Session.SignInAsync();
            var api = APIHelper.GetInstance().RestService;

            // These are three partial updates, each sending only some fields. The profile read
            // afterwards must hold all of them, so the server keeps any field a request leaves
            // unset.
            Assert.True((await api.AccountDetails(new AccountDetailsIntput { memberId = "100001", firstName = "Alexander", nationality = "MY" }, User.token)).IsSuccess);
            Assert.True((await api.AccountDetails(new AccountDetailsIntput { memberId = "100001", mobileNumber = "+65|90000001" }, User.token)).IsSuccess);
            Assert.True((await api.AccountDetails(new AccountDetailsIntput { memberId = "100001", companyName = "Tan Holdings", companyEmailAddress = "alex@tan.example" }, User.token)).IsSuccess);
            // Reloads the app's profile from the server, so the checks below see what was saved
            // rather than what was sent.
            await ReservationManager.GetInstance().GetMemberProfile(User);

            Assert.Equal("Alexander", User.profile.firstName);
            // The last name is never sent in any update, so its seeded value shows that untouched
            // fields survive.
            Assert.Equal("Tan", User.profile.lastName);
            Assert.Equal("MY", User.profile.nationality);
            Assert.Equal("+65|90000001", User.profile.mobileNumber);
            Assert.Equal("Tan Holdings", User.profile.companyName);
            Assert.Equal("alex@tan.example", User.profile.companyEmailAddress);

            // A mobile of only the separator (empty code and number) clears it.
            await api.AccountDetails(new AccountDetailsIntput { memberId = "100001", mobileNumber = "|" }, User.token);
            // Checked in the store directly, because the profile is not fetched again after this
            // call.
            Assert.Equal("", server.Store.MemberById("100001").MobileNumber);
        }

        [Fact]
        public async Task PersonalDetailsSavedKeepTheEuResidentAnswer()
        {
            await Session.SignInAsync();
            var api = APIHelper.GetInstance().RestService;
            Assert.True((await api.AccountDetails(new AccountDetailsIntput { memberId = "100001", euResident = "Yes" }, User.token)).IsSuccess);
            await Session.SignInAsync();
            Assert.Equal("Yes", User.profile.euResident);

            // Built from the loaded profile with only the first name changed. The input it
            // produces must still carry the EU-resident answer, or saving the personal page would
            // clear it.
            var personal = new PersonalInformationModel(User.profile) { FirstName = "Alexis" };
            Assert.True((await api.AccountDetails(personal.GetInputObject(), User.token)).IsSuccess);
            Assert.Equal(("Alexis", "Yes"), (server.Store.MemberById("100001").FirstName, server.Store.MemberById("100001").EuResident));
        }

        [Fact]
        public async Task PasswordChangesOnlyWithTheOldPassword()
        {
            await Session.SignInAsync(Session.BeaEmail, Session.BeaPassword);
            var api = APIHelper.GetInstance().RestService;
            var change = new ChangePassInput { sysToken = "", token = User.token, email = Session.BeaEmail, oldPassword = "guess", newPassword = "Changed#1" };

            // A wrong old password is refused. The retry below reuses the same input object with
            // only oldPassword corrected.
            Assert.False((await api.ChangePassword(change)).IsSuccess);
            change.oldPassword = Session.BeaPassword;
            Assert.True((await api.ChangePassword(change)).IsSuccess);

            Assert.False((await Session.SignInAsync(Session.BeaEmail, Session.BeaPassword)).Succeeded);
            Assert.True((await Session.SignInAsync(Session.BeaEmail, "Changed#1")).Succeeded);
        }

        [Fact]
        public async Task ProfilePhotoIsUploadedAndRemoved()
        {
            await Session.SignInAsync();
            var api = APIHelper.GetInstance().RestService;

            Assert.True((await api.UploadProfilePicture(new UploadProfielmageInput { memberId = "100001", base64Image = "iVBORw0KGgo=" }, User.token)).IsSuccess);
            await new LoginViewModel().FetchMemberDashboardDataAsync(User);
            // The dashboard fetch stores the picture in preferences as a data URI, with the prefix
            // put before the base64 text that was sent.
            Assert.Equal("data:image/png;base64,iVBORw0KGgo=", PreferenceDataHelper.Instance.GetStringFor("profilePicture"));

            // An empty image removes the photo, and the next fetch writes an empty string to the
            // same preference.
            Assert.True((await api.UploadProfilePicture(new UploadProfielmageInput { memberId = "100001", base64Image = "" }, User.token)).IsSuccess);
            await new LoginViewModel().FetchMemberDashboardDataAsync(User);
            Assert.Equal("", PreferenceDataHelper.Instance.GetStringFor("profilePicture"));
        }

        [Fact]
        public async Task PhotoSentAgainAfterATokenRefreshKeepsOnePrefix()
        {
            await Session.SignInAsync();
            AppStart.Register();
            // With the token expired, the upload renews the session and is sent again. The stored
            // value must carry the data URI prefix only once, not once per attempt.
            server.Store.ExpireToken(User.token);

            Assert.True((await APIHelper.GetInstance().RestService.UploadProfilePicture(new UploadProfielmageInput { memberId = "100001", base64Image = "iVBORw0KGgo=" }, User.token)).IsSuccess);
            await new LoginViewModel().FetchMemberDashboardDataAsync(User);
            Assert.Equal("data:image/png;base64,iVBORw0KGgo=", PreferenceDataHelper.Instance.GetStringFor("profilePicture"));
        }
    }
}

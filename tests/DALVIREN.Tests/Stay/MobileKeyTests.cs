/*
 * Exercises mobile keys through the shared phone double. The phone lists only the keys that the
 * store holds unrevoked for endpoints registered to its device id, and its scan finds no lock. The
 * first test waits for the keys the app requests by itself after stays load, then unlocks one and
 * removes it. The second test issues and removes a key through the other vendor's view model. The
 * third test checks the refusals before check-in and at a property that does not offer keys.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.ReservationModule;
using Xunit;

namespace DALVIREN.Tests.Stay
{
    /// <summary>Job 19: mobile keys of checked-in stays, on a phone with no lock in reach.</summary>
    public class MobileKeyTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fixture;

        public MobileKeyTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            StaySession.SignIn(fixture);
        }

        [Fact]
        public async Task KeyIsRequestedCountedUnlockedAndRemoved()
        {
            // Loading the current stays makes the app request their keys by itself.
            var active = await StaySession.Reservations();
            // Polls for up to ten seconds until the stay has a key number and the automatic
            // request has finished, so the key list below is complete.
            await StaySession.Until(() => ReservationManager.GetInstance().GetMobileKeyStatusByReservation("DV10003")?.MobileKeyNo != null && !DalvirenConfig.AutoMobileKeyInProgress);

            // Key codes come from the phone's synced list and are set before the clicks read them.
            var keys = new MobileKeySettingsViewModel("Test phone", null, Phone.Current) { LstKeyCodes = Phone.Current.ListMobileKeys() };
            var key = Assert.Single(keys.DeviceMobileKeyInfo.LstMobileKeys);
            Assert.True(keys.DeviceMobileKeyInfo.ActiveKeyConnection);
            // With one key and an active endpoint, clicking the stay moves it to unlocking. The
            // scan that follows only raises a counter.
            Assert.Equal(MobileKeyStatusType.Unlocking, keys.HandleMobilekeyClick(active.Current("DV10003")).CurrentKeyStatus);
            Phone.Current.StartScan();

            var removed = new TaskCompletionSource<bool>();
            // Removal reports through a callback, so a TaskCompletionSource turns that callback
            // into a result the test can await.
            keys.HandleRemoveKeyClick(key, removed.SetResult);
            Assert.True(await removed.Task);
            // Every key issued for this stay's PmsId must be revoked. After that, the stay offers
            // a fresh key request.
            Assert.True(fixture.Store.MobileKeys.Where(k => k.PmsId == "5550001").All(k => k.Revoked));
            Assert.Equal(MobileKeyStatusType.RequestMobileKey, keys.HandleMobilekeyClick(active.Current("DV10003")).CurrentKeyStatus);
        }

        [Fact]
        public async Task SaflokKeyIsShownReadyAndRemoved()
        {
            var active = await StaySession.Reservations();
            var stay = active.Current("DV10004");
            Assert.Equal("Saflok", stay.MobileKeyVendorType);

            var saflok = new SafLockMobileKeySettingsViewModel("Test phone", null, Phone.Current);
            var endpoint = await saflok.GetEndPoint(stay, Phone.Current.DeviceId());
            // An endpoint is created for the phone's device id and a key is issued against it. A
            // credential id in the reply shows that issuing succeeded.
            Assert.NotNull((await saflok.IssueMobilekey(stay, endpoint.CredentialResponse.EndpointId)).VisionlineCredentialId);
            // The file details are reloaded after issuing, because the click reads the stay's key
            // from this list.
            saflok.LstKeyCodes = Phone.Current.SaflokFilesDetails();
            Assert.Equal(MobileKeyStatusType.KeyCreatedSuccessfully, saflok.HandleMobilekeyClick(stay).CurrentKeyStatus);

            var removed = new TaskCompletionSource<bool>();
            saflok.HandleRemoveKeyClick(saflok.DeviceMobileKeyInfo.LstMobileKeys.First(k => k.Reservation?.ConfirmationNumber == "DV10004"), removed.SetResult);
            Assert.True(await removed.Task);
            Assert.DoesNotContain(Phone.Current.SaflokFilesDetails(), label => label.Contains("1507"));
        }

        [Fact]
        public async Task NoKeyBeforeCheckInNorEndpointWhereKeysAreNotOffered()
        {
            var active = await StaySession.Reservations();
            var keys = new MobileKeySettingsViewModel("Test phone", null, Phone.Current);
            var endpoint = await keys.GetEndPoint(active.Current("DV10003"), Phone.Current.DeviceId());

            // An endpoint obtained through a current stay is reused to ask for a key for a stay
            // not yet checked in. The call returns null and the store gains no key for that stay.
            Assert.Null(await keys.IssueMobilekey(active.Upcoming("DV10005").ConvertToCurrentReservation(), endpoint.CredentialResponse.EndpointId));
            Assert.DoesNotContain(fixture.Store.MobileKeys, k => k.PmsId == "5550005");

            // Creating an endpoint at a property that does not offer keys reports the user as
            // blocked.
            var blocked = await ReservationManager.GetInstance().CreateEndPoint("PHONE-0002", "Other phone", "Android", new CurrentReservation { PropertyCode = "NOKEYS" });
            Assert.True(blocked.IsUserBlocked);
        }
    }
}

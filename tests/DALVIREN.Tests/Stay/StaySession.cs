using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using DalvirenServer;

namespace DALVIREN.Tests.Stay
{
    /// <summary>A member signed in as the app keeps it (user info with the server's token, dashboard preferences).</summary>
    static class StaySession
    {
        /// <summary>
        /// Lets the key requests the app made in the background for the last test end, then starts with a phone
        /// and an app that hold no key and no stay yet.
        /// </summary>
        public static UserInfo SignIn(ServerFixture fixture, string memberId = "100001")
        {
            ServerFixture.WaitForKeyRequests();
            Phone.Current.Invitation = null;
            foreach (var key in new[] { "deviceMobilekey", LocalStorageHelper.GetEndPointKey(memberId), LocalStorageHelper.GetSaflokEndPointKey(memberId), LocalStorageHelper.GetRemovedKeysCachekey(memberId),
                LocalStorageHelper.UpcomingReservationsKey, LocalStorageHelper.GetRetriveResevationKey(memberId) })
                PreferenceDataHelper.Instance.RemoveStringFor(key);
            AppConfigHelper.RegisterSingleton(null, "1.0", "Android");
            var m = fixture.Store.MemberById(memberId);
            var user = new UserInfo { token = fixture.Store.IssueToken(m), profile = new UserProfile { memberId = m.MemberId, email = m.Email, firstName = m.FirstName, lastName = m.LastName } };
            AppSingletonHelper.Current.RefreshObjectV1(user, "userInfo");
            PreferenceDataHelper.Instance.SetObjectKey("MemberDashboardProfile", new { memberDashboard = new { preference = new[] { new { language = "EN", currency = "SGD" } } } });
            return user;
        }

        /// <summary>The reservations screen loaded from the server (as the current-stay screen: no refresh on messages).</summary>
        public static async Task<ActiveReservationsViewModel> Reservations()
        {
            var vm = new ActiveReservationsViewModel(Phone.Current, ReservationType.Current);
            await vm.GetReservations(forceRefresh: true);
            return vm;
        }

        public static CurrentReservation Current(this ActiveReservationsViewModel vm, string confirmationNumber) =>
            vm.CurrentReservations.Single(r => r.ConfirmationNumber == confirmationNumber);

        public static DALVIREN.Core.Models.Reservation Upcoming(this ActiveReservationsViewModel vm, string confirmationNumber) =>
            vm.LstReservations.SelectMany(g => g).Single(r => r.ConfirmationNumber == confirmationNumber);

        public static DalvirenServer.Reservation Stay(this ServerFixture fixture, string confirmationNumber) =>
            fixture.Store.Reservations.Single(r => r.ConfirmationNumber == confirmationNumber);

        /// <summary>Waits (up to 10 s) for what the app does in the background.</summary>
        public static async Task Until(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                await Task.Delay(100);
            Xunit.Assert.True(condition());
        }
    }

    /// <summary>
    /// The phone as the key SDKs see it: its endpoint registers and syncs the keys the server issued to it,
    /// but no lock is in reach, so a scan finds nothing.
    /// </summary>
    class Phone : IActiveReservationInteraction, IMobileKeyInteraction, ISafLockMobileKeyInteraction
    {
        public static readonly Phone Current = new Phone();

        public string Invitation;
        public int Scans;
        public GetGoGreenOutput GoGreen;

        IEnumerable<MobileKey> Keys =>
            Server.Store.MobileKeys.Where(k => !k.Revoked && Invitation != null && Server.Store.KeyEndpoints.Any(e => e.EndpointId == k.EndpointId && e.DeviceId == DeviceId()));

        public string DeviceId() => "PHONE-0001";
        public DALVIRENDeviceInformation DeviceInformation() => new DALVIRENDeviceInformation { DeviceId = DeviceId(), DeviceName = "Test phone", DeviceType = "Android" };
        public void InitializeEndPoint(string invitationCode, Action onSuccess, Action<int, string> onFailure) { Invitation = invitationCode; onSuccess(); }
        public bool IsEndPointActive() => Invitation != null;
        public bool IsSaflokEndPointActive() => Invitation != null;
        public void RemoveEndPoint() => Invitation = null;
        public List<string> ListMobileKeys() => Keys.Select(k => k.CredentialId.ToString()).Distinct().ToList();
        public List<string> GetKeyLables() => Keys.Select(k => $"{k.Door}:{k.PropertyCode}:{k.CredentialId}").ToList();
        List<string> ISafLockMobileKeyInteraction.GetKeyLables() => SaflokFilesDetails();
        public List<string> GetSaflokKeysList() => ListMobileKeys();
        public List<string> SaflokFilesDetails() => Keys.Select(k => $"RoomNumber: {k.Door}\nReservationNumber: {k.PmsId}").ToList();
        public void UpDateEndPoint(Action onSuccess) => onSuccess?.Invoke();
        public void UpDateEndPoint(Action<bool> completionHandler) => completionHandler?.Invoke(true);
        public void StartScan() => Scans++;
        public void StopScan() { }
        public void RemoveKeySuccess() { }
        public void ShowGoGreen(GetGoGreenOutput goGreenOutput) => GoGreen = goGreenOutput;
        public void DidReceiveSuccess(ReservationType reservationType, ActiveReservationsViewModel ActiveReservationsViewModel) { }
    }
}

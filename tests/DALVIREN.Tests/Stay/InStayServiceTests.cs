/*
 * Exercises in-stay requests against the test server. A charged extra cleaning is priced,
 * submitted, billed onto the stay and followed until it is completed. A defect with a photo is
 * reported and followed. A repeated towel request, or one for a stay not yet checked in, is turned
 * away. Each test loads the current stays and builds its request view model on one of them. Status
 * changes are written straight into the fixture's store and then read back by reloading the
 * member's requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using Xunit;

namespace DALVIREN.Tests.Stay
{
    /// <summary>Job 20: in-stay service requests and defect reports, with their status.</summary>
    public class InStayServiceTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Through IClassFixture, xUnit gives every test in this class the same fixture, so the
        /// tests share one store. For that reason they pick stored requests by confirmation number,
        /// type or description.
        /// </summary>
        readonly ServerFixture fixture;

        public InStayServiceTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            // xUnit builds a new instance of the class for each test, so this sign-in runs before
            // every test. It clears the phone's invitation and the stored keys and stays, and
            // installs a fresh token.
            StaySession.SignIn(fixture);
        }

        /// <summary>
        /// Opens the towel category, sets the bath-towel quantity and returns the priced request.
        /// Calling it twice with the same quantity gives the same request twice, which is what the
        /// duplicate check needs.
        /// </summary>
        static PlatformRequestInput Towels(RequestServiceViewModel services, string quantity)
        {
            var towels = services.HandleServiceCategoryClick(services.RoomServices.Single(s => s.CategoryId == "TOWELS"));
            towels.SubCategories.Single(s => s.SubCategoryId == "TW-BATH").Quantity = quantity;
            return services.CalculateCharges(towels);
        }

        [Fact]
        public async Task ChargedServiceIsRequestedBilledAndFollowedToCompletion()
        {
            var active = await StaySession.Reservations();
            var services = new RequestServiceViewModel(null, active.Current("DV10003"));
            Assert.True(await services.GetRoomServices());
            // The catch-all category is expected to come last in the list the server returns.
            Assert.Equal("OTHERS", services.RoomServices.Last().CategoryId);

            var cleaning = services.HandleServiceCategoryClick(services.RoomServices.Single(s => s.CategoryId == "ADDCLEAN"));
            // Extra cleaning is a charged category, so the view model must offer a charges summary
            // for it.
            Assert.True(cleaning.CanShowChargesSummary);
            cleaning.SubCategories.Single(s => s.SubCategoryId == "CL-FULL").Quantity = "1";
            // The date is written as day/month/year, one day ahead of today.
            cleaning.RequestedEtaDate = DateTime.Today.AddDays(1).ToString("dd/MM/yyyy");
            // One full clean is priced at 45, and the stay's bill must later show that amount as
            // 45.00.
            Assert.Equal("45", services.CalculateCharges(cleaning).TotalAmountDue);
            Assert.NotNull(await services.SubmitMemberServiceRequests(cleaning));
            Assert.Equal("Submitted", services.MemberServiceRequests.Single().RequestStatus);

            // Charges are read straight from the manager, using the stay's confirmation number and
            // PmsId. A fresh sign-in supplies the token.
            var charges = await ReservationManager.GetInstance().GetReservationCharges(new List<ReservationId> { new ReservationId { ConfirmationNumber = "DV10003", PmsId = "5550001" } }, StaySession.SignIn(fixture));
            Assert.Equal("45.00", charges.AmountDue);

            // The status is changed in the store. The view model only shows it after
            // GetMemberServiceRequests reloads.
            fixture.Store.StayRequests.Single(q => q.ConfirmationNumber == "DV10003").Status = "Completed";
            await services.GetMemberServiceRequests();
            Assert.Equal("Completed", services.MemberServiceRequests.Single().RequestStatus);
        }

        [Fact]
        public async Task DefectIsReportedWithAPhotoAndFollowed()
        {
            var active = await StaySession.Reservations();
            var defects = new ReportDefectViewModel(null, active.Current("DV10004"));
            Assert.True(await defects.GetReportDefectServices());
            Assert.Equal("OTHERS", defects.DefectServices.Last().CategoryId);

            // The defect is sent with a note and a base64 photo. The server stores the category's
            // display name as the description and the photo as the attachment.
            Assert.NotNull(await defects.SubmitMemberServiceRequests(defects.DefectServices.Single(d => d.CategoryId == "AC"), "Not cooling", "cGhvdG8="));
            var reported = defects.MemberReportedDefects.Single();
            // The image is looked up by the id the server assigned, and it must match what was
            // sent.
            Assert.Equal("cGhvdG8=", defects.GetImageBase64(reported.DefectImages.Single().ImageId));
            var stored = fixture.Store.StayRequests.Single(q => q.Type == "Defect");
            Assert.Equal(("Air Conditioning", "cGhvdG8="), (stored.Description, stored.Attachment));

            stored.Status = "In Progress";
            await defects.GetMemberServiceRequests();
            Assert.Equal("In Progress", defects.MemberReportedDefects.Single().RequestStatus);
        }

        [Fact]
        public async Task SameOpenRequestIsADuplicateAndRequestsNeedAStayInHouse()
        {
            var active = await StaySession.Reservations();
            var services = new RequestServiceViewModel(null, active.Current("DV10004"));
            Assert.True(await services.GetRoomServices());
            // The first towel request is accepted. An identical one, sent while the first is still
            // open, is flagged as a duplicate and is not stored.
            Assert.False((await services.SubmitMemberServiceRequests(Towels(services, "2"))).ShowDuplicateError);
            Assert.True((await services.SubmitMemberServiceRequests(Towels(services, "2"))).ShowDuplicateError);
            Assert.Single(fixture.Store.StayRequests, q => q.Description == "Towels");

            // DV10005 has not checked in, so it is taken from the upcoming list and converted. Its
            // catalogue still loads, but submitting returns null.
            var notArrived = new RequestServiceViewModel(null, active.Upcoming("DV10005").ConvertToCurrentReservation());
            Assert.True(await notArrived.GetRoomServices());
            Assert.Null(await notArrived.SubmitMemberServiceRequests(Towels(notArrived, "1")));
        }
    }
}

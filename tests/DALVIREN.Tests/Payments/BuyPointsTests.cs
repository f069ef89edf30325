/*
 * Drives the points purchase from package choice through the yearly allowance check, the gateway
 * page and the transaction status. Points, expiring points and a PDF receipt appear only after the
 * store marks the order paid. A repeated status check must not credit points twice.
 * BuyPointViewModel.Current is shared across tests, so each selection first clears its user
 * fields.
 */
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DALVIREN.Core.ViewModels.BuyModule;
using Xunit;

namespace DALVIREN.Tests.Payments
{
    /// <summary>Job 12: buy points: selection, summary, payment, confirmation.</summary>
    public class BuyPointsTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public BuyPointsTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Resets the shared view model and checks that the three packages arrive in order. It then
        /// picks one by programme code and fills the buyer fields from the store's member, setting
        /// the flags the form requires.
        /// </summary>
        static async Task<BuyPointViewModel> SelectAsync(DalvirenServer.Member member, string programmeCode)
        {
            var buy = BuyPointViewModel.Current;
            buy.DisposeUserElements();
            var packages = await buy.GetPointsPurchasedAsync();
            Assert.Equal(new[] { "PTS1000", "PTS5000", "PTS10000" }, packages.Pointspurchase.Select(p => p.ProgrammeCode));
            buy.SelectedPoints = packages.Pointspurchase.Single(p => p.ProgrammeCode == programmeCode);
            buy.Firstname = member.FirstName;
            buy.Lastname = member.LastName;
            buy.MemberEmail = member.Email;
            buy.CountryCode = member.CountryCode;
            buy.IsEmailDistinct = true;
            buy.OtherPaymentOption = true;
            return buy;
        }

        [Fact]
        public async Task PointsAreAddedOnlyOnceThePaymentIsReceived()
        {
            var member = await Session.SignInAsync(server);
            var buy = await SelectAsync(member, "PTS5000");
            var before = member.Points;

            var verify = await buy.VerifyPointsPurchasedAsync();
            Assert.True(verify.CanGoToForm);
            Assert.True(verify.CanBuyPoints(buy.SelectedPoints.LocalAmount));
            Assert.Equal(BaseBuyViewModel<DALVIREN.Core.Models.CopyWrite.LangBuyPoint>.SUCCESS, await buy.ConfirmButtonTapped());
            // The address the page redirects to is what GetTransactionStatusAsync receives.
            var back = await Session.SubmitPageAsync((await buy.PurchasePointsAsync()).PaymentUrl);

            // Before payment the status is false, points are unchanged and no receipt is
            // available.
            Assert.False(await buy.GetTransactionStatusAsync(back));
            Assert.Equal(before, member.Points);
            Assert.Null(await buy.DownloadReceiptAsync());

            server.Store.MarkPaid(buy.CurrentOrderId);
            Assert.True(await buy.GetTransactionStatusAsync(back));
            // The PTS5000 package credits 5500 points, recorded both as the newest purchase and as
            // an expiring points entry.
            Assert.Equal(before + 5500, member.Points);
            Assert.Equal(5500, member.PointsPurchases.First().Points);
            Assert.Contains(member.ExpiringPoints, p => p.points == 5500);
            Assert.Equal("%PDF", Encoding.ASCII.GetString(await buy.DownloadReceiptAsync(), 0, 4));

            // A second check of the same paid order still succeeds but leaves the total at before
            // + 5500.
            Assert.True(await buy.GetTransactionStatusAsync(back));
            Assert.Equal(before + 5500, member.Points);
        }

        [Fact]
        public async Task AYearsPurchasesAreLimited()
        {
            var member = await Session.SignInAsync(server, "bea.lim@example.com", "Secret#22");
            var limit = server.Store.PointsPurchaseLimitSgd;
            // The fixture's store is shared by every test in the class, so the limit is lowered
            // here and restored in finally.
            server.Store.PointsPurchaseLimitSgd = 300;
            try
            {
                var buy = await SelectAsync(member, "PTS10000");
                Assert.NotNull(await buy.PurchasePointsAsync());
                server.Store.MarkPaid(buy.CurrentOrderId);
                // The status is checked here with a null return address.
                Assert.True(await buy.GetTransactionStatusAsync(null));

                buy = await SelectAsync(member, "PTS5000");
                var verify = await buy.VerifyPointsPurchasedAsync();
                // With a 300 SGD limit, the first purchase used 270, leaving 30. The 5000-point
                // package no longer fits, and no payment page is returned.
                Assert.Equal("30", verify.AvailablePurchaseAmountSGD);
                Assert.False(verify.CanBuyPoints(buy.SelectedPoints.LocalAmount));
                Assert.Null(await buy.PurchasePointsAsync());

                server.Store.PointsPurchaseLimitSgd = 270;
                // Once the limit equals what was already spent, 270, verification reports error
                // code "326".
                Assert.Equal("326", (await buy.VerifyPointsPurchasedAsync()).ErrorCode);
            }
            finally
            {
                server.Store.PointsPurchaseLimitSgd = limit;
            }
        }
    }
}

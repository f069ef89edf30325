/*
 * Checks the tier offers for the member and refuses an offer that was not made. An upgrade takes
 * effect only once the store marks its order paid. After the upgrade, the member's tier, points
 * and newest purchase record change, and no offer remains.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BuyModule.MaintainUpgradeTier;
using Xunit;

namespace DALVIREN.Tests.Payments
{
    /// <summary>Job 13: maintain or upgrade the tier.</summary>
    public class TierTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public TierTests(ServerFixture server) => this.server = server;

        class View : IViewModelInteraction
        {
            public void DidReceiveSuccess() { }
        }

        [Fact]
        public async Task AnUpgradeIsGivenOnceItIsPaid()
        {
            var member = await Session.SignInAsync(server);
            var tier = new MaintainUpgradeTierViewModel(new View());

            Assert.True(await tier.GetMaintainUpgradeTierInfo());
            var offers = tier.maintainUpgradeTierResponse.UpgradeTierInfo;
            Assert.Equal(new[] { "gold", "platinum" }, offers.Select(t => t.TierCode));
            // The first offer is the member's current tier, gold, shown as 2,500 points and SGD
            // 75.00.
            Assert.True(offers[0].IsCurrentTier);
            Assert.Equal("2,500", offers[0].DisplayPointstoPurchase);
            Assert.StartsWith("SGD 75.00", offers[0].DisplayDefaultCurrencyAmount);

            // An offer the member was not given is refused.
            tier.SelectedTier = new TierInfo { TierCode = "platinum", Amount = 1 };
            Assert.Null(await tier.MaintainUpgradeTierAsync());

            tier.SelectedTier = offers[1];
            tier.OtherPaymentOption = true;
            var back = await Session.SubmitPageAsync((await tier.MaintainUpgradeTierAsync()).PaymentUrl);
            Assert.False(await tier.GetTransactionStatusAsync(back));
            Assert.Equal("Gold", member.Tier);

            server.Store.MarkPaid(tier.CurrentOrderId);
            Assert.True(await tier.GetTransactionStatusAsync(back));
            Assert.Equal("Platinum", member.Tier);
            // The expected total is 12500 + 27500 + 2000 = 42000 points.
            Assert.Equal(12500 + 27500 + 2000, member.Points);
            Assert.Equal("pointsupgrade", member.PointsPurchases.First().PointsType);

            Assert.True(await tier.GetMaintainUpgradeTierInfo());
            // Once at Platinum, the offer list comes back null.
            Assert.Null(tier.maintainUpgradeTierResponse.UpgradeTierInfo);
        }
    }
}

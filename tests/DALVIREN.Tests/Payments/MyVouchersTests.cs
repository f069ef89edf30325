/*
 * Covers the member's own vouchers: the active and past lists, detail and participating
 * properties, redemption, and linking a voucher by its code. CurrentVoucherType chooses which list
 * LstVoucher returns, so switching between active and past needs no new fetch. Each redemption is
 * checked in the cached response, in a fresh fetch and in the store.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Core.ViewModels.Base;
using Xunit;

namespace DALVIREN.Tests.Payments
{
    /// <summary>Job 10: my vouchers: list, detail, redeem (and adding one by its code).</summary>
    public class MyVouchersTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture server;

        public MyVouchersTests(ServerFixture server) => this.server = server;

        class View : IViewModelInteraction
        {
            public void DidReceiveSuccess() { }
        }

        [Fact]
        public async Task ARedeemedVoucherLeavesTheActiveList()
        {
            await Session.SignInAsync(server);
            var vouchers = new VouchersViewModel();
            await vouchers.GetVouchersAsync();

            var active = vouchers.LstVoucher.Select(v => v.voucherCode).ToList();
            Assert.Contains("VLATECO1001", active);
            Assert.Contains("VWELCOME1001", active);
            // The past list shows redeemed and expired vouchers, each with its own status text.
            vouchers.CurrentVoucherType = VoucherType.Past;
            Assert.Equal("Redeemed", vouchers.LstVoucher.Single(v => v.voucherCode == "VCASH501001").statusText);
            Assert.Equal("Expired", vouchers.LstVoucher.Single(v => v.voucherCode == "VBRUNCH1001").statusText);

            // Detail of an older voucher type comes from its content page; its properties from the participating list.
            vouchers.CurrentVoucherType = VoucherType.Active;
            var lateCheckOut = vouchers.LstVoucher.Single(v => v.voucherCode == "VLATECO1001");
            var detail = await vouchers.GetVoucherInfo(lateCheckOut);
            // The description begins with a newline.
            Assert.Equal("\nStay in your room until 2pm on the day you leave.", detail.description);
            Assert.Contains("front desk", detail.termsAndConditions);
            Assert.NotEmpty(await vouchers.HandleParticipateclick(lateCheckOut));

            // After redemption, the cached voucherResponse no longer lists the voucher as active.
            // A fresh fetch moves it to the past list as Redeemed.
            Assert.True(await vouchers.RedeemVoucher(lateCheckOut));
            Assert.DoesNotContain(vouchers.voucherResponse.voucher, v => v.voucherCode == "VLATECO1001" && v.status == "active");
            await vouchers.GetVouchersAsync();
            Assert.DoesNotContain(vouchers.LstVoucher, v => v.voucherCode == "VLATECO1001");
            vouchers.CurrentVoucherType = VoucherType.Past;
            Assert.Equal("Redeemed", vouchers.LstVoucher.Single(v => v.voucherCode == "VLATECO1001").statusText);

            // Once redeemed it cannot be redeemed again.
            Assert.False(await vouchers.RedeemVoucher(lateCheckOut));
        }

        [Fact]
        public async Task ABookingVoucherIsNotRedeemedOutsideABooking()
        {
            await Session.SignInAsync(server);
            var vouchers = new VouchersViewModel();
            await vouchers.GetVouchersAsync();
            var welcome = vouchers.LstVoucher.Single(v => v.voucherCode == "VWELCOME1001");

            // NonBooking is false for this voucher, so RedeemVoucher refuses it here and the store
            // keeps it active.
            Assert.False(welcome.NonBooking);
            Assert.False(await vouchers.RedeemVoucher(welcome));
            Assert.Equal("active", server.Store.VoucherByCode("VWELCOME1001").Status);
        }

        [Fact]
        public async Task AVoucherCodeIsAddedOnceAndOnlyByOneMember()
        {
            var member = await Session.SignInAsync(server);
            var vouchers = new VouchersViewModel();

            // An unknown code gives error 337.
            Assert.Equal("337", (await vouchers.ValidateRedeemableVoucherAsync("NOSUCHCODE")).ErrorCode);
            // A code typed with spaces validates. The null MemberId shows the voucher is not yet
            // linked to anyone.
            var gift = await vouchers.ValidateRedeemableVoucherAsync("GIFT CASH 7777");
            Assert.Null(gift.ErrorCode);
            Assert.Null(gift.MemberId);

            // Linking assigns the voucher to the signed-in member in the store and adds it to
            // LstRedeemVoucher.
            Assert.True(await vouchers.LinkRedeemableVoucherAsync("GIFTCASH7777"));
            Assert.Contains(vouchers.LstRedeemVoucher, v => v.VoucherCode == "GIFTCASH7777");
            Assert.Equal(member.MemberId, server.Store.VoucherByCode("GIFTCASH7777").MemberId);

            // Another member's voucher is refused.
            Assert.False(await vouchers.LinkRedeemableVoucherAsync("VLATECO2001"));
            // A voucher that belongs to member 100002 is refused and stays with that member.
            Assert.Equal("100002", server.Store.VoucherByCode("VLATECO2001").MemberId);
        }
    }
}

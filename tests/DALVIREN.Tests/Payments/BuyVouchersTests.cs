/*
 * Walks the voucher shop: listing, category filter, search by region and text, price sort and
 * detail. It then fills the cart kept in preferences, pays through the gateway page and checks
 * issuance. Each test empties the cart key first because preferences outlive a single test.
 * Vouchers are issued and inventory is reduced only after the store marks the order paid.
 * Exceeding a member's cap sends the item back to the cart with an error code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Core.ViewModels.BuyModule.BuyVouchers;
using Xunit;

namespace DALVIREN.Tests.Payments
{
    /// <summary>Job 11: buy vouchers: list, search, filter, sort, detail, cart, edit guest, payment, confirmation.</summary>
    public class BuyVouchersTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Preference key holding the cart's list of InCartVocuher items, which the tests read back
        /// directly.
        /// </summary>
        const string Cart = "BuyVoucherCartItems";
        readonly ServerFixture server;

        public BuyVouchersTests(ServerFixture server) => this.server = server;

        /// <summary>
        /// Every callback is empty because results are read from the view models' properties after
        /// each await.
        /// </summary>
        class View : IBuyVoucherViewInteraction, ICartViewModelInteraction, IPurchaseOptionVMInteraction
        {
            public void DidReceiveSuccess() { }
            public void DidReceiveSearchMetaData() { }
            public void DidReceiveVoucherDetails() { }
            public void DidReceiveFailure(string errorCode) { }
            public void ReloadUI() { }
        }

        /// <summary>
        /// Expands the purchase option at the given index and sets its quantity. Up to four guest
        /// values are taken by position, and absent ones pass as null through ElementAtOrDefault.
        /// The form must be valid before the item is added to the cart.
        /// </summary>
        static void AddToCart(BuyVoucher voucher, int option, int quantity, params string[] guest)
        {
            var purchase = new BVPurchaseOptionViewModel(voucher, new View());
            purchase.ExpandItem(option);
            purchase.UpdatePurchaseData(option, quantity, guest.ElementAtOrDefault(0), guest.ElementAtOrDefault(1), guest.ElementAtOrDefault(2), guest.ElementAtOrDefault(3));
            Assert.True(purchase.IsFormValid);
            purchase.AddToCartButtonClicked();
        }

        /// <summary>
        /// The cart view model loads its menu options without being awaited, so this polls until
        /// LstMenuOption is set. Only then are the buyer fields filled and the form checked.
        /// </summary>
        static async Task<BVCartViewModel> OpenCartAsync(DalvirenServer.Member member)
        {
            var cart = new BVCartViewModel(new View());
            await Session.UntilAsync(() => cart.LstMenuOption != null);
            cart.Firstname = member.FirstName;
            cart.Lastname = member.LastName;
            cart.MemberEmail = member.Email;
            cart.CountryCode = member.CountryCode;
            cart.OtherPaymentOption = true;
            Assert.True(cart.IsFormValid());
            return cart;
        }

        [Fact]
        public async Task VouchersFoundAndPutInTheCartAreIssuedOnlyOncePaid()
        {
            var member = await Session.SignInAsync(server);
            PreferenceDataHelper.Instance.SetStringFor(Cart, string.Empty);
            var list = new BuyVoucherViewModel(new View());

            // The three vouchers fit on one page, so IsEndOfList is already true.
            Assert.True(await list.GetVouchersAsync(true));
            Assert.Equal(new[] { "CASH50", "RATE15", "FREENIGHT" }, list.LstVoucher.Select(v => v.VoucherProgrammeCode));
            Assert.True(list.IsEndOfList);
            var cash = list.LstVoucher[0];

            Assert.True(await list.GetVoucherMetaDataAsync());
            // The category index is looked up by its code rather than assumed from its position in
            // the metadata list.
            Assert.True(await list.VoucherCategorySelectionChanged(list.LstVoucherCategorys.FindIndex(c => c.Code == "package")));
            Assert.Equal("BRUNCH2", list.LstVoucher.Single().VoucherProgrammeCode);
            Assert.True(await list.SearchVouchersAsync(true, true));
            // Region index 3 with the text "night" narrows the search to a single programme.
            Assert.True(await list.SearchRegionChanged(3, 0, "night"));
            Assert.Equal("FREENIGHT", list.LstVoucher.Single().VoucherProgrammeCode);
            Assert.True(await list.SearchVouchersAsync(true, true));
            Assert.True(await list.VoucherSortingChanged(list.LstVoucherSortOptions.FindIndex(o => o.Code == "pricehightolow")));
            // The sort covers four programmes, highest price first.
            Assert.Equal(new[] { "FREENIGHT", "BRUNCH2", "CASH50", "RATE15" }, list.LstVoucher.Select(v => v.VoucherProgrammeCode));
            Assert.True(await list.GetVoucherDetailsAsync("CASH50"));
            Assert.Contains("SGD 50 off", list.VoucherDetail.Content.LstVoucherTabs.Single(t => t.TabID == "1").Description);

            // Two for the member, one as a gift, then the gift's guest edited.
            AddToCart(cash, 0, 2);
            // Option 1 carries a gift guest. Together with option 0 at quantity 2, the cart holds
            // two items, one per option.
            AddToCart(cash, 1, 1, "Bea", "Lim", "bea.lim@example.com", "Enjoy");
            Assert.Equal(2, list.CartItemCount);
            // Editing passes the stored second cart item to a new purchase option view model.
            // Saving it changes that item's guest first name in place instead of adding a third
            // item.
            var edit = new BVPurchaseOptionViewModel(PreferenceDataHelper.Instance.GetObjectFromKey<List<InCartVocuher>>(Cart)[1], new View());
            edit.UpdatePurchaseData(1, firstname: "Beatrice");
            edit.AddToCartButtonClicked();
            Assert.Equal("Beatrice", PreferenceDataHelper.Instance.GetObjectFromKey<List<InCartVocuher>>(Cart)[1].GuestDetail.RecipientFirstname);

            var cart = await OpenCartAsync(member);
            // The amount due covers all three vouchers: two for the member and one gift.
            Assert.Equal(135, cart.AmountDue);
            // MakePaymentAsync returns a pair whose second item is the gateway page address.
            var back = await Session.SubmitPageAsync((await cart.MakePaymentAsync()).Item2);

            var programme = server.Store.ProgrammeByCode("CASH50");
            Assert.False(await cart.GetTransactionStatusAsync(back));
            // Before payment the CASH50 inventory is still 100, and no receipt exists.
            Assert.Equal(100, programme.Inventory);
            Assert.Null(await cart.DownloadReceiptAsync());

            server.Store.MarkPaid(cart.CurrentOrderId);
            Assert.True(await cart.GetTransactionStatusAsync(back));
            // Payment takes three from inventory, 100 to 97. Two active vouchers go to the member
            // and one to the member with id 100002. The stored cart is then emptied.
            Assert.Equal(97, programme.Inventory);
            Assert.Equal(2, server.Store.IssuedVouchers.Count(v => v.VoucherProgrammeCode == "CASH50" && v.MemberId == member.MemberId && v.CurrentStatus == "active"));
            Assert.Single(server.Store.IssuedVouchers, v => v.VoucherProgrammeCode == "CASH50" && v.MemberId == "100002");
            Assert.Equal(string.Empty, PreferenceDataHelper.Instance.GetStringFor(Cart));
            Assert.Equal("%PDF", Encoding.ASCII.GetString(await cart.DownloadReceiptAsync(), 0, 4));

            // A second status check gives nothing more.
            Assert.True(await cart.GetTransactionStatusAsync(back));
            // The repeated check leaves inventory at 97, so nothing is issued twice.
            Assert.Equal(97, programme.Inventory);
        }

        [Fact]
        public async Task MoreThanTheMembersCapIsSentBackToTheCart()
        {
            var member = await Session.SignInAsync(server, "bea.lim@example.com", "Secret#22");
            PreferenceDataHelper.Instance.SetStringFor(Cart, string.Empty);
            var list = new BuyVoucherViewModel(new View());
            Assert.True(await list.GetVouchersAsync(true));
            // Bea holds the one free night a member may buy.
            server.Store.IssuedVouchers.Add(new DalvirenServer.IssuedVoucher { VoucherCode = "VFREE0001", VoucherProgrammeCode = "FREENIGHT", MemberId = member.MemberId,
                PurchasedBy = member.MemberId, Status = "active", IssuedDate = "2026-01-02", ExpiryDate = "2027-01-02" });
            // The member already holds the one free night allowed, so buying one more exceeds the
            // cap.
            AddToCart(list.LstVoucher.Single(v => v.VoucherProgrammeCode == "FREENIGHT"), 0, 1);

            var cart = await OpenCartAsync(member);
            // Reservation returns no payment page. The cart item gets error code "329_Case7",
            // which shows its delete icon, and the free night inventory stays at 10.
            var response = await cart.ReserveVoucherAsync();

            Assert.Null(response.PaymentUrl);
            Assert.Equal("329_Case7", cart.LstCartItems.Single().ErrorCode);
            Assert.True(cart.ShowDeleteIcon(cart.LstCartItems.Single().ErrorCode));
            Assert.Equal(10, server.Store.ProgrammeByCode("FREENIGHT").Inventory);
        }

        [Fact]
        public async Task AVouchersDetailTellsHowToRedeemIt()
        {
            await Session.SignInAsync(server);
            var list = new BuyVoucherViewModel(new View());
            // Tab "2" of the detail holds the redemption instructions, while tab "1" holds the
            // offer text.
            Assert.True(await list.GetVoucherDetailsAsync("BRUNCH2"));
            Assert.Contains("show it at the restaurant", list.VoucherDetail.Content.LstVoucherTabs.Single(t => t.TabID == "2").Description);
        }
    }
}

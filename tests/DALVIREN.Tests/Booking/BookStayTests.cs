/*
 * Drives the booking view model through the stub server's flow, from destination search to a
 * stored reservation. BookingKit signs in a member or starts as a guest, and supplies dates, guest
 * details and cards. Results are checked in two places: the amounts and errors the view model
 * shows, and the reservations, points and vouchers in fixture.Store. That store is shared by the
 * class, so stays, spent points and redeemed vouchers from earlier tests remain. The two tests
 * that change a seeded currency or rate set the value back afterwards.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.BookingService;
using DalvirenServer;
using Xunit;

namespace DALVIREN.Tests.Booking
{
    /// <summary>Job 14: book a stay, from the destination search to the confirmation.</summary>
    public class BookStayTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture fixture;

        public BookStayTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public async Task MemberBooksAStudioWithBreakfastPaysPartWithPointsAndGuaranteesWithACard()
        {
            var vm = await BookingKit.SignInAsync();

            // Destination search and calendar.
            await vm.GetBookingSearchList();
            Assert.Contains(vm.BookingSearchListResponse.CityList, c => c.CityName == "Singapore");
            Assert.Equal(3, vm.ApartmentInfoModel.MaxNoOfApartment);
            // The search is for a city destination, two nights from BookingKit.Monday(3). The
            // later steps reuse it.
            vm.PropertyInfoModel.SelectedDestinationType = NativeBookingSearchDestination.CityDestination;
            vm.SelectedDestionationInput = "Singapore";
            vm.Dates(BookingKit.Monday(3), 2);

            // Property results, with their rates, and a filter.
            var filters = await vm.GetFilterList(NativeBookingSearchDestination.CityDestination, "Singapore", "Singapore");
            Assert.Contains("Restaurant", filters[FilterCategories.Facilities]);
            await vm.BookingPropertyList();
            // GetBookingSearchResult reports through a callback. The TaskCompletionSource turns
            // that callback into something to await, and TrySetResult keeps a second callback from
            // throwing.
            var rated = new TaskCompletionSource<List<BookingPropertyList>>();
            vm.GetBookingSearchResult(list => rated.TrySetResult(list));
            var properties = await rated.Task;
            // Two nights at SGCEN are listed at 300.00. The STU FLEX rate chosen below totals
            // 360.00 for the same stay.
            Assert.Equal("300.00", properties.Single(p => p.PropertyCode == "SGCEN").TotalStayRate);
            vm.PropertyInfoModel.SelectedFilters.Add(new KeyValuePair<FilterCategories, string>(FilterCategories.Facilities, "Restaurant"));
            vm.PropertyInfoModel.FilterBookingPropertyList(false);
            // Filtering by Restaurant leaves only SGORC, so SGCEN drops out of the filtered list.
            Assert.Equal("SGORC", vm.PropertyInfoModel.FilteredPropertyList.Single().PropertyCode);

            // Rooms and rates, the cards the property takes, add-ons.
            var room = await vm.ChooseRoomAsync("SGCEN", "STU", "FLEX");
            Assert.Equal("360.00", room.TotalStayRate);
            await vm.GetGlobalPropertyConfigurations();
            await vm.GetPropertySupportedCreditcardsList();
            Assert.Contains(vm.LstSupportedCreditCards, c => c.CardType == "VISA");
            Assert.True(await vm.GetAddOns());
            vm.SelectAddOn(room, "BRKF", adults: 2);

            // Points, price breakdown, guest details, card guarantee, confirmation.
            vm.GetReedemAmount(5000);
            Assert.True(await vm.PriceDistribution());
            Assert.Equal("434", room.TotalPayableLaterRoomWisePropertyCurrency);
            vm.PaymentInfoModel.GuestInformation = BookingKit.Guest();
            Assert.True(vm.PaymentInfoModel.IsFormValid());
            vm.PaymentInfoModel.CardInformation = BookingKit.Card();
            var result = await vm.InitiateReservation();
            Assert.True(result.Item1, result.Item2);

            // Found by check-in date, FLEX rate and no OrderId. The last match is taken because
            // the shared store can hold other stays.
            var stay = fixture.Store.Reservations.Last(r => r.OrderId == null && r.CheckIn.Date == vm.CheckInDate && r.RatePlanCode == "FLEX");
            Assert.Equal(484m, stay.TotalAmount);
            Assert.Equal("BRKF", stay.AddOns.Single().Code);
            Assert.Equal(12500 - 5000, fixture.Store.MemberByEmail(BookingKit.AlexEmail).Points);
            // The new confirmation number also appears in the member's upcoming stays as the app
            // fetches them.
            Assert.Contains(await BookingKit.UpcomingAsync(), r => r.ConfirmationNumber == stay.ConfirmationNumber);
        }

        [Fact]
        public async Task AListedPropertyShowsItsImagesByThePathsOfItsDetails()
        {
            await BookingKit.StartAsGuestAsync();
            var vm = BookingKit.NewBooking();
            vm.PropertyInfoModel.SelectedDestinationType = NativeBookingSearchDestination.CityDestination;
            vm.SelectedDestionationInput = "Singapore";
            vm.Dates(BookingKit.Monday(3), 2);
            await vm.BookingPropertyList();
            var listed = vm.PropertyInfoModel.BookingPropertyListResponse.PropertyList.Single(p => p.PropertyCode == "SGCEN").GalleryDetails.Single().DisplayPath;

            vm.SelectedPropertyCode = "SGCEN";
            // GetApartmentList returns an empty string on success. Its single gallery item must
            // have the same display path as in the city results.
            Assert.Equal(string.Empty, await vm.GetApartmentList());
            Assert.Equal(vm.ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0].GalleryDetails.Single().DisplayPath, listed);
        }

        [Fact]
        public async Task GuestPaysAPrepaidStayAtTheGatewayBeforeItIsConfirmed()
        {
            await BookingKit.StartAsGuestAsync();
            var vm = BookingKit.NewBooking();
            // Books one adult for two nights in SGORC's DLX room on the SAVER rate, which has to
            // be paid before the stay is confirmed.
            vm.Dates(BookingKit.Monday(4), 2, adults: 1);
            await vm.ChooseRoomAsync("SGORC", "DLX", "SAVER");
            Assert.True(await vm.GetAddOns());
            Assert.True(await vm.PriceDistribution());
            Assert.Equal("209", vm.PaymentInfoModel.TotalPayableAmountPropertyCurrency);
            vm.PaymentInfoModel.GuestInformation = BookingKit.Guest("Mia", "Wong", "mia.wong@example.com");
            // Initiating only creates a payment order, so no reservation exists for the guest yet.
            // Confirming before payment fails with PAYMENT_PENDING in the message.
            Assert.True((await vm.InitiateReservation()).Item1);

            var order = vm.PaymentInfoModel.IntiateReservationResponse;
            Assert.EndsWith("/payment/" + order.OrderId, order.PaymentURL);
            Assert.DoesNotContain(fixture.Store.Reservations, r => r.GuestEmail == "mia.wong@example.com");
            var confirm = new NativeBookingConfirmReservationRequest { OrderId = order.OrderId };
            var unpaid = await new BookingService().NativeBookingConfirmReservation(confirm);
            Assert.Contains("PAYMENT_PENDING", unpaid.ErrorMessage);

            // Once the store marks the order paid, the same confirm request succeeds and creates
            // the stay. It is upcoming, has no member id because the guest never signed in, and
            // costs the 209 charged.
            fixture.Store.MarkPaid(order.OrderId);
            Assert.True((await new BookingService().NativeBookingConfirmReservation(confirm)).IsSuccess);
            var stay = fixture.Store.Reservations.Single(r => r.GuestEmail == "mia.wong@example.com");
            Assert.Equal(("upcoming", (string)null, 209m), (stay.Status, stay.MemberId, stay.TotalAmount));
        }

        [Fact]
        public async Task APayLaterStayAfterAPrepaidOneHasNothingToPayNow()
        {
            await BookingKit.StartAsGuestAsync();
            var prepaid = BookingKit.NewBooking();
            prepaid.Dates(BookingKit.Monday(11), 2, adults: 1);
            await prepaid.ChooseRoomAsync("SGORC", "DLX", "SAVER");
            Assert.True(await prepaid.PriceDistribution());
            Assert.NotEqual("0", prepaid.PaymentInfoModel.TotalPayableAmountPropertyCurrency);

            // A second, separate model books SGCEN's FLEX rate for the same nights. Nothing is due
            // now, and the property total equals the room's pay-later amount, so nothing carries
            // over from the prepaid booking.
            var later = BookingKit.NewBooking();
            later.Dates(BookingKit.Monday(11), 2, adults: 1);
            var room = await later.ChooseRoomAsync("SGCEN", "STU", "FLEX");
            Assert.True(await later.PriceDistribution());
            Assert.Equal("0", later.PaymentInfoModel.TotalPayableAmountPropertyCurrency);
            Assert.Equal(room.TotalPayableLaterRoomWisePropertyCurrency, later.PaymentInfoModel.TotalPropertyCurrencyAmount);
        }

        [Fact]
        public async Task AVoucherTakesItsShareOffAndIsSpentWhenTheBookingIsConfirmed()
        {
            var vm = await BookingKit.SignInAsync();
            vm.Dates(BookingKit.Monday(9), 1);
            await vm.ChooseRoomAsync("SGCEN", "STU", "FLEX");
            Assert.True(await vm.GetAddOns());
            // The voucher is validated and then selected. 19.8 is a tenth of 198, the after-tax
            // one-night total for this room asserted in the currency test.
            var voucher = await vm.VoucherInfoModel.ValidateRedeemableVoucherAsync("VWELCOME1001", true);
            Assert.True(vm.VoucherInfoModel.HandleSelectVoucher(voucher));
            Assert.Equal(19.8, vm.VoucherInfoModel.VoucherRedeemAmount);
            Assert.True(await vm.PriceDistribution());
            Assert.Equal("19.80", vm.PaymentInfoModel.PriceDistributionResponse.Folio.Single().VoucherRedeemed);

            vm.PaymentInfoModel.GuestInformation = BookingKit.Guest();
            vm.PaymentInfoModel.CardInformation = BookingKit.Card();
            var result = await vm.InitiateReservation();
            Assert.True(result.Item1, result.Item2);
            // Confirming the booking spends the voucher, and exactly one reservation carries its
            // code.
            Assert.Equal("redeemed", fixture.Store.VoucherByCode("VWELCOME1001").Status);
            Assert.Single(fixture.Store.Reservations, r => r.VoucherCode == "VWELCOME1001");
        }

        [Fact]
        public async Task TheAddOnsPageStartsFromTheRoomsTotalAfterTaxInThePreferredCurrency()
        {
            // Changes the shared seeded member's preferred currency and restores it in finally, so
            // later tests in the class see the original.
            var alex = fixture.Store.MemberById("100001");
            var currency = alex.Currency;
            alex.Currency = "USD";
            try
            {
                var vm = await BookingKit.SignInAsync();
                vm.Dates(BookingKit.Monday(10), 1);
                await vm.ChooseRoomAsync("SGCEN", "STU", "FLEX");
                Assert.True(await vm.GetAddOns());
                // The add-ons page starts from 198 scaled by 0.74 for USD. The amount is text, so
                // it is parsed with the invariant culture and compared to six decimal places.
                Assert.Equal(198 * 0.74, double.Parse(vm.AddOnsInfoModel.SelectedRoomsTotalAmount, CultureInfo.InvariantCulture), 6);
            }
            finally
            {
                alex.Currency = currency;
            }
        }

        [Fact]
        public async Task AnExpiredSessionIsRenewedOnceAndTheSearchGoesOn()
        {
            var vm = await BookingKit.SignInAsync();
            var token = vm.User.token;
            // After the token is expired, the search renews the session and carries on. A new
            // token and Tokyo in the city list show both.
            fixture.Store.ExpireToken(token);
            await vm.GetBookingSearchList();
            Assert.NotEqual(token, vm.User.token);
            Assert.Contains(vm.BookingSearchListResponse.CityList, c => c.CityName == "Tokyo");
        }

        [Fact]
        public async Task CodesCountOnlyForTheirTypeAndTheirProperties()
        {
            await BookingKit.StartAsGuestAsync();
            var vm = BookingKit.NewBooking();
            vm.Dates(BookingKit.Monday(5), 2);
            // A promotion code is accepted whatever its case, but the same code is not accepted as
            // a corporate code.
            Assert.True(await vm.CheckCodePrefix(NativeBookingCodeType.Promotion, "stay15"));
            Assert.False(await vm.CheckCodePrefix(NativeBookingCodeType.Corporate, "STAY15"));

            vm.SelectedPromotionCode = "STAY15";
            vm.SelectedPropertyCode = "SGCEN";
            Assert.Equal(string.Empty, await vm.GetApartmentList());
            var flex = vm.ApartmentInfoModel.FilteredApartmentsList.Single(a => a.ApartmentType == "STU").RatePlan.Single(r => r.RatePlanCode == "FLEX");
            // With STAY15 at SGCEN, the FLEX rate drops from 360.00, now shown struck through, to
            // 306.00, which is 15 percent off.
            Assert.Equal(("306.00", "360.00"), (flex.TotalStayRate, flex.StrikethroughRate));

            var notConfigured = vm.Language.NB_Property_List_Valid_Promo_or_corporate_code_Note_configured_for_Property;
            // A code not set up for JPSHB, and an unknown code at SGCEN, both make
            // GetApartmentList return the same not-configured message.
            vm.SelectedPropertyCode = "JPSHB";
            Assert.Equal(notConfigured, await vm.GetApartmentList());
            vm.SelectedPromotionCode = "NOSUCHCODE";
            vm.SelectedPropertyCode = "SGCEN";
            Assert.Equal(notConfigured, await vm.GetApartmentList());
        }

        [Fact]
        public async Task SoldOutRoomsAreNotOfferedAndAChangedPriceIsRefused()
        {
            await BookingKit.StartAsGuestAsync();
            var vm = BookingKit.NewBooking();
            vm.Dates(BookingKit.Monday(6), 2);
            // Two upcoming ONE stays overlapping the search dates are enough for that room type to
            // drop out of the offered list.
            for (int i = 0; i < 2; i++)
                fixture.Store.Reservations.Add(new Reservation { ConfirmationNumber = "FULL" + i, PropertyCode = "SGCEN", RoomTypeCode = "ONE", Status = "upcoming", CheckIn = vm.CheckInDate.AddDays(1), CheckOut = vm.CheckOutDate.AddDays(3) });
            var room = await vm.ChooseRoomAsync("SGCEN", "STU", "FLEX");
            Assert.DoesNotContain(vm.ApartmentInfoModel.FilteredApartmentsList, a => a.ApartmentType == "ONE");

            // Raising the FLEX price after the room was chosen makes initiation fail with Item2
            // "Initiate". Passing 374 to RoomErrorHandling then marks the room RoomRateUpdated.
            // The price is lowered again because the store outlives this test.
            fixture.Store.PropertyByCode("SGCEN").RoomType("STU").Rate("FLEX").Price += 20;
            vm.PaymentInfoModel.GuestInformation = BookingKit.Guest("Ken", "Ito", "ken.ito@example.com");
            vm.PaymentInfoModel.CardInformation = BookingKit.Card();
            var refused = await vm.InitiateReservation();
            Assert.Equal((false, "Initiate"), (refused.Item1, refused.Item2));
            vm.PaymentInfoModel.RoomErrorHandling("374");
            Assert.Equal(NativeBookingRoomErrorType.RoomRateUpdated, room.RoomErrorType);
            fixture.Store.PropertyByCode("SGCEN").RoomType("STU").Rate("FLEX").Price -= 20;
        }

        [Fact]
        public async Task AGuaranteedStayNeedsAGoodCardAndPointsNeedAMemberWithEnough()
        {
            await BookingKit.StartAsGuestAsync();
            var vm = BookingKit.NewBooking();
            vm.Dates(BookingKit.Monday(7), 1);
            await vm.ChooseRoomAsync("SGCEN", "STU", "FLEX");
            vm.PaymentInfoModel.GuestInformation = BookingKit.Guest("Lee", "Ong", "lee.ong@example.com");
            // A guaranteed stay fails with no card and with the 4111 1111 1111 1112 number, then
            // succeeds with BookingKit's default card, creating one reservation.
            Assert.False((await vm.InitiateReservation()).Item1);
            vm.PaymentInfoModel.CardInformation = BookingKit.Card("4111 1111 1111 1112");
            Assert.False((await vm.InitiateReservation()).Item1);
            vm.PaymentInfoModel.CardInformation = BookingKit.Card();
            Assert.True((await vm.InitiateReservation()).Item1);
            Assert.Single(fixture.Store.Reservations, r => r.GuestEmail == "lee.ong@example.com");

            // A guest cannot redeem points, and a signed-in member cannot redeem more than the
            // balance held in the store. In both cases the price breakdown fails.
            vm.GetReedemAmount(1000);
            Assert.False(await vm.PriceDistribution());
            vm = await BookingKit.SignInAsync();
            vm.Dates(BookingKit.Monday(7), 1);
            await vm.ChooseRoomAsync("SGCEN", "STU", "FLEX");
            vm.GetReedemAmount(fixture.Store.MemberByEmail(BookingKit.AlexEmail).Points + 100);
            Assert.False(await vm.PriceDistribution());
        }
    }
}

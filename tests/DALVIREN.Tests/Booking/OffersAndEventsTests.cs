/*
 * Tests offers, their participating properties, booking from an offer and property events, for a
 * member and for a guest. The member test reads the running offers, groups one offer's properties
 * by region, country and city, then books from that offer and expects only its properties and an
 * offer rate. Events are fetched for a stay's property code alone. The guest test expects
 * members-only offers to be hidden and an unknown property to have no events.
 */
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.ViewModels.ReservationModule;
using Xunit;

namespace DALVIREN.Tests.Booking
{
    /// <summary>Job 23: events, offers, learn more and participating properties.</summary>
    public class OffersAndEventsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The fixture parameter only makes xUnit share the server with this class; it is not kept.
        /// </summary>
        public OffersAndEventsTests(ServerFixture fixture)
        {
        }

        [Fact]
        public async Task MemberSeesRunningOffersTheirPropertiesAndBooksAtTheOfferRate()
        {
            await BookingKit.SignInAsync();
            var offers = new OffersViewModel();
            await offers.GetOffersAsync();
            Assert.Equal(new[] { "City Break", "Members' Long Stay" }, offers.LstDalvirenOffer.Select(o => o.Title));

            // Learn more: the participating properties, by region, country and city.
            var cityBreak = offers.LstDalvirenOffer[0];
            var regions = offers.HandleParticipateclick(cityBreak);
            Assert.Equal(new[] { "North Asia", "Southeast Asia" }, regions.Select(r => r.Region));
            // Cities are compared after flattening regions and countries, in the order they are
            // returned.
            Assert.Equal(new[] { "Tokyo", "Singapore" }, regions.SelectMany(r => r.CountryList).SelectMany(c => c.CityList).Select(c => c.City));

            // Book now: only the offer's properties, at the offer's price.
            var vm = BookingKit.NewBooking();
            vm.DalvirenOffer = cityBreak;
            // The offer and journey type are set before the search, so the search returns only the
            // offer's properties; they are sorted before comparing.
            vm.NBJourneyType = NativeBookingJourneyType.BookingFromOffers;
            await vm.GetBookingSearchList();
            Assert.Equal(new[] { "JPSHB", "SGORC" }, vm.BookingSearchListResponse.PropertyList.Select(p => p.PropertyCode).OrderBy(c => c));
            // A Monday eight weeks ahead for two nights, so every night is at the weekday price.
            vm.Dates(BookingKit.Monday(8), 2);
            vm.SelectedPropertyCode = "SGORC";
            Assert.Equal(string.Empty, await vm.GetApartmentList());
            var flex = vm.ApartmentInfoModel.FilteredApartmentsList.Single().RatePlan.Single(r => r.RatePlanCode == "FLEX");
            // The offer total 246.40 is 88% of the 280.00 strikethrough rate.
            Assert.Equal(("246.40", "280.00"), (flex.TotalStayRate, flex.StrikethroughRate));

            // Events of the property of a stay.
            var events = new EventsViewModel(null, new CurrentReservation { PropertyCode = "SGCEN" });
            Assert.True(await events.GetEventsAsync(true));
            Assert.Equal(new[] { "Rooftop Yoga", "Wine and Cheese Evening" }, events.LstProperyEvent.Select(e => e.Title));
            // With these two events the maximum count counts as reached.
            Assert.True(events.EventMaxCountReached);
        }

        [Fact]
        public async Task GuestsSeeNoMembersOnlyOffersAndUnknownPropertiesHaveNoEvents()
        {
            await BookingKit.StartAsGuestAsync();
            var offers = new OffersViewModel();
            await offers.GetOffersAsync();
            Assert.DoesNotContain(offers.LstDalvirenOffer, o => o.Title == "Members' Long Stay");
            Assert.Contains(offers.LstDalvirenOffer, o => o.Title == "City Break");

            var events = new EventsViewModel(null, new CurrentReservation { PropertyCode = "NOPE" });
            // An unknown property code gives false and an empty list.
            Assert.False(await events.GetEventsAsync(true));
            Assert.Empty(events.LstProperyEvent);
        }
    }
}

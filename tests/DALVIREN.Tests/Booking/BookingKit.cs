using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.BookModule;
using Newtonsoft.Json;
using TinyIoC;
using Xunit;

namespace DALVIREN.Tests.Booking
{
    /// <summary>The booking screens' shared steps: who is signed in, the dates picked, the rooms found.</summary>
    static class BookingKit
    {
        public const string AlexEmail = "alex.tan@example.com", AlexPassword = "Passw0rd!";

        /// <summary>App start as far as booking needs it, nobody signed in.</summary>
        public static async Task StartAsGuestAsync()
        {
            AppConfigHelper.RegisterSingleton(null, "1.0", "Android");
            if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
                TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
            await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", string.Empty);
            AppSingletonHelper.Current.RefreshObjectV1(null, "userInfo");
            PreferenceDataHelper.Instance.SetStringFor("MemberDashboardProfile", string.Empty);
        }

        /// <summary>Signs in on the booking flow's sign-in step.</summary>
        public static async Task<NativeBookingViewModel> SignInAsync()
        {
            await StartAsGuestAsync();
            string failure = null;
            Assert.True(await new NativeBookingViewModel().PerformLoginAsync(AlexEmail, AlexPassword, (title, message) => failure = message), failure);
            return NewBooking();
        }

        /// <summary>A new booking, the child steps (shared by the app) cleared of an earlier booking's choices.</summary>
        public static NativeBookingViewModel NewBooking()
        {
            var vm = new NativeBookingViewModel();
            vm.VoucherInfoModel.SelectedVoucher = null;
            vm.PaymentInfoModel.CardInformation = null;
            vm.PaymentInfoModel.GuestInformation = null;
            vm.ApartmentInfoModel.BookingCartResponse = null;
            vm.ApartmentInfoModel.SelectedFilters.Clear();
            vm.PropertyInfoModel.SelectedFilters.Clear();
            return vm;
        }

        /// <summary>A Monday some weeks ahead, so every night is at the weekday price.</summary>
        public static DateTime Monday(int weeks) =>
            DateTime.Today.AddDays(7 * weeks + ((int)DayOfWeek.Monday - (int)DateTime.Today.DayOfWeek + 7) % 7);

        /// <summary>The calendar: stay dates and guests.</summary>
        public static void Dates(this NativeBookingViewModel vm, DateTime checkIn, int nights, int adults = 2)
        {
            vm.CheckInDate = checkIn;
            vm.CheckOutDate = checkIn.AddDays(nights);
            vm.SelectedNoOfAdults = adults;
        }

        /// <summary>Rooms and rates of a property, then one rate put in the cart and selected as the app does.</summary>
        public static async Task<RatePlan> ChooseRoomAsync(this NativeBookingViewModel vm, string propertyCode, string roomType, string ratePlan)
        {
            vm.SelectedPropertyCode = propertyCode;
            Assert.Equal(string.Empty, await vm.GetApartmentList());
            var room = vm.ApartmentInfoModel.FilteredApartmentsList.Single(a => a.ApartmentType == roomType);
            Assert.True(await vm.NativeBookingCart(DALVIREN.Core.Configurations.NativeBookingCartAction.Add, room, room.RatePlan.Single(r => r.RatePlanCode == ratePlan)));
            await vm.GetApartmentList(IsFromBookingCart: true);
            return vm.ApartmentInfoModel.DisplaySelectedRoomsList.Single().Value;
        }

        /// <summary>The add-on screens: an add-on for the guests, its amount as the screen computes it.</summary>
        public static void SelectAddOn(this NativeBookingViewModel vm, RatePlan room, string code, int adults = 0)
        {
            var addOn = room.AddOnList.First(a => a.ServiceInventoryCode == code);
            addOn.IsAddOnSelected = true;
            addOn.SelectedAdultsCount = adults;
            addOn.AddOnLineItemAmountPropertyCurrency = (addOn.TotalPrice.ToDouble() * Math.Max(1, adults)).ToString(CultureInfo.InvariantCulture);
            vm.AddOnsInfoModel.HandleAddOnSelection();
        }

        public static GuestInformation Guest(string givenName = "Alex", string surname = "Tan", string email = AlexEmail) =>
            new GuestInformation { Salutation = "Mr", GivenName = givenName, Surname = surname, Email = email, CountryCode = "SG" };

        public static CardInformation Card(string number = "4111 1111 1111 1111") =>
            new CardInformation { CardNumber = number, ExpireDate = "12/30", SeriesCode = number.Replace(" ", ""), CardHolderName = "ALEX TAN", CardCode = "VISA" };

        /// <summary>The upcoming stays the reservations screen asks the server for.</summary>
        public static async Task<List<Reservation>> UpcomingAsync()
        {
            var user = AppSingletonHelper.Current.User;
            var result = await new ReservationService().GetReservation(new ReservationsInput { memberId = user.profile.memberId, email = user.profile.email }, user.token);
            Assert.True(result.IsSuccess, result.ErrorMessage);
            return JsonConvert.DeserializeObject<ReservationResponse>(result.ResponseMessage).ReservationList;
        }

        /// <summary>An upcoming stay as its detail screen gets it from the list.</summary>
        public static async Task<CurrentReservation> ListedAsync(string confirmationNumber) =>
            (await UpcomingAsync()).Single(r => r.ConfirmationNumber == confirmationNumber).ConvertToCurrentReservation();
    }
}

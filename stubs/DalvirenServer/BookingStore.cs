// Stand-in for the app's backend: what the booking area keeps (room types and their rates, add-ons,
// booking codes, offers, events, carts) and how a stay is priced and held from it.
using System;
using DALVIREN.Core.Models.Output;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;

namespace DalvirenServer
{
    public partial class ServerStore
    {
        public BookingSettings Booking { get; set; } = new BookingSettings();
        /// <summary>Promotion, corporate and other codes a booking may carry.</summary>
        public List<BookingCode> BookingCodes { get; set; } = new List<BookingCode>();
        public List<BookingOffer> Offers { get; set; } = new List<BookingOffer>();

        /// <summary>Booking carts by cart id, and the saved carts of each member (or "guest").</summary>
        [JsonIgnore]
        public Dictionary<string, BookingCart> Carts { get; } = new Dictionary<string, BookingCart>();
        [JsonIgnore]
        public Dictionary<string, List<DALVIREN.Core.Models.Output.CartOperation>> SavedCarts { get; } = new Dictionary<string, List<DALVIREN.Core.Models.Output.CartOperation>>();
        /// <summary>Stays of initiated bookings: they hold their rooms and join Reservations when their order is confirmed.</summary>
        [JsonIgnore]
        public List<Reservation> PendingBookings { get; } = new List<Reservation>();

        /// <summary>Rooms of a type still free on every night of the stay; one reservation may be left out (the one being changed).</summary>
        public int RoomsLeft(Property property, BookingRoom room, DateTime from, DateTime to, string exceptConfirmation = null) =>
            room.Units - Reservations.Concat(PendingBookings).Count(r => r.PropertyCode == property.PropertyCode && r.RoomTypeCode == room.Code
                && r.Status != "cancelled" && r.Status != "past" && r.ConfirmationNumber != exceptConfirmation && r.CheckIn.Date < to && from < r.CheckOut.Date);

        public BookingCode FindCode(string type, string value) =>
            string.IsNullOrEmpty(value) ? null : BookingCodes.FirstOrDefault(c => c.Type == type && string.Equals(c.Code, value.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>Units of a currency for one unit of another (through SGD).</summary>
        public double Rate(string from, string to) => SgdRate(to) / SgdRate(from);

        public Reservation ReservationByConfirmation(string confirmationNumber) =>
            Reservations.FirstOrDefault(r => string.Equals(r.ConfirmationNumber, confirmationNumber, StringComparison.OrdinalIgnoreCase));
    }

    public partial class Property
    {
        public string PropertyType { get; set; }
        public string Description { get; set; }
        public string CancellationPolicy { get; set; }
        public string Thumbnail { get; set; }
        public List<string> Facilities { get; set; } = new List<string>();
        public bool DalvirenParticipating { get; set; } = true;
        public int MinLengthOfStay { get; set; } = 1;
        public string ChildAge { get; set; }
        public double TaxPercent { get; set; }
        public List<BookingRoom> RoomTypes { get; set; } = new List<BookingRoom>();
        public List<BookingAddOn> AddOns { get; set; } = new List<BookingAddOn>();
        public List<PropertyEventItem> Events { get; set; } = new List<PropertyEventItem>();
        public PropertyLocation Location { get; set; }
        public List<ListOfAwards> Awards { get; set; }

        public BookingRoom RoomType(string code) => RoomTypes.FirstOrDefault(r => r.Code == code);
    }

    public partial class Reservation
    {
        public string Salutation { get; set; }
        /// <summary>Order of the booking or change not yet confirmed.</summary>
        public string OrderId { get; set; }
        public string RatePlanChannel { get; set; }
        public string PaymentType { get; set; }
        public string PromotionCode { get; set; }
        public string CorporateCode { get; set; }
        public string VoucherCode { get; set; }
        public double PointsRedeemed { get; set; }
        public double AmountRedeemed { get; set; }
        public double TaxAmount { get; set; }
        public string Comments { get; set; }
        public List<ReservationAddOn> AddOns { get; set; } = new List<ReservationAddOn>();
        public string CancellationNumber { get; set; }
        /// <summary>A change asked for by modifyreservationv2, applied when its order is confirmed.</summary>
        [JsonIgnore]
        public Reservation PendingChange { get; set; }
    }

    public class BookingSettings
    {
        public string MaxNoOfApartment { get; set; } = "1";
        public string MaxNoOfAdult { get; set; } = "2";
        public string MaxNoOfChild { get; set; } = "0";
        public string CheckInDatePeriod { get; set; } = "365";
        public string CheckOutDatePeriod { get; set; } = "30";
        /// <summary>SGD one point is worth, and points earned per SGD of room rate.</summary>
        public double DollarPerPoint { get; set; } = 0.01;
        public double EarnPerSgd { get; set; } = 1;
        /// <summary>A cancellable stay may be cancelled until this many days before check-in.</summary>
        public int CancelDaysBefore { get; set; } = 1;
        public string MembersOthersTc { get; set; }
        public string JoinAndBookTc { get; set; }
        public string ChinaMembersOthersTc { get; set; }
        public string ChinaJoinAndBookTc { get; set; }
    }

    public class BookingRoom
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Size { get; set; }
        public int MaxOccupancy { get; set; }
        /// <summary>How many rooms of the type the property has.</summary>
        public int Units { get; set; }
        public string Information { get; set; }
        public string Image { get; set; }
        public List<string> Amenities { get; set; } = new List<string>();
        public List<BookingRate> Rates { get; set; } = new List<BookingRate>();

        public BookingRate Rate(string code) => Rates.FirstOrDefault(r => r.Code == code);
    }

    public class BookingRate
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>Guaranteed (card held, paid at the property) or Prepaid.</summary>
        public string PaymentType { get; set; } = "Guaranteed";
        /// <summary>NB and NP rates earn no points and cannot be paid with points.</summary>
        public string Identifier { get; set; } = "NE";
        public double Price { get; set; }
        /// <summary>Price of a Friday or Saturday night, when it differs.</summary>
        public double WeekendPrice { get; set; }
        public bool NonRefundable { get; set; }
        public bool MobileExclusive { get; set; }

        public bool Redeemable => Identifier != "NB" && Identifier != "NP";
    }

    public class BookingAddOn
    {
        public string Code { get; set; }
        public string Category { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>A name of AddOnsPricingType: PerStay, PerNight, PerPersonPerNight...</summary>
        public string PricingType { get; set; } = "PerStay";
        public double Price { get; set; }
        public double ChildPrice { get; set; }
        /// <summary>Rate plans the add-on may be booked with; empty for all.</summary>
        public List<string> RatePlans { get; set; } = new List<string>();
        /// <summary>1W or 2W for an airport transfer.</summary>
        public string TransferKey { get; set; }
        public int Order { get; set; }
    }

    public class BookingCode
    {
        /// <summary>promotion, corporate, travelagent or staff (NativeBookingCodeType in lower case).</summary>
        public string Type { get; set; }
        public string Code { get; set; }
        public double DiscountPercent { get; set; }
        /// <summary>Properties the code is configured for; empty for all.</summary>
        public List<string> PropertyCodes { get; set; } = new List<string>();
        /// <summary>Card number prefixes a promotion is limited to; empty for any card.</summary>
        public List<string> CardBins { get; set; } = new List<string>();

        public bool AppliesTo(string propertyCode) => PropertyCodes.Count == 0 || PropertyCodes.Contains(propertyCode);
    }

    public class BookingOffer
    {
        public string Title { get; set; }
        public string SubTitle { get; set; }
        public string Description { get; set; }
        public string MemberContent { get; set; }
        public string Terms { get; set; }
        public string Image { get; set; }
        public string PromotionCode { get; set; }
        public List<string> PropertyCodes { get; set; } = new List<string>();
        /// <summary>The offer runs from StartedDaysAgo days before today to DaysLeft days after; a negative DaysLeft has ended.</summary>
        public int StartedDaysAgo { get; set; }
        public int DaysLeft { get; set; }
        public bool MembersOnly { get; set; }
    }

    public class PropertyEventItem
    {
        public string Title { get; set; }
        /// <summary>Days from today the event is held; events already held are not listed.</summary>
        public int InDays { get; set; }
        public string Time { get; set; }
        public string Location { get; set; }
        public string Price { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public string Url { get; set; }
    }

    public class ReservationAddOn
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public int Adults { get; set; }
        public int Children { get; set; }
        public double Amount { get; set; }
        public double Tax { get; set; }
        public string FlightNumber { get; set; }
        public string ArrivalTime { get; set; }
    }

    public class BookingCart
    {
        public string CartId { get; set; }
        public string PropertyCode { get; set; }
        public DateTime CheckIn { get; set; }
        public DateTime CheckOut { get; set; }
        public int Adults { get; set; }
        public int Children { get; set; }
        public int Apartments { get; set; }
        public string PromotionCode { get; set; }
        public string CorporateCode { get; set; }
        public string VoucherCode { get; set; }
        public List<DALVIREN.Core.Models.Output.CartItemsResponse> Items { get; set; } = new List<DALVIREN.Core.Models.Output.CartItemsResponse>();
    }

    /// <summary>A stay priced night by night.</summary>
    public class StayPrice
    {
        public List<(DateTime Night, double Price)> Nights { get; } = new List<(DateTime, double)>();
        public double Total { get; set; }
        public double Tax { get; set; }
        /// <summary>The total before a code's discount.</summary>
        public double Undiscounted { get; set; }

        public static StayPrice Of(Property property, BookingRate rate, DateTime from, DateTime to, double discountPercent)
        {
            var price = new StayPrice();
            for (var night = from.Date; night < to.Date; night = night.AddDays(1))
            {
                var full = rate.WeekendPrice > 0 && (night.DayOfWeek == DayOfWeek.Friday || night.DayOfWeek == DayOfWeek.Saturday) ? rate.WeekendPrice : rate.Price;
                var paid = Math.Round(full * (1 - discountPercent / 100), 2);
                price.Nights.Add((night, paid));
                price.Total += paid;
                price.Undiscounted += full;
            }
            price.Total = Math.Round(price.Total, 2);
            price.Tax = Math.Round(price.Total * property.TaxPercent / 100, 2);
            return price;
        }

        public static string Amount(double value) => value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}

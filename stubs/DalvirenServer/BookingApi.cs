// Stand-in for the app's backend: the booking area. Destinations, filters, properties with their rooms
// and rates, add-ons, carts, codes, cards, offers and events; the bookings themselves are in BookingReservationsApi.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace DalvirenServer
{
    public static partial class BookingApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
            Gateway.Odx("bookingsearch", SearchList);
            Gateway.Odx("bookingsearchdata", SearchData);
            Gateway.Odx("filtercitycache", c => Filters(c, c.Store.Properties.Where(p => Same(p.City, c.Str("city"))).ToList(), false));
            Gateway.Odx("filtercountrycache", c => Filters(c, c.Store.Properties.Where(p => Same(p.CountryCode, c.Str("countryCode"))).ToList(), true));
            Gateway.Odx("filterpropertycache", PropertyFilters);
            Gateway.Odx("bookingpropertylist", PropertyList);
            Gateway.Odx("bookingsearchresultv2", SearchResult);
            Gateway.Odx("bookingaddonlist", AddOnList);
            Gateway.Odx("addonqualifierprice", QualifierPrice);
            Gateway.Odx("roomoccupancysummary", OccupancySummary);
            Gateway.Odx("bookingcart", Cart);
            Gateway.Odx("saveorfetchcart", SavedCart);
            Gateway.Odx("checkcodeprefix", c => new NativeBookingCheckCodePrefixResponse { IsValid = c.Store.FindCode(c.Str("codeType"), c.Str("codeValue")) != null });
            Gateway.Odx("gethoteldetails", HotelCards);
            Gateway.Odx("personaldataprotection", DataProtection);
            Gateway.Odx("getofferdetails", Offers);
            Gateway.Odx("getpropertyevents", Events);
            MapReservations();
        }

        static bool Same(string a, string b) => !string.IsNullOrEmpty(a) && string.Equals(a.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);

        static string Amount(double value) => StayPrice.Amount(value);

        static ApiError Error(string code, string message) => ApiError.Bad(code, message);

        static Property PropertyOf(Call c, string code) =>
            c.Store.PropertyByCode(code ?? "") ?? throw new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "Property not found" });

        /// <summary>The nights asked for, at least one and the property's minimum.</summary>
        static (DateTime From, DateTime To) Stay(string checkIn, string checkOut, Property property = null)
        {
            if (!DateTime.TryParse(checkIn, CultureInfo.InvariantCulture, DateTimeStyles.None, out var from)
                || !DateTime.TryParse(checkOut, CultureInfo.InvariantCulture, DateTimeStyles.None, out var to) || to.Date <= from.Date)
                throw Error("400", "Check-out must be after check-in");
            if (from.Date < DateTime.Today)
                throw Error("400", "Check-in cannot be in the past");
            if (property != null && (to.Date - from.Date).Days < property.MinLengthOfStay)
                throw Error("372", "The property asks for a stay of at least " + property.MinLengthOfStay + " nights");
            return (from.Date, to.Date);
        }

        /// <summary>SGD one unit of the property's currency is worth (what points are counted in).</summary>
        static double SgdPerUnit(ServerStore s, Property p) => 1 / s.SgdRate(p.Currency);

        static int PointsFor(ServerStore s, Property p, double amount) => (int)Math.Ceiling(Math.Round(amount * SgdPerUnit(s, p) / s.Booking.DollarPerPoint, 4));

        #region Destinations and filters
        static IEnumerable<Property> Searchable(Call c, IEnumerable<string> codes) =>
            c.Store.Properties.Where(p => p.RoomTypes.Count > 0 && (codes == null || !codes.Any() || codes.Contains(p.PropertyCode)));

        static (List<BookingSearchCountryList>, List<BookingSearchCityList>, List<BookingSearchPropertyList>) Destinations(List<Property> properties) => (
            properties.GroupBy(p => p.CountryCode).Select(g => new BookingSearchCountryList { CountryCode = g.Key, CountryName = g.First().Country, CountryNameEn = g.First().Country }).ToList(),
            properties.GroupBy(p => p.City).Select(g => new BookingSearchCityList { CityName = g.Key, CityNameEn = g.Key, ChildAge = g.First().ChildAge }).ToList(),
            properties.Select(p => new BookingSearchPropertyList { PropertyCode = p.PropertyCode, PropertyName = p.PropertyName, PropertyNameEn = p.PropertyName, MinLengthOfStay = p.MinLengthOfStay.ToString(CultureInfo.InvariantCulture), ChildAge = p.ChildAge }).ToList());

        static object SearchList(Call c)
        {
            var (countries, cities, properties) = Destinations(Searchable(c, c.Body["propertyCodes"]?.ToObject<List<string>>()).ToList());
            var b = c.Store.Booking;
            return new BookingSearchListResponse
            {
                CountryList = countries,
                CityList = cities,
                PropertyList = properties,
                BookingConfiguration = new List<BookingConfiguration> { new BookingConfiguration { CheckInDatePeriod = b.CheckInDatePeriod, CheckOutDatePeriod = b.CheckOutDatePeriod, MaxNoOfApartment = b.MaxNoOfApartment, MaxNoOfAdult = b.MaxNoOfAdult, MaxNoOfChild = b.MaxNoOfChild } }
            };
        }

        static object SearchData(Call c)
        {
            var (countries, cities, properties) = Destinations(Searchable(c, null).ToList());
            return new MobileGetBookingSearchDataResponse { ResultStatusFlag = WebApiResultStatus.SUCCESS.ToString(), BookingSearchCountryList = countries, BookingSearchCityList = cities, BookingSearchPropertyList = properties };
        }

        static List<string> Distinct(IEnumerable<string> values) => values.Where(v => !string.IsNullOrEmpty(v)).Distinct().OrderBy(v => v).ToList();

        static object Filters(Call c, List<Property> properties, bool withCities) => new BookingFilterResponse
        {
            Brands = Distinct(properties.Select(p => p.Features?.BrandName)),
            PropertyType = Distinct(properties.Select(p => p.PropertyType)),
            Facilities = Distinct(properties.SelectMany(p => p.Facilities)),
            City = withCities ? Distinct(properties.Select(p => p.City)) : null
        };

        static object PropertyFilters(Call c)
        {
            var p = PropertyOf(c, c.Str("propertyCode"));
            return new BookingFilterResponse { RoomType = Distinct(p.RoomTypes.Select(r => r.Name)), RoomSize = Distinct(p.RoomTypes.Select(r => r.Size)) };
        }
        #endregion

        #region Properties, rooms and rates
        /// <summary>A property as the result lists show it, without rates.</summary>
        static BookingPropertyList Listing(ServerStore s, Property p)
        {
            var rates = p.RoomTypes.SelectMany(r => r.Rates).ToList();
            return new BookingPropertyList
            {
                PropertyCode = p.PropertyCode,
                PropertyName = p.PropertyName,
                City = p.City,
                CountryCode = p.CountryCode,
                Currency = p.Currency,
                Description = p.Description ?? string.Empty,
                CancellationPolicy = p.CancellationPolicy,
                Address = p.Address,
                CheckInTime = p.Features?.CheckInTime,
                CheckOutTime = p.Features?.CheckOutTime,
                Location = p.Location,
                ListOfAwards = p.Awards,
                SupportedCards = new SupportedCards { CardsList = p.Features?.CardsSupported?.Select(card => new SupportedCardsList { CardType = card.CardType }).ToList() },
                ChildrenAndExtraBed = string.Empty,
                NewPropertyThumbnail = p.Thumbnail,
                BrandName = p.Features?.BrandName,
                PropertyType = p.PropertyType,
                GalleryDetails = string.IsNullOrEmpty(p.Thumbnail) ? new List<GalleryDetails>() : new List<GalleryDetails> { new GalleryDetails { Path = p.Thumbnail, DisplayPath = p.Thumbnail } },
                Facilities = new PropertyFacilities
                {
                    FacilityDetails = p.Facilities.Select(f => new FacilityDetails { Title = f, Description = f }).ToList(),
                    // The first group is the featured one; the others are listed under "view more".
                    FacilityGroup = new[] { "Featured", "Facilities" }.Select(g => new FacilityGroup { EntityName = g, EntityTitle = g, Facilities = p.Facilities.Select(f => new FacilityGroupFacilities { Name = f }).ToList() }).ToList()
                },
                DalvirenParticipating = p.DalvirenParticipating,
                IsCodeValid = true,
                MinLengthOfStay = p.MinLengthOfStay.ToString(CultureInfo.InvariantCulture),
                DollarPerPoint = s.Booking.DollarPerPoint.ToString(CultureInfo.InvariantCulture),
                RedeemCurrencyConversionRate = SgdPerUnit(s, p).ToString(CultureInfo.InvariantCulture),
                MinimumPaymentAmount = "0",
                RateType = Distinct(new[]
                {
                    rates.Any(r => r.NonRefundable) ? "Non Refundable" : null,
                    rates.Any(r => !r.NonRefundable) ? "Free Cancellation" : null,
                    rates.Any(r => r.Redeemable) ? "DALVIREN member rate" : null
                })
            };
        }

        static object PropertyList(Call c)
        {
            var country = c.Str("countryCode");
            var city = c.Str("city");
            var list = c.Store.Properties.Where(p => p.RoomTypes.Count > 0 && (string.IsNullOrEmpty(country) ? Same(p.City, city) : Same(p.CountryCode, country)))
                .Select(p => Listing(c.Store, p)).ToList();
            return new BookingPropertyListResponse { PropertyList = list };
        }

        /// <summary>What the codes of a search do at one property: the discount, or not configured there.</summary>
        class CodeUse
        {
            public bool Given;
            public bool Valid = true;
            public double Discount;
            public BookingCode Code;
            public VoucherProgramme Voucher;
        }

        /// <summary>The codes of a request; a code the booking engine does not know is refused (369 promotion, 360 corporate, 370 voucher).</summary>
        static CodeUse Codes(Call c, Property p, string promotion, string corporate, string voucherCode)
        {
            var s = c.Store;
            var use = new CodeUse();
            if (!string.IsNullOrWhiteSpace(promotion) || !string.IsNullOrWhiteSpace(corporate))
            {
                use.Given = true;
                use.Code = !string.IsNullOrWhiteSpace(promotion)
                    ? s.FindCode("promotion", promotion) ?? throw Error("369", "Promotion code not recognised")
                    : s.FindCode("corporate", corporate) ?? throw Error("360", "Corporate code not recognised");
                use.Valid = use.Code.AppliesTo(p.PropertyCode);
                use.Discount = use.Valid ? use.Code.DiscountPercent : 0;
            }
            if (!string.IsNullOrWhiteSpace(voucherCode))
            {
                var voucher = s.VoucherByCode(voucherCode);
                var programme = voucher == null ? null : s.ProgrammeByCode(voucher.VoucherProgrammeCode);
                if (programme == null || voucher.CurrentStatus != "active" || programme.VoucherType != "booking" || !string.IsNullOrEmpty(voucher.MemberId) && voucher.MemberId != c.Member?.MemberId)
                    throw Error("370", "Voucher not applicable");
                use.Given = true;
                use.Voucher = programme;
                use.Valid &= programme.ApplicableLevel != "property_specific" || programme.PropertyCodes?.Contains(p.PropertyCode) == true;
                if (use.Valid && programme.Category == "discount_rate")
                    use.Discount = Math.Max(use.Discount, programme.DiscountPercentage);
            }
            return use;
        }

        /// <summary>A rate of a room for the stay, in the property's currency and the member's.</summary>
        static RatePlan Plan(ServerStore s, Property p, BookingRoom room, BookingRate rate, DateTime from, DateTime to, CodeUse code, string currency)
        {
            var price = StayPrice.Of(p, rate, from, to, code.Discount);
            var conversion = s.Rate(p.Currency, currency);
            var afterVoucher = code.Voucher != null && (code.Voucher.Category == "package" || code.Voucher.Category == "free-stay") ? Math.Max(0, price.Total - code.Voucher.VoucherAmount) : price.Total;
            var taxAfterVoucher = Math.Round(afterVoucher * p.TaxPercent / 100, 2);
            return new RatePlan
            {
                RatePlanCode = rate.Code,
                RatePlanName = rate.Name,
                RatePlanDescription = rate.Description ?? string.Empty,
                RatePlanChannel = "APP",
                RatePlanIdentifier = rate.Identifier,
                RatePlanTemplate = code.Code?.Type == "corporate" && code.Valid ? "CORP" : string.Empty,
                RatePlanPaymentType = rate.PaymentType,
                RoomTypeCode = room.Code,
                PerNightRate = Amount(price.Total / price.Nights.Count),
                TotalStayRate = Amount(price.Total),
                PerNightRatePrefCurr = Amount(price.Total / price.Nights.Count * conversion),
                TotalStayRatePrefCurr = Amount(price.Total * conversion),
                TotalTax = Amount(price.Tax),
                TotalTaxPrefCurrency = Amount(price.Tax * conversion),
                AmountAfterTax = Amount(price.Total + price.Tax),
                StrikethroughRate = code.Discount > 0 ? Amount(price.Undiscounted) : null,
                StrikethroughRatePrefCurr = code.Discount > 0 ? Amount(price.Undiscounted * conversion) : null,
                SavePercentage = code.Discount > 0 ? code.Discount.ToString(CultureInfo.InvariantCulture) : null,
                TotalStayRateAfterVoucherApplied = Amount(afterVoucher),
                TotalTaxAfterVoucherApplied = Amount(taxAfterVoucher),
                CalculatedTotalStayRate = Amount(price.Total),
                CalculateTotalTaxValuePropertyCurrency = Amount(price.Tax),
                RedeemASRpoints = rate.Redeemable ? PointsFor(s, p, price.Total + price.Tax).ToString(CultureInfo.InvariantCulture) : "0",
                RedeemASRpointsAfterVoucherApplied = rate.Redeemable ? PointsFor(s, p, afterVoucher + taxAfterVoucher).ToString(CultureInfo.InvariantCulture) : "0",
                EarnASRpoints = rate.Redeemable && p.DalvirenParticipating ? Math.Floor(price.Total * SgdPerUnit(s, p) * s.Booking.EarnPerSgd).ToString(CultureInfo.InvariantCulture) : "0",
                NonRefundable = rate.NonRefundable,
                IsMobileExclusive = rate.MobileExclusive,
                IsAppExclusive = rate.MobileExclusive,
                IsCorporateRate = code.Code?.Type == "corporate" && code.Valid,
                Taxes = new List<Taxes>(),
                NightlyRate = price.Nights.Select(n => new NightlyRate { Date = n.Night.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), PriceWithTaxAndFee = Amount(n.Price * (1 + p.TaxPercent / 100)) }).ToList()
            };
        }

        /// <summary>The property with its lowest rate and, when asked, every room free for the stay and the guests.</summary>
        static BookingPropertyList Quote(Call c, Property p, BookingSearchResultRequest request, bool withRooms)
        {
            var s = c.Store;
            var code = Codes(c, p, request.PromotionCode, request.CorporateCode, request.VoucherCode);
            var (from, to) = Stay(request.CheckinDate, request.CheckoutDate);
            var currency = string.IsNullOrEmpty(request.CurrencyCode) ? p.Currency : request.CurrencyCode;
            var guests = Math.Max(1, request.NoOfAdults) + Math.Max(0, request.NoOfChildren);
            var rooms = Math.Max(1, request.NoOfRooms);
            var apartments = (to - from).Days < p.MinLengthOfStay ? new List<Apartments>() : p.RoomTypes
                .Select(room => (Room: room, Left: s.RoomsLeft(p, room, from, to)))
                .Where(r => r.Room.MaxOccupancy * rooms >= guests && r.Left >= rooms)
                .Select(r => new Apartments
                {
                    ApartmentName = r.Room.Name,
                    ApartmentType = r.Room.Code,
                    PropertyCode = p.PropertyCode,
                    RoomNo = "1",
                    CheckinDate = from,
                    CheckoutDate = to,
                    MaxOccupancy = r.Room.MaxOccupancy,
                    RoomInformation = r.Room.Information ?? string.Empty,
                    ThumbnailImage = r.Room.Image,
                    NoOfUnitRemaining = r.Left.ToString(CultureInfo.InvariantCulture),
                    RoomSize = r.Room.Size,
                    GalleryImages = new List<GalleryDetails>(),
                    AmenityGroups = new List<AmenityGroups> { new AmenityGroups { RefAmenityGroup = "room features", Amenities = r.Room.Amenities.Select(a => new Amenities { FeaturedAmenities = a }).ToList() } },
                    RatePlan = r.Room.Rates.Select(rate => Plan(s, p, r.Room, rate, from, to, code, currency)).ToList()
                }).ToList();
            var entry = Listing(s, p);
            entry.IsCodeValid = code.Valid;
            entry.PrefCurrencyConversionRate = s.Rate(p.Currency, currency).ToString(CultureInfo.InvariantCulture);
            var lowest = apartments.SelectMany(a => a.RatePlan).OrderBy(r => double.Parse(r.TotalStayRate, CultureInfo.InvariantCulture)).FirstOrDefault();
            entry.PerNightRate = lowest?.PerNightRate ?? "0.00";
            entry.TotalStayRate = lowest?.TotalStayRate ?? "0.00";
            entry.PerNightRatePrefCurr = lowest?.PerNightRatePrefCurr ?? "0.00";
            entry.TotalStayRatePrefCurr = lowest?.TotalStayRatePrefCurr ?? "0.00";
            entry.Apartments = withRooms ? apartments : null;
            return entry;
        }

        static object SearchResult(Call c)
        {
            var request = c.As<BookingSearchResultRequest>();
            var properties = (request.PropertyCode ?? new List<string>()).Select(c.Store.PropertyByCode).Where(p => p != null).ToList();
            return new BookingSearchResultResponse { PropertyList = properties.Select(p => Quote(c, p, request, !request.PropertyListing)).ToList() };
        }
        #endregion

        #region Add-ons
        /// <summary>
        /// The add-ons of the property for the stay: per person prices are for one adult (and one child),
        /// the others for the whole stay; an airport transfer carries its 1W/2W grouping key.
        /// </summary>
        static List<AddOnList> AddOns(ServerStore s, Property p, DateTime from, DateTime to, ICollection<string> ratePlans, string currency)
        {
            var nights = (to - from).Days;
            var tax = p.TaxPercent / 100;
            var conversion = s.Rate(p.Currency, currency ?? p.Currency);
            var allRates = p.RoomTypes.SelectMany(r => r.Rates).Select(r => r.Code).Distinct().ToList();
            return p.AddOns.Where(a => a.RatePlans.Count == 0 || ratePlans == null || a.RatePlans.Intersect(ratePlans).Any()).Select(a =>
            {
                var type = Enum.Parse<AddOnsPricingType>(a.PricingType);
                var units = type == AddOnsPricingType.PerNight || type == AddOnsPricingType.PerPersonPerNight ? nights : 1;
                double before = a.Price * units, childBefore = a.ChildPrice * units;
                double taxAmount = Math.Round(before * tax, 2), childTax = Math.Round(childBefore * tax, 2);
                return new AddOnList
                {
                    Title = a.Title,
                    Description = a.Description,
                    Category = a.Category,
                    ServiceInventoryCode = a.Code,
                    PricingType = type,
                    RatePlanType = a.TransferKey != null ? string.Empty : string.Join(",", a.RatePlans.Count > 0 ? a.RatePlans : allRates),
                    Order = a.Order,
                    AirportTransferGroupingKey = a.TransferKey,
                    AirportTransfer = a.TransferKey == null ? null : new List<GroupedAddOnList>(),
                    DisplayAirportTansferListItemTitle = a.TransferKey == null ? null : a.Title,
                    Price = Amount(a.Price),
                    Quantity = "1",
                    TotalCount = units.ToString(CultureInfo.InvariantCulture),
                    TotalPrice = Amount(before + taxAmount),
                    TotalChildPrice = Amount(childBefore + childTax),
                    TotalPriceBeforeTax = Amount(before),
                    TotalChildPriceBeforeTax = Amount(childBefore),
                    TotalTaxAmount = Amount(taxAmount),
                    TotalChildTaxAmount = Amount(childTax),
                    TotalPricePrefCurr = Amount((before + taxAmount) * conversion),
                    TotalChildPricePrefCurr = Amount((childBefore + childTax) * conversion),
                    RedeemASRpoints = PointsFor(s, p, before + taxAmount).ToString(CultureInfo.InvariantCulture),
                    RedeemASRpointsChild = PointsFor(s, p, childBefore + childTax).ToString(CultureInfo.InvariantCulture)
                };
            }).ToList();
        }

        static object AddOnList(Call c)
        {
            var request = c.As<NativeBookingAddOnsRequest>();
            var p = PropertyOf(c, request.PropertyCode);
            var (from, to) = Stay(request.CheckinDate, request.CheckoutDate);
            return new NativeBookingAddOnsResponse { AddOnList = AddOns(c.Store, p, from, to, request.RatePlanCodes, request.CurrencyCode) };
        }

        static object QualifierPrice(Call c)
        {
            var request = c.As<BookingAddOnQualifierPriceRequest>();
            var p = PropertyOf(c, request.HotelCode);
            var (from, to) = Stay(request.CheckIn, request.CheckOut);
            return new BookingAddOnQualifierPriceResponse { AddOnList = AddOns(c.Store, p, from, to, null, request.BookingCurrency) };
        }

        /// <summary>The guests of the rooms posted (Room: RoomId, Adult, OldChild, YoungChild, Infant...), summed by age range.</summary>
        static object OccupancySummary(Call c)
        {
            PropertyOf(c, c.Str("hotelCode"));
            var rooms = (c.Body.Properties().FirstOrDefault(x => string.Equals(x.Name, "room", StringComparison.OrdinalIgnoreCase))?.Value as JArray ?? new JArray()).OfType<JObject>().ToList();
            int Sum(string name) => rooms.Sum(r => (int?)r.GetValue(name, StringComparison.OrdinalIgnoreCase) ?? 0);
            return new RoomOccupancyGuestSummaryResponse
            {
                GuestOccupancyList = new List<GuestOccupancy>
                {
                    new GuestOccupancy { Adult = Sum("Adult") },
                    new GuestOccupancy { AgeRangeCode = DemographiesAgeRange.BELOWTWELVEYEAR.ToString(), Child = Sum("YoungChild") },
                    new GuestOccupancy { AgeRangeCode = DemographiesAgeRange.BELOWEIGHTEENYEARS.ToString(), Child = Sum("OldChild") },
                    new GuestOccupancy { AgeRangeCode = DemographiesAgeRange.BELOWTWELVEMONTHS.ToString(), Infant = Sum("InfantCount") + Sum("Infant") }
                }
            };
        }
        #endregion

        #region Carts
        static NativeBookingBookingCartResponse CartOf(BookingCart cart) => new NativeBookingBookingCartResponse
        {
            CartId = cart.CartId,
            PropertyCode = cart.PropertyCode,
            CheckinDate = cart.CheckIn.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            CheckoutDate = cart.CheckOut.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            SearchCriteriaNumberOfApartment = cart.Apartments,
            NoOfAdults = cart.Adults.ToString(CultureInfo.InvariantCulture),
            NoOfChildren = cart.Children.ToString(CultureInfo.InvariantCulture),
            PromotionCode = cart.PromotionCode,
            CorporateCode = cart.CorporateCode,
            VoucherCode = cart.VoucherCode,
            CartItems = cart.Items
        };

        /// <summary>Add puts the rooms chosen so far in the cart (they must still be free); delete takes line items out.</summary>
        static object Cart(Call c)
        {
            var s = c.Store;
            var request = c.As<NativeBookingBookingCartRequest>();
            BookingCart cart = null;
            if (!string.IsNullOrEmpty(request.CartId))
                s.Carts.TryGetValue(request.CartId, out cart);
            switch (request.Action)
            {
                case "add":
                    var p = PropertyOf(c, request.PropertyCode);
                    var (from, to) = Stay(request.CheckinDate, request.CheckoutDate, p);
                    var items = new List<CartItemsResponse>();
                    foreach (var group in (request.CartItems ?? new List<CartItemsRequest>()).GroupBy(i => i.RoomTypeCode))
                    {
                        var room = p.RoomType(group.Key) ?? throw Error("404", "Room type not found");
                        if (group.Any(i => room.Rate(i.RatePlanCode) == null))
                            throw Error("404", "Rate plan not found");
                        if (s.RoomsLeft(p, room, from, to) < group.Count())
                            throw Error("371", room.Name + " is no longer available");
                        items.AddRange(group.Select(i => new CartItemsResponse { ShoppingCartLineItemId = "L" + s.Next(), RoomTypeCode = room.Code, RatePlanCode = i.RatePlanCode, ApartmentName = room.Name, RatePlanName = room.Rate(i.RatePlanCode).Name, RatePlanChannel = i.RatePlanChannel }));
                    }
                    if (items.Count == 0)
                        throw Error("400", "No room to add");
                    cart ??= new BookingCart { CartId = "C" + s.Next() };
                    s.Carts[cart.CartId] = cart;
                    cart.PropertyCode = p.PropertyCode;
                    cart.CheckIn = from;
                    cart.CheckOut = to;
                    cart.Adults = Math.Max(1, request.NoOfAdults);
                    cart.Children = Math.Max(0, request.NoOfChildren);
                    cart.Apartments = request.SearchCriteriaNumberOfApartment;
                    cart.PromotionCode = request.PromotionCode;
                    cart.CorporateCode = request.CorporateCode;
                    cart.VoucherCode = request.VoucherCode;
                    cart.Items = items;
                    break;
                case "delete":
                    if (cart == null)
                        throw Error("404", "Cart not found");
                    cart.Items.RemoveAll(i => request.ShoppingCartLineItemId?.Contains(i.ShoppingCartLineItemId) == true);
                    break;
                default:
                    if (cart == null)
                        throw Error("404", "Cart not found");
                    break;
            }
            return CartOf(cart);
        }

        /// <summary>The rooms a member keeps in the cart between visits; a room must be free for the dates to be added.</summary>
        static object SavedCart(Call c)
        {
            var s = c.Store;
            var request = c.As<CartRequest>();
            var key = c.Member?.MemberId ?? request.MemberID ?? "guest";
            if (!s.SavedCarts.TryGetValue(key, out var items))
                s.SavedCarts[key] = items = new List<CartOperation>();
            var operation = request.Operation ?? throw Error("400", "No cart operation");
            if (request.DeleteAll)
                items.Clear();
            else if (operation.Action == "Add")
            {
                var p = PropertyOf(c, operation.PropertyCode);
                var room = p.RoomTypes.FirstOrDefault(r => r.Rate(operation.RatePlanCode) != null) ?? throw Error("404", "Rate plan not found");
                var (from, to) = Stay(operation.CheckinDate, operation.CheckoutDate, p);
                var held = items.Count(i => i.PropertyCode == p.PropertyCode && p.RoomTypes.FirstOrDefault(r => r.Rate(i.RatePlanCode) != null) == room && i.CheckinDate == operation.CheckinDate);
                if (s.RoomsLeft(p, room, from, to, operation.AdjustRequest ? operation.ReservationId : null) <= held)
                    throw Error("371", room.Name + " is no longer available");
                items.Add(operation);
            }
            else
                items.RemoveAll(i => i.PropertyCode == operation.PropertyCode && i.RatePlanCode == operation.RatePlanCode && i.CheckinDate == operation.CheckinDate);
            return new CartItemsOutput { CartGroup = items.ToList() };
        }
        #endregion

        #region Cards, data protection, offers and events
        static object HotelCards(Call c)
        {
            var p = PropertyOf(c, c.Str("propertyCode"));
            var cards = p.Features?.CardsSupported ?? new List<CardSupported>();
            return new PropertySupportedCardOutput
            {
                MessageId = c.Str("messageId"),
                MemberId = c.Str("memberId"),
                PaymentCode = "GUARANTEE",
                PaymentDescription = "Credit card guarantee",
                CardDetails = cards.Select(card => new PropertySupportedCardOutput.CardDetail { CardType = card.CardType, CardCode = card.Rmsid }).ToList()
            };
        }

        static object DataProtection(Call c)
        {
            var b = c.Store.Booking;
            var china = (bool?)c.Body["isChinaProperty"] == true;
            return new NativeBookingPersonalDataProtectionResponse
            {
                Content = new PersonalDataProtectionContent { MembersOthersTc = china ? b.ChinaMembersOthersTc : b.MembersOthersTc, JoinAndBookTc = china ? b.ChinaJoinAndBookTc : b.JoinAndBookTc }
            };
        }

        /// <summary>The offers running today (members-only ones for members), with their participating properties.</summary>
        static object Offers(Call c)
        {
            var s = c.Store;
            string Day(int days) => DateTime.Today.AddDays(days).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            return s.Offers.Where(o => o.DaysLeft >= 0 && o.StartedDaysAgo >= 0 && (!o.MembersOnly || c.Member != null)).Select(o => new DalvirenOffer
            {
                Title = o.Title,
                SubTitle = o.SubTitle,
                OfferDescription = o.Description,
                MemberBodyContent = o.MemberContent,
                TermsConditions = o.Terms,
                PromotionCode = o.PromotionCode,
                WholeScreenImage = o.Image,
                BannerImageDesktop = o.Image,
                EventStartDate = Day(-o.StartedDaysAgo),
                EventEndDate = Day(o.DaysLeft),
                ArchiveDate = Day(o.DaysLeft),
                DisplayToChannel = new List<string> { "dalviren-app" },
                ForceAppDownload = "false",
                ParticipatingProperties = o.PropertyCodes.Select(s.PropertyByCode).Where(p => p != null).Select(p => new ParticipatingProperty
                {
                    PropertyCode = p.PropertyCode,
                    PropertyName = p.PropertyName,
                    RegionName = s.VoucherRegions.TryGetValue(p.CountryCode, out var region) ? region : p.Country,
                    CountryName = p.Country,
                    CityName = p.City
                }).ToList()
            }).ToList();
        }

        /// <summary>The property's coming events, soonest first, a page (index from 1, size) at a time.</summary>
        static object Events(Call c)
        {
            var request = c.As<EventsInput>();
            var p = PropertyOf(c, request.PropertyCode);
            var index = int.TryParse(request.PageNo, out var i) && i > 0 ? i : 1;
            var size = int.TryParse(request.PageSize, out var n) && n > 0 ? n : 10;
            return new EventsOutput
            {
                ProperyEvents = p.Events.Where(e => e.InDays >= 0).OrderBy(e => e.InDays).Skip((index - 1) * size).Take(size).Select(e => new PropertyEvent
                {
                    Title = e.Title,
                    PropertyName = p.PropertyName,
                    ImageUrl = string.IsNullOrEmpty(e.Image) ? null : new Uri(e.Image),
                    EventStartEndDate = DateTime.Today.AddDays(e.InDays).ToString("dd MMM yyyy", CultureInfo.InvariantCulture),
                    EventStartEndTime = e.Time,
                    EventLocation = e.Location,
                    EventPrice = e.Price,
                    EventDescription = e.Description,
                    EventUrl = string.IsNullOrEmpty(e.Url) ? null : new Uri(e.Url)
                }).ToList()
            };
        }
        #endregion
    }
}

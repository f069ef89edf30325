// Stand-in for the app's backend: the bookings themselves. Price breakdown with points and vouchers,
// initiate and confirm (a card holds a guaranteed stay, a prepaid stay goes to the payment gateway),
// manage, modify, cancel and the airport transfer of a booking.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalvirenServer
{
    public static partial class BookingApi
    {
        static void MapReservations()
        {
            Gateway.Odx("pricedistribution", PriceDistribution);
            Gateway.Odx("modifiedbookingdetails", ModifiedDetails);
            Gateway.Odx("initiatereservationv2", Initiate);
            Gateway.Odx("modifyreservationv2", Modify);
            Gateway.Odx("confirmreservation", Confirm);
            Gateway.Odx("validatepromobin", PromotionCardBin);
            Gateway.Odx("managereservation", Manage);
            Gateway.Odx("cancelreservation", Cancel);
            Gateway.Odx("transfers", Transfer);
        }

        static double Number(string value) => ServerStore.ToDouble(value);

        /// <summary>Amounts the app computed agree with the server's (whole units for currencies without decimals).</summary>
        static bool Close(double expected, string given, string currency) =>
            Math.Abs(expected - Number(given)) <= (CommonUtility.IsLongCurrency(currency) ? 1 : 0.05);

        /// <summary>The member's own booking, or the one a guest made (no member on either side).</summary>
        static Reservation Owned(Call c, string confirmationNumber)
        {
            var r = c.Store.ReservationByConfirmation(confirmationNumber ?? "");
            if (r == null || r.MemberId != c.Member?.MemberId)
                throw new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "Reservation not found" });
            return r;
        }

        #region Price breakdown
        /// <summary>
        /// Spreads the voucher and the amount paid with points over the rooms in order (NB and NP rates
        /// take no points), and counts the points; a member can spend only the points held.
        /// </summary>
        static object PriceDistribution(Call c)
        {
            var s = c.Store;
            var request = c.As<NativeBookingPriceDistributionRequest>();
            var sgdPerUnit = 1 / s.SgdRate(request.Currency);
            double voucherLeft = Number(request.VoucherAmount), redeemLeft = Number(request.TotalAmountRedeemed), points = 0;
            if (redeemLeft > 0 && c.Member == null)
                throw Error("381", "Sign in to pay with points");
            var folios = (request.Folio ?? new List<Folio>()).Select(f =>
            {
                var charges = Number(f.Accomm) + Number(f.AccommTax) + Number(f.Addons) + Number(f.AddonsTax);
                var voucher = Math.Min(voucherLeft, charges);
                voucherLeft -= voucher;
                var redeemable = f.RatePlanIdentifier == "NB" || f.RatePlanIdentifier == "NP" ? 0 : charges - voucher;
                var redeemed = Math.Round(Math.Min(redeemLeft, redeemable), 2);
                redeemLeft -= redeemed;
                var roomPoints = Math.Ceiling(Math.Round(redeemed * sgdPerUnit / s.Booking.DollarPerPoint, 4));
                points += roomPoints;
                f.VoucherRedeemed = voucher > 0 ? Amount(voucher) : "0";
                f.AmountRedeemed = Amount(redeemed);
                f.PointsRedeemed = roomPoints.ToString(CultureInfo.InvariantCulture);
                f.BonusAmountRedeemed = "0";
                f.BonusPointsRedeemed = "0";
                f.CampaignName = string.Empty;
                return f;
            }).ToList();
            if (c.Member != null && points > c.Member.Points)
                throw Error("381", "Not enough points");
            return new NativeBookingPriceDistributionResponse { Folio = folios, OriginalBonusRedeemAmount = "0" };
        }

        /// <summary>For a booking being changed: what its voucher takes off the new price, and the points that may pay the rest.</summary>
        static object ModifiedDetails(Call c)
        {
            var r = Owned(c, c.Str("confirmationNumber"));
            var ids = c.Body["reservationIDs"] as JObject ?? new JObject();
            var charges = Number((string)ids["accomm"]) + Number((string)ids["taxes"]) + Number((string)ids["addons"]);
            var discount = Math.Min(Number(c.Str("voucherRedemptionAmount")), charges);
            var property = c.Store.PropertyOf(r);
            return new ModifiedBookingDetailsOutput { DiscountedAmount = discount, TotalRedeemablePoints = PointsFor(c.Store, property, charges - discount) };
        }
        #endregion

        #region Initiate, modify and confirm
        /// <summary>A stand-in for the gateway's key: the app encrypts the card with the matching certificate (Core Resources/publickey_prod.cer).</summary>
        const string CardKey = @"-----BEGIN PRIVATE KEY-----
MIIEvAIBADANBgkqhkiG9w0BAQEFAASCBKYwggSiAgEAAoIBAQCsHTuiEoOWQXSB
OF6Dy/QhwTi7c5sXTTLpGKTnZKby6qMmdmHmhunoqqY0cELAJVzHu2OSeUUbFkVe
KkYUXxPUlU7iQkhwLMyKH5KXHxpDduUTq2PnrMVfA2T/9NUE/CNvIgI0VanfwaHm
uZ4eKNNK765Id7OrfthSwpPGCfuhGFkVWYra0bXHxqnI3iWTP2c0e/RZkmb7W4/n
ikgkdP5r8GnrTItxcS5owFw7Z132ZV/ZrAvZqRJ1THUasAf1FndJDNSKMOIA2ptu
ldCBP+39xXbbER5eei59qm6ntMPQFFB6b3WVgvlT23sHDMyLcsTORxfTya4FszTb
3mW5B8c1AgMBAAECggEAIfGd+ifGldKQ5I82bK3DlwihZK63DpBmEvyOQShjmJLX
3FUKl8lRxlYpczwUngqAUs/NIm0SSPZKdfjGW2wo4AsWRJ8n5B+hszfo1C8JIfcH
1Ko/iMhVIJjtyWECxfnoDxnY73NZjkyE3pkK6w3IJgZBC/+3ioH4rdG8DRmY67sr
W8uIHBQ7be8+5hLfNYWgmjxP3ejb5rKY0jDKdSABlhrvJYW2fOMPmAD7t167UKA0
+uRqXiONt7/gCx2OlkBNU/Bs/tRC2EuuPqyjfIShd61pymaAJA12D0C9SExXOnXP
oWR7MznBbLkJOlwuFaBK+3O2301eJBw268jkkcLuAQKBgQDnpATSVFxYJegSheM8
n4lu6SZJTgTmA53kU0SY1BWbUdE7Z8UYNumn9JM6iHAdfq1u/YmFXIVFgy2MIKwm
xb0EffObH7VRp47XQhDRfRmKJzN1px1yqZ3R3uXRAGQ3rjvI6PfpsXHA91YrO0fe
kpxfXVz8x/pGTKRDnix6cQ5XgQKBgQC+NrSlXDRKhAHy6471YfouaJc0wYBbIEt+
rpAvL9dNReJPpCIty3F4kXBhaOuDRKWWhSgGw9nTaqHLyCt/qULWb3pqnEV1cMGf
4Zfyp1+mrePWEWIzVLpArcP9wRw6ULAF+ELKMDl0SWDjbSUpMpDxPa5NnKu0dsI7
GYgo6ABptQKBgHRJ5lXFHjruhMxPxN2ZZgB1MdBZR6JFrI2EtApZZqN79qNxHARl
BPZZlVQsTMSx5NW0mMaHxSw5h7Myb9pjKNpJdPOqfneIu/Aa7aCNwjWWKoJlLCZ1
OpKy6QL8xFMjuEXLlzIN8AKk6PB5KUJ2reQ+VcFdj6qdLVX44XFysnWBAoGAA05K
F3GhywW+Tu1/H46jXXkd36HZTDwkc8Au61MGh+ZGB6JPocIeZ70HWfoL1c00n4gS
6QMwXvdEdpk1AFP9wGJRm1a58k+SXef6zxHPnML66baFoWTAk+0xMdDQX8cVOBVX
e9IYvYek8m7sLWoekMLEq76kUU+bEpHgBu35S90CgYBsHBRouYoTsTQAg/YvUKnS
zuQLD4YuG59vpf7nj4YQWla4cbXIOIUSzWdwVedp9SzpPPeIseRJBMy7KLrU0Hg3
qTTMWEKETakaqc2CBrRX7MYN9Jpd6wI44SVlhyCc1tk8gmuwWSh8i2AP1vP740VP
Uh3w1qhCFTxFetJLLhbzYg==
-----END PRIVATE KEY-----";

        /// <summary>
        /// The card that guarantees a stay: a saved card of the member (its gateway token), or the card
        /// entered, which must decrypt, pass the Luhn check, not be expired and be of a type the property takes.
        /// </summary>
        static void CheckCard(Call c, Property p, string cardDetails, string payerId)
        {
            if (!string.IsNullOrEmpty(payerId) && c.Member?.Cards.Any(card => card.OpgToken == payerId) == true)
                return;
            if (string.IsNullOrEmpty(cardDetails))
                throw Error("375", "A card is needed to guarantee the booking");
            string[] fields;
            try
            {
                using (var rsa = RSA.Create())
                {
                    rsa.ImportFromPem(CardKey);
                    fields = Encoding.ASCII.GetString(rsa.Decrypt(Convert.FromBase64String(cardDetails), RSAEncryptionPadding.Pkcs1)).Split('|');
                }
            }
            catch (Exception)
            {
                throw Error("375", "The card details cannot be read");
            }
            var number = fields[0];
            var luhn = number.Reverse().Select((d, i) => i % 2 == 1 ? ((d - '0') * 2 > 9 ? (d - '0') * 2 - 9 : (d - '0') * 2) : d - '0').Sum();
            var expiry = fields.Length > 1 ? fields[1].Split('/') : new string[0];
            var valid = number.Length >= 12 && number.All(char.IsDigit) && luhn % 10 == 0
                && expiry.Length == 2 && int.TryParse(expiry[0], out var month) && int.TryParse(expiry[1], out var year)
                && month >= 1 && month <= 12 && new DateTime(year < 100 ? 2000 + year : year, month, 1).AddMonths(1) > DateTime.Today;
            var types = p.Features?.CardsSupported?.Select(card => card.CardType).ToList();
            if (!valid || types?.Count > 0 && !types.Any(t => Same(t, fields.Length > 4 ? fields[4] : null)))
                throw Error("376", "The card was declined");
        }

        /// <summary>The add-ons of a room as booked, each checked against the property's price for the stay.</summary>
        static List<ReservationAddOn> BookedAddOns(Call c, Property p, DateTime from, DateTime to, List<AddOn> addOns, ref bool amountsValid)
        {
            var priced = AddOns(c.Store, p, from, to, null, p.Currency);
            var booked = new List<ReservationAddOn>();
            foreach (var a in addOns ?? new List<AddOn>())
            {
                var offer = priced.FirstOrDefault(x => x.ServiceInventoryCode == a.ServiceInventoryCode) ?? throw Error("404", "Add-on not found");
                int adults = (int)Number(a.NoOfAdults), children = (int)Number(a.NoOfChildren);
                var perPerson = offer.PricingType == AddOnsPricingType.PerPersonPerNight || offer.PricingType == AddOnsPricingType.PerPersonPerStay || offer.PricingType == AddOnsPricingType.PerPerson;
                var expected = perPerson ? Number(offer.TotalPrice) * adults + Number(offer.TotalChildPrice) * children : Number(offer.TotalPrice);
                amountsValid &= Close(expected, a.AddOnAmountAfterTax, p.Currency);
                booked.Add(new ReservationAddOn { Code = a.ServiceInventoryCode, Name = offer.Category, Adults = adults, Children = children, Amount = expected, Tax = Number(a.AddOnTax), FlightNumber = a.FlightNumber, ArrivalTime = a.ArrivalTime });
            }
            return booked;
        }

        /// <summary>A room of a booking, priced by the server: the stay it makes and whether the app's amounts agree.</summary>
        static (Reservation Stay, ReservationErrorDetail Check) Room(Call c, Property p, DateTime from, DateTime to, BaseNativeBookingReservation item, string totalBeforeTax, string totalTaxes, List<AddOn> addOns, CodeUse code, string except)
        {
            var room = p.RoomType(item.RoomTypeCode);
            var rate = room?.Rate(item.RatePlanCode) ?? throw Error("404", "Room type or rate plan not found");
            var price = StayPrice.Of(p, rate, from, to, code.Discount);
            var amountsValid = Close(price.Total, totalBeforeTax, p.Currency) && Close(price.Tax, totalTaxes, p.Currency);
            var booked = BookedAddOns(c, p, from, to, addOns, ref amountsValid);
            var stay = new Reservation
            {
                PropertyCode = p.PropertyCode,
                CheckIn = from.Add(TimeSpan.Parse(p.Features.CheckInTime, CultureInfo.InvariantCulture)),
                CheckOut = to.Add(TimeSpan.Parse(p.Features.CheckOutTime, CultureInfo.InvariantCulture)),
                RoomTypeCode = room.Code,
                RatePlanCode = rate.Code,
                RatePlanChannel = item.RatePlanChannel,
                PaymentType = rate.PaymentType,
                TaxAmount = price.Tax,
                AddOns = booked,
                TotalAmount = (decimal)Math.Round(price.Total + price.Tax + booked.Sum(a => a.Amount), 2)
            };
            return (stay, new ReservationErrorDetail { IsAmountValid = amountsValid, IsAvailable = c.Store.RoomsLeft(p, room, from, to, except) > 0 });
        }

        /// <summary>371 when a room is gone, 374 when a price changed; errorDetail follows the rooms in order.</summary>
        static void ThrowOnRoomErrors(List<ReservationErrorDetail> checks)
        {
            if (checks.Any(x => !x.IsAvailable))
                throw new ApiError(HttpStatusCode.BadRequest, new { errorCode = "371", errorMessage = "A room is no longer available", errorDetail = checks });
            if (checks.Any(x => !x.IsAmountValid))
                throw new ApiError(HttpStatusCode.BadRequest, new { errorCode = "374", errorMessage = "The room rate has been updated", errorDetail = checks });
        }

        /// <summary>Join and book: the guest's encrypted registration becomes a member who owns the booking.</summary>
        static Member Join(Call c, string registrationData)
        {
            var input = JsonConvert.DeserializeObject<GuestInformationForRegisterInput>(SecurityManager.Instance().DecryptData(registrationData ?? ""));
            if (string.IsNullOrEmpty(input?.Email) || string.IsNullOrEmpty(input.Password))
                throw Error("1400", "Email and password are required");
            if (c.Store.MemberByEmail(input.Email) != null)
                throw Error("1501", "A member with this email already exists");
            var member = new Member
            {
                MemberId = (100000 + c.Store.Next()).ToString(CultureInfo.InvariantCulture),
                Email = input.Email,
                Password = input.Password,
                Title = input.Salutation,
                FirstName = input.FirstName,
                LastName = input.LastName,
                MobileNumber = input.MobileNumber,
                CountryCode = input.CountryOfResidence,
                Tier = "Classic",
                Language = "EN",
                Currency = "SGD",
                JoinDate = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                Offers = input.Offers ?? new List<string>()
            };
            c.Store.Members.Add(member);
            return member;
        }

        /// <summary>What a voucher may take off charges: a cash amount, or a share capped by its maximum; a package or free stay the stay.</summary>
        static double VoucherValue(VoucherProgramme v, double charges)
        {
            if (v.Category == "package" || v.Category == "free-stay")
                return charges;
            var off = v.Category == "cash" ? v.VoucherAmount : charges * v.DiscountPercentage / 100;
            return Math.Min(charges, v.Category != "cash" && v.MaxDiscountedAmount > 0 ? Math.Min(off, v.MaxDiscountedAmount) : off);
        }

        /// <summary>
        /// The order of a booking or change: what is left to pay now on prepaid rooms after points and
        /// voucher goes to the gateway; nothing left makes it paid already.
        /// </summary>
        static string Order(Call c, Property p, string orderId, Member member, string email, List<Reservation> stays, double points, double redeemed, double credit, string voucherCode, string voucherAmount)
        {
            var s = c.Store;
            if (string.IsNullOrEmpty(orderId) || s.OrderById(orderId) != null)
                throw Error("400", "A new order id is needed");
            if (points > 0 && (member == null || member.Points < points))
                throw Error("381", "Not enough points");
            if (Math.Abs(PointsFor(s, p, redeemed) - points) > 1)
                throw Error("374", "Points and amount redeemed do not agree");
            var prepaid = stays.Where(r => r.PaymentType == "Prepaid").Sum(r => (double)r.TotalAmount);
            var due = Math.Round(Math.Max(0, prepaid - redeemed - credit - Number(voucherAmount)), 2);
            s.PaymentOrders.Add(new PaymentOrder
            {
                OrderId = orderId,
                Kind = "reservation",
                MemberId = member?.MemberId,
                PurchaserEmail = email,
                Amount = due,
                Currency = p.Currency,
                ConfirmationNumbers = stays.Select(r => r.ConfirmationNumber).ToList(),
                PointsRedeemed = points.ToString(CultureInfo.InvariantCulture),
                VoucherCode = voucherCode,
                Paid = due <= 0
            });
            return due > 0 ? c.Http.Request.Scheme + "://" + c.Http.Request.Host + "/payment/" + Uri.EscapeDataString(orderId) : string.Empty;
        }

        static object Initiate(Call c)
        {
            var s = c.Store;
            var request = c.As<InitiateReservationRequest>();
            var p = PropertyOf(c, request.PropertyCode);
            var (from, to) = Stay(request.CheckinDate, request.CheckoutDate, p);
            var guest = request.GuestInformation?.FirstOrDefault();
            if (string.IsNullOrWhiteSpace(guest?.GivenName) || string.IsNullOrWhiteSpace(guest.Surname) || string.IsNullOrWhiteSpace(guest.Email))
                throw Error("400", "The guest's name and email are needed");
            if (request.Reservations == null || request.Reservations.Count == 0)
                throw Error("400", "No room to book");
            var code = Codes(c, p, request.PromotionCode, request.CorporateCode, request.VoucherCode);
            var rooms = request.Reservations.Select(item => Room(c, p, from, to, item, item.TotalStayRateBeforeTax, item.TotalTaxes, item.AddOns, code, null)).ToList();
            // Rooms of one type booked together must all be free.
            foreach (var group in rooms.GroupBy(r => r.Stay.RoomTypeCode))
                if (s.RoomsLeft(p, p.RoomType(group.Key), from, to) < group.Count())
                    foreach (var room in group)
                        room.Check.IsAvailable = false;
            ThrowOnRoomErrors(rooms.Select(r => r.Check).ToList());
            if (rooms.Any(r => r.Stay.PaymentType == "Guaranteed"))
                CheckCard(c, p, request.CardDetails, request.PayerId);
            var charges = rooms.Sum(r => (double)r.Stay.TotalAmount);
            if (code.Voucher != null && charges < code.Voucher.MinSpent)
                throw Error("370", "The booking is below the voucher's minimum spend");
            if (Number(request.VoucherAmount) > (code.Voucher == null ? 0 : VoucherValue(code.Voucher, charges)) + 0.05)
                throw Error("374", "The voucher does not take that much off");
            var member = c.Member ?? (request.JoinAndBook ? Join(c, request.RegistrationData) : null);
            var stays = rooms.Select((r, i) =>
            {
                var stay = r.Stay;
                stay.ReservationId = s.Next().ToString(CultureInfo.InvariantCulture);
                stay.ConfirmationNumber = "DV" + s.Next();
                stay.MemberId = member?.MemberId;
                stay.Status = "upcoming";
                stay.OrderId = request.OrderId;
                stay.Salutation = guest.Salutation;
                stay.GuestFirstName = guest.GivenName;
                stay.GuestLastName = guest.Surname;
                stay.GuestEmail = guest.Email;
                stay.Adults = Math.Max(1, (int)Number(request.Reservations[i].NoOfAdults));
                stay.Children = (int)Number(request.Reservations[i].NoOfChildren);
                stay.Comments = request.Comments;
                stay.PromotionCode = code.Code?.Type == "promotion" ? code.Code.Code : null;
                stay.CorporateCode = code.Code?.Type == "corporate" ? code.Code.Code : null;
                stay.VoucherCode = i == 0 && code.Voucher != null ? request.VoucherCode : null;
                stay.PointsRedeemed = i == 0 ? Number(request.TotalPointsRedeemed) : 0;
                stay.AmountRedeemed = i == 0 ? Number(request.TotalAmountRedeemed) : 0;
                return stay;
            }).ToList();
            var paymentUrl = Order(c, p, request.OrderId, member, guest.Email, stays, Number(request.TotalPointsRedeemed), Number(request.TotalAmountRedeemed), 0, code.Voucher != null ? request.VoucherCode : null, request.VoucherAmount);
            s.PendingBookings.AddRange(stays);
            return new NativeBookingInitiateReservationResponse { MessageId = request.MessageId, OrderId = request.OrderId, TransactionId = string.Empty, PaymentURL = paymentUrl };
        }

        /// <summary>A change of dates, room or add-ons of an upcoming booking, held until its order is confirmed.</summary>
        static object Modify(Call c)
        {
            var request = c.As<ModifyReservationInputRequest>();
            var item = request.Reservations ?? throw Error("400", "No room to book");
            var r = Owned(c, item.ConfirmationNumber);
            if (c.Store.PmsStatus(r) != "Confirmed")
                throw Error("377", "Only an upcoming booking can be changed");
            var p = PropertyOf(c, request.PropertyCode ?? r.PropertyCode);
            var (from, to) = Stay(request.CheckinDate, request.CheckoutDate, p);
            var code = Codes(c, p, request.PromotionCode, request.CorporateCode, request.VoucherCode);
            var room = Room(c, p, from, to, item, item.TotalStayRateBeforeTax, item.TotalTaxes, item.AddOns, code, r.ConfirmationNumber);
            ThrowOnRoomErrors(new List<ReservationErrorDetail> { room.Check });
            var change = room.Stay;
            change.ConfirmationNumber = r.ConfirmationNumber;
            change.Adults = Math.Max(1, (int)Number(item.NoOfAdults));
            change.Children = (int)Number(item.NoOfChildren);
            change.Comments = request.Comments;
            change.PointsRedeemed = Number(request.TotalPointsRedeemed);
            change.AmountRedeemed = Number(request.TotalAmountRedeemed);
            change.OrderId = request.OrderId;
            // The card that guaranteed the booking still does; a card is asked for when the booking was prepaid.
            if (change.PaymentType == "Guaranteed" && (r.PaymentType != "Guaranteed" || !string.IsNullOrEmpty(request.CardDetails)))
                CheckCard(c, p, request.CardDetails, request.PayerId);
            // Points and amount already redeemed, and what was prepaid, count towards the new price.
            var prepaid = r.PaymentType == "Prepaid" ? (double)r.TotalAmount - r.AmountRedeemed : 0;
            var paymentUrl = Order(c, p, request.OrderId, c.Member, r.GuestEmail, new List<Reservation> { change }, Math.Max(0, change.PointsRedeemed - r.PointsRedeemed),
                Math.Max(0, change.AmountRedeemed - r.AmountRedeemed), r.AmountRedeemed + prepaid, null, request.VoucherAmount);
            r.PendingChange = change;
            return new NativeBookingModifyReservationResponse { MessageId = request.MessageId, OrderId = request.OrderId, TransactionId = string.Empty, PaymentURL = paymentUrl };
        }

        /// <summary>Confirms a paid (or nothing to pay) order: its bookings become upcoming, or its change is made; points and voucher are spent.</summary>
        static object Confirm(Call c)
        {
            var s = c.Store;
            var order = s.OrderById(c.Str("orderId") ?? "");
            if (order == null || order.Kind != "reservation" || c.Member != null && order.MemberId != c.Member.MemberId)
                throw new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = "Order not found" });
            if (!order.Paid)
                throw Error("PAYMENT_PENDING", "The payment has not been received");
            s.Settle(order);
            var confirmed = new List<string>();
            foreach (var stay in s.PendingBookings.Where(r => r.OrderId == order.OrderId).ToList())
            {
                s.PendingBookings.Remove(stay);
                stay.OrderId = null;
                s.Reservations.Add(stay);
                confirmed.Add(stay.ConfirmationNumber);
            }
            foreach (var r in s.Reservations.Where(r => r.PendingChange?.OrderId == order.OrderId))
            {
                var change = r.PendingChange;
                r.PendingChange = null;
                r.CheckIn = change.CheckIn;
                r.CheckOut = change.CheckOut;
                r.RoomTypeCode = change.RoomTypeCode;
                r.RatePlanCode = change.RatePlanCode;
                r.RatePlanChannel = change.RatePlanChannel;
                r.PaymentType = change.PaymentType;
                r.Adults = change.Adults;
                r.Children = change.Children;
                // The app does not send a transfer's flight again when it changes a booking.
                foreach (var a in change.AddOns.Where(a => a.FlightNumber == null))
                    (a.FlightNumber, a.ArrivalTime) = (r.AddOns.FirstOrDefault(x => x.Code == a.Code)?.FlightNumber, r.AddOns.FirstOrDefault(x => x.Code == a.Code)?.ArrivalTime);
                r.AddOns = change.AddOns;
                r.TaxAmount = change.TaxAmount;
                r.TotalAmount = change.TotalAmount;
                r.Comments = change.Comments ?? r.Comments;
                r.PointsRedeemed = change.PointsRedeemed;
                r.AmountRedeemed = change.AmountRedeemed;
                confirmed.Add(r.ConfirmationNumber);
            }
            return new { status = "success", orderId = order.OrderId, confirmationNumber = confirmed };
        }

        static object PromotionCardBin(Call c)
        {
            var code = c.Store.FindCode("promotion", c.Str("promotionCode")) ?? throw Error("369", "Promotion code not recognised");
            var bin = c.Str("cardBin") ?? string.Empty;
            return new { isValid = code.CardBins.Count == 0 || code.CardBins.Any(b => bin.StartsWith(b, StringComparison.Ordinal)) };
        }
        #endregion

        #region Manage, cancel, airport transfer
        /// <summary>A booking can be cancelled or changed while upcoming and not within the cancellation deadline; a non-refundable rate cannot be cancelled.</summary>
        static bool Changeable(Call c, Reservation r) =>
            c.Store.PmsStatus(r) == "Confirmed" && r.CheckIn.Date > DateTime.Today.AddDays(c.Store.Booking.CancelDaysBefore - 1);

        static BookingRate RateOf(Property p, Reservation r) => p.RoomType(r.RoomTypeCode)?.Rate(r.RatePlanCode);

        static object Manage(Call c)
        {
            var r = Owned(c, c.Str("confirmationNumber"));
            var p = c.Store.PropertyOf(r);
            var rate = RateOf(p, r);
            var addOns = r.AddOns.Select(a => JObject.FromObject(new ManageReservationAddonOutput
            {
                AddOnName = a.Name,
                ServiceInventoryCode = a.Code,
                AddOnAmountAfterTax = a.Amount,
                NoOfAdults = a.Adults.ToString(CultureInfo.InvariantCulture),
                NoOfChildren = a.Children.ToString(CultureInfo.InvariantCulture),
                Quantity = "1",
                TotalCount = "1",
                Price = Amount(a.Amount),
                DailyPrice = Amount(a.Amount),
                DisplayText = a.Name
            })).ToList();
            foreach (var (json, a) in addOns.Zip(r.AddOns))
            {
                json["flightNumber"] = a.FlightNumber;
                json["arrivalTime"] = a.ArrivalTime;
                json["airportTransferGroupingKey"] = p.AddOns.FirstOrDefault(x => x.Code == a.Code)?.TransferKey;
            }
            var roomCharge = (double)r.TotalAmount - r.TaxAmount - r.AddOns.Sum(a => a.Amount);
            var output = JObject.FromObject(new ManageReservationOutput
            {
                ConfirmationNo = r.ConfirmationNumber,
                PropertyCode = r.PropertyCode,
                BookingJourney = r.CorporateCode != null ? "corp" : r.PromotionCode != null ? (c.Store.Offers.Any(o => Same(o.PromotionCode, r.PromotionCode)) ? "offer" : "promo") : string.Empty,
                PromoCode = r.CorporateCode ?? r.PromotionCode,
                VoucherCode = r.VoucherCode,
                Currency = p.Currency,
                RatePlanChannel = r.RatePlanChannel,
                ResGuestId = r.ReservationId,
                Salutation = r.Salutation,
                FirstName = r.GuestFirstName,
                LastName = r.GuestLastName,
                Email = r.GuestEmail,
                SpecialRequest = r.Comments,
                NoOfAdults = r.Adults.ToString(CultureInfo.InvariantCulture),
                NoOfChildren = r.Children.ToString(CultureInfo.InvariantCulture),
                PointsRedeemed = r.PointsRedeemed,
                VoucherTaggedReservationList = new List<VoucherTaggedReservationDetails>()
            });
            output["displayAddOnOutputList"] = new JArray(addOns);
            output["addonOutputList"] = new JArray(addOns);
            output["ratePlanName"] = rate?.Name;
            output["roomNumber"] = "1";
            output["maxOccupancy"] = (p.RoomType(r.RoomTypeCode)?.MaxOccupancy ?? r.Adults).ToString(CultureInfo.InvariantCulture);
            output["checkInDate"] = r.CheckIn.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            output["checkOutDate"] = r.CheckOut.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            output["totalStayRate"] = Amount(roomCharge);
            output["totalTax"] = Amount(r.TaxAmount);
            output["addOnAmount"] = r.AddOns.Sum(a => a.Amount);
            output["amountRedeemed"] = r.AmountRedeemed;
            output["outstandingAmount"] = Amount(r.PaymentType == "Prepaid" ? 0 : (double)r.TotalAmount - r.AmountRedeemed);
            output["isCancellable"] = Changeable(c, r) && rate?.NonRefundable != true;
            output["isModifiable"] = Changeable(c, r);
            output["displayCancellationPolicy"] = (p.CancellationPolicy ?? string.Empty).RemoveHtmlTags();
            return output;
        }

        /// <summary>Cancels the bookings listed; a booking that cannot be cancelled answers "failure" and nothing is cancelled.</summary>
        static object Cancel(Call c)
        {
            var s = c.Store;
            var numbers = c.Body["confirmationNumber"]?.ToObject<List<string>>() ?? new List<string>();
            var stays = numbers.Select(n => Owned(c, n)).ToList();
            if (stays.Count == 0)
                throw Error("400", "No booking to cancel");
            var blocked = stays.FirstOrDefault(r => !Changeable(c, r) || RateOf(s.PropertyOf(r), r)?.NonRefundable == true);
            if (blocked != null)
                return new NativeBookingCancelReservationOutput { Status = "failure", ErrorMessage = "Booking " + blocked.ConfirmationNumber + " can no longer be cancelled" };
            foreach (var r in stays)
            {
                r.Status = "cancelled";
                r.CancellationNumber = "X" + r.ConfirmationNumber;
                var member = s.MemberById(r.MemberId);
                if (member != null && r.PointsRedeemed > 0)
                    member.Points += (int)r.PointsRedeemed;
            }
            return new NativeBookingCancelReservationOutput { Status = "success", CancellationNumber = stays.Select(r => r.CancellationNumber).ToList() };
        }

        /// <summary>Sets the flight and arrival time of the booking's airport transfer.</summary>
        static object Transfer(Call c)
        {
            var r = Owned(c, c.Str("confirmationNumber"));
            var transfer = r.AddOns.FirstOrDefault(a => c.Store.PropertyOf(r).AddOns.Any(x => x.Code == a.Code && x.TransferKey != null));
            if (transfer == null || c.Str("action") != "update" || c.Store.PmsStatus(r) != "Confirmed")
                return new NativeBookingAirportTransferOutput { MessageId = c.Str("messageId"), Status = "failure", ConfirmationNumber = r.ConfirmationNumber };
            if (string.IsNullOrWhiteSpace(c.Str("flightNo")) || string.IsNullOrWhiteSpace(c.Str("date")))
                throw Error("400", "The flight number and arrival time are needed");
            transfer.FlightNumber = c.Str("flightNo").Trim();
            transfer.ArrivalTime = c.Str("date").Trim();
            return new NativeBookingAirportTransferOutput { MessageId = c.Str("messageId"), Status = "success", ConfirmationNumber = r.ConfirmationNumber };
        }
        #endregion
    }
}

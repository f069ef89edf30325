// Stand-in for the app's backend: the stay area. Reservations (upcoming, current, past, cancelled),
// details, guests, bill, invoice, checkout, go green, property settings and the stay feedback page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace DalvirenServer
{
    public static partial class StayApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
            Gateway.Odx("getmemberreservations", MemberReservations);
            Gateway.Odx("getpastreservations", c => Page(c, "Departed", "NoShow"));
            Gateway.Odx("getcancelledreservations", c => Page(c, "Cancelled"));
            Gateway.Odx("getreservationsdetailsbyresid", DetailsById);
            Gateway.Odx("getreservationsdetailsbyname", DetailsByName);
            Gateway.Odx("updatereservationguest", EditGuests);
            Gateway.Odx("getreservationcharges", Charges);
            Gateway.Odx("emailinvoices", EmailInvoice);
            Gateway.Odx("reservationcheckout", Checkout);
            Gateway.Odx("getgogreenestimation", GoGreenEstimation);
            Gateway.Odx("savegogreenflag", SaveGoGreen);
            Gateway.Odx("getpropertyinfo", PropertyInfo);
            Gateway.Api("GET", "/", FeedbackPage);
            Gateway.Api("POST", "/", SaveFeedback);
            MapCheckIn();
            MapKeys();
            MapRequests();
        }

        static ApiError NotFound(string what) => new ApiError(HttpStatusCode.NotFound, new { errorCode = "404", errorMessage = what + " not found" });

        static readonly string[] Listed = { "Confirmed", "Arrived" };

        /// <summary>A stay the member may see, by confirmation number and/or PMS id (at least one given).</summary>
        static Reservation Find(Call c, Member m, string confirmationNumber, string pmsId)
        {
            if (string.IsNullOrEmpty(confirmationNumber) && string.IsNullOrEmpty(pmsId))
                throw NotFound("Reservation");
            return c.Store.Reservations.FirstOrDefault(r =>
                       (string.IsNullOrEmpty(confirmationNumber) || r.ConfirmationNumber == confirmationNumber)
                       && (string.IsNullOrEmpty(pmsId) || r.PmsId() == pmsId)
                       && r.Sees(m))
                   ?? throw NotFound("Reservation");
        }

        static Property PropertyOf(Call c, string code) => c.Store.PropertyByCode(code ?? "") ?? throw NotFound("Property");

        /// <summary>Stays booked outside the account, found by the primary guest's name, the dates and the property.</summary>
        static IEnumerable<Reservation> ByName(Call c, Member m, ReservationByNameInput input) =>
            c.Store.Reservations.Where(r => r.Sees(m)
                && r.Guests().Any(g => g.IsPrimary && string.Equals(g.FirstName, input.FirstName?.Trim(), StringComparison.OrdinalIgnoreCase) && string.Equals(g.LastName, input.LastName?.Trim(), StringComparison.OrdinalIgnoreCase))
                && Stays.Date(r.CheckIn).StartsWith(input.CheckinDate ?? "-") && Stays.Date(r.CheckOut).StartsWith(input.CheckoutDate ?? "-")
                && (string.IsNullOrEmpty(input.PropertyCode) || r.PropertyCode == input.PropertyCode));

        /// <summary>
        /// Three forms: by guest name (firstName), by confirmation number, or the member's upcoming and current
        /// stays plus the retrieved ones the app sends back in ReservationIDs.
        /// </summary>
        static object MemberReservations(Call c)
        {
            var m = c.RequireMember();
            var s = c.Store;
            List<DALVIREN.Core.Models.Reservation> list;
            if (c.Body["firstName"] != null)
            {
                list = ByName(c, m, c.As<ReservationByNameInput>()).Select(r => s.ToCore(r, m, r.MemberId != m.MemberId)).ToList();
            }
            else if (c.Body["confirmationNumber"] != null)
            {
                list = s.Reservations.Where(r => r.ConfirmationNumber == c.Str("confirmationNumber") && r.Sees(m)).Select(r => s.ToCore(r, m, r.MemberId != m.MemberId)).ToList();
            }
            else
            {
                var own = s.Reservations.Where(r => (r.MemberId == m.MemberId || r.IsGuest(m)) && Listed.Contains(s.PmsStatus(r))).ToList();
                var retrieved = (c.Body["ReservationIDs"]?.ToObject<List<ReservationId>>() ?? new List<ReservationId>())
                    .Where(i => i.IsRetrivedReservation)
                    .Select(i => s.Reservations.FirstOrDefault(r => r.ConfirmationNumber == i.ConfirmationNumber && r.PmsId() == i.PmsId && r.Sees(m)))
                    .Where(r => r != null && !own.Contains(r)).Distinct();
                list = own.OrderBy(r => r.CheckIn).Select(r => s.ToCore(r, m)).Concat(retrieved.Select(r => s.ToCore(r, m, true))).ToList();
            }
            return new ReservationResponse { MessageId = c.Str("messageId"), MemberId = m.MemberId, ReservationList = list };
        }

        /// <summary>Past or cancelled stays, latest first, rows startPage to endPage (from 1).</summary>
        static object Page(Call c, params string[] statuses)
        {
            var m = c.RequireMember();
            var s = c.Store;
            var start = int.TryParse(c.Str("startPage"), out var from) && from > 0 ? from : 1;
            var end = int.TryParse(c.Str("endPage"), out var to) && to >= start ? to : start + 9;
            var list = s.Reservations.Where(r => (r.MemberId == m.MemberId || r.IsGuest(m)) && statuses.Contains(s.PmsStatus(r)))
                .OrderByDescending(r => r.CheckIn).Skip(start - 1).Take(end - start + 1)
                .Select(r => s.ToCore(r, m)).ToList();
            return new ReservationResponse { MessageId = c.Str("messageId"), MemberId = m.MemberId, ReservationList = list };
        }

        static object DetailsById(Call c)
        {
            var m = c.RequireMember();
            var r = Find(c, m, c.Str("confirmationNumber"), c.Str("pmsId"));
            return new ReservationDetails
            {
                MessageId = c.Str("messageId"),
                MemberId = m.MemberId,
                Reservations = new List<ReservationBillingInfo> { c.Store.ToBilling(r, m, (bool?)c.Body["calculateCharges"] ?? true) }
            };
        }

        static object DetailsByName(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<ReservationByNameInput>();
            return new ReservationDetails
            {
                MessageId = input.MessageId,
                MemberId = m.MemberId,
                Reservations = ByName(c, m, input).Select(r => c.Store.ToBilling(r, m, input.CalculateCharges)).ToList()
            };
        }

        /// <summary>The booker or the primary guest adds a guest (up to the apartment's occupancy) or removes one.</summary>
        static object EditGuests(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<EditGuestInput>();
            var r = Find(c, m, null, input.PmsId);
            if (r.MemberType(m) == "Secondary")
                throw ApiError.Bad("403", "Only the booker or the primary guest can edit the guests");
            var occupancy = int.Parse(c.Store.PropertyOf(r).Occupancy(r));
            if (r.Stay.Guests.Count == 0)
                r.Stay.Guests = r.Guests();
            string id = null;
            foreach (var guest in input.Guests)
            {
                if (guest.Action == "add")
                {
                    if (r.Stay.Guests.Count >= occupancy)
                        throw ApiError.Bad("400", "The apartment is full");
                    if (r.Stay.Guests.Any(g => string.Equals(g.Email, guest.EmailAddress, StringComparison.OrdinalIgnoreCase)))
                        throw ApiError.Bad("400", "This guest is already on the reservation");
                    id = "G" + c.Store.Next();
                    r.Stay.Guests.Add(new Guest { FirstName = guest.FirstName, LastName = guest.LastName, Email = guest.EmailAddress, RmsMemberId = id });
                }
                else if (guest.Action == "remove" && r.Stay.Guests.RemoveAll(g => !g.IsPrimary && g.RmsMemberId == guest.RmsMemberId) > 0)
                {
                    id = guest.RmsMemberId;
                }
                else
                {
                    throw ApiError.Bad("400", "No such guest to " + guest.Action);
                }
            }
            return new EditGuestResponse { Status = "Success", RmsMemberId = id };
        }

        static object Charges(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<ReservationChargesInput>();
            var stays = input.ReservationIDs.Select(i => Find(c, m, i.ConfirmationNumber, i.PmsId)).ToList();
            if (stays.Count == 0)
                throw ApiError.Bad("400", "No reservation given");
            var charges = c.Store.ChargesFor(stays, m);
            charges.MessageId = input.MessageId;
            return charges;
        }

        /// <summary>Mails the stay's invoice to the member.</summary>
        static object EmailInvoice(Call c)
        {
            var m = c.RequireMember();
            var r = Find(c, m, null, c.Str("pmsId"));
            if (c.Store.PmsStatus(r) == "Cancelled")
                throw ApiError.Bad("400", "A cancelled stay has no invoice");
            var p = c.Store.PropertyOf(r);
            var s = c.Store;
            c.Store.SentInvoices.Add(new SentMail
            {
                To = m.Email,
                Subject = $"Invoice {r.ConfirmationNumber} - {p.PropertyName}",
                Body = $"{r.CheckIn:dd MMM yyyy} - {r.CheckOut:dd MMM yyyy}, {r.Nights()} night(s). Total {p.Currency} {Stays.Money(s.Total(r))}, paid {Stays.Money(r.Stay.AmountPaid)}, due {Stays.Money(s.Due(r))}."
            });
            return new { messageId = c.Str("messageId"), status = "success" };
        }

        /// <summary>Ends an in-house stay when nothing is due; otherwise answers paymentDue with the charges.</summary>
        static object Checkout(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<CheckOutInput>();
            var r = Find(c, m, input.ConfirmationNumber, input.PmsId);
            if (c.Store.PmsStatus(r) != "Arrived")
                throw ApiError.Bad("400", "The stay is not in house");
            var charges = c.Store.ChargesFor(new List<Reservation> { r }, m);
            if (c.Store.Due(r) > 0)
                return new CheckoutOutPut { Status = "paymentDue", ReservationCharges = charges };
            r.Status = "past";
            return new CheckoutOutPut { Status = "success", ReservationCharges = charges };
        }

        static GetGoGreenOutput Estimation(Call c, Member m, Reservation r)
        {
            var p = c.Store.PropertyOf(r);
            var skipped = Math.Max(0, r.Nights() - 1);
            return new GetGoGreenOutput
            {
                MessageId = c.Str("messageId"),
                MemberId = m.MemberId,
                MinimumNights = "2",
                SkipHousekeeping = skipped.ToString(),
                TotalNightSkipped = skipped.ToString(),
                GoGreenPoints = (skipped * p.GoGreenPointsPerNight).ToString()
            };
        }

        /// <summary>Housekeeping skipped on every night but the last, for a number of points each.</summary>
        static object GoGreenEstimation(Call c)
        {
            var m = c.RequireMember();
            var r = Find(c, m, null, c.Str("pmsId"));
            if (c.Store.PropertyOf(r).Features?.GoGreeenEnabled != true)
                throw ApiError.Bad("400", "Go green is not offered at this property");
            return Estimation(c, m, r);
        }

        static object SaveGoGreen(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<SaveGoGreenInput>();
            var r = Find(c, m, null, input.PmsId);
            if (c.Store.PropertyOf(r).Features?.GoGreeenEnabled != true || r.Nights() < 2 || !Listed.Contains(c.Store.PmsStatus(r)))
                throw ApiError.Bad("400", "Go green is not available for this stay");
            r.Stay.GoGreen = input.GoGreenEnabled;
            return Estimation(c, m, r);
        }

        /// <summary>
        /// PropertyConfigInput sends a list of codes (empty: all; "global": the card types taken anywhere);
        /// PropertyInput sends one code and gets one PropertyInformation.
        /// </summary>
        static object PropertyInfo(Call c)
        {
            var codes = c.Body.GetValue("propertyCode", StringComparison.OrdinalIgnoreCase);
            if (codes is JArray array)
            {
                var wanted = array.Select(x => (string)x).ToList();
                var list = c.Store.Properties.Where(p => wanted.Count == 0 || wanted.Contains(p.PropertyCode, StringComparer.OrdinalIgnoreCase)).Select(p => p.Information()).ToList();
                if (wanted.Contains("global"))
                {
                    var cards = c.Store.Properties.SelectMany(p => p.Cards()).GroupBy(x => x.CardType).Select(g => g.First()).ToList();
                    list.Add(new JObject { ["version"] = "1.0", ["PropertyDetails"] = JObject.FromObject(new PropertyDetails { SynxisCode = "global", CardsSupported = cards }) });
                }
                return list;
            }
            return PropertyOf(c, (string)codes).Information();
        }

        /// <summary>The stay named by the feedback link's encrypted query (reservation, member, property).</summary>
        static Reservation FeedbackStay(Call c)
        {
            string Open(string key)
            {
                try { return SecurityManager.Instance().DecryptData(c.Query(key) ?? ""); }
                catch (Exception) { return null; }
            }
            var pmsId = Open("reservationno");
            var memberId = Open("memberid");
            var propertyCode = Open("propertyid");
            var member = c.Store.MemberById(memberId ?? "");
            if (c.Query("xs_app") != "pulse" || member == null)
                throw NotFound("Stay");
            return c.Store.Reservations.FirstOrDefault(r => r.PmsId() == pmsId && r.PropertyCode == propertyCode && r.Sees(member)) ?? throw NotFound("Stay");
        }

        static object FeedbackPage(Call c)
        {
            var r = FeedbackStay(c);
            var p = c.Store.PropertyOf(r);
            var body = r.Stay.Feedback == null
                ? "<form method=\"post\"><textarea name=\"feedback\"></textarea><button type=\"submit\">Send</button></form>"
                : $"<p>Thank you for your feedback: {WebUtility.HtmlEncode(r.Stay.Feedback)}</p>";
            return $"<html><body><h1>{WebUtility.HtmlEncode(p.PropertyName)}</h1><p>Room {WebUtility.HtmlEncode(r.Stay.RoomNumber)}, {r.CheckIn:dd MMM yyyy} - {r.CheckOut:dd MMM yyyy}</p>{body}</body></html>";
        }

        static object SaveFeedback(Call c)
        {
            var r = FeedbackStay(c);
            var feedback = HttpUtility.ParseQueryString(c.Raw ?? "")["feedback"];
            if (string.IsNullOrWhiteSpace(feedback))
                throw ApiError.Bad("400", "Feedback is empty");
            r.Stay.Feedback = feedback;
            return FeedbackPage(c);
        }
    }
}

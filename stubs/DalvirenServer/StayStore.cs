// Stand-in for the app's backend: what the stay area keeps on the shared store (stays, check-in,
// mobile keys, in-stay requests and defects) and how a stay reads as the app's reservation models.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json.Linq;
using CoreReservation = DALVIREN.Core.Models.Reservation;

namespace DalvirenServer
{
    public partial class ServerStore
    {
        [System.Runtime.Serialization.OnDeserialized]
        void DateSeededStays(System.Runtime.Serialization.StreamingContext context)
        {
            foreach (var r in Reservations)
                r.DateSeed(PropertyByCode(r.PropertyCode)?.Today ?? DateTime.Today);
        }

        /// <summary>Service requests and defects, as registered.</summary>
        public List<StayRequest> StayRequests { get; set; } = new List<StayRequest>();
        public List<KeyEndpoint> KeyEndpoints { get; set; } = new List<KeyEndpoint>();
        public List<MobileKey> MobileKeys { get; set; } = new List<MobileKey>();
        /// <summary>Invoices mailed to members (what the mail server was given).</summary>
        public List<SentMail> SentInvoices { get; set; } = new List<SentMail>();
        /// <summary>Log lines the app uploaded.</summary>
        public List<string> AppLogs { get; set; } = new List<string>();
    }

    public partial class Property
    {
        /// <summary>The stay settings the app reads as PropertyDetails: PMS, times, services on or off.</summary>
        public PropertyDetails Features { get; set; }
        public string ConfigVersion { get; set; } = "1.0";
        /// <summary>AssaAbloy or Saflok.</summary>
        public string MobileKeyVendor { get; set; } = "AssaAbloy";
        public List<RegistrationFormField> RegistrationFields { get; set; } = new List<RegistrationFormField>();
        public string TermsEnglish { get; set; }
        public string TermsLocal { get; set; }
        public string LocalLanguage { get; set; } = "en";
        public Questions HealthQuestions { get; set; }
        public List<ServiceRequest> ServiceCategories { get; set; } = new List<ServiceRequest>();
        public List<ReportDefectService> DefectCategories { get; set; } = new List<ReportDefectService>();
        public int GoGreenPointsPerNight { get; set; }

        public TimeSpan UtcOffset
        {
            get
            {
                try { return TimeZoneInfo.FindSystemTimeZoneById(TimeZone).BaseUtcOffset; }
                catch (Exception) { return TimeSpan.Zero; }
            }
        }

        /// <summary>The date at the property now.</summary>
        public DateTime Today => DateTime.UtcNow.Add(UtcOffset).Date;
    }

    public partial class Reservation
    {
        StayRecord stay;
        int? seedNights;

        /// <summary>What the stay area keeps of a reservation; made on first use for a new booking.</summary>
        public StayRecord Stay { get => stay ??= new StayRecord(); set => stay = value; }

        int? seedCheckInDays;

        /// <summary>Seed only: check-in this many days from the day at the property, so seeded stays keep their place in time.</summary>
        public int SeedCheckInDays { set { seedCheckInDays = value; } }

        public int SeedNights { set { seedNights = value; } }

        internal void DateSeed(DateTime today)
        {
            if (seedCheckInDays == null)
                return;
            CheckIn = today.AddDays(seedCheckInDays.Value).AddHours(15);
            if (seedNights != null)
                CheckOut = CheckIn.Date.AddDays(seedNights.Value).AddHours(11);
        }
    }

    public class StayRecord
    {
        public string PmsResId { get; set; }
        public string RoomNumber { get; set; }
        /// <summary>The lock vendor of the room when it is not the property's.</summary>
        public string MobileKeyVendor { get; set; }
        /// <summary>The guests of the room; while empty the booking's guest is the primary one.</summary>
        public List<Guest> Guests { get; set; } = new List<Guest>();
        public bool RegistrationFormUploaded { get; set; }
        public JObject RegistrationForm { get; set; }
        public HealthFormInput HealthDeclaration { get; set; }
        public bool GoGreen { get; set; }
        public decimal AmountPaid { get; set; }
        public string Feedback { get; set; }
    }

    public class StayRequest
    {
        public string Id { get; set; }
        /// <summary>ServiceRequest or Defect.</summary>
        public string Type { get; set; }
        public string MemberId { get; set; }
        public string ConfirmationNumber { get; set; }
        public string RoomNumber { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public string Attachment { get; set; }
        public List<RequestSubCategory> Items { get; set; } = new List<RequestSubCategory>();
        public RequestDate Date { get; set; }
        public decimal Amount { get; set; }
        /// <summary>Submitted, In Progress, Completed... as the property staff set it.</summary>
        public string Status { get; set; } = "Submitted";
        public DateTime Created { get; set; }
    }

    public class KeyEndpoint
    {
        public string EndpointId { get; set; }
        public string InvitationCode { get; set; }
        public string MemberId { get; set; }
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        /// <summary>A phone has registered with the key cloud under the invitation code.</summary>
        public bool Registered { get; set; }
    }

    /// <summary>A mobile key credential for one door of one stay, on one device endpoint.</summary>
    public class MobileKey
    {
        public int CredentialId { get; set; }
        public string EndpointId { get; set; }
        public string MemberId { get; set; }
        public string PropertyCode { get; set; }
        public string PmsId { get; set; }
        public string Door { get; set; }
        public bool Revoked { get; set; }
    }

    public class SentMail
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    /// <summary>The stay rules: status from status and dates, who sees a stay, its bill, and its app models.</summary>
    public static class Stays
    {
        public static string Money(decimal amount) => amount.ToString("0.00", CultureInfo.InvariantCulture);

        public static string Date(DateTime date) => date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);

        static bool Same(string a, string b) => !string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        public static Property PropertyOf(this ServerStore store, Reservation r) =>
            store.PropertyByCode(r.PropertyCode) ?? new Property { PropertyCode = r.PropertyCode, Currency = "SGD" };

        public static string PmsId(this Reservation r) => r.Stay.PmsResId ?? r.ReservationId ?? r.ConfirmationNumber;

        public static int Nights(this Reservation r) => Math.Max(1, (r.CheckOut.Date - r.CheckIn.Date).Days);

        public static List<Guest> Guests(this Reservation r) => r.Stay.Guests.Count > 0 ? r.Stay.Guests : new List<Guest>
        {
            new Guest { FirstName = r.GuestFirstName, LastName = r.GuestLastName, Email = r.GuestEmail, IsPrimary = true, RmsMemberId = "P" + (r.MemberId ?? r.PmsId()) }
        };

        /// <summary>Confirmed, Arrived, Departed, NoShow or Cancelled, from the stay's status and the date at the property.</summary>
        public static string PmsStatus(this ServerStore store, Reservation r)
        {
            var today = store.PropertyOf(r).Today;
            switch (r.Status)
            {
                case "cancelled": return "Cancelled";
                case "past": return "Departed";
                case "current": return today > r.CheckOut.Date ? "Departed" : "Arrived";
                default: return today > r.CheckOut.Date ? "NoShow" : "Confirmed";
            }
        }

        public static bool IsGuest(this Reservation r, Member m) => r.Guests().Any(g => Same(g.Email, m.Email));

        /// <summary>The booker, a guest, or one of the primary guest's family name (a stay booked outside the account).</summary>
        public static bool Sees(this Reservation r, Member m) =>
            r.MemberId == m.MemberId || r.IsGuest(m) || r.Guests().Any(g => g.IsPrimary && Same(g.LastName, m.LastName));

        public static string MemberType(this Reservation r, Member m)
        {
            var guest = r.Guests().FirstOrDefault(g => Same(g.Email, m.Email) || g.IsPrimary && Same(g.FirstName, m.FirstName) && Same(g.LastName, m.LastName));
            if (guest != null)
                return guest.IsPrimary ? "Primary" : "Secondary";
            return r.MemberId == m.MemberId ? "Booker" : "Secondary";
        }

        public static string Occupancy(this Property p, Reservation r) => (p.RoomType(r.RoomTypeCode)?.MaxOccupancy ?? 2).ToString(CultureInfo.InvariantCulture);

        public static string EstimatedPoints(this ServerStore store, Reservation r) =>
            Math.Floor((double)r.TotalAmount * store.Booking.EarnPerSgd / store.Rate("SGD", store.PropertyOf(r).Currency)).ToString(CultureInfo.InvariantCulture);

        public static decimal OtherCharges(this ServerStore store, Reservation r) =>
            store.StayRequests.Where(q => q.ConfirmationNumber == r.ConfirmationNumber && q.Status != "Cancelled").Sum(q => q.Amount);

        public static decimal Total(this ServerStore store, Reservation r) => r.TotalAmount + store.OtherCharges(r);

        /// <summary>Paid before the stay (seeded), and by the paid orders naming the stay (money and points).</summary>
        public static decimal Paid(this ServerStore store, Reservation r) => r.Stay.AmountPaid
            + (decimal)store.PaymentOrders.Where(o => o.Kind == "reservation" && o.Paid && o.ConfirmationNumbers?.Contains(r.ConfirmationNumber) == true)
                .Sum(o => (o.Amount + ServerStore.ToDouble(o.PointsRedeemed) * store.Booking.DollarPerPoint * store.Rate("SGD", store.PropertyOf(r).Currency)) / o.ConfirmationNumbers.Count);

        public static decimal Due(this ServerStore store, Reservation r) => store.Total(r) - store.Paid(r);

        /// <summary>Rate from the property's currency to the member's.</summary>
        public static decimal PrefRate(this ServerStore store, Reservation r, Member m) => (decimal)store.Rate(store.PropertyOf(r).Currency, m.Currency ?? store.PropertyOf(r).Currency);

        public static CoreReservation ToCore(this ServerStore store, Reservation r, Member m, bool retrieved = false)
        {
            var p = store.PropertyOf(r);
            var status = store.PmsStatus(r);
            return new CoreReservation
            {
                ConfirmationNumber = r.ConfirmationNumber,
                PmsResId = r.PmsId(),
                PmsMemberID = "P" + m.MemberId,
                PropertyCode = r.PropertyCode,
                PropertyConfigVersion = p.ConfigVersion,
                BasePropertyName = p.PropertyName,
                BrandName = p.Features?.BrandName,
                ApartmentType = r.RoomTypeCode,
                BaseApartmentName = p.RoomType(r.RoomTypeCode)?.Name,
                ApartmentMaxOccupants = p.Occupancy(r),
                CheckInDate = Date(r.CheckIn),
                CheckOutDate = Date(r.CheckOut),
                ReservationStatus = status,
                RoomNumber = r.Stay.RoomNumber,
                RegisterationFormUploaded = r.Stay.RegistrationFormUploaded,
                MemberType = r.MemberType(m),
                Guests = r.Guests(),
                ReservationSync = true,
                IsRetrievedReservation = retrieved,
                MobileKeyVendor = r.Stay.MobileKeyVendor ?? p.MobileKeyVendor,
                GoGreenPropertyEnabled = p.Features?.GoGreeenEnabled == true,
                GoGreenUserAccepted = r.Stay.GoGreen,
                EstimatedPoints = store.EstimatedPoints(r),
                PointsRedeemed = r.PointsRedeemed.ToString(CultureInfo.InvariantCulture),
                Amountredeemed = Money((decimal)r.AmountRedeemed),
                IsAppReservation = r.MemberId == m.MemberId,
                IsManageCTA = status == "Confirmed" && r.MemberId == m.MemberId
            };
        }

        public static ReservationBillingInfo ToBilling(this ServerStore store, Reservation r, Member m, bool withCharges)
        {
            var p = store.PropertyOf(r);
            var status = store.PmsStatus(r);
            var points = store.EstimatedPoints(r);
            return new ReservationBillingInfo
            {
                ConfirmationNumber = r.ConfirmationNumber,
                PmsResId = r.PmsId(),
                PmsMemberID = "P" + m.MemberId,
                PropertyCode = r.PropertyCode,
                BasePropertyName = p.PropertyName,
                ApartmentType = r.RoomTypeCode,
                BaseApartmentName = p.RoomType(r.RoomTypeCode)?.Name,
                ApartmentMaxOccupants = p.Occupancy(r),
                PropertyConfigVersion = p.ConfigVersion,
                RoomNumber = r.Stay.RoomNumber,
                RegisterationFormUploaded = r.Stay.RegistrationFormUploaded,
                CheckinDateT = Date(r.CheckIn),
                CheckoutDateT = Date(r.CheckOut),
                GoGreenEnabled = r.Stay.GoGreen,
                GoGreenParticipation = p.Features?.GoGreeenEnabled == true,
                CancellationNumber = r.CancellationNumber,
                MemberType = r.MemberType(m),
                NoOfNights = r.Nights(),
                ReservationStatus = status,
                Currency = p.Currency,
                EstimatedPoints = points,
                EarnedPoints = status == "Departed" ? points : "0",
                BaseEarnedPoints = status == "Departed" ? points : "0",
                BonusEarnedPoints = "0",
                ReedemedPoints = r.PointsRedeemed.ToString(CultureInfo.InvariantCulture),
                RedeemedPointsAmount = Money((decimal)r.AmountRedeemed),
                IsPointsRedeemable = m.Points > 0,
                VoucherRedeemable = false,
                VoucherAmount = "0",
                Guests = r.Guests(),
                GuestCounts = new GuestCounts { Adults = r.Adults, Child = r.Children.ToString(CultureInfo.InvariantCulture), Infant = "0" },
                ReservationCharges = withCharges ? store.ChargesOf(r, m) : null,
                MobileKeyVendor = r.Stay.MobileKeyVendor ?? p.MobileKeyVendor
            };
        }

        /// <summary>The bill: accommodation night by night, the charged in-stay requests, what was paid and what is due.</summary>
        public static ReservationCharges ChargesOf(this ServerStore store, Reservation r, Member m)
        {
            var nights = r.Nights();
            var tax = (decimal)r.TaxAmount;
            var room = r.TotalAmount - tax;
            var perNight = Math.Round(room / nights, 2);
            var accommodation = Enumerable.Range(0, nights).Select(i => new ChargeSummary
            {
                Amount = Money(i < nights - 1 ? perNight : room - perNight * (nights - 1)),
                Description = "Accommodation",
                DateT = Date(r.CheckIn.Date.AddDays(i)),
                AccountType = "accomm",
                ChargeTo = "Client"
            }).ToList();
            var others = store.StayRequests.Where(q => q.ConfirmationNumber == r.ConfirmationNumber && q.Status != "Cancelled" && q.Amount > 0).Select(q => new ChargeSummary
            {
                Amount = Money(q.Amount),
                Description = q.Description,
                DateT = Date(q.Created),
                AccountType = "extras",
                ChargeTo = "Client"
            }).ToList();
            var other = store.OtherCharges(r);
            var total = store.Total(r);
            var paid = store.Paid(r);
            var rate = store.PrefRate(r, m);
            return new ReservationCharges
            {
                ChargesSummary = new ChargesSummary
                {
                    AccommodationChargeSummary = accommodation,
                    OtherChargeSummary = others,
                    FolioSummary = new FolioSummary { Accomm = Money(room), Extras = Money(other), Gas = "0.00", Pabx = "0.00", Electricity = "0.00", Water = "0.00", ConfirmationNumber = r.ConfirmationNumber, PmsId = r.PmsId(), PointsRedeemed = r.PointsRedeemed.ToString(CultureInfo.InvariantCulture), AmountRedeemed = Money((decimal)r.AmountRedeemed) },
                    TotalCharges = new TotalCharges
                    {
                        Accomm = new Accomm { AccommAmount = Money(room), AccommChargeTo = "Client" },
                        OtherCharges = new OtherCharges { OtherChargesAmount = Money(other), OtherChargesChargeTo = "Client" },
                        Tax = new Tax { TaxAmount = Money(tax), TaxChargeTo = "Client" },
                        Total = Money(total),
                        AmountPaid = Money(paid),
                        AmountDue = Money(total - paid),
                        TotalAmountPrefCurrency = Money(total * rate),
                        AmountPaidPrefCurrency = Money(paid * rate),
                        AmountDuePrefCurrency = Money((total - paid) * rate)
                    }
                }
            };
        }

        /// <summary>The charges of stays paid together (one property, the first stay's currency).</summary>
        public static ReservationChargesOutput ChargesFor(this ServerStore store, List<Reservation> stays, Member m)
        {
            var total = stays.Sum(r => store.Total(r));
            var paid = stays.Sum(r => store.Paid(r));
            var due = total - paid;
            var rate = store.PrefRate(stays[0], m);
            var currency = store.PropertyOf(stays[0]).Currency;
            var dollarPerPoint = (decimal)store.Booking.DollarPerPoint;
            return new ReservationChargesOutput
            {
                MemberId = m.MemberId,
                Currency = currency,
                RedeemCurrencyConversionRate = store.Rate("SGD", currency).ToString(CultureInfo.InvariantCulture),
                PrefCurrencyConversionRate = rate.ToString(CultureInfo.InvariantCulture),
                DollarPerPoint = dollarPerPoint.ToString(CultureInfo.InvariantCulture),
                Total = Money(total),
                TotalAmountPrefCurrency = Money(total * rate),
                AmountPaid = Money(paid),
                AmountPaidPrefCurrency = Money(paid * rate),
                AmountDue = Money(due),
                AmountDuePrefCurrency = Money(due * rate),
                TotalAvailablePoints = m.Points.ToString(CultureInfo.InvariantCulture),
                TotalReedemablePoints = Math.Max(0, Math.Min(m.Points, Math.Floor(due / (decimal)store.Rate("SGD", currency) / dollarPerPoint))).ToString(CultureInfo.InvariantCulture),
                IsVoucherRedeemable = false,
                Reservations = stays.Select(r => store.ToBilling(r, m, true)).ToList()
            };
        }

        public static List<CardSupported> Cards(this Property p) => p.Features?.CardsSupported ?? new List<CardSupported>();

        /// <summary>A property as the app's PropertyInformation: its stay settings with the store's name, place, time zone and room types.</summary>
        public static JObject Information(this Property p)
        {
            var details = JObject.FromObject(p.Features ?? new PropertyDetails());
            var offset = p.UtcOffset;
            details["SynxisCode"] = p.PropertyCode;
            details["ApartmentDetails"] = JArray.FromObject(p.RoomTypes.Select(t => new ApartmentDetail { ApartmentType = t.Code, ApartmentName_En = t.Name, Occupancy = t.MaxOccupancy.ToString(CultureInfo.InvariantCulture) }));
            details["propertyName"] = p.PropertyName;
            details["address"] = p.Address;
            details["City"] = p.City;
            details["Country"] = p.Country;
            details["timezone"] = (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().Hours + ":" + offset.Minutes.ToString("00", CultureInfo.InvariantCulture);
            return new JObject { ["version"] = p.ConfigVersion, ["PropertyDetails"] = details };
        }
    }
}

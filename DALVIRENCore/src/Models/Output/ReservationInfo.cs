/*
 * Holds a booking reply that Newtonsoft.Json deserializes: a header with a list of reservations,
 * and per reservation its guests, guest counts and a nested charge summary. Members bound to JSON
 * keep the raw values, mostly as strings. Members marked JsonIgnore are either set by app code or
 * derived from the raw values on each read. Property and apartment names are looked up lazily in
 * ReservationManager's saved property info and cached back onto the reservation, with the reply's
 * own names as the fallback. Date strings are parsed with Convert.ToDateTime or formatted through
 * CommonUtility each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    /// <summary>
    /// Header of one booking. The dates, name and room count are filled by the app, not from JSON.
    /// </summary>
    public class ReservationDetails
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        /// <summary>
        /// This header-level name is independent of each reservation's PropertyName; nothing here
        /// links the two.
        /// </summary>
        [JsonIgnore]
        public string PropertyName { get; set; }

        [JsonIgnore]
        public string CheckInDate { get; set; }

        [JsonIgnore]
        public string CheckInDisplayDate
        {
            get
            {
                // Throws if CheckInDate is null, because ToString is called on it.
                return CommonUtility.GetFormattedDate(CheckInDate.ToString(), "dd MMM yyyy");
            }
        }

        [JsonIgnore]
        public string CheckOutDate { get; set; }

        [JsonIgnore]
        public string CheckOutDisplayDate
        {
            get
            {
                // Uses the same date-only format as CheckInDisplayDate and likewise calls ToString
                // on CheckOutDate, so a null value throws.
                return CommonUtility.GetFormattedDate(CheckOutDate.ToString(), "dd MMM yyyy");
            }
        }

        /// <summary>
        /// Kept as a string, so any count shown comes from whatever text app code stores here.
        /// </summary>
        [JsonIgnore]
        public string TotalRooms { get; set; }

        /// <summary>
        /// Stays null when the reply has no "reservations" key, so callers must check it before
        /// enumerating.
        /// </summary>
        [JsonProperty("reservations")]
        public List<ReservationBillingInfo> Reservations { get; set; }
    }

    /// <summary>
    /// One booked stay within ReservationDetails.Reservations, combining the service's raw fields
    /// with cached lookups and app-set display values.
    /// </summary>
    public class ReservationBillingInfo
    {
        /// <summary>
        /// This is the cache for the property lookup; PropertyName and ApartmentName fill it on
        /// their first successful search, or app code can set it directly.
        /// </summary>
        [JsonIgnore]
        public PropertyDetails ReservationPropertyDetails { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("pmsResId")]
        public string PmsResId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// Resolves the name from cached property details when available and otherwise falls back
        /// to the name in the reply.
        /// </summary>
        [JsonIgnore]
        public string PropertyName
        {
            get
            {
                // Once details are cached, every later read returns their name without searching
                // again.
                if (ReservationPropertyDetails != null)
                {
                    return ReservationPropertyDetails.PropertyName;
                }
                else
                {
                    //From Reservation stored property info
                    ReservationPropertyDetails = ReservationManager.GetInstance().GetSavedPropertiesInfo().Find(x => x.PropertyDetails.SynxisCode.ToString() == this.PropertyCode)?.PropertyDetails;
                }
                // Runs after the lookup. Find returns null on no match and ?. carries that null
                // through, so the field stays empty and the next read searches again.
                if (ReservationPropertyDetails != null)
                {
                    return ReservationPropertyDetails.PropertyName;
                }
                else
                {
                    //If failed from reservation
                    return BasePropertyName;
                }
            }
        }

        [JsonProperty("propertyName")]
        public string BasePropertyName { get; set; }

        [JsonProperty("apartmentType")]
        public string ApartmentType { get; set; }

        /// <summary>
        /// Cache for the apartment matched by ApartmentType inside the cached property details; it
        /// is filled by the ApartmentName getter.
        /// </summary>
        [JsonIgnore]
        public ApartmentDetail ReservationApartmentDetails { get; set; }

        [JsonIgnore]
        public string ApartmentName
        {
            get
            {
                // A cached apartment short-circuits the lookup entirely, even if PropertyCode or
                // ApartmentType changed after it was cached.
                if (ReservationApartmentDetails != null)
                {
                    return ReservationApartmentDetails.ApartmentName;
                }
                else
                {
                    //Fall back get from reservation manager if not loaded
                    if (ReservationPropertyDetails == null) {
                        // Uses the same search as PropertyName and stores the result in the shared
                        // field, so a later PropertyName read reuses it instead of searching.
                        ReservationPropertyDetails = ReservationManager.GetInstance().GetSavedPropertiesInfo().Find(x => x.PropertyDetails.SynxisCode.ToString() == this.PropertyCode)?.PropertyDetails;
                    }
                }
                // Runs again on every read after a cache miss, because a failed search leaves the
                // field null.
                ReservationApartmentDetails = ReservationPropertyDetails?.ApartmentDetails?.Find(x => x.ApartmentType == this.ApartmentType);
                // The fallback covers three cases: no property found, a property with no
                // ApartmentDetails list, or no entry whose ApartmentType equals this one.
                if (ReservationApartmentDetails != null)
                {
                    return ReservationApartmentDetails.ApartmentName;
                }
                else
                {
                    //If failed from reservation
                    return BaseApartmentName;
                }
            }
        }

        [JsonProperty("apartmentName")]
        public string BaseApartmentName { get; set; }

        [JsonProperty("roomTypeId")]
        public string RoomTypeId { get; set; }

        [JsonProperty("roomID")]
        public string RoomId { get; set; }

        [JsonProperty("roomNumber")]
        public string RoomNumber { get; set; }

        [JsonProperty("mobileKeyRoomNumber")]
        public string KeyRoomNumber { get; set; }

        /// <summary>
        /// Falls back to RoomNumber when the key service sends no separate room number.
        /// </summary>
        [JsonIgnore]
        public string MobileKeyRoomNumber
        {
            get
            {
                // Example: KeyRoomNumber "" with RoomNumber "1203" returns "1203". A null
                // KeyRoomNumber behaves the same way.
                if (!string.IsNullOrEmpty(KeyRoomNumber))
                    return KeyRoomNumber;
                return RoomNumber;
            }
        }

        [JsonProperty("isPointsRedeemable")]
        public bool IsPointsRedeemable { get; set; }

        [JsonProperty("registerationFormUploaded")]
        public bool RegisterationFormUploaded { get; set; }


        /// <summary>
        /// Raw check-in text from the reply. CheckinDate, CheckInDisplayDate and
        /// DateRangeOfAccoodation all derive from it on every read.
        /// </summary>
        [JsonProperty("checkinDate")]
        public string CheckinDateT { get; set; }
        [JsonProperty("goGreenEnabled")]
        public bool GoGreenEnabled { get; set; }
        [JsonProperty("goGreenParticipation")]
        public bool GoGreenParticipation { get; set; }

        [JsonProperty("cancellationNumber")]
        public string CancellationNumber { get; set; }



        /// <summary>
        /// Parsed with the current culture. A null string gives DateTime.MinValue, and a malformed
        /// string throws FormatException.
        /// </summary>
        [JsonIgnore]
        public DateTimeOffset CheckinDate
        {
            get
            {
                var checkin = Convert.ToDateTime(CheckinDateT);
                // MinValue is mapped straight to DateTimeOffset.MinValue. An implicit conversion
                // of DateTime.MinValue under a positive local UTC offset would fall below the
                // DateTimeOffset range and throw.
                return checkin == DateTime.MinValue ? DateTimeOffset.MinValue : checkin;
            }
        }

        [JsonIgnore]
        public string CheckInDisplayDate
        {
            get
            {
                // Example: "dd MMM yyyy (hh:mmtt)" gives "05 Mar 2024 (02:00PM)".
                return CommonUtility.GetFormattedDateWithTime(CheckinDateT, "dd MMM yyyy (hh:mmtt)");
            }
        }

        [JsonProperty("checkoutDate")]
        public string CheckoutDateT { get; set; }

        [JsonIgnore]
        public DateTimeOffset CheckoutDate
        {
            get
            {
                // Converted implicitly with the local offset of the parsed value. Unlike
                // CheckinDate, there is no MinValue mapping here.
                return Convert.ToDateTime(CheckoutDateT);
            }
        }

        [JsonIgnore]
        public string CheckOutDisplayDate
        {
            get
            {
                // Same format and helper as the check-in display, so both ends of the stay show
                // the time of day.
                return CommonUtility.GetFormattedDateWithTime(CheckoutDateT, "dd MMM yyyy (hh:mmtt)");
            }
        }

        [JsonIgnore]
        public bool IsNoShowBubbleAvilable
        {
            // Exact, case-sensitive match against the status text.
            get { return ReservationStatus == "NoShow"; }
        }

        [JsonProperty("memberType")]
        public string MemberType { get; set; }

        [JsonProperty("noOfNights")]
        public int NoOfNights { get; set; }

        [JsonProperty("reservationStatus")]
        public string ReservationStatus { get; set; }

        /// <summary>
        /// Kept as the raw string; no numeric parsing happens in this class.
        /// </summary>
        [JsonProperty("apartmentMaxOccupants")]
        public string ApartmentMaxOccupants { get; set; }

        [JsonProperty("propertyConfigVersion")]
        public string PropertyConfigVersion { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("estimatedPoints")]
        public string EstimatedPoints { get; set; }

        /// <summary>
        /// The JSON key "pointsRedeemed" binds to ReedemedPoints, and the monetary value comes
        /// separately under "amountRedeemed" into RedeemedPointsAmount.
        /// </summary>
        [JsonProperty("pointsRedeemed")]
        public string ReedemedPoints { get; set; }

        [JsonProperty("baseEarnedPoints")]
        public string BaseEarnedPoints { get; set; }

        [JsonProperty("bonusEarnedPoints")]
        public string BonusEarnedPoints { get; set; }

        [JsonProperty("earnedPoints")]
        public string EarnedPoints { get; set; }

        [JsonProperty("guests")]
        public List<Guest> Guests { get; set; }

        [JsonProperty("guestCounts")]
        public GuestCounts GuestCounts { get; set; }

        /// <summary>
        /// Reached through ReservationCharges, then ChargesSummary, then its lists and totals. Any
        /// key missing from the reply leaves that level null.
        /// </summary>
        [JsonProperty("reservationCharges")]
        public ReservationCharges ReservationCharges { get; set; }

        /// <summary>
        /// This and the other ignored charge, currency, name and selection fields are never filled
        /// from JSON. They start as null or false until app code assigns them.
        /// </summary>
        [JsonIgnore]
        public string ReservationAccomCharge { get; set; }

        [JsonIgnore]
        public string ReservationOtherCharge { get; set; }

        [JsonProperty("amountRedeemed")]
        public string RedeemedPointsAmount { get; set; }

        [JsonProperty("pmsMemberID")]
        public string PmsMemberID { get; set; }

        [JsonProperty("voucherRedeemable")]
        public bool VoucherRedeemable { get; set; }

        [JsonProperty("voucherAmount")]
        public string VoucherAmount { get; set; }

        [JsonIgnore]
        public string ReservationTax { get; set; }

        [JsonIgnore]
        public string ReservationPreferedCurrencyTotal { get; set; }

        [JsonIgnore]
        public string ReservationAmountDuePrefCurrency { get; set; }

        [JsonIgnore]
        public string ReservationAmountPaidPrefCurrency { get; set; }

        [JsonIgnore]
        public string DateRangeDisplay { get; set; }

        [JsonIgnore]
        public String ReservationTotalCharge { get; set; }

        [JsonIgnore]
        public String ReservationAmountPaid { get; set; }

        [JsonIgnore]
        public String FirstName { get; set; }

        [JsonIgnore]
        public String LastName { get; set; }

        [JsonIgnore]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Check-in omits the year. Example: 05 Mar to 08 Mar 2024 gives "05 Mar - 08 Mar 2024",
        /// even across a year change.
        /// </summary>
        public string DateRangeOfAccoodation
        {
            // With no JsonIgnore, this getter also runs when the object is serialized, which
            // parses both date strings and can throw on malformed text.
            get
            {
                var ci = string.Empty;
                var co = string.Empty;
                // Taking .Date drops the time of day. The format strings use the current culture's
                // month names, because no format provider is passed.
                var checkInDate = CheckinDate.Date;
                var checkOutDate = CheckoutDate.Date;
                ci = string.Format("{0:dd MMM}", checkInDate);
                co = string.Format("{0:dd MMM yyyy}", checkOutDate);
                return string.Format("{0} - {1}", ci, co);
            }
        }
        /// <summary>
        /// Raw vendor text; MobileKeyVendorType normalizes it to one of the two enum names.
        /// </summary>
        [JsonProperty("mobileKeyVendor")]
        public string MobileKeyVendor { get; set; }
        /// <summary>
        /// Any vendor other than Saflok, including null, is treated as AssaAbloy; the comparison
        /// ignores case.
        /// </summary>
        [JsonIgnore]
        public string MobileKeyVendorType => MobileKeyVendor?.ToLower() == MobileKeyVenderType.Saflok.ToString().ToLower() ? MobileKeyVenderType.Saflok.ToString() : MobileKeyVenderType.AssaAbloy.ToString();
    }

    /// <summary>
    /// Adults comes as a number, while child and infant counts come as strings.
    /// </summary>
    public class GuestCounts
    {
        [JsonProperty("adults")]
        public int Adults { get; set; }

        [JsonProperty("child")]
        public string Child { get; set; }

        [JsonProperty("infant")]
        public string Infant { get; set; }
    }

    public class Guest
    {
        [JsonProperty("salutation")]
        public string Salutation { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("isPrimary")]
        public bool IsPrimary { get; set; }

        /// <summary>
        /// The attribute binds the "pmsMemberId" key, so the property name does not have to match
        /// it.
        /// </summary>
        [JsonProperty("pmsMemberId")]
        public string RmsMemberId { get; set; }
    }

    /// <summary>
    /// Copy of a guest for the declaration screen. The guest whose email matches the given one,
    /// ignoring case, is locked and preselected.
    /// </summary>
    public class DeclarationGuest : Guest
    {
        /// <summary>
        /// Copies every Guest field one by one; a null guest throws NullReferenceException on the
        /// first access.
        /// </summary>
        public DeclarationGuest(Guest guest, string email)
        {
            this.Salutation = guest.Salutation;
            this.FirstName = guest.FirstName;
            this.LastName = guest.LastName;
            this.Email = guest.Email;
            this.IsPrimary = guest.IsPrimary;
            this.RmsMemberId = guest.RmsMemberId;
            // Two null emails count as a match, so such a guest is also locked.
            this.ReadOnly = email?.ToLower() == Email?.ToLower();
            this.Selected = email?.ToLower() == Email?.ToLower();
        }
        public bool ReadOnly { get; set; }
        public bool Selected { get; set; }
    }

    public class ReservationCharges
    {
        [JsonProperty("chargesSummary")]
        public ChargesSummary ChargesSummary { get; set; }
    }

    public class ChargesSummary
    {
        [JsonProperty("accommodationChargeSummary")]
        public List<ChargeSummary> AccommodationChargeSummary { get; set; }

        [JsonProperty("otherChargeSummary")]
        public List<ChargeSummary> OtherChargeSummary { get; set; }

        [JsonProperty("folioSummary")]
        public FolioSummary FolioSummary { get; set; }

        /// <summary>
        /// TotalCharges is bound separately from the per-line lists; nothing in this class adds up
        /// the list amounts.
        /// </summary>
        [JsonProperty("totalCharges")]
        public TotalCharges TotalCharges { get; set; }
    }

    /// <summary>
    /// TotalAmount is not in JSON; the app fills it.
    /// </summary>
    public class ChargeSummary
    {
        [JsonIgnore]
        public String TotalAmount { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Raw charge date that feeds both Date and ChargeDisplayDate.
        /// </summary>
        [JsonProperty("date")]
        public String DateT { get; set; }

        [JsonIgnore]
        public DateTimeOffset Date
        {
            get
            {
                // Same parsing rules as CheckinDate: null gives MinValue, and malformed text
                // throws.
                var date = Convert.ToDateTime(DateT);
                // Same guard as CheckinDate, for the same range reason when the date text is null.
                return date == DateTime.MinValue ? DateTimeOffset.MinValue : date;
            }
        }

        [JsonIgnore]
        public string ChargeDisplayDate
        {
            get
            {
                // Date only, unlike the reservation's check-in and check-out displays, which
                // include the time.
                return CommonUtility.GetFormattedDate(DateT, "dd MMM yyyy");
            }
        }
        [JsonProperty("accountType")]
        public string AccountType { get; set; }

        [JsonProperty("chargeTo")]
        public string ChargeTo { get; set; }
    }

    /// <summary>
    /// Per-account folio totals, all sent as strings.
    /// </summary>
    public class FolioSummary
    {
        [JsonProperty("accomm")]
        public string Accomm { get; set; }

        [JsonProperty("extras")]
        public string Extras { get; set; }

        [JsonProperty("gas")]
        public string Gas { get; set; }

        [JsonProperty("pabx")]
        public string Pabx { get; set; }

        [JsonProperty("electricity")]
        public string Electricity { get; set; }

        [JsonProperty("water")]
        public string Water { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("pointsRedeemed")]
        public string PointsRedeemed { get; set; }

        /// <summary>
        /// Monetary counterpart to PointsRedeemed in the same folio, both kept as strings.
        /// </summary>
        [JsonProperty("amountRedeemed")]
        public string AmountRedeemed { get; set; }
    }
}

/*
 * Plain data classes that Newtonsoft.Json maps to and from JSON objects for member, mobile-key,
 * reservation, payment, device and property payloads. Most properties carry a JsonProperty
 * attribute that fixes the wire key apart from the C# name, so renaming a property leaves the JSON
 * unchanged but editing an attribute string changes the key itself. Members marked JsonIgnore,
 * such as Token, stay on the object but are left out of the serialized JSON. Several constructors
 * create empty lists so callers can Add at once and a new instance never holds a null list.
 */
using System;
using System.Net.Http;
using DALVIREN.Core.Helpers;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DALVIREN.Core.Models.Inpute
{
    /// <summary>
    /// Three of the four members have no JsonProperty attribute, so with Newtonsoft's default
    /// naming their lowercase C# names sysToken, token and action are the keys as written; only
    /// MemberId is mapped explicitly, to memberId.
    /// </summary>
    public class LogoutInput
    {
        public String sysToken { get; set; }
        public String token { get; set; }
        public String action { get; set; }
        [JsonProperty("memberId")]
        public string MemberId { get; set; }
    }

    /// <summary>
    /// Pairs a device's id, type and name with the member id, the PMS member id and the property
    /// code, all as strings; nothing in this class checks or fills any of them.
    /// </summary>
    public class GetEndPointInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("deviceId")]
        public string DeviceId { get; set; }

        [JsonProperty("deviceType")]
        public string DeviceType { get; set; }

        [JsonProperty("deviceName")]
        public string DeviceName { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("pmsMemberId")]
        public string PmsMemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
    }

    /// <summary>
    /// Asks for a key covering one or more doors; each Doors entry is an object pairing a door
    /// number with its own pmsId, unlike RevokeKeyInput whose doors are bare strings.
    /// </summary>
    public class IssueMobileKeyInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("doors")]
        public System.Collections.Generic.List<Door> Doors { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("endpointId")]
        public string EndpointId { get; set; }

        /// <summary>
        /// Doors starts as an empty list so callers can Add without a null check; if no door is
        /// ever added, the list is still there and serializes as an empty array.
        /// </summary>
        public IssueMobileKeyInput()
        {
            Doors = new System.Collections.Generic.List<Door>();
        }
    }

    /// <summary>
    /// DoorNo is written under the key door, not doorNo, so the C# name and the wire name differ
    /// here.
    /// </summary>
    public class Door
    {
        [JsonProperty("door")]
        public string DoorNo { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }
    }

    /// <summary>
    /// Revocation payload; doors are plain strings and a single PmsId covers the whole request,
    /// where IssueMobileKeyInput keeps a pmsId per door.
    /// </summary>
    public class RevokeKeyInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("doors")]
        public System.Collections.Generic.List<string> Doors { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("endpointId")]
        public string EndPointId { get; set; }

        [JsonProperty("visionlineCredentialId")]
        public string VisionlineCredentialId { get; set; }

        [JsonProperty("removeReason")]
        public string RemoveReason { get; set; }

        /// <summary>
        /// Same empty-list start as IssueMobileKeyInput, so Doors is never null on a freshly built
        /// instance.
        /// </summary>
        public RevokeKeyInput()
        {
            Doors = new System.Collections.Generic.List<string>();
        }
    }

    public class KeyStatusInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        /// <summary>
        /// Unlike the issue and revoke payloads, the status query names one door as a single string
        /// rather than a list.
        /// </summary>
        [JsonProperty("door")]
        public string Door { get; set; }

        [JsonProperty("pmsId")]
        public string PmsId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// MobileKeyCredentialId and KeyExpiryTime are value types, so if never set they still hold
        /// 0 and DateTime.MinValue and are written with those values under default serializer
        /// settings rather than left out.
        /// </summary>
        [JsonProperty("mobileKeyCredentialId")]
        public int MobileKeyCredentialId { get; set; }

        [JsonProperty("keyExpiryTime")]
        public System.DateTime KeyExpiryTime { get; set; }

        [JsonProperty("endpointId")]
        public string EndPointId { get; set; }
    }

    /// <summary>
    /// Besides properties this class has one public field, ReservationIDs; Newtonsoft.Json
    /// serializes public fields like properties, so it still appears under reservationIDs.
    /// </summary>
    public class ModifiedBookingDetailsInput
    {

        [JsonProperty("reservationIDs")]
        public ReservationIdsDetails ReservationIDs;

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("voucherRedemptionAmount")]
        public string VoucherRedemptionAmount { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("preferredCurrencyCode")]
        public string PreferredCurrencyCode { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        /// <summary>
        /// Each entry here is a VoucherTaggedReservationDetails with per-booking amounts, unlike
        /// the one-field VoucherTaggedReservation list used by NativeBookingModifyReservation.
        /// </summary>
        [JsonProperty("voucherTaggedReservation")]
        public System.Collections.Generic.List<VoucherTaggedReservationDetails> VoucherTaggedReservation { get; set; }

        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        /// <summary>
        /// DalvirenParticipating is a non-nullable bool, so it reads false unless set and always
        /// has a value to write.
        /// </summary>
        [JsonProperty("dalvirenParticipating")]
        public bool DalvirenParticipating { get; set; }

        /// <summary>
        /// Token stays on the object for code that needs it, but JsonIgnore keeps it out of the
        /// serialized body.
        /// </summary>
        [JsonIgnore]
        public string Token { get; set; }
    }

    /// <summary>
    /// confirmationNumber and confirmationNo are two separate properties; setting one does not fill
    /// the other.
    /// </summary>
    public class VoucherTaggedReservationDetails
    {
        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("confirmationNo")]
        public string ConfirmationNo { get; set; }

        [JsonProperty("voucherRedemptionAmount")]
        public string VoucherRedemptionAmount { get; set; }

        [JsonProperty("totalBookingAmount")]
        public string TotalBookingAmount { get; set; }
    }

    /// <summary>
    /// Nested under the reservationIDs key of ModifiedBookingDetailsInput; each component id is one
    /// string that is not split or checked here.
    /// </summary>
    public class ReservationIdsDetails
    {
        [JsonProperty("accomm")]
        public string Accomm { get; set; }

        [JsonProperty("taxes")]
        public string Taxes { get; set; }

        [JsonProperty("addons")]
        public string Addons { get; set; }

        [JsonProperty("ratePlanIdentifier")]
        public string RatePlanIdentifier { get; set; }

        [JsonProperty("ratePlanTemplate")]
        public string RatePlanTemplate { get; set; }

    }

    /// <summary>
    /// Identifies a booking to modify by confirmation and channel connect numbers; Propertycode
    /// goes out under propertyCode because the attribute, not the lowercase c in the C# name, sets
    /// the key.
    /// </summary>
    public class ModifyReservationInput
    {

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("propertyCode")]
        public string Propertycode { get; set; }

        [JsonProperty("currencyCode")]
        public string CurrencyCode { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("channelConnectNumber")]
        public string ChannelConnectNumber { get; set; }
    }

    /// <summary>
    /// Extends BaseBookingModelRequest, so the JSON holds this class's keys alongside any members
    /// the base type declares.
    /// </summary>
    public class ModifyReservationInputRequest : DALVIREN.Core.Models.Output.BaseBookingModelRequest
    {
        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("checkinDate")]
        public string CheckinDate { get; set; }

        [JsonProperty("checkoutDate")]
        public string CheckoutDate { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("corporateCode")]
        public string CorporateCode { get; set; }

        /// <summary>
        /// Counts such as NoOfRooms are strings, so the JSON value is a quoted string in whatever
        /// form the caller supplies.
        /// </summary>
        [JsonProperty("noOfRooms")]
        public string NoOfRooms { get; set; }

        [JsonProperty("comments")]
        public string Comments { get; set; }

        [JsonProperty("guestInformation")]
        public System.Collections.Generic.List<DALVIREN.Core.Models.Output.GuestInformation> GuestInformation { get; set; }

        [JsonProperty("cardInformation")]
        public DALVIREN.Core.Models.Output.CardInformation CardInformation { get; set; }

        /// <summary>
        /// Holds a single NativeBookingModifyReservation object, written under the key reservation.
        /// </summary>
        [JsonProperty("reservation")]
        public NativeBookingModifyReservation Reservations { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("cartId")]
        public string CartId { get; set; }

        [JsonProperty("paymentChannel")]
        public string PaymentChannel { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("payerId")]
        public string PayerId { get; set; }

        [JsonProperty("payerEmail")]
        public string PayerEmail { get; set; }

        [JsonProperty("totalPointsRedeemed")]
        public string TotalPointsRedeemed { get; set; }

        [JsonProperty("totalAmountRedeemed")]
        public string TotalAmountRedeemed { get; set; }

        [JsonProperty("voucherAmount")]
        public string VoucherAmount { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("vocherType")]
        public string VoucherType { get; set; }

        [JsonProperty("voucherTitle")]
        public string VoucherTitle { get; set; }

        [JsonProperty("voucherProgrammeCode")]
        public string VoucherProgrammeCode { get; set; }

        /// <summary>
        /// The three figures below are doubles, not strings, so one left unset holds 0 and is still
        /// written under default serializer settings.
        /// </summary>
        [JsonProperty("voucherMinSpend")]
        public double VoucherMinSpend { get; set; }

        [JsonProperty("redeemCurrencyConversionRate")]
        public double RedeemCurrencyConversionRate { get; set; }

        [JsonProperty("dollarPerPoint")]
        public double DollarPerPoint { get; set; }

        [JsonProperty("cardDetails")]
        public string CardDetails { get; set; }

    }

    /// <summary>
    /// Reservation block nested under reservation in ModifyReservationInputRequest; on top of
    /// BaseNativeBookingReservation it adds totals, occupancy, rate-plan, voucher, bonus and add-on
    /// data, with amounts and counts kept as strings.
    /// </summary>
    public class NativeBookingModifyReservation : DALVIREN.Core.Models.Output.BaseNativeBookingReservation
    {

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("totalStayRateBeforeTax")]
        public string TotalStayRateBeforeTax { get; set; }

        [JsonProperty("totalTaxes")]
        public string TotalTaxes { get; set; }


        [JsonProperty("noOfAdults")]
        public string NoOfAdults { get; set; }


        [JsonProperty("noOfChildren")]
        public string NoOfChildren { get; set; }

        [JsonProperty("ratePlanTemplate")]
        public string RatePlanTemplate { get; set; }

        [JsonProperty("oldRatePlanChannel")]
        public string OldRatePlanChannel { get; set; }

        /// <summary>
        /// Each entry carries only confirmationNo, the one field of VoucherTaggedReservation.
        /// </summary>
        [JsonProperty("voucherTaggedReservation")]
        public System.Collections.Generic.List<VoucherTaggedReservation> VoucherTaggedReservation { get; set; }

        [JsonProperty("campaignName")]
        public string CampaignName { get; set; }

        [JsonProperty("bonusPointsRedeemed")]
        public string BonusPointsRedeemed { get; set; }

        [JsonProperty("bonusAmountRedeemed")]
        public string BonusAmountRedeemed { get; set; }

        [JsonProperty("addOns")]
        public System.Collections.Generic.List<DALVIREN.Core.Models.Output.AddOn> AddOns { get; set; }
    }

    public class VoucherTaggedReservation
    {
        [JsonProperty("confirmationNo")]
        public string ConfirmationNo { get; set; }
    }

    /// <summary>
    /// Combines order and transaction ids, a payment URL and a NativeBookingReservationDetails
    /// object under reservation, on top of BaseBookingModelResponse.
    /// </summary>
    public class NativeBookingModifyReservationResponse : DALVIREN.Core.Models.Output.BaseBookingModelResponse
    {

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("transactionId")]
        public string TransactionId { get; set; }

        [JsonProperty("paymentURL")]
        public string PaymentURL { get; set; }

        [JsonProperty("reservation")]
        public DALVIREN.Core.Models.Output.NativeBookingReservationDetails Reservations { get; set; }
    }

    /// <summary>
    /// Flat set of identifiers and rate-plan attributes for one reservation, all strings.
    /// </summary>
    public class NativeBookingModifyReservationDetailsResponse
    {
        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("itineraryNumber")]
        public string ItineraryNumber { get; set; }

        [JsonProperty("propertyName")]
        public string PropertyName { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("roomTypeCode")]
        public string RoomTypeCode { get; set; }

        [JsonProperty("ratePlanCode")]
        public string RatePlanCode { get; set; }


        [JsonProperty("ratePlanChannel")]
        public string RatePlanChannel { get; set; }


        [JsonProperty("ratePlanPaymentType")]
        public string RatePlanPaymentType { get; set; }
    }

    /// <summary>
    /// Airport-transfer payload for one confirmation number; Date and FlightNo are plain strings,
    /// so their format is whatever the caller puts in.
    /// </summary>
    public class NativeBookingAirportTransferInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("action")]
        public string Action { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }

        [JsonProperty("flightNo")]
        public string FlightNo { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
    }

    /// <summary>
    /// Result pairs a status string with the confirmation number it concerns.
    /// </summary>
    public class NativeBookingAirportTransferOutput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("confirmationNumber")]
        public string ConfirmationNumber { get; set; }
    }

    /// <summary>
    /// One cancellation can name several bookings: ConfirmationNumberList is serialized as an array
    /// under the singular key confirmationNumber.
    /// </summary>
    public class NativeBookingCancelReservationInput
    {

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("orderId")]
        public string OrderId { get; set; }

        [JsonProperty("propertyCode")]
        public string Propertycode { get; set; }

        /// <summary>
        /// The C# name is lowercase but the attribute pins the key, so renaming the property would
        /// not change the JSON.
        /// </summary>
        [JsonProperty("language")]
        public string language { get; set; }

        [JsonProperty("confirmationNumber")]
        public System.Collections.Generic.List<string> ConfirmationNumberList { get; set; }
    }

    /// <summary>
    /// Pairs a promotion code with a card BIN; as in ModifiedBookingDetailsInput, Token is kept out
    /// of the JSON by JsonIgnore.
    /// </summary>
    public class NativeBookingPromotionCodeCCBinRequest
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("promotionCode")]
        public string PromotionCode { get; set; }

        [JsonProperty("cardBin")]
        public string CardBin { get; set; }

        [JsonIgnore]
        public string Token { get; set; }
    }

    public class OfferInput
    {

        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }
    }

    public class GetHealthDeclationQuestionsInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
    }

    /// <summary>
    /// No attributes, so under default naming the keys are the lowercase property names themselves;
    /// startPage and endPage are strings, so paging values go out quoted, not as numbers.
    /// </summary>
    public class PastReservationInput
    {

        public string messageId { get; set; }
        public string memberId { get; set; }
        public string language { get; set; }
        public string currency { get; set; }
        public string startPage { get; set; }
        public string endPage { get; set; }
    }

    /// <summary>
    /// Mixes camelCase keys with snake_case ones such as payment_type, order_id, payer_id and
    /// merchant_reference; each key is fixed by its attribute, so changing any of them changes the
    /// JSON.
    /// </summary>
    public class PaymentUrlInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("amount")]
        public string Amount { get; set; }

        /// <summary>
        /// Here the confirmation number is a list serialized as an array, while most other classes
        /// in this namespace hold a single string.
        /// </summary>
        [JsonProperty("confirmationNumber")]
        public System.Collections.Generic.List<string> ConfirmationNumber { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }

        [JsonProperty("payment_type")]
        public string PaymentType { get; set; }

        [JsonProperty("order_id")]
        public string OrderId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }

        [JsonProperty("payment_channel")]
        public string PaymentChannel { get; set; }

        [JsonProperty("payer_id")]
        public string PayerId { get; set; }

        [JsonProperty("payer_email")]
        public string PayerEmail { get; set; }

        [JsonProperty("merchant_reference")]
        public System.Collections.Generic.List<string> MerchantReference { get; set; }

        [JsonProperty("folio")]
        public System.Collections.Generic.List<DALVIREN.Core.Models.Output.FolioSummary> Folio { get; set; }

        /// <summary>
        /// PointsRedeemed and AmountRedeemed go out under totalPointsRedeemed and
        /// totalAmountRedeemed, the same keys ModifyReservationInputRequest uses for its
        /// TotalPointsRedeemed and TotalAmountRedeemed.
        /// </summary>
        [JsonProperty("totalPointsRedeemed")]
        public string PointsRedeemed { get; set; }

        [JsonProperty("totalAmountRedeemed")]
        public string AmountRedeemed { get; set; }

        [JsonProperty("transactionType")]
        public string TransactionType { get; set; }

        [JsonProperty("voucherAmount")]
        public string VoucherAmount { get; set; }

        [JsonProperty("voucherCode")]
        public string VoucherCode { get; set; }

        [JsonProperty("voucherProgrammeCode")]
        public string VoucherProgrammeCode { get; set; }

        [JsonProperty("voucherType")]
        public string VoucherType { get; set; }

        [JsonProperty("voucherTitle")]
        public string VoucherTitle { get; set; }

        /// <summary>
        /// As in ModifyReservationInputRequest, these three values are doubles and hold 0 until
        /// set.
        /// </summary>
        [JsonProperty("redeemCurrencyConversionRate")]
        public double RedeemCurrencyConversionRate { get; set; }

        [JsonProperty("dollarPerPoint")]
        public double DollarPerPoint { get; set; }

        [JsonProperty("voucherMinSpend")]
        public double VoucherMinSpend { get; set; }
    }

    /// <summary>
    /// No member has a JsonProperty attribute, so keys follow the C# names under the serializer's
    /// naming settings; the one computed property is excluded with JsonIgnore.
    /// </summary>
    public class PlatformRequestInput
    {
        /// <summary>
        /// SubCategories starts empty so items can be added directly and the list is never null on
        /// a new instance.
        /// </summary>
        public PlatformRequestInput()
        {
            SubCategories = new System.Collections.Generic.List<RequestSubCategory>();
        }

        public bool CanShowChargesSummary { get; set; }

        public string CategoryId { get; set; }

        public string RequestName { get; set; }

        public string RequestedDate { get; set; }

        public string RequestedEtaDate { get; set; }

        /// <summary>
        /// Derived on each read from RequestedEtaDate: a null or empty source gives an empty
        /// string, otherwise the text and the pattern dd MMM yyyy go to
        /// CommonUtility.GetFormattedDateWithTime and its result is returned unchanged. JsonIgnore
        /// keeps it out of the JSON, and without a setter nothing can be read into it.
        /// </summary>
        [JsonIgnore]
        public string RequestedEtaDisplayDate
        {
            get
            {
                if (!string.IsNullOrEmpty(RequestedEtaDate))
                {
                    return CommonUtility.GetFormattedDateWithTime(RequestedEtaDate?.ToString(), "dd MMM yyyy");
                }
                else
                {
                    return "";
                }
            }
        }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string Notes { get; set; }

        public string TotalAmountDue { get; set; }

        public string PreferedCurrency { get; set; }

        /// <summary>
        /// TotalAmountDueDisplay is a separately stored string, not computed from TotalAmountDue,
        /// and nothing here keeps the two in step.
        /// </summary>
        public string TotalAmountDueDisplay { get; set; }

        public System.Collections.Generic.List<RequestSubCategory> SubCategories { get; set; }

    }

    /// <summary>
    /// Requests configuration for several properties at once; the constructor starts Propertycode
    /// as an empty list, which is written as an array under propertyCode.
    /// </summary>
    public class PropertyConfigInput
    {

        public PropertyConfigInput()
        {
            Propertycode = new System.Collections.Generic.List<string>();
        }
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public System.Collections.Generic.List<string> Propertycode { get; set; }
    }

    /// <summary>
    /// Single-property counterpart of PropertyConfigInput but without attributes, so under default
    /// naming the code goes out as one string under propertycode with a lowercase c, not as an
    /// array under propertyCode.
    /// </summary>
    public class PropertyInput
    {
        public string messageId { get; set; }
        public string memberId { get; set; }
        public string propertycode { get; set; }
        public string language { get; set; }
    }

    /// <summary>
    /// Every field is a string, including NotificationStatus, so any on or off value is sent as
    /// text rather than a JSON boolean.
    /// </summary>
    public class RegisterDeviceInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("registrationId")]
        public string RegistrationId { get; set; }

        [JsonProperty("deviceOs")]
        public string DeviceOs { get; set; }

        [JsonProperty("provider")]
        public string Provider { get; set; }

        [JsonProperty("notificationStatus")]
        public string NotificationStatus { get; set; }

        [JsonProperty("channel")]
        public string Channel { get; set; }
    }

    /// <summary>
    /// Carries the same member, PMS member and property identifiers as GetEndPointInput, without
    /// the device fields.
    /// </summary>
    public class RegisterFormInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("pmsMemberId")]
        public string PmsMemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
    }

    /// <summary>
    /// Refers to a stored card only through CcId; the payload holds no other card data.
    /// </summary>
    public class CreditCardInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("ccId")]
        public string CcId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }
    }

    public class PropertySupportedCardInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("propertyCode")]
        public string PropertyCode { get; set; }
    }

    /// <summary>
    /// Card removal uses the snake_case keys payer_email, payer_id, transaction_type and order_id
    /// like PaymentUrlInput, alongside camelCase messageId, memberId and ccId.
    /// </summary>
    public class RemoveCardInput
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        [JsonProperty("payer_email")]
        public string PayerEmail { get; set; }

        [JsonProperty("payer_id")]
        public string PayerId { get; set; }

        [JsonProperty("ccId")]
        public string CcId { get; set; }

        [JsonProperty("transaction_type")]
        public string TransactionType { get; set; }

        [JsonProperty("order_id")]
        public string OrderId { get; set; }
    }
}

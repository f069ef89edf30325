/*
 * Holds the booking screen's search, cart and payment state, and the helpers that format amounts,
 * read dates, track point redemption and confirm a reservation. Redemption values live in the
 * string fields SliderPointsReedemed and SliderAmountredeemed. GetReedemAmount writes them and
 * CalculateAmountDue reads them back, so the slider amount must be set before the amount due is
 * worked out. Destination changes and redemption resets put these fields back to "0" and the room
 * and guest counts back to their defaults. ConfirmReservation sends CurrentOrderId with the
 * signed-in user's member id and token, then writes each returned confirmation number onto its
 * displayed room.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        private sealed partial class RoomListState
        {
            internal NativeBookingViewModel Owner;
            internal bool IsDalvirenParticipatingProp;
            internal bool IsPASR;
            internal bool IsCASR;
        }

        #region Cart
        public CartItemsOutput Cart { get; set; }
        /// <summary>
        /// Built anew on each read; its id is null when there is no signed-in user or profile.
        /// </summary>
        public MemberModel Member => new MemberModel { id = User?.profile?.memberId };
        /// <summary>
        /// True only for bookings started from managing an existing reservation.
        /// </summary>
        public bool IsModifyJourney => NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation;
        public ReservationModel SelectedModifyReservation { get; set; }
        public Apartments SelectedRoom { get; set; }
        public RatePlan SelectedRatePlan { get; set; }
        #endregion

        #region Destination search
        public class SearchTextHandler
        {
            public string Text { get; set; }
        }

        /// <summary>
        /// Created up front so views can bind to Text before any search runs.
        /// </summary>
        public SearchTextHandler SearchHandler { get; set; } = new SearchTextHandler();
        public List<BookingSearchCountryList> BookingSearchCountryList { get; set; }
        public List<BookingSearchPropertyList> BookingSearchPropertyList { get; set; }
        public List<BookingSearchCityList> BookingSearchCityList { get; set; }

        /// <summary>
        /// The matches of the typed destination: countries, properties or cities.
        /// </summary>
        public IReadOnlyList<object> LocalsearchList { get; set; }
        public bool IsNoMemberResultsFound { get; set; }
        public bool IsBookingSearchTabelVisible { get; set; }
        public bool IsPropertyInfoSearchTypeShown { get; set; }
        public string CheckGuestAccountId { get; set; }
        bool _isGuestAccount => LoginType == LoginType.GuestLogin;

        public string CheckInText { get; set; }
        public string CheckInSource { get; set; }
        public string CheckOutText { get; set; }
        public string CheckOutSource { get; set; }
        /// <summary>
        /// Evaluates to DateTime.MinValue.
        /// </summary>
        DateTime ClearDate => default(DateTime);

        GuestsModel _guestsModel;
        public GuestsModel GuestsModel
        {
            get { return _guestsModel; }
            set { _guestsModel = value; }
        }
        List<RoomDemographiesRequest> _room = new List<RoomDemographiesRequest>();
        public int NoOfRooms { get; set; }
        public string GuestSummaryText { get; set; }
        public object RoomOccupancyGuestSummaryJson { get; set; }
        public object RoomOccupancyJson { get; set; }
        public KeyValuePair<Apartments, RatePlan> SelectedRoomInfo { get; set; }
        public KeyValuePair<Apartments, RatePlan> SelectedRatePlanInfo { get; set; }

        /// <summary>
        /// Back to a search without a chosen property.
        /// </summary>
        void SetDefault()
        {
            IsPropertyInfoSearchTypeShown = false;
            SelectedPropertyCode = null;
            DisplayDestinationName = null;
        }

        void SearchCriteriaLogs()
        {
            // Dates go in as yyyy-MM-dd, so each log line has one fixed date layout.
            DALVIRENLoger.WriteLine($"Search criteria: destination {SelectedDestionationInput}, property {SelectedPropertyCode}, {CheckInDate:yyyy-MM-dd} to {CheckOutDate:yyyy-MM-dd}, rooms {SelectedNoOfRooms}, adults {SelectedNoOfAdults}, children {SelectedNoOfChildren}, promotion {SelectedPromotionCode}, corporate {SelectedCorporateCode}, voucher {SelectedVoucherCode}", false);
        }

        /// <summary>
        /// A new destination starts again without codes, redeemed points or chosen guests.
        /// </summary>
        public void ResetDataOnDestinationChange()
        {
            // Room and guest counts go back to one room, two adults and no children; the voucher
            // code and the check-in and check-out values are not touched here.
            IsDestinationChange = true;
            SelectedPromotionCode = string.Empty;
            SelectedCorporateCode = string.Empty;
            SelectedNoOfRooms = 1;
            SelectedNoOfAdults = 2;
            SelectedNoOfChildren = 0;
            // Points and money are reset as strings, matching how GetReedemAmount stores them.
            SliderPointsReedemed = SliderAmountredeemed = "0";
            ReservationPointsReedemed = ReservationAmountredeemed = "0";
        }

        /// <summary>
        /// Child age policy of the property the booking is for.
        /// </summary>
        public string GetChildAge(NativeBookingSearchDestination DestinationType, string DestinationInput)
        {
            // A property destination is itself the property; for a city or country, the property
            // chosen from the list is used. The result is null when the list is missing or has no
            // entry with that code.
            var propertyCode = DestinationType == NativeBookingSearchDestination.PropertyDestination ? DestinationInput : SelectedPropertyCode;
            return BookingSearchListResponse?.PropertyList?.FirstOrDefault(item => item.PropertyCode == propertyCode)?.ChildAge;
        }
        #endregion

        #region Amounts and dates
        /// <summary>
        /// The amount with the decimals of its currency (none for long currencies), without the
        /// currency code; the user's currency when none is given.
        /// </summary>
        public string GetAmountString(string Amount, string CurrencyCode = null)
        {
            // An explicit null CurrencyCode also falls back to the user's currency.
            var currency = CurrencyCode ?? UserCurrency;
            // Unparseable input, null included, comes back unchanged.
            if (!double.TryParse(Amount, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
            {
                return Amount;
            }
            // The cast truncates rather than rounds, so 1234.9 in a long currency becomes 1234
            // before formatting. Other currencies keep the decimals of the "N" format in
            // CommonUtility.USCulture.
            return CommonUtility.IsLongCurrency(currency) ? ((int)value).ToString("N0", CommonUtility.USCulture) : value.ToString("N", CommonUtility.USCulture);
        }

        public string GetAmountStringWithUserCurrency(string Amount)
        {
            return CommonUtility.GetAmountStringWithCurrency(Amount, UserCurrency);
        }

        public string GetAmountStringWithProprtyCurrency(string Amount)
        {
            return CommonUtility.GetAmountStringWithCurrency(Amount, PropertyCurrencyCode);
        }

        public string GetFormattedPointsString(string Points)
        {
            // Null and empty strings are returned as they are, without going to the formatter.
            return string.IsNullOrEmpty(Points) ? Points : CommonUtility.GetFormattedPointsString(Points);
        }

        /// <summary>
        /// Reads day/month/year dates, and any other date the app culture understands.
        /// </summary>
        public DateTime GetDateTimeFromString(string Date)
        {
            // Tried first so that a day/month/year string is read day first; anything else goes to
            // the culture-based fallback.
            if (DateTime.TryParseExact(Date, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dateTime))
            {
                return dateTime;
            }
            return CommonUtility.GetDateFromString(Date);
        }

        public DateTime GetDateTimeFromFormattedString(string Date, string Format)
        {
            return CommonUtility.GetDateTimeFromFormattedString(Date, Format);
        }
        #endregion

        #region Redemption
        /// <summary>
        /// The booking total less the amount paid with points and the voucher, never below zero.
        /// </summary>
        public double CalculateAmountDue()
        {
            // Example: a total of 500, with 120.5 paid by points and a 400 voucher, gives -20.5,
            // which becomes 0.
            var amountDue = PaymentInfoModel.TotalPropertyCurrencyAmountWithOutRedemption.ToDouble() - SliderAmountredeemed.ToDouble() - VoucherInfoModel.VoucherRedeemAmount;
            return amountDue > 0 ? amountDue : 0;
        }

        /// <summary>
        /// Points chosen on the slider, turned into money at the point and currency rates.
        /// </summary>
        public void GetReedemAmount(int Points)
        {
            // Example: 1000 points at a point rate of 0.5 and a conversion rate of 2 give 250; the
            // result is rounded to two decimals.
            double amountRedeemed = Math.Round(Points * PointRate / CurrencyConversionRate, 2);
            SliderPointsReedemed = Points.ToString(CultureInfo.InvariantCulture);
            // Written with the invariant culture, so the stored string uses a dot as decimal
            // separator whatever the device culture.
            SliderAmountredeemed = amountRedeemed.ToString(CultureInfo.InvariantCulture);
            // Only the displayed amount is capped at the redeemable charges. SliderAmountredeemed
            // keeps the uncapped value, and that value is what CalculateAmountDue subtracts.
            PaymentInfoModel.AmountRedeemedDisplay = GetAmountStringWithProprtyCurrency(Math.Min(amountRedeemed, PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble()).ToString(CultureInfo.InvariantCulture));
            // Must come after SliderAmountredeemed is set, because CalculateAmountDue reads it.
            PaymentInfoModel.AmountDueDisplay = GetAmountStringWithProprtyCurrency(CalculateAmountDue().ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Drops the redeemed points; the prices are distributed again when asked.
        /// </summary>
        public async Task<bool> ResetReedemedAmount(bool IsPriceDistribution)
        {
            SliderPointsReedemed = SliderAmountredeemed = "0";
            ReservationPointsReedemed = ReservationAmountredeemed = "0";
            PaymentInfoModel.AmountRedeemedDisplay = GetAmountStringWithProprtyCurrency("0.00");
            // Runs after the zeroing, so the amount due is the total less only the voucher.
            PaymentInfoModel.AmountDueDisplay = GetAmountStringWithProprtyCurrency(CalculateAmountDue().ToString(CultureInfo.InvariantCulture));
            // Without redistribution this returns true; otherwise the result is whatever
            // PriceDistribution reports.
            return !IsPriceDistribution || await PriceDistribution();
        }

        /// <summary>
        /// The add-ons changed: the redeemable charges and points are worked out again.
        /// </summary>
        public void ResetCalculationOnAddOnDeletion()
        {
            SetRedeemableAmount();
            GetRedeemablePoints();
        }
        #endregion

        #region Reservation
        string GenerateOrderId(string MessageId)
        {
            // The order id is the message id exactly as passed in.
            return MessageId;
        }

        void LogPaymentUrl(string PaymentUrl, string MethodName)
        {
            DALVIRENLoger.WriteLine($"{MethodName} order {CurrentOrderId} payment url {PaymentUrl}", false);
        }

        /// <summary>
        /// The modify response carries the same payment fields as the initiate response, so the
        /// rest of the flow reads the initiate response for both.
        /// </summary>
        void ConvertToInitiateReservationObject()
        {
            // A new object replaces any earlier initiate response instead of being written into.
            PaymentInfoModel.IntiateReservationResponse = new NativeBookingInitiateReservationResponse();
            PaymentInfoModel.IntiateReservationResponse.CopyPropertiesFrom(PaymentInfoModel.ModifyReservationResponse);
        }

        public async Task<bool> ConfirmReservation(string TransactionId)
        {
            DALVIRENLoger.WriteLine($"ConfirmReservation order {CurrentOrderId} transaction {TransactionId}", false);
            var request = new NativeBookingConfirmReservationRequest();
            // A missing member id is sent as an empty string, and the token is sent as null when
            // no user is signed in.
            request.MemberId = User?.profile?.memberId ?? string.Empty;
            request.OrderId = CurrentOrderId;
            request.TransactionId = TransactionId;
            request.Token = User?.token;
            var result = await Service.NativeBookingConfirmReservation(request);
            if (result != null && result.IsSuccess)
            {
                // On success the body is parsed with HandleDeserializationError as the
                // serializer's error callback.
                PaymentInfoModel.ConfirmReservationResponse = JsonConvert.DeserializeObject<NativeBookingConfirmReservationResponse>(result.ResponseMessage, new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                });
                // Numbers are paired with the displayed rooms by position, and the loop stops at
                // the shorter list. With three rooms and two numbers, the third room's
                // ConfirmationNumber stays as it was.
                var confirmationNumbers = PaymentInfoModel.ConfirmReservationResponse?.ConfirmationNumber ?? new List<string>();
                for (int i = 0; i < ApartmentInfoModel.DisplaySelectedRoomsList.Count && i < confirmationNumbers.Count; i++)
                {
                    ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.ConfirmationNumber = confirmationNumbers[i];
                }
                // True follows from the call's success alone, even when the body carried no
                // confirmation numbers.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Subscribes the member to member and corporate offers, as the opt-in asked.
        /// </summary>
        async Task UpdateMemberPreferenceAsync()
        {
            await new PreferenceViewModel(null).SaveData(new KeyValuePair<string, string>(), PreferenceType.EmailMemberAndCorporateOffer);
        }
        #endregion
    }
}

/*
 * Drives the payment step of a reservation check-in or checkout: it formats the server's charges
 * for display, lets the user lower the amount due with loyalty points and a voucher, then requests
 * a payment page and polls for the transaction result. Assigning ReservationChargesDetails parses
 * the point and currency rates and reformats every charge through GetAmountString, so the user
 * preferences and culture must be loaded before it. Points move in two stages: GetReedemAmount
 * computes slider values, HandleReedemButton copies them to the committed Reservation* values,
 * HandleCloseButton restores them, and HandleVoucherDiscarded returns to a snapshot.
 * CalculateAmountDue combines total, amount paid, slider money and voucher into the due that the
 * handlers write back into the charges. GetPaymentUrl stores the order ID and card channel that
 * GetTransactionStatus sends next, and a successful status saves the checked-in state on the
 * server and locally and updates dashboard points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using TinyIoC;
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// Reservation Payment ViewModel
    /// This class will responsible for holding reservation detail
    /// and will take care payment flow
    /// </summary>
    public class ReservationPaymentViewmodel : BaseViewModel<LangReservation>
    {
        // Will be used to update the value of the reed point based on the property conversion rate
        private double _pointRate;

        // Will be used to update the reedem amount with respect to currency
        private double _currencyConversionRate;

        // Selected by the user from app
        private String _userCurrency;

        // order ID generate every request to the paytab
        private String CurrentOrderId;

        // Payment channel - Card type
        private String PaymentChannel;

        // User prefernce
        Preference userPreferences;

        //Redeem points currency value display
        public String AmountRedeemedDisplay;

        /// <summary>
        /// Due amount shown to the user, formatted in _userCurrency; the slider, redeem, close and
        /// voucher handlers refresh it from CalculateAmountDue or from the original due.
        /// </summary>
        public String AmountDueDisplay;
        /// <summary>
        /// When true, GetPaymentUrl sends an empty payer token and channel even if a default card
        /// exists, so the payment is not tied to a saved card.
        /// </summary>
        public bool OtherPaymentOptionSelected;

        /// <summary>
        /// Resolved from the TinyIoC container when the view model is created, so the service must
        /// be registered before construction.
        /// </summary>
        private IReservationService reservationService = TinyIoCContainer.Current.Resolve<IReservationService>();
        /// <summary>
        /// Backing store for ReservationChargesDetails; the formatting pass and the redeem handlers
        /// write display strings and the string AmountDue back into this same object.
        /// </summary>
        private ReservationChargesOutput _reservationCharges;
        /// <summary>
        /// Set by ProcessBillingDetails: true only when the available point total parses to zero or
        /// more and the first reservation allows point redemption.
        /// </summary>
        public bool CanShowReedemButton;

        //Current slider amount
        public String SliderAmountredeemed = "0";

        // Store the track of reservation reeamed amount
        public String ReservationAmountredeemed = "0";

        // Current slider points
        public String SliderPointsReedemed = "0";

        // Store the track of reservation reedem points
        public String ReservationPointsReedemed = "0";

        //Current slide due amount
        String SliderAmountDue = "0";

        //Orignial amount due
        private double OriginalReservationDue;

        //Orignial amount due
        private double OriginalReservationPrefDue;

        // Can show health declaration
        public bool CanShowHealthForm;
        /// <summary>
        /// Check-in bubble text picked by CommonUtility.GetCheckInBubbleText from the first
        /// reservation's check-in date and two language strings.
        /// </summary>
        public string CollectKeyMessage;

        /// <summary>
        /// Locally stored property list from FileManager, searched by SynxisCode against the first
        /// reservation's PropertyCode.
        /// </summary>
        public List<PropertyInformation> LocalPropertyInformation { get; set; }

        /// <summary>
        /// Money taken off by the selected voucher, 0 when none. A "cash" voucher gives its full
        /// VoucherAmount; any other category gives the smaller of DiscountedAmount and
        /// MaxDiscountedAmount, e.g. 30 and 25 give 25.
        /// </summary>
        public double VoucherRedeemAmount
        {
            get
            {
                var redeemAmount = 0.0;
                if (SelectedVoucher != null)
                {
                    if (SelectedVoucher.Category == "cash")
                    {
                        redeemAmount = SelectedVoucher.VoucherAmount;
                    }
                    else
                    {
                        redeemAmount = SelectedVoucher.DiscountedAmount < SelectedVoucher.MaxDiscountedAmount ? SelectedVoucher.DiscountedAmount : SelectedVoucher.MaxDiscountedAmount;
                    }
                }
                return redeemAmount;
            }
        }

        /// <summary>
        /// With a voucher selected the line reads like "(-C 25.00)" in the reservation currency,
        /// otherwise it shows the prompt to select or enter a code. It reads
        /// _reservationCharges.Currency, so charges must already be set.
        /// </summary>
        public string DisplayVoucherRedeemAmount
        {
            get
            {
                if (VoucherRedeemAmount > 0 || SelectedVoucher != null)
                {
                    var amt = GetAmountString(VoucherRedeemAmount.ToString(CultureInfo.InvariantCulture), string.Empty, _reservationCharges.Currency);
                    return $"(-{amt})";
                }
                else
                {
                    return Language.Redeem_voucher_select_or_enter_code;
                }
            }
        }

        public RedeemVoucher SelectedVoucher { get; set; }
        /// <summary>
        /// Committed amount and points as they stood at the last HandleReedemButton;
        /// HandleVoucherDiscarded restores them when a voucher is removed. Both start as "0".
        /// </summary>
        public string AmountBeforeVoucherRedeem = "0";
        public string PointBeforeVoucherRedeem = "0";

        /// <summary>
        /// Visibility follows the first reservation's VoucherRedeemable flag and is false when
        /// there is no first item; the checkout variant below uses the charges-level flag instead.
        /// </summary>
        public bool ShowVoucherRedeemSection => CommonUtility.GetFirstItem(ReservationChargesDetails.Reservations)?.VoucherRedeemable ?? false;
        public bool ShowVoucherRedeemDuringCheckout => _reservationCharges.IsVoucherRedeemable;

        /// <summary>
        /// The setter ignores null, so the previous charges stay. A non-null value sets the two
        /// rates first, because the formatting pass and later point conversions divide by them,
        /// then reformats everything for display.
        /// </summary>
        public ReservationChargesOutput ReservationChargesDetails
        {
            get => _reservationCharges;
            set
            {
                if (value != null)
                {
                    _reservationCharges = value;

                    // Both rates are parsed with the invariant culture, so a value like "0.01"
                    // reads the same under any device language.
                    _pointRate = Convert.ToDouble(ReservationChargesDetails.DollarPerPoint, CultureInfo.InvariantCulture);

                    _currencyConversionRate = Convert.ToDouble(ReservationChargesDetails.RedeemCurrencyConversionRate, CultureInfo.InvariantCulture);

                    ProcessBillingDetails();
                }
            }
        }

        List<CreditCard> _creditCards;

        /// <summary>
        /// A null assignment is ignored, which keeps CreditCards non-null after construction so
        /// GetPaymentUrl can call Find on it.
        /// </summary>
        public List<CreditCard> CreditCards
        {
            get => _creditCards;
            set
            {
                if (value != null)
                {
                    _creditCards = value;
                }
            }
        }

        PropertyInformation _propertyInformation;

        CultureInfo _cultureInfo;

        /// <summary>
        /// True when payment for this property is not RedDot-enabled. The local property record
        /// decides first; if it or its details are missing, the first reservation's property
        /// details decide, and with neither known the property counts as non-RDP.
        /// </summary>
        public bool IsNonRDPProperty
        {
            get => !(_propertyInformation?.PropertyDetails?.IsRedDotPaymentEnabled ?? ReservationChargesDetails?.Reservations[0]?.ReservationPropertyDetails?.IsRedDotPaymentEnabled ?? false);
        }

        public IReservationPaymentInteraction ViewInteraction { get; set; }

        /// <summary>
        /// Order matters: preferences and culture must exist before ReservationChargesDetails is
        /// assigned, since the formatting pass reads userPreferences.currency and GetDisplayDate
        /// uses _cultureInfo. CreditCards starts empty and is filled later by GetCreditCards.
        /// </summary>
        public ReservationPaymentViewmodel(ReservationChargesOutput reservationCharges, IReservationPaymentInteraction interaction = null)
        {
            ViewInteraction = interaction;
            userPreferences = PreferenceDataHelper.Instance.GetUserPreferences();
            SetCultureInfo();
            _userCurrency = reservationCharges.Currency;
            LocalPropertyInformation = FileManager.GetInstance().PropertyInformations;
            ReservationChargesDetails = reservationCharges;
            CreditCards = new List<CreditCard>();
            string _reservationStartDateString = ReservationChargesDetails?.Reservations[0]?.CheckinDateT.ToString();
            CollectKeyMessage = CommonUtility.GetCheckInBubbleText(_reservationStartDateString, Language.Upcoming_reservation_list_collect_your_keys, Language.Current_reservation_not_assigned_collect_key);
            // Matches the local property by SynxisCode against the first reservation, and the
            // result may be null. IsNonRDPProperty then uses the reservation's property details.
            _propertyInformation = LocalPropertyInformation
                                    .Find(x => x.PropertyDetails.SynxisCode.ToString() == ReservationChargesDetails.Reservations[0].PropertyCode);
            // The health form follows the property's flag but is hidden whenever the charges came
            // from checkout; with no matching property it keeps its default false.
            if (_propertyInformation != null)
            {
                CanShowHealthForm = _propertyInformation.PropertyDetails
                                        .IsHealthDeclarationEnabled;

                if (ReservationChargesDetails?.CameFromCheckOut ?? false)
                {
                    CanShowHealthForm = false;
                }
            }
        }

        /// <summary>
        /// Maps the preferred language code, compared in lower case, to a culture: empty or "en"
        /// gives en-US, "ko", "fr", "ja" and "id" give their regional cultures, and any other code
        /// falls through to zh-CN.
        /// </summary>
        private void SetCultureInfo()
        {
            if (string.IsNullOrEmpty(userPreferences.language) || userPreferences.language.ToLower() == "en")
            {
                _cultureInfo = new CultureInfo("en-US");
            }
            else if (string.IsNullOrEmpty(userPreferences.language) || userPreferences.language.ToLower() == "ko")
            {
                _cultureInfo = new CultureInfo("ko-KR");
            }
            else if (string.IsNullOrEmpty(userPreferences.language) || userPreferences.language.ToLower() == "fr")
            {
                _cultureInfo = new CultureInfo("fr-FR");
            }
            else if (string.IsNullOrEmpty(userPreferences.language) || userPreferences.language.ToLower() == "ja")
            {
                _cultureInfo = new CultureInfo("ja-JP");
            }
            else if (string.IsNullOrEmpty(userPreferences.language) || userPreferences.language.ToLower() == "id")
            {
                _cultureInfo = new CultureInfo("id-ID");
            }
            else
            {
                _cultureInfo = new CultureInfo("zh-CN");
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Prepares cards for display and marks which ones the property accepts. A null or empty
        /// list returns early and leaves CreditCards as it was.
        /// </summary>
        void FilterCreditCards(List<CreditCard> creditCards)
        {
            if (creditCards?.Count > 0)
            {
                var property = LocalPropertyInformation.Find(x => x.PropertyDetails.SynxisCode.ToString() == ReservationChargesDetails.Reservations[0].PropertyCode);

                foreach (var card in creditCards)
                {
                    // The display name is the last four characters of CcNumber.
                    card.CreditCardDisplayName = card.CcNumber.Substring(card.CcNumber.Length - 4, 4);

                    if (card.CcExpiryDate.Split('/').Length > 1)
                    {
                        var month = card.CcExpiryDate.Split('/')[0];
                        var year = card.CcExpiryDate.Split('/')[1];
                        // A year longer than three characters is cut to its last two digits, so
                        // "12/2025" becomes "12/25"; a value already like "12/25" is rebuilt
                        // unchanged.
                        year = year.Length > 3 ? year.Substring(year.Length - 2) : year;
                        card.CcExpiryDate = month + "/" + year;
                    }

                    // Card types are compared case-insensitively with the property's supported
                    // list; when the property or its list is missing, every card is disabled with
                    // the not-accepted message.
                    var isCardAvailable = property?.PropertyDetails?.CardsSupported?.Find(x => x.CardType.ToLower() == card.CcType.ToLower()) != null;

                    if (isCardAvailable)
                    {
                        card.Enabled = true;
                        card.ErrorMesage = string.Empty;
                    }
                    else
                    {
                        card.Enabled = false;
                        card.ErrorMesage = Language.Payment_summary_credit_card_not_accepted_by_property;
                    }
                }

                CreditCards = creditCards;
            }
        }

        #region ReservationBilligg
        /// <summary>
        /// Will be used to proecess the data in UI friendly formate
        /// </summary>
        private void ProcessBillingDetails()
        {
            // An exception stops the pass partway and leaves the remaining display fields unset;
            // it is sent to crash analytics and the log, not rethrown, so assigning charges never
            // throws from here.
            try
            {
                CanShowReedemButton =
                Convert.ToInt64(ReservationChargesDetails.TotalAvailablePoints, CultureInfo.InvariantCulture) >= 0 && ReservationChargesDetails.Reservations[0].IsPointsRedeemable;

                AmountRedeemedDisplay = GetAmountString(SliderAmountredeemed, string.Empty, ReservationChargesDetails.Currency);
                // Captured on each charges assignment, before points or voucher apply;
                // HandleCloseButton and HandleVoucherDiscarded recompute the due from this
                // baseline.
                OriginalReservationDue = Convert.ToDouble(ReservationChargesDetails.AmountDue, CultureInfo.InvariantCulture);

                ReservationChargesDetails.DateRangeDisplay = GetDateRangeString();

                ReservationChargesDetails.TotalAvailablePoints = Convert.ToInt64(ReservationChargesDetails.TotalAvailablePoints,
                    CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture);

                // The displayed available points are taken from TotalReedemablePoints and
                // formatted the same way.
                ReservationChargesDetails.TotalAvailablePointsDisplay = Convert.ToInt64(ReservationChargesDetails.TotalReedemablePoints,
                    CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture);

                ReservationChargesDetails.ReservationTotalCharge = GetAmountString(ReservationChargesDetails.Total, string.Empty, ReservationChargesDetails.Currency);

                OriginalReservationPrefDue = Convert.ToDouble(ReservationChargesDetails.AmountDuePrefCurrency, CultureInfo.InvariantCulture);

                // One formatted string is stored both in the view model's display field and in the
                // charges object.
                AmountDueDisplay = ReservationChargesDetails.ReservationAmountDue = GetAmountString(ReservationChargesDetails.AmountDue, string.Empty, ReservationChargesDetails.Currency);

                // When the preferred currency equals the reservation currency, the
                // preferred-currency due is the literal "0"; otherwise it is formatted in the
                // preferred currency.
                ReservationChargesDetails.ReservationAmountDuePrefCurrency = userPreferences.currency == ReservationChargesDetails.Currency ?
                    "0" : GetAmountString(ReservationChargesDetails.AmountDuePrefCurrency, string.Empty, userPreferences.currency);

                ReservationChargesDetails.ReservationAmountPaid = GetAmountString(ReservationChargesDetails.AmountPaid, string.Empty, ReservationChargesDetails.Currency);
                // The paid amount is wrapped like "(-C 50.00)" so it shows as a deduction.
                ReservationChargesDetails.ReservationAmountPaid = "(-" + ReservationChargesDetails.ReservationAmountPaid + ")";

                //Process each reservation billing information and update formattig
                foreach (var reservationBillingDetails in ReservationChargesDetails.Reservations)
                {
                    // Each charge line passes its ChargeTo value to GetAmountString, so a line
                    // billed to anyone other than "Client" (and not empty) shows that ChargeTo
                    // text instead of an amount.
                    reservationBillingDetails.ReservationAccomCharge =
                    GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Accomm.AccommAmount.ToString(),
                        reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Accomm.AccommChargeTo, reservationBillingDetails.Currency);

                    //Propoerty other Charges
                    reservationBillingDetails.ReservationOtherCharge =
                    GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.OtherCharges.OtherChargesAmount.ToString(),
                        reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.OtherCharges.OtherChargesChargeTo, reservationBillingDetails.Currency);

                    //Reservation Tax
                    reservationBillingDetails.ReservationTax =
                    GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Tax.TaxAmount.ToString(),
                        reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Tax.TaxChargeTo, reservationBillingDetails.Currency);

                    reservationBillingDetails.ReservationAmountPaid = GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountPaid, string.Empty, reservationBillingDetails.Currency);

                    // A formatted amount contains the currency code, so if none of the three lines
                    // does, all were billed elsewhere and the total shows the company-guarantee
                    // text instead of a figure.
                    if (reservationBillingDetails.ReservationAccomCharge.Contains(reservationBillingDetails.Currency) ||
                        reservationBillingDetails.ReservationOtherCharge.Contains(reservationBillingDetails.Currency) ||
                        reservationBillingDetails.ReservationTax.Contains(reservationBillingDetails.Currency))
                    {
                        reservationBillingDetails.ReservationTotalCharge =
                        GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Total, string.Empty, reservationBillingDetails.Currency);
                    }
                    else
                    {
                        reservationBillingDetails.ReservationTotalCharge = Language.Reservation_detail_company_guarantee;
                    }

                    reservationBillingDetails.ReservationPreferedCurrencyTotal =
                    GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.TotalAmountPrefCurrency,
                    string.Empty, userPreferences.currency);

                    reservationBillingDetails.ReservationAmountDuePrefCurrency =
                    GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountDuePrefCurrency,
                    string.Empty, userPreferences.currency);

                    reservationBillingDetails.ReservationAmountPaidPrefCurrency =
                    GetAmountString(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountPaidPrefCurrency, string.Empty, userPreferences.currency);

                    ProcessPriceBreakDownDetails(reservationBillingDetails);

                    //Save the original Reedemable points
                    ReservationChargesDetails.TotalReedemablePointsFromAPI = ReservationChargesDetails.TotalReedemablePoints;
                }
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "ProcessBillingDetails" } });
                CommonUtility.ReportLog(ex, "ProcessBillingDetails");
            }
        }

        /// <summary>
        /// Process the individual reservation to display in friendly formate
        /// </summary>
        /// <param name="reservationBillingDetails">Need to process</param>
        private void ProcessPriceBreakDownDetails(ReservationBillingInfo reservationBillingDetails)
        {
            //Process Accommodation Charges
            foreach (var chargeSummary in reservationBillingDetails.ReservationCharges.ChargesSummary.AccommodationChargeSummary)
            {
                // Breakdown lines follow the same rule as the totals: entries billed to someone
                // other than the client show their ChargeTo text.
                chargeSummary.TotalAmount = GetAmountString(chargeSummary.Amount.ToString(),
                   chargeSummary.ChargeTo, reservationBillingDetails.Currency);
            }

            //Process Other Charges
            foreach (var chargeSummary in reservationBillingDetails.ReservationCharges.ChargesSummary.OtherChargeSummary)
            {
                chargeSummary.TotalAmount = GetAmountString(chargeSummary.Amount.ToString(),
                    chargeSummary.ChargeTo, reservationBillingDetails.Currency);
            }
        }

        /// <summary>
        /// Get Formatted Amount String
        /// </summary>
        /// <param name="aAmount">Amount value</param>
        /// <param name="aCreditTo">Amount Credited By</param>
        /// <param name="aCurrency">Currency</param>
        /// <returns>Formated Value</returns>
        private string GetAmountString(string aAmount, string aCreditTo, string aCurrency)
        {
            if (aCreditTo == "Client" || aCreditTo == string.Empty)
            {
                if (CommonUtility.IsLongCurrency(aCurrency))
                {
                    return String.Concat(aCurrency, " ", Convert.ToDouble(aAmount, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture));
                }
                else
                {
                    return String.Concat(aCurrency, " ", Convert.ToDouble(aAmount, CultureInfo.InvariantCulture).ToString("N", CommonUtility.USCulture));
                }
            }
            else
            {
                return aCreditTo;
            }
        }

        /// <summary>
        /// Used to convert the date to user date format.
        /// </summary>
        /// <returns>The display date.</returns>
        /// <param name="date">Date.</param>
        public string GetDisplayDate(string date)
        {
            // Parses with the user's culture and returns an empty string when parsing fails, so an
            // unreadable date leaves that part of the range blank.
            var strDate = string.Empty;
            DateTime dateTime;

            dateTime = default(DateTime);
            if (DateTime.TryParse(date, _cultureInfo, DateTimeStyles.None, out dateTime))
            {
                var dateFormat = string.Empty;
                // Chinese, Japanese and Korean use year-month-day patterns with their own date
                // characters; every other culture uses "dd MMM yyyy".
                switch (_cultureInfo.Name)
                {
                    case "zh-CN":
                        dateFormat = "yyyy年MMMdd日";
                        break;
                    case "ja-JP":
                        dateFormat = "yyyy'年'MM'月'dd'日'";
                        break;
                    case "ko-KR":
                        dateFormat = "yyyy'년'MM'월'dd'일'";
                        break;
                    case "fr-FR":
                        dateFormat = "dd MMM yyyy";
                        break;
                    case "id-ID":
                        dateFormat = "dd MMM yyyy";
                        break;
                    default:
                        dateFormat = "dd MMM yyyy"; // en-EN
                        break;
                }
                strDate = dateTime.ToString(dateFormat, _cultureInfo);
            }
            return strDate;
        }

        /// <summary>
        /// Return the date range in a formated string
        /// </summary>
        /// <returns>String</returns>
        private string GetDateRangeString()
        {
            // Builds text like "<check-in> - <check-out> (3 nights)" from the first reservation
            // only; with no reservations it is empty.
            if (ReservationChargesDetails.Reservations != null && ReservationChargesDetails.Reservations.Count > 0)
            {
                var checkindate = GetDisplayDate(ReservationChargesDetails.Reservations[0]?.CheckinDateT);
                var checkoutDate = GetDisplayDate(ReservationChargesDetails.Reservations[0]?.CheckoutDateT);
                var nights = GetNightsSpent();
                return string.Format("{0} - {1} {2}", checkindate, checkoutDate, nights);
            }

            return string.Empty;
        }
        #endregion
        #region Credit Cards


        /// <summary>
        /// Cards are cached in preferences under a member-specific key; when cached JSON exists it
        /// is filtered and used directly, skipping the API call and the busy indicator.
        /// </summary>
        public async Task GetCreditCards()
        {
            try
            {
                // Default card will be saved when the user performs the check in flow
                var creditCardsData = GetFromPreferences(LocalStorageHelper.GetCreditCardKey(User.profile.memberId));
                if (!string.IsNullOrEmpty(creditCardsData))
                {
                    var creditCardOutPut = JsonConvert.DeserializeObject<CreditCardOutput>(creditCardsData);
                    FilterCreditCards(creditCardOutPut.CreditCards);
                    return;
                }

                // Only the network path shows the busy state; the finally block clears it on every
                // exit, including errors.
                IsBusy = true;
                var req = new CreditCardInput();
                // Ignore filter for payment
                req.MemberId = User.profile.memberId;
                req.CcId = string.Empty;

                var result = await reservationService.GetMemberCreditCards(req, User.token);
                if (result.IsSuccess)
                {
                    var creditCardOutPut = JsonConvert.DeserializeObject<CreditCardOutput>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    FilterCreditCards(creditCardOutPut.CreditCards);
                    // Save creditcard in a preference - to reduce API call - avoid code duplication
                    if (creditCardOutPut.CreditCards != null && creditCardOutPut.CreditCards.Count > 0)
                    {
                        // Only a non-empty card list is cached, so a member with no cards goes to
                        // the API on every call.
                        SaveToPreferences(LocalStorageHelper.GetCreditCardKey(User.profile.memberId), result.ResponseMessage);
                    }
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "GetCreditCards" } });
                CommonUtility.ReportLog(ex, "GetCreditCards");
                ShowUnexpectedError();
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        /// <summary>
        /// Process the payment,
        /// Get the payment URL for webview display
        /// </summary>
        public async Task<PaymentUrlOutput> GetPaymentUrl()
        {
            // Result contract: null after an error popup; an output with SuccessAlertType Failed
            // for a failure at a non-RDP property; an output with ShowCollectKey set when no
            // payment page was needed and the status check succeeded; otherwise the output
            // carrying the page URL.
            try
            {
                IsBusy = true;
                // The request starts from input stored in preferences, then each payment field
                // below is overwritten from the current charges, redemption and voucher state.
                var req = PreferenceDataHelper.Instance.GetPaymentUrlInput();
                req.MemberId = User.profile.memberId;
                // AmountDue already reflects points and voucher committed by HandleReedemButton or
                // HandleVoucherApply, since both write it back into the charges.
                req.Amount = ReservationChargesDetails.AmountDue;
                req.ConfirmationNumber = GetConfirmationIds();
                req.Currency = ReservationChargesDetails.Currency;
                req.PropertyCode = ReservationChargesDetails.Reservations[0].PropertyCode;
                req.OrderId = GenerateOrderId();
                // GetFolioSummaries spreads the committed redeemed amount and points over the
                // reservations in order.
                req.Folio = GetFolioSummaries();
                req.MerchantReference = GetPMSIds();
                req.AmountRedeemed = ReservationAmountredeemed;
                req.PaymentType = "S";
                req.PointsRedeemed = ReservationPointsReedemed;
                req.PayerEmail = User.profile.email;
                req.VoucherAmount = VoucherRedeemAmount.ToString();
                req.VoucherCode = SelectedVoucher?.VoucherCode ?? string.Empty;
                req.VoucherProgrammeCode = SelectedVoucher?.VoucherProgrammeCode ?? string.Empty;
                req.VoucherTitle = SelectedVoucher?.VoucherTitle ?? string.Empty;
                req.VoucherType = SelectedVoucher?.Category ?? string.Empty;
                req.TransactionType = ReservationChargesDetails.CameFromCheckOut ? "checkout" : "checkin";
                req.DollarPerPoint = Convert.ToDouble(ReservationChargesDetails.DollarPerPoint);
                req.RedeemCurrencyConversionRate = Convert.ToDouble(ReservationChargesDetails.RedeemCurrencyConversionRate);
                req.VoucherMinSpend = SelectedVoucher?.MinSpent ?? 0.0;

                // With a default card and no other option chosen, its token and card type go as
                // payer and channel; otherwise both are empty.
                if (CreditCards.Find(x => x.IsDefault) != null)
                {
                    req.PayerId = OtherPaymentOptionSelected ? string.Empty : CreditCards.Find(x => x.IsDefault)?.OpgToken;
                    req.PaymentChannel = OtherPaymentOptionSelected ? string.Empty : CreditCards.Find(x => x.IsDefault)?.CcType;
                }
                else
                {
                    req.PayerId = string.Empty;
                    req.PaymentChannel = string.Empty;
                }

                var result = await reservationService.GetPaymentUrl(req, User.token);
                if (result != null && result.IsSuccess)
                {
                    // Saved only on success because GetTransactionStatus sends this same order ID
                    // and channel, so it must follow a successful call here.
                    CurrentOrderId = req.OrderId;
                    PaymentChannel = req.PaymentChannel;
                    var paymentUrlOutput = JsonConvert.DeserializeObject<PaymentUrlOutput>(result.ResponseMessage);
                    // An empty PaymentURL means no payment page is shown; the status is checked at
                    // once with no transaction ID, and response code "0" yields a QR-code or
                    // collect-key success depending on the local property.
                    if (string.IsNullOrEmpty(paymentUrlOutput.PaymentURL))
                    {
                        // Process check in was completed
                        var res = await GetTransactionStatus(string.Empty);
                        if (res != null && res.ResponseCode == "0")
                        {
                            //Success flow
                            paymentUrlOutput.ShowCollectKey = true;
                            paymentUrlOutput.SuccessAlertType = _propertyInformation?.PropertyDetails?.IsQRCodeEnabled == true ? CheckInSuccessType.QRCode : CheckInSuccessType.CollectKey;
                            return paymentUrlOutput;
                        }
                        else
                        {
                            // RDP properties get the generic error and null; others get a Failed
                            // alert type so the view can take its own path.
                            if (ReservationChargesDetails.Reservations[0].ReservationPropertyDetails.IsRedDotPaymentEnabled)
                            {
                                ShowUnexpectedError();
                            }
                            else
                            {
                                paymentUrlOutput.SuccessAlertType = CheckInSuccessType.Failed;
                                return paymentUrlOutput;
                            }
                        }

                        return null;
                    }

                    return paymentUrlOutput;
                }
                else
                {
                    // A null or unsuccessful response follows the same RDP split as the failed
                    // status check above.
                    if (ReservationChargesDetails.Reservations[0].ReservationPropertyDetails.IsRedDotPaymentEnabled)
                    {
                        ShowUnexpectedError();
                    }
                    else
                    {
                        return new PaymentUrlOutput { SuccessAlertType = CheckInSuccessType.Failed };
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "GetPaymentUrl" } });
                CommonUtility.ReportLog(ex, "GetCreditCards");
                ShowUnexpectedError();
                return null;
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// GET the TranscationStatus, Scenario: Processing the check-in
        /// </summary>
        public async Task<TransactionStatusOutput> GetTransactionStatus(string redirectUrl)
        {
            try
            {
                IsBusy = true;
                // The request reuses CurrentOrderId and PaymentChannel saved by GetPaymentUrl; the
                // transaction ID comes from the redirect URL, or is empty when called right after
                // a payment with no page.
                var req = new TransactionStatusInput();
                req.MemberId = User.profile.memberId;
                req.Process = "payment";
                req.Currency = ReservationChargesDetails.Currency;
                req.PaymentChannel = PaymentChannel;
                req.TransactionId = string.IsNullOrEmpty(redirectUrl) ? string.Empty : GetTransactionID(redirectUrl);
                req.PropertyCode = ReservationChargesDetails.Reservations[0].PropertyCode;
                req.OrderId = CurrentOrderId;
                req.TransactionType = ReservationChargesDetails.CameFromCheckOut ? "checkout" : "checkin";

                var result = await reservationService.GetTransactionStatus(req, User.token);
                // Retries every 4 seconds while the response or its message is missing. With
                // StatusRetry 3 the counter runs 0 to 3, giving one first call plus four retries;
                // a missing config value makes the comparison false and stops retrying at once.
                int i = 0;
                while (result == null || string.IsNullOrEmpty(result.ResponseMessage))
                {
                    if (!(i <= AppConfigHelper.Current.GetLocalAppConfig()?.StatusRetry))
                        break;

                    await Task.Delay(4000);
                    result = await reservationService.GetTransactionStatus(req, User.token);
                    i++;
                }

                if (result != null && result.IsSuccess)
                {
                    var transactionStatusOutput = JsonConvert.DeserializeObject<TransactionStatusOutput>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });

                    // Handle error condition
                    if (transactionStatusOutput.ResponseCode == "0")
                    {
                        // Subtract the current points from the original requested point
                        // Update the service dashboard display.
                        if (!string.IsNullOrEmpty(ReservationChargesDetails.TotalAvailablePoints) &&
                        !string.IsNullOrEmpty(ReservationPointsReedemed) && Convert.ToDouble(ReservationPointsReedemed, CultureInfo.InvariantCulture) > 0 &&
                        Convert.ToDouble(ReservationChargesDetails.TotalAvailablePoints, CultureInfo.InvariantCulture) > 0)
                        {
                            // Dashboard points drop by the committed points, e.g. 12,000 available
                            // minus 2,000 redeemed gives 10,000; this runs only when both values
                            // are positive.
                            double latestTotalPoint = Convert.ToDouble(ReservationChargesDetails.TotalAvailablePoints, CultureInfo.InvariantCulture)
                                                       - Convert.ToDouble(ReservationPointsReedemed, CultureInfo.InvariantCulture);

                            ReservationManager.GetInstance().UpdateDashBoardPoints(latestTotalPoint);
                        }

                        // Checkout only flags the checkout popup; check-in first saves checked-in
                        // status on the server, then picks the QR-code or collect-key alert from
                        // the local property.
                        if (ReservationChargesDetails.CameFromCheckOut)
                        {
                            transactionStatusOutput.ShowCheckoutProcessPopup = true;
                        }
                        else
                        {
                            //Save Reservation Status
                            await SaveCheckedInStatus();
                            transactionStatusOutput.SuccessAlertType = _propertyInformation?.PropertyDetails?.IsQRCodeEnabled == true ? CheckInSuccessType.QRCode : CheckInSuccessType.CollectKey;
                        }

                        //Reservation PushNotification
                        SaveLocalReservationStatus();
                        return transactionStatusOutput;
                    }
                    else
                    {
                        // A non-zero response code returns null without a popup, leaving the
                        // caller to report the failure.
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "GetTransactionStatus" } });
                ShowUnexpectedError();
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves the checked-in status of the reservations.
        /// </summary>
        public async Task SaveCheckedInStatus()
        {
            try
            {
                // Marks every reservation in the charges as checked in, keyed by PMS ID and
                // confirmation number, under the first reservation's property code. Errors are
                // reported and shown as an unexpected error, not rethrown.
                var req = new SaveCheckedInStatusRequest();
                req.MemberId = User.profile.memberId;
                req.PropertyCode = ReservationChargesDetails.Reservations[0].PropertyCode;
                req.ReservationIDs = new List<CheckedInStatusReservationIDs>();
                foreach (var reservationBillingDetails in ReservationChargesDetails?.Reservations)
                {
                    req.ReservationIDs.Add(new CheckedInStatusReservationIDs
                    {
                        PmsId = reservationBillingDetails.PmsResId,
                        ConfirmationNumber = reservationBillingDetails.ConfirmationNumber,
                        CheckedinStatus = true
                    });
                }

                var result = await reservationService.SaveCheckedInStatus(req, User.token);
                if (result != null && result.IsSuccess)
                {
                    var resp = JsonConvert.DeserializeObject<SaveCheckedInStatusResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                }
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "SaveCheckedInStatus" } });
                ShowUnexpectedError();
            }
        }

        /// <summary>
        /// Returns "voucherExceed" when the voucher amount is above CalculatedAmountDue, else
        /// "pointExceed" when slider points exceed the voucher's TotalRedeemablePoints, else empty;
        /// the voucher check wins when both hold. HandleVoucherApply takes this result as its
        /// condition.
        /// </summary>
        public string VerifyVoucher(RedeemVoucher voucher)
        {
            string condition = string.Empty;
            if (voucher.VoucherAmount > Convert.ToDouble(ReservationChargesDetails.CalculatedAmountDue))
            {
                condition = "voucherExceed";
            }
            else if (SliderPointsReedemed != "0" && Convert.ToDouble(SliderPointsReedemed) > voucher.TotalRedeemablePoints)
            {
                condition = "pointExceed";
            }
            return condition;
        }

        /// <summary>
        /// Submits the checkout request for the reservation.
        /// </summary>
        public async Task<CheckoutOutPut> ProcessCheckout()
        {
            try
            {
                IsBusy = true;
                // Checkout is submitted for the first reservation only; an exception returns null
                // after the error popup.
                return await ReservationManager.GetInstance().SubmitCheckoutRequest(User,
                new CurrentReservation
                {
                    ConfirmationNumber = ReservationChargesDetails.Reservations[0].ConfirmationNumber,
                    PmsResId = ReservationChargesDetails.Reservations[0].PmsResId,
                    PropertyCode = ReservationChargesDetails.Reservations[0].PropertyCode,
                    PropertyDetails = ReservationChargesDetails.Reservations[0].ReservationPropertyDetails,

                }, UserCurrency, true);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "ProcessCheckout" } });
                CommonUtility.ReportLog(ex, "GetTransactionStatus");

                ShowUnexpectedError();
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public string GetTransactionID(string redirectUrl)
        {
            // Takes the text after the first '=', e.g. "...?id=ABC" gives "ABC"; anything after a
            // second '=' is dropped, and a URL without '=' throws, which GetTransactionStatus
            // catches.
            return redirectUrl.Split('=')[1];
        }

        public void SaveLocalReservationStatus()
        {
            // Each reservation's local status is updated, or created when none matches its
            // confirmation number, with the payment, ready-for-check-in and registration flags all
            // set true.
            var currentReservationstatuses = GetReservationStatuses();
            foreach (var item in ReservationChargesDetails.Reservations)
            {
                var currentStatus = currentReservationstatuses?.Find(x => x.ConfirmationNumber == item.ConfirmationNumber);
                if (currentStatus != null)
                {
                    currentStatus.PaymentCompleted = true;
                    currentStatus.ReadyForCheckIn = true;
                    currentStatus.RegistrationFormSubmited = true;
                    SaveOrUpdateReservationStatus(currentStatus);
                }
                else
                {
                    var current = new ReservationStatusCheck();
                    current.PaymentCompleted = true;
                    current.ReadyForCheckIn = true;
                    current.RegistrationFormSubmited = true;
                    current.ConfirmationNumber = item.ConfirmationNumber;
                    current.PmsResId = item.PmsResId;
                    SaveOrUpdateReservationStatus(current);
                }
            }

            // The upcoming-reservations refresh is published only for check-in, not when the flow
            // came from checkout.
            if (!ReservationChargesDetails.CameFromCheckOut)
            {
                // Publish the refresh whenever we removed the stage
                DALVIRENMessenger.GetInstance().Publish(new ReservationRefreshMessage
                {
                    CanRefresh = true,
                    ReservationType = ReservationType.Upcoming
                });
            }

        }
        #region HelperMethod
        /// <summary>
        /// Skip reedemption 
        /// </summary>
        /// <returns>void</returns>
        public async Task HandleSkipReedemtionButton()
        {
            // Local status is saved only when CameFromCheckOut is false; null charges compare as
            // neither true nor false, so only the server call runs. The server check-in status is
            // saved in every case.
            if (ReservationChargesDetails?.CameFromCheckOut == false)
            {
                SaveLocalReservationStatus();
            }

            await SaveCheckedInStatus();
        }

        //Amount Due
        public bool IsAnyOustandingAmountRemaining()
        {
            // True only for a non-RDP property whose due, after points and voucher, is above zero.
            var amountDue = CalculateAmountDue();
            return IsNonRDPProperty && amountDue > 0;
        }
        public CheckInSuccessType GetNonRdpPropertyType()
        {
            return _propertyInformation?.PropertyDetails?.IsQRCodeEnabled == true ? CheckInSuccessType.QRCode : CheckInSuccessType.CollectKey;
        }

        /// <summary>
        /// Get the Reedem amount based on the points range
        /// </summary>
        /// <returns>string</returns>
        public String GetReedemAmount(long points)
        {
            // Converts points to money as points × _pointRate / _currencyConversionRate. Long
            // currencies floor to whole units and recompute points from that amount, e.g. 7 points
            // at rate 0.5 and conversion 2 give 1.75, floored to 1, so points become 2 × 1 / 0.5 =
            // 4; other currencies keep 1.75 after rounding to two decimals.
            double dollar;
            if (CommonUtility.IsLongCurrency(ReservationChargesDetails.Currency))
            {
                dollar = (points * _pointRate) / _currencyConversionRate;
                dollar = Convert.ToInt64(Math.Floor(dollar));
                points = Convert.ToInt64(Math.Floor(_currencyConversionRate * dollar / _pointRate));
            }
            else
            {
                dollar = (points * _pointRate) / _currencyConversionRate;
                dollar = Math.Round(dollar, 2);
            }

            // Only slider values change here; nothing is committed until HandleReedemButton.
            SliderAmountredeemed = dollar.ToString(CultureInfo.InvariantCulture);
            SliderPointsReedemed = points.ToString(CultureInfo.InvariantCulture);

            var amountDue = CalculateAmountDue();

            AmountRedeemedDisplay = GetAmountString(dollar.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);
            AmountDueDisplay = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);

            return AmountRedeemedDisplay;
        }

        /// <summary>
        /// Store the reedeemed value
        /// </summary>
        public void HandleReedemButton()
        {
            // Commits the slider values and writes the new due into AmountDue, which GetPaymentUrl
            // sends as the payment amount.
            ReservationAmountredeemed = SliderAmountredeemed;
            ReservationPointsReedemed = SliderPointsReedemed;

            //Changed in UI based on the slider
            AmountRedeemedDisplay = GetAmountString(SliderAmountredeemed.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);

            var amountDue = CalculateAmountDue();
            AmountDueDisplay = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);
            ReservationChargesDetails.AmountDue = amountDue.ToString(CultureInfo.InvariantCulture);
            ReservationChargesDetails.ReservationAmountDue = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, _reservationCharges.Currency);

            // The preferred-currency due is the due times PrefCurrencyConversionRate, floored at
            // 0, e.g. 95 × 1.3 = 123.5.
            var amountDuePrefCurr = amountDue * _reservationCharges.PrefCurrencyConversionRate.ToDouble();
            amountDuePrefCurr = amountDuePrefCurr < 0 ? 0 : amountDuePrefCurr;
            ReservationChargesDetails.ReservationAmountDuePrefCurrency = GetAmountString(amountDuePrefCurr.ToString(CultureInfo.InvariantCulture), string.Empty, UserCurrency);
            // This snapshot is what HandleVoucherDiscarded restores, so a voucher applied after
            // redeeming can be undone back to these values.
            PointBeforeVoucherRedeem = ReservationPointsReedemed;
            AmountBeforeVoucherRedeem = ReservationAmountredeemed;
        }

        /// <summary>
        /// Will be used to reset the data if something wrong happened on check in process.
        /// </summary>
        public void HandleCloseButton()
        {
            // Drops uncommitted slider changes by copying the committed values back, then
            // recomputes the displayed due as original due minus committed points money minus the
            // voucher, without writing to AmountDue.
            SliderAmountredeemed = ReservationAmountredeemed;
            SliderPointsReedemed = ReservationPointsReedemed;

            AmountRedeemedDisplay = GetAmountString(ReservationAmountredeemed.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);

            var amountDue = OriginalReservationDue - ReservationAmountredeemed.ToDouble() - VoucherRedeemAmount;
            AmountDueDisplay = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);

            var amountDuePrefCurr = amountDue * _reservationCharges.PrefCurrencyConversionRate.ToDouble();
            ReservationChargesDetails.ReservationAmountDuePrefCurrency = GetAmountString(amountDuePrefCurr.ToString(CultureInfo.InvariantCulture), string.Empty, UserCurrency);
        }
        public void HandleVoucherApply(RedeemVoucher voucher, string voucherCondition)
        {
            // The voucher is selected first so VoucherRedeemAmount and CalculateAmountDue below
            // include it.
            SelectedVoucher = voucher;

            if (voucherCondition == "pointExceed" || voucherCondition == "voucherExceed")
            {
                // When slider points exceed the voucher's limit they are capped and the money
                // recomputed, e.g. 5000 points with a 3000 limit, _pointRate 0.01 and conversion 1
                // give 30; both slider and committed values are overwritten.
                if (SliderPointsReedemed != "0" && Convert.ToDouble(SliderPointsReedemed) > voucher.TotalRedeemablePoints)
                {
                    double dollar = voucher.TotalRedeemablePoints * _pointRate / _currencyConversionRate;
                    dollar = Math.Round(dollar, 2);
                    ReservationPointsReedemed = SliderPointsReedemed = voucher.TotalRedeemablePoints.ToString(CultureInfo.InvariantCulture);
                    ReservationAmountredeemed = SliderAmountredeemed = dollar.ToString(CultureInfo.InvariantCulture);
                }
            }
            // The voucher's limit replaces the redeemable point total; HandleVoucherDiscarded
            // restores it from TotalReedemablePointsFromAPI.
            ReservationChargesDetails.TotalReedemablePoints = voucher.TotalRedeemablePoints.ToString(CultureInfo.InvariantCulture);
            AmountRedeemedDisplay = GetAmountString(SliderAmountredeemed, string.Empty, _userCurrency);

            var amountDue = CalculateAmountDue();
            ReservationChargesDetails.AmountDue = amountDue.ToString(CultureInfo.InvariantCulture);
            ReservationChargesDetails.ReservationAmountDue = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, ReservationChargesDetails.Currency);
            AmountDueDisplay = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);
            var amountDuePrefCurr = amountDue * _reservationCharges.PrefCurrencyConversionRate.ToDouble();
            amountDuePrefCurr = amountDuePrefCurr < 0 ? 0 : amountDuePrefCurr;
            ReservationChargesDetails.ReservationAmountDuePrefCurrency = GetAmountString(amountDuePrefCurr.ToString(CultureInfo.InvariantCulture), string.Empty, UserCurrency);

            // Lets the view refresh the voucher line; it is null when no interaction was passed to
            // the constructor.
            ViewInteraction?.UpdateVoucher();
        }

        public void HandleVoucherDiscarded()
        {
            // Returns to the state saved by the last HandleReedemButton; before any redeem both
            // snapshots are "0".
            SelectedVoucher = null;
            SliderAmountredeemed = ReservationAmountredeemed = AmountBeforeVoucherRedeem;
            SliderPointsReedemed = ReservationPointsReedemed = PointBeforeVoucherRedeem;
            ReservationChargesDetails.TotalReedemablePoints = ReservationChargesDetails.TotalReedemablePointsFromAPI;

            AmountRedeemedDisplay = GetAmountString(ReservationAmountredeemed.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);

            // The due is the original due minus the restored amount, with no voucher term since
            // none is selected now.
            var amountDue = Convert.ToDouble(OriginalReservationDue) - Convert.ToDouble(ReservationAmountredeemed);
            AmountDueDisplay = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, _userCurrency);
            ReservationChargesDetails.AmountDue = amountDue.ToString(CultureInfo.InvariantCulture);
            ReservationChargesDetails.ReservationAmountDue = GetAmountString(amountDue.ToString(CultureInfo.InvariantCulture), string.Empty, ReservationChargesDetails.Currency);

            var amountDuePrefCurr = amountDue * _reservationCharges.PrefCurrencyConversionRate.ToDouble();
            amountDuePrefCurr = amountDuePrefCurr < 0 ? 0 : amountDuePrefCurr;
            ReservationChargesDetails.ReservationAmountDuePrefCurrency = GetAmountString(amountDuePrefCurr.ToString(CultureInfo.InvariantCulture), string.Empty, UserCurrency);
            ViewInteraction?.UpdateVoucher();
        }

        private double CalculateAmountDue()
        {
            // Due is total minus amount paid, slider money and voucher, floored at 0, e.g. 200 −
            // 50 − 30 − 25 = 95. It reads the slider amount, which equals the committed one once
            // HandleReedemButton has run.
            double amountDue = ReservationChargesDetails.Total.ToDouble()
                                     - ReservationChargesDetails.AmountPaid.ToDouble()
                                     - SliderAmountredeemed.ToDouble()
                                     - VoucherRedeemAmount;
            amountDue = amountDue < 0 ? 0 : amountDue;
            return amountDue;
        }

        /// <summary>
        /// Will be used to popuate the order ID using the current date time
        /// </summary>
        /// <returns>string</returns>
        public string GenerateOrderId()
        {
            // Builds a new order ID from a fixed leading digit and the local clock down to
            // milliseconds; each GetPaymentUrl call gets a fresh one.
            return "3" + DateTime.Now.ToString("yyyyMMddhhmmssfff");
        }

        public List<FolioSummary> GetFolioSummaries()
        {
            // Spreads committed money and points over reservations in order: a folio whose due
            // exceeds what is left takes the rest, otherwise it is fully covered. E.g. 150
            // redeemed as 15,000 points over dues 100 and 80, at _pointRate 0.01 and conversion 1:
            // the first gets 100 and 10,000 points, the second 50 and 5,000, and any later folio
            // 0.
            var amountRedeemed = Convert.ToDouble(ReservationAmountredeemed, CultureInfo.InvariantCulture);
            var pointRedeemed = Convert.ToInt64(ReservationPointsReedemed, CultureInfo.InvariantCulture);
            var folios = new List<FolioSummary>();

            foreach (var reservationBillingDetails in ReservationChargesDetails.Reservations)
            {
                FolioSummary folioSummary = reservationBillingDetails.ReservationCharges.ChargesSummary.FolioSummary;
                folioSummary.ConfirmationNumber = reservationBillingDetails.ConfirmationNumber;
                folioSummary.PmsId = reservationBillingDetails.PmsResId;

                var resAmountDue = Convert.ToDouble(reservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountDue, CultureInfo.InvariantCulture);

                // A due exactly equal to the remaining amount takes the fully covered branch,
                // leaving 0 for the folios after it.
                if (amountRedeemed <= 0)
                {
                    folioSummary.AmountRedeemed = "0";
                    folioSummary.PointsRedeemed = "0";
                }
                else if (resAmountDue > amountRedeemed)
                {
                    folioSummary.AmountRedeemed = amountRedeemed.ToString();
                    folioSummary.PointsRedeemed = pointRedeemed.ToString();
                    amountRedeemed = 0;
                    pointRedeemed = 0;
                }
                else
                {
                    amountRedeemed = amountRedeemed - resAmountDue;
                    // The points for a fully covered folio come from its due times the currency
                    // conversion rate divided by _pointRate, and Convert.ToInt64 rounds to the
                    // nearest whole point.
                    var pointsTocalculate = Convert.ToInt64(resAmountDue * _currencyConversionRate / _pointRate, CultureInfo.InvariantCulture);
                    pointRedeemed = pointRedeemed - pointsTocalculate;
                    folioSummary.AmountRedeemed = resAmountDue.ToString();
                    folioSummary.PointsRedeemed = pointsTocalculate.ToString();
                }

                folios.Add(folioSummary);
            }
            return folios;
        }

        public List<string> GetPMSIds()
        {
            // PMS IDs in reservation order; GetPaymentUrl sends them as the merchant reference.
            List<string> pmsIds = new List<string>();

            foreach (var reservationBillingDetails in ReservationChargesDetails.Reservations)
            {
                pmsIds.Add(reservationBillingDetails.PmsResId.ToString());
            }

            return pmsIds;
        }

        public List<string> GetConfirmationIds()
        {
            // Confirmation numbers in reservation order, sent as the request's ConfirmationNumber
            // list.
            List<string> confirmationIds = new List<string>();

            foreach (var reservationBillingDetails in ReservationChargesDetails.Reservations)
            {
                confirmationIds.Add(reservationBillingDetails.ConfirmationNumber);
            }

            return confirmationIds;
        }

        public string GetNightsSpent()
        {
            // The plural label is used only above one night; a missing first reservation shows one
            // night with the singular label.
            string pluralSufix = ReservationChargesDetails.Reservations[0]?.NoOfNights > 1 ? Language.Summary_payment_nights_text : Language.Reservation_details_night;
            return string.Format("({0} {1})", ReservationChargesDetails.Reservations[0]?.NoOfNights ?? 1, pluralSufix);
        }
        #endregion

        #region Generic Need to support any type of reservation
        public void ShowSomethingWentWrong(Action completionHandler)
        {
            // This and the front-desk popup share the no-RedDot title and OK button and differ
            // only in message; the handler is passed straight to the popup.
            ShowMessageWithOneHandler(Language.Checkout_no_redot_title, Language.Checkout_api_error_message, Language.Go_green_ok, completionHandler);
        }

        public void ShowFrontDeskMessage(Action completionHandler)
        {
            ShowMessageWithOneHandler(Language.Checkout_no_redot_title, Language.Checkout_no_redot_message, Language.Go_green_ok, completionHandler);
        }

        public void ShowPaymentErrorMessage()
        {
            ShowMessageWithOneHandler(Language.Modal_payment_unsuccessful_title, Language.Modal_payment_unsuccessful_try_again, Language.Go_green_ok, null);
        }

        public void ShowCheckoutPaymentErrorMessage()
        {
            ShowMessageWithOneHandler(Language.Modal_payment_unsuccessful_title, Language.Checkout_payment_unsuccessful_sorry_message, Language.Go_green_ok, null);
        }

        public List<Models.Reservation> GetReservationsForHealthDeclaration()
        {
            // Null when there are no charges or reservations; otherwise the manager looks up
            // stored reservations by these confirmation numbers.
            var confirmationNumbers = ReservationChargesDetails?.Reservations?.Select(reservation => reservation.ConfirmationNumber).ToList();

            if (confirmationNumbers != null)
            {
                return ReservationManager.GetInstance()?.GetReservationsByConfirmationNumbers(confirmationNumbers);
            }

            return null;
        }

        public void ShowVoucherExceedPopup(Action OkAction)
        {
            // The voucher-exceed and point-exceed popups each pass OkAction as the handler of
            // their single button.
            ShowMessageWithOneHandler(Language.Redeem_voucher_value_exceeded_popup_title,
                                                                    Language.Redeem_voucher_value_exceeded_popup_message,
                                                                    Language.Redeem_voucher_value_exceeded_popup_button,
                                                                    OkAction);
        }

        public void ShowPointExceedPopup(Action OkAction)
        {
            ShowMessageWithOneHandler(Language.Redeem_points_value_exceeded_popup_title,
                                                                    Language.Redeem_points_value_exceeded_popup_message,
                                                                    Language.Redeem_points_value_exceeded_popup_button,
                                                                    OkAction);
        }
        #endregion
    }
}

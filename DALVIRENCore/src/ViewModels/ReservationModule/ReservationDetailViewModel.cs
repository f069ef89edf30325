/*
 * Turns one reservation into display text for a reservation detail screen and runs the
 * email-invoice flow. The constructor reads user preferences and sets the culture, which must be
 * in place before any dates are formatted. GetReservationDetailsByResID fetches and deserializes
 * the reservation. Assigning the first result to ReservationBillingDetails runs
 * ProcessBillingDetails, which overwrites that object's string fields with formatted amounts,
 * points and dates, then formats each price breakdown line. ReloadData re-reads the preferences
 * but rebuilds only the date range. EmailConfirmationPrompt shows a confirmation popup that can
 * lead to SendEmail and EmailInvoice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Models.CopyWrite;
using System.Globalization;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public class ReservationDetailViewModel : BaseViewModel<LangReservation>
    {

        #region Properties
        /// <summary>
        /// Backing field for the reservation passed to the constructor; its setter ignores null, so
        /// a null assignment keeps the earlier value.
        /// </summary>
        Reservation _reservationDetail;
        public Reservation ReservationDetail {
            get => _reservationDetail;
            set {
                if(value != null) {
                    _reservationDetail = value;
                }
            }
        }

        public bool CanShowMailIcon { get; set; }

        public bool CanShowReservationDetails { get; set; }

        /// <summary>
        /// Holds the whole deserialized response; EmailInvoice reads its first reservation for the
        /// invoice request.
        /// </summary>
        private ReservationDetails _reservations = null;

        public ReservationDetails Reservations {
            get => _reservations;
            set {
                // A null value is ignored, so if deserialization yields null the earlier response
                // stays in place and is what the caller's next check sees.
                if(value != null) {
                    _reservations = value;
                }
            }
        }

        /// <summary>
        /// Backing field for the reservation currently shown; it holds the display strings written
        /// by ProcessBillingDetails.
        /// </summary>
        private ReservationBillingInfo _reservationBillingDetails = null;

        public ReservationBillingInfo ReservationBillingDetails {
            get => _reservationBillingDetails;
            set {
                if(value != null) {
                    // Storing before processing matters: ProcessBillingDetails and its helpers
                    // read the public property, not the incoming value.
                    _reservationBillingDetails = value;
                    ProcessBillingDetails();
                }
            }
        }

        /// <summary>
        /// Culture chosen by SetCultureInfo from the user's language; GetDisplayDate uses it both
        /// to parse and to format dates.
        /// </summary>
        CultureInfo _cultureInfo;
        
        /// <summary>
        /// Preferences loaded in the constructor and in ReloadData; they supply the language for
        /// SetCultureInfo and the preferred currency for the converted totals.
        /// </summary>
        Preference userPreferences;
        #endregion Properties

        /// <summary>
        /// Parses the date text under the current culture and re-renders it in a per-language
        /// pattern; returns an empty string when parsing fails.
        /// </summary>
        public string GetDisplayDate (string date)
        {
            string dateDisplay = string.Empty;
            DateTime dt = new DateTime();

            if (DateTime.TryParse(date, _cultureInfo, DateTimeStyles.None, out dt)) {
                string format = string.Empty;
                // Chinese, Japanese and Korean get year-month-day patterns with native unit
                // characters, while en-US and every other culture fall to the day, abbreviated
                // month and year pattern.
                switch (_cultureInfo.Name) {
                    case "zh-CN":
                    format = "yyyy年MMMdd日";
                    break;
                    case "ja-JP":
                    format = "yyyy'年'MM'月'dd'日'";
                    break;
                    case "ko-KR":
                    format = "yyyy'년'MM'월'dd'일'";
                    break;
                    case "fr-FR":
                    format = "dd MMM yyyy";
                    break;
                    case "id-ID":
                    format = "dd MMM yyyy";
                    break;
                    default:
                    format = "dd MMM yyyy";
                    break;
                }
                dateDisplay = dt.ToString(format, _cultureInfo);
            }
            return dateDisplay;
        }

        public List<PropertyInformation> LocalPropertyInformations { get; set; }

        /// <summary>
        /// Check-in and check-out dates plus a night count, joined by a comma; empty until billing
        /// details are set.
        /// </summary>
        public string DateRangeAndNightsAccountDetails {
            get {
                string DateRangeAndNights = string.Empty;
                if(ReservationBillingDetails != null) {
                    string CheckinDate = GetDisplayDate(ReservationBillingDetails.CheckinDateT);
                    string CheckOutDate = GetDisplayDate(ReservationBillingDetails.CheckoutDateT);

                    // More than one night takes the plural text, and 0, 1 or a missing count takes
                    // the singular; a missing count is shown as 1, so 3 nights gives "3 " plus the
                    // plural text.
                    string NightTypeText = ReservationBillingDetails?.NoOfNights > 1 ? Language.Summary_payment_nights_text : Language.Reservation_details_night;
                    NightTypeText = $"{ReservationBillingDetails?.NoOfNights ?? 1} {NightTypeText}";

                    DateRangeAndNights = $"{CheckinDate} - {CheckOutDate}, {NightTypeText}";
                }
                return DateRangeAndNights;
            }
        }

        /// <summary>
        /// Same dates as the account-details variant, but the night count follows in parentheses
        /// with no comma, which matches GetDateRangeString.
        /// </summary>
        public string DateRangeAndNightsViewBill {
            get {
                string DateRangeAndNights = string.Empty;
                if (ReservationBillingDetails != null) {
                    string CheckinDate = GetDisplayDate(ReservationBillingDetails.CheckinDateT);
                    string CheckOutDate = GetDisplayDate(ReservationBillingDetails.CheckoutDateT);
                    string NightTypeText = GetDateRangeNightsSpent();
                    DateRangeAndNights = $"{CheckinDate} - {CheckOutDate} {NightTypeText}";
                }
                return DateRangeAndNights;
            }
        }

        #region Constructor
        /// <summary>
        /// The user preferences are loaded before SetCultureInfo, which dereferences them.
        /// </summary>
        public ReservationDetailViewModel(Reservation reservationDetail)
        {
            ReservationDetail = reservationDetail;
            userPreferences = PreferenceDataHelper.Instance.GetUserPreferences();
            SetCultureInfo();
        }

        /// <summary>
        /// Rewrites the raw billing values in place into display text, so it expects a freshly
        /// deserialized object; it runs from the ReservationBillingDetails setter.
        /// </summary>
        private void ProcessBillingDetails()
        {
            //Check for hide reservation detail icon
            CanShowReservationDetails = ReservationBillingDetails.ReservationStatus == "Departed"
                                         || ReservationBillingDetails.ReservationStatus == "NoShow"
                                         || ReservationBillingDetails.ReservationStatus == "Cancelled";

            //Check for disable email invoice icon
            CanShowMailIcon = ReservationBillingDetails.ReservationStatus == "Departed"
                               || ReservationBillingDetails.ReservationStatus == "NoShow";

            //Bill Page: accomodation
            ReservationBillingDetails.ReservationAccomCharge = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Accomm.AccommAmount, ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Accomm.AccommChargeTo, ReservationBillingDetails.Currency);
            //Bill Page: Other charge
            if (ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.OtherCharges.OtherChargesAmount == "0.00" || ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.OtherCharges.OtherChargesAmount == "0" || string.IsNullOrEmpty(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.OtherCharges.OtherChargesAmount))
            {
                // Zero or empty other charges are shown as "0" and are not formatted.
                ReservationBillingDetails.ReservationOtherCharge = "0";
            }
            else
            {
                ReservationBillingDetails.ReservationOtherCharge = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.OtherCharges.OtherChargesAmount, ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.OtherCharges.OtherChargesChargeTo, ReservationBillingDetails.Currency);
            }

            //Bill Page: tax
            ReservationBillingDetails.ReservationTax = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Tax.TaxAmount, ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Tax.TaxChargeTo, ReservationBillingDetails.Currency);

            //Bill Page: amount paid
            ReservationBillingDetails.ReservationAmountPaid = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountPaid, string.Empty, ReservationBillingDetails.Currency);

            //Bill page: Redeemed points
            if (ReservationBillingDetails.ReedemedPoints == "0" || ReservationBillingDetails.ReedemedPoints == "0.00" || ReservationBillingDetails.ReedemedPoints == "")
            {
                ReservationBillingDetails.RedeemedPointsAmount = "0";
            }
            else
            {
                ReservationBillingDetails.RedeemedPointsAmount = GetAmountString(ReservationBillingDetails.RedeemedPointsAmount, string.Empty, ReservationBillingDetails.Currency);
                // A redeemed amount is shown as a deduction, for example "USD 10.00" becomes "(-
                // USD 10.00)".
                ReservationBillingDetails.RedeemedPointsAmount = "(- " + ReservationBillingDetails.RedeemedPointsAmount + ")";
            }

            //Bill Page: name
            Guest PrimaryGuest = ReservationBillingDetails.Guests.Find(x => x.IsPrimary == true);
            if (PrimaryGuest != null)
            {
                ReservationBillingDetails.FirstName = PrimaryGuest.FirstName;
                ReservationBillingDetails.LastName = PrimaryGuest.LastName;
            }

            //Bill Page: Total Charges
            if (!ReservationBillingDetails.ReservationAccomCharge.Contains(ReservationBillingDetails.Currency)
                   || !ReservationBillingDetails.ReservationTax.Contains(ReservationBillingDetails.Currency))
            {
                ReservationBillingDetails.ReservationTotalCharge = Language.Reservation_detail_company_guarantee;
                ReservationBillingDetails.ReservationAccomCharge = Language.Reservation_detail_company_guarantee;
                ReservationBillingDetails.ReservationOtherCharge = Language.Reservation_detail_company_guarantee;
                ReservationBillingDetails.ReservationTax = Language.Reservation_detail_company_guarantee;

            }
            else
            {
                ReservationBillingDetails.ReservationTotalCharge = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.Total, string.Empty, ReservationBillingDetails.Currency);

            }

            //Bill Page: voucher amount
            if (ReservationBillingDetails.VoucherAmount == "0" || string.IsNullOrEmpty(ReservationBillingDetails.VoucherAmount))
            {
                ReservationBillingDetails.VoucherAmount = "0.00";
            }
            else
            {
                string voucherAmount = GetAmountString(ReservationBillingDetails.VoucherAmount, string.Empty, _reservationBillingDetails.Currency);
                ReservationBillingDetails.VoucherAmount = $"(-{voucherAmount})";
            }

            //Bill Page: total preferred currency
            if (ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.TotalAmountPrefCurrency == "0" || ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.TotalAmountPrefCurrency == "0.00" || ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.TotalAmountPrefCurrency == "")
            {
                ReservationBillingDetails.ReservationPreferedCurrencyTotal = "0";
            }
            else
            {
                ReservationBillingDetails.ReservationPreferedCurrencyTotal = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.TotalAmountPrefCurrency, string.Empty, userPreferences?.currency);
            }

            //Bill Page: Amount due prefered currency
            if (ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountDuePrefCurrency == "0" || ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountDuePrefCurrency == "0.00" || ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountDuePrefCurrency == "")
            {
                ReservationBillingDetails.ReservationAmountDuePrefCurrency = "0";
            }
            else
            {
                ReservationBillingDetails.ReservationAmountDuePrefCurrency = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountDuePrefCurrency, string.Empty, userPreferences?.currency);
            }

            //Bill Page: Amount Paid prefered currency
            if (ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountPaidPrefCurrency == "0" || ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountPaidPrefCurrency == "0.00" || ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountPaidPrefCurrency == "")
            {
                ReservationBillingDetails.ReservationAmountPaidPrefCurrency = "0";
            }
            else
            {
                ReservationBillingDetails.ReservationAmountPaidPrefCurrency = GetAmountString(ReservationBillingDetails.ReservationCharges.ChargesSummary.TotalCharges.AmountPaidPrefCurrency, string.Empty, userPreferences?.currency);
            }

            // Built here so the bill page has the localized range; ReloadData rebuilds only this
            // field after a language change.
            ReservationBillingDetails.DateRangeDisplay = GetDateRangeString();

            // Points are parsed with the invariant culture and shown with grouping and no
            // decimals, so "12500" becomes "12,500" under CommonUtility.USCulture. Empty or "0"
            // earned points show "0.00".
            ReservationBillingDetails.EarnedPoints = string.IsNullOrEmpty(ReservationBillingDetails.EarnedPoints) || ReservationBillingDetails.EarnedPoints == "0" ? "0.00" : Convert.ToDouble(ReservationBillingDetails.EarnedPoints, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture);
            ReservationBillingDetails.BaseEarnedPoints = string.IsNullOrEmpty(ReservationBillingDetails.BaseEarnedPoints) || ReservationBillingDetails.BaseEarnedPoints == "0" ? "0.00" : Convert.ToDouble(ReservationBillingDetails.BaseEarnedPoints, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture);
            ReservationBillingDetails.BonusEarnedPoints = string.IsNullOrEmpty(ReservationBillingDetails.BonusEarnedPoints) || ReservationBillingDetails.BonusEarnedPoints == "0" ? "0.00" : Convert.ToDouble(ReservationBillingDetails.BonusEarnedPoints, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture);
            // Estimated and redeemed points show "0" when empty, and a "0" value parses and
            // formats to "0" as well.
            ReservationBillingDetails.EstimatedPoints = string.IsNullOrEmpty(ReservationBillingDetails.EstimatedPoints) ? "0" : Convert.ToDouble(ReservationBillingDetails.EstimatedPoints, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture);
            ReservationBillingDetails.ReedemedPoints = string.IsNullOrEmpty(ReservationBillingDetails.ReedemedPoints) ? "0" : Convert.ToDouble(ReservationBillingDetails.ReedemedPoints, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture);

            //Complete processing
            ProcessPriceBreakDownDetails();
        }

        /// <summary>
        /// Returns check-in and check-out dates followed by the night count in parentheses, or an
        /// empty string before billing details exist.
        /// </summary>
        public string GetDateRangeString()
        {
            if (ReservationBillingDetails != null)
            {
                string CheckinDate = GetDisplayDate(ReservationBillingDetails.CheckinDateT);
                string CheckOutDate = GetDisplayDate(ReservationBillingDetails.CheckoutDateT);
                string NightTypeText = GetDateRangeNightsSpent();

                return $"{CheckinDate} - {CheckOutDate} {NightTypeText}";
            }
            return string.Empty;
        }

        /// <summary>
        /// Re-reads preferences and culture after a settings change and refreshes only
        /// DateRangeDisplay. The amount and points strings keep their earlier formatting, and
        /// billing details must already be set.
        /// </summary>
        public void ReloadData()
        {
            userPreferences = PreferenceDataHelper.Instance.GetUserPreferences();
            SetCultureInfo();
            ReservationBillingDetails.DateRangeDisplay = GetDateRangeString();
        }

        /// <summary>
        /// Maps the preference language, ignoring case, to a culture: empty or "en" gives en-US,
        /// "ko", "fr", "ja" and "id" give their cultures, and any other value gives zh-CN.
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

        /// <summary>
        /// Gives each accommodation and other-charge line a TotalAmount, using the reservation
        /// currency or the line's ChargeTo label.
        /// </summary>
        private void ProcessPriceBreakDownDetails()
        {
            foreach (ChargeSummary chargeSummary in ReservationBillingDetails.ReservationCharges.ChargesSummary.AccommodationChargeSummary)
            {
                chargeSummary.TotalAmount = GetAmountString(chargeSummary.Amount.ToString(), chargeSummary.ChargeTo, ReservationBillingDetails.Currency);
            }

            foreach (ChargeSummary chargeSummary in ReservationBillingDetails.ReservationCharges.ChargesSummary.OtherChargeSummary)
            {
                chargeSummary.TotalAmount = GetAmountString(chargeSummary.Amount.ToString(), chargeSummary.ChargeTo, ReservationBillingDetails.Currency);
            }
        }

        /// <summary>
        /// For "Client" or an empty ChargeTo, parses the amount with the invariant culture and
        /// prefixes the currency, so "1234.5" with "USD" gives "USD 1,234.50" under
        /// CommonUtility.USCulture's grouping. Any other ChargeTo is returned unchanged.
        /// </summary>
        private string GetAmountString(string aAmount, string aCreditTo, string aCurrency)
        {
            if (aCreditTo == "Client" || aCreditTo == string.Empty)
            {
                return aCurrency + " " + Convert.ToDouble(aAmount, CultureInfo.InvariantCulture).ToString("N", CommonUtility.USCulture);
            }
            return aCreditTo;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Builds the request from a template in PreferenceDataHelper, calls the REST service and
        /// returns the first reservation from the response, or null when there is none or on any
        /// exception.
        /// </summary>
        public async Task<ReservationBillingInfo> GetReservationDetailsByResID (Reservation aReservationDetail, bool CanCalculateCharges = true)
        {
            try
            {
                IsBusy = true;
                ReservationDetailsInput reservationDetailsInput = PreferenceDataHelper.Instance.GetReservationDetailsInput();
                reservationDetailsInput.memberId = User.profile.memberId;
                // Missing PMS identifiers are sent as empty strings instead of null.
                reservationDetailsInput.pmsMemberId = string.IsNullOrEmpty(aReservationDetail.PmsMemberID) ? "" : aReservationDetail.PmsMemberID;
                reservationDetailsInput.confirmationNumber = aReservationDetail.ConfirmationNumber;
                reservationDetailsInput.propertyCode = aReservationDetail.PropertyCode;
                reservationDetailsInput.pmsId = string.IsNullOrEmpty(aReservationDetail.PmsResId) ? string.Empty : aReservationDetail.PmsResId;
                reservationDetailsInput.calculateCharges = CanCalculateCharges;
                reservationDetailsInput.memberId = User.profile.memberId;
                // An empty status list is sent for every call.
                reservationDetailsInput.reservationStatus = new List<string>();
                DalvirenResult dalviRen = await APIHelper.GetInstance().RestService.GetReservationDetailsByResID(reservationDetailsInput, User.token);
				// Parsing errors are routed to HandleDeserializationError in the settings instead
				// of going straight to the outer catch.
				Reservations = JsonConvert.DeserializeObject<ReservationDetails>(dalviRen.ResponseMessage, new JsonSerializerSettings
				{
					Error = HandleDeserializationError
				});
				if (Reservations != null && Reservations.Reservations.Count>0)
				{
					// This assignment runs ProcessBillingDetails, so the returned object already
					// holds display strings.
					ReservationBillingDetails = Reservations.Reservations[0];
					return ReservationBillingDetails;
				}
				else
				{
					return null;
				}

			
            }
            catch (Exception exception)
            {
                // Exceptions from the request, the parsing or the formatting run by the setter are
                // reported to crash analytics and the log, and become a null result.
                CrashAnalytics(exception, new Dictionary<string, string>() {
                    { "Method Name", "GetReservationDetailsByResID" }
                });
                CommonUtility.ReportLog(exception, "GetReservationDetailsByResID");
                return null;
            }
            finally
            {
                // Runs on every path, so the busy indicator always clears.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks the service to email the invoice for the first loaded reservation and returns true
        /// only on a non-null successful result. Failures and exceptions show an error popup before
        /// returning false.
        /// </summary>
        public async Task<bool> EmailInvoice()
        {
            try
            {
                IsBusy = true;
                EmailInvioceInput emailInvioceInput = new EmailInvioceInput();
                emailInvioceInput.MemberId = User.profile.memberId;
                // With no loaded reservations, the PMS id and property code are sent as empty
                // strings.
                emailInvioceInput.PmsId = Reservations != null && Reservations.Reservations.Count > 0 ? Reservations.Reservations[0].PmsResId : "";
                emailInvioceInput.PropertyCode = CommonUtility.GetFirstItem(Reservations?.Reservations)?.PropertyCode ?? string.Empty;
                DalvirenResult dalviRen = await APIHelper.GetInstance().RestService.EmailInvoice(emailInvioceInput, User.token);

                if (dalviRen != null && dalviRen.IsSuccess)
                {
                    return true;
                }
                else
                {
                    ShowMessageWithOneHandler(Language.Unexpected_error_popup_title, Language.Modal_payment_unsuccessful_try_again, Language.Go_green_ok);
                    return false;
                }
            }
            catch (Exception exception)
            {
                CrashAnalytics(exception, new Dictionary<string, string>() { { "Method Name", "EmailInvoice" } });
                CommonUtility.ReportLog(exception, "EmailInvoice");
                ShowMessageWithOneHandler(Language.Unexpected_error_popup_title, Language.Modal_payment_unsuccessful_try_again, Language.Go_green_ok);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds a comma-separated guest summary with singular or plural words. Adults 2, Child
        /// "1" and Infant "0" give "2 " plus the adults text, then ", 1 " plus the child text; a
        /// null argument gives an empty string.
        /// </summary>
        public string GetGuestString(GuestCounts guestCounts)
        {
            string guestString = string.Empty;

            if (guestCounts != null )
            {
                if(guestCounts.Adults > 0)
                {
                    if(guestCounts.Adults > 1)
                    {
                        guestString += guestCounts.Adults.ToString() + " " + Language.Reservation_detail_adults;
                    }
                    else
                    {
                        guestString += guestCounts.Adults.ToString() + " " + Language.Reservation_detail_adult;
                    }
                }

                // Child and infant counts arrive as text and are parsed with the invariant
                // culture; a non-numeric value makes Convert.ToInt32 throw FormatException.
                if(!string.IsNullOrEmpty(guestCounts.Child))
                {
                    int childrenCount = Convert.ToInt32(guestCounts.Child ?? "0", CultureInfo.InvariantCulture);
                    if (childrenCount > 0)
                    {
                        // A separator is added only when earlier text exists, so a summary never
                        // starts with a comma.
                        if (!string.IsNullOrEmpty(guestString))
                        {
                            guestString += ", ";
                        }

                        if (childrenCount > 1)
                        {
                            guestString += childrenCount.ToString() + " " + Language.Reservation_detail_children;
                        }
                        else
                        {
                            guestString += childrenCount.ToString() + " " + Language.Reservation_detail_child;
                        }
                    }
                }

                if (!string.IsNullOrEmpty(guestCounts.Infant))
                {
                    int infantCount = Convert.ToInt32(guestCounts.Infant ?? "0", CultureInfo.InvariantCulture);
                    if (infantCount > 0)
                    {
                        if (!string.IsNullOrEmpty(guestString))
                        {
                            guestString += ", ";
                        }

                        if (infantCount > 1)
                        {
                            guestString += infantCount.ToString() + " " + Language.Reservation_detail_infants;
                        }
                        else
                        {
                            guestString += infantCount.ToString() + " " + Language.Reservation_detail_infant;
                        }
                    }
                }

            }

            return guestString;
        }

        /// <summary>
        /// Prefixes the invoice-charges label to the night count, for example "&lt;label&gt; (2 "
        /// plus the plural text and ")". A missing count is shown as 1.
        /// </summary>
        public string GetNightsSpent()
        {
            string NightTypeText = ReservationBillingDetails?.NoOfNights > 1 ? Language.Summary_payment_nights_text : Language.Reservation_details_night;
            string NightsSpent = $"{Language.Account_activity_invoice_charges} ({ReservationBillingDetails?.NoOfNights ?? 1} {NightTypeText})";

            return NightsSpent;
        }

        /// <summary>
        /// Night count in parentheses only; it forms the end of the bill-page date range strings.
        /// </summary>
        public string GetDateRangeNightsSpent()
        {
            string NightTypeText = ReservationBillingDetails?.NoOfNights > 1 ? Language.Summary_payment_nights_text : Language.Reservation_details_night;
            string NightsSpent = $"({ReservationBillingDetails?.NoOfNights ?? 1} {NightTypeText})";

            return NightsSpent;
        }

        /// <summary>
        /// Shows a two-button confirmation naming the member's email, or an empty string if there
        /// is no profile, and passes SendEmail and the caller's yesAction as the two handlers.
        /// </summary>
        public void EmailConfirmationPrompt(Action yesAction)
        {
            ShowMessageWithTwoHandler(Language.Email_popup_email_invoice, Language.GetEmailInvoiceLangaugeText(User?.profile?.email ?? string.Empty), Language.Email_popup_yes, Language.Email_popup_cancel, SendEmail, yesAction);
        }

        /// <summary>
        /// Shows the sent confirmation only on success; EmailInvoice already shows the error popup
        /// on failure.
        /// </summary>
        private async void SendEmail()
        {
            if (await EmailInvoice())
            {
                ShowMessageWithOneHandler(Language.Email_popup_invoice_sent, Language.Email_popup_you_will_receive_shortly, Language.Go_green_ok);
            }
        }

        #endregion Constructor
    }
}

/*
 * Manages vouchers during a native booking. It builds list, validate and link requests from the
 * rooms, add-ons, dates and payment totals held by the shared booking view model, sends them
 * through the booking service, and stores the processed results as the voucher list or the current
 * selection. Other methods work out eligibility, subtitles, display dates and error messages,
 * adjust redeemed points and amounts, and show popups. One static instance, obtained through
 * GetInstance, keeps the selection and list between calls. Callers must assign
 * BaseNativeBookingViewModel before using nearly any member, because almost every method reads it
 * without a null check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.BookingService;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Helper;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.BookModule.NativeBooking
{
    /// <summary>
    /// Apart from the selection, the list and the dependencies injected by GetInstance, the class
    /// keeps no booking figures of its own. Every amount, date and room count is read from
    /// BaseNativeBookingViewModel at the moment it is needed, so results follow whatever that model
    /// holds at the time.
    /// </summary>
    public class NativeBookingVoucherViewModel
    {
        #region Singleton
        /// <summary>
        /// One shared instance backs every caller. GetInstance replaces the dependencies on each
        /// call, while the selection and voucher list persist between calls.
        /// </summary>
        static NativeBookingVoucherViewModel _instance;
        private LoginType LoginType { get; set; }

        /// <summary>
        /// Supplies every user-facing string used in subtitles, date prefixes, error messages and
        /// popups. Only GetInstance assigns it, because the setter is private.
        /// </summary>
        private LangNativeBooking Language { get; set; }

        /// <summary>
        /// Sent as PrefCurrency in the list, validate and link requests. The property currency code
        /// is sent separately as Currency.
        /// </summary>
        private string UserCurrency { get; set; }

        /// <summary>
        /// Carries the list, validate, link and voucher-detail calls. Each returns a response whose
        /// IsSuccess decides between reading ResponseMessage and reading ErrorMessage.
        /// </summary>
        private IBookingService Service { get; set; }
        #endregion

        /// <summary>
        /// A directly constructed instance has null Language, Service and currency, because only
        /// GetInstance can set those private properties.
        /// </summary>
        public NativeBookingVoucherViewModel()
        {
        }

        /// <summary>
        /// Never assigned inside this class. The caller must set it before calling any member that
        /// reads booking state, which is almost all of them.
        /// </summary>
        public NativeBookingViewModel BaseNativeBookingViewModel { get; set; }
        /// <summary>
        /// Stays null until the first successful list or link call. Each of those calls replaces
        /// the whole list rather than merging into it.
        /// </summary>
        public List<RedeemVoucher> LstRedeemVoucher { get; set; }
        /// <summary>
        /// Set by HandleSelectVoucher and by an eligible redeem-journey validation. Cleared by
        /// HandleVoucherDiscarded and by a failed redeem-journey link. VoucherRedeemAmount and
        /// DisplayVoucherRedeemAmount read it.
        /// </summary>
        public RedeemVoucher SelectedVoucher { get; set; }

        RedeemVoucher previousSelectedVoucher = null;
        /// <summary>
        /// Free-stay and package vouchers redeem the payment model's voucher total. Every other
        /// category uses the voucher's own discounted amount. With nothing selected the amount is
        /// 0.
        /// </summary>
        public double VoucherRedeemAmount
        {
            get
            {
                double amount = 0;
                if (SelectedVoucher != null)
                {
                    // This test is an exact, case-sensitive match. A category of "Cash" skips it
                    // but reaches the final else, which returns the same DiscountedAmount.
                    if (SelectedVoucher.Category == "cash")
                    {
                        amount = SelectedVoucher.DiscountedAmount;
                    }
                    else if (SelectedVoucher.Category.Equals("free-stay", StringComparison.OrdinalIgnoreCase) || SelectedVoucher.Category.Equals("package", StringComparison.OrdinalIgnoreCase))
                    {
                        amount = BaseNativeBookingViewModel.PaymentInfoModel.TotalVoucherPropertyCurrencyAmount.ToDouble();
                    }
                    else
                    {
                        amount = SelectedVoucher.DiscountedAmount;
                    }
                }

                return amount;
            }
        }

        public string DisplayVoucherRedeemAmount
        {
            get
            {
                string amount = string.Empty;
                // Zero or negative amounts produce an empty string, so "(-0)" is never shown.
                if (SelectedVoucher != null && VoucherRedeemAmount > 0)
                {
                    // The amount is turned into text with the invariant culture before the
                    // currency formatter sees it. A redeem amount of 25.5 becomes "25.5", is
                    // formatted with the property currency and wrapped as "(-…)".
                    amount = $"(-{BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(VoucherRedeemAmount.ToString(CultureInfo.InvariantCulture))})";
                }

                return amount;
            }
        }
        public bool IsVoucherCodeApplied
        {
            get
            {
                // "Applied" means only that the booking holds a non-empty voucher code.
                return !string.IsNullOrEmpty(BaseNativeBookingViewModel.SelectedVoucherCode);
            }
        }

        /// <summary>
        /// A plain flag, separate from IsVoucherCodeApplied. HandleSelectVoucher sets it to true
        /// and HandleVoucherDiscarded sets it to false.
        /// </summary>
        public bool IsCashDiscountVoucherCodeApplied { get; set; }

        #region BookingDetailsVoucherPoints
        /// <summary>
        /// VerifyVoucher returns these markers, and HandleVoucherApply compares against them.
        /// </summary>
        public string VoucherExceed = "voucherExceed";
        /// <summary>
        /// Both markers are public mutable fields, and the comparisons in HandleVoucherApply use
        /// string equality. Changing either value changes what counts as a match.
        /// </summary>
        public string PointExceed = "pointExceed";

        /// <summary>
        /// Matches each span from a '&lt;' to the next '&gt;', so "&lt;b&gt;Hi&lt;/b&gt;" becomes
        /// "Hi". Only GetVoucherDetailsAsync uses it, and only on the description.
        /// </summary>
        Regex _htmlRegx = new Regex("<[^>]*>");

        #endregion
        /// <summary>
        /// Get Instance of NativeBookingVoucherViewModel
        /// </summary>
        /// <returns>The instance.</returns>
        public static NativeBookingVoucherViewModel GetInstance(LoginType LoginType, LangNativeBooking Language, string UserCurrency, IBookingService Service)
        {
            // Only the first call creates the object. Later calls overwrite the dependencies on
            // that same object, so the most recent caller's language and service apply to every
            // holder of the instance.
            if (_instance == null)
            {
                _instance = new NativeBookingVoucherViewModel();
            }
            _instance.LoginType = LoginType;
            _instance.Language = Language;
            // A null currency falls back to "CNY".
            _instance.UserCurrency = UserCurrency ?? "CNY";
            _instance.Service = Service;
            return _instance;

        }
        #region API Methods
        /// <summary>
        /// Returns true only when the service answers with success. An offline device returns false
        /// at once and leaves the list and the busy flag untouched.
        /// </summary>
        public async Task<bool> ListOfRedeemableVoucherAsync()
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                // The finally block resets the busy flag on every path after this point, including
                // a thrown exception.
                BaseNativeBookingViewModel.IsBusy = true;
                var request = new ListRedeemableVoucherRequest();
                // Without a signed-in profile, an empty member ID is sent rather than null.
                request.MemberId = BaseNativeBookingViewModel.User?.profile?.memberId ?? string.Empty;
                request.Currency = BaseNativeBookingViewModel.PropertyCurrencyCode;
                request.PrefCurrency = UserCurrency;
                request.PropertyCode = BaseNativeBookingViewModel.SelectedPropertyCode;
                request.Token = BaseNativeBookingViewModel.User?.token;
                request.TotalReservationAmount = BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble();
                // One reservation is counted for each entry in the selected-rooms collection. The
                // same collection drives the per-room loop below.
                request.NoOfReservations = BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count;
                // No code is sent. The request describes only the booking so the service can
                // return matching vouchers.
                request.VoucherCode = string.Empty;
                request.AmountDue = BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble();
                request.TransactionType = "Booking";
                // A null promotion code is sent as an empty string.
                request.PromotionCode = BaseNativeBookingViewModel.SelectedPromotionCode ?? string.Empty;
                // An unset date (DateTime.MinValue) is sent as today. Dates always go out as
                // yyyy-MM-dd, whatever the current culture.
                request.CheckInDate = (BaseNativeBookingViewModel.CheckInDate == DateTime.MinValue) ? DateTime.Now.Date.ToString("yyyy-MM-dd") : BaseNativeBookingViewModel.CheckInDate.ToString("yyyy-MM-dd");
                request.CheckOutDate = (BaseNativeBookingViewModel.CheckOutDate == DateTime.MinValue) ? DateTime.Now.Date.ToString("yyyy-MM-dd") : BaseNativeBookingViewModel.CheckOutDate.ToString("yyyy-MM-dd");

                // Exactly one ReservationIDs entry is added per selected-room entry, in the
                // collection's enumeration order.
                request.ReservationIDs = new List<ReservationIDs>();

                foreach (var room in BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList)
                {
                    // Both totals start at zero for each room, so every reservation entry carries
                    // only that room's own add-ons.
                    double TotalTax = 0;
                    double AddOnsTotal = 0;
                    if (room.Value.AddOnList != null)
                    {
                        // Add-ons that are not marked selected add nothing to either total.
                        var addOns = room.Value.AddOnList.Where(AddOn => AddOn.IsAddOnSelected);

                        // Decides whether transfer prices are taken as whole numbers. It depends
                        // only on the property currency, so it is the same for every add-on of the
                        // room.
                        var IsLongCurrency = CommonUtility.IsLongCurrency(BaseNativeBookingViewModel.PropertyCurrencyCode);

                        foreach (var addOn in addOns)
                        {
                            if (addOn.AirportTransfer != null)
                            {
                                if (addOn.AirportTransfer?.Count > 0)
                                {
                                    foreach (var transferGroup in addOn.AirportTransfer)
                                    {
                                        // Each transfer group contributes at most its first
                                        // selected transfer. Groups with no selection add nothing.
                                        // Two groups, one of them with a selected transfer at
                                        // price 80 and tax 8, add 80 to AddOnsTotal and 8 to
                                        // TotalTax.
                                        if (transferGroup.Value.FirstOrDefault(item => item.IsAirportTranferSelected) != null)
                                        {
                                            var selectedTransfer = transferGroup.Value.FirstOrDefault(item => item.IsAirportTranferSelected);
                                            // Transfer tax is always added as a decimal, even when
                                            // the price is rounded to an integer for long
                                            // currencies.
                                            TotalTax += selectedTransfer.TotalTaxAmount.ToDouble();
                                            // For long currencies the transfer price goes through
                                            // Convert.ToInt32 and is added as a whole number.
                                            // Other currencies keep the decimal value.
                                            AddOnsTotal += IsLongCurrency == true ? Convert.ToInt32(selectedTransfer.TotalPriceBeforeTax) : selectedTransfer.TotalPriceBeforeTax.ToDouble();
                                        }
                                    }
                                    // Once an add-on has transfer groups, only the selected
                                    // transfer prices are counted. The continue skips the per-stay
                                    // and per-person pricing below, so that price is not added a
                                    // second time. An empty transfer dictionary falls through to
                                    // the normal pricing.
                                    continue;
                                }
                            }
                            // Per-stay and per-night add-ons use their totals once, with no head
                            // count. An adult total of 100 and a child total of 40 add 140, and
                            // their two tax totals are summed the same way.
                            if (addOn.PricingType == AddOnsPricingType.PerStay || addOn.PricingType == AddOnsPricingType.PerNight)
                            {
                                AddOnsTotal += addOn.TotalPriceBeforeTax.ToDouble() + addOn.TotalChildPriceBeforeTax.ToDouble();
                                TotalTax += addOn.TotalTaxAmount.ToDouble() + addOn.TotalChildTaxAmount.ToDouble();
                            }
                            else
                            {
                                // Per-person add-ons multiply each price by its head count. An
                                // adult price of 50 for 2 adults plus a child price of 20 for 1
                                // child gives 120, with tax worked out the same way.
                                AddOnsTotal += addOn.TotalPriceBeforeTax.ToDouble() * addOn.SelectedAdultsCount + addOn.TotalChildPriceBeforeTax.ToDouble() * addOn.SelectedChildsCount;
                                TotalTax += addOn.TotalTaxAmount.ToDouble() * addOn.SelectedAdultsCount + addOn.TotalChildTaxAmount.ToDouble() * addOn.SelectedChildsCount;
                            }

                        }
                    }
                    // In the list request, add-on tax is folded into the AddOns figure, while
                    // Taxes carries only the room's own tax.
                    AddOnsTotal += TotalTax;

                    // PmsId and ConfirmationNumber are sent empty. Accomm carries the room's stay
                    // rate as stored, and the numbers are written with the invariant culture so
                    // the decimal separator is always a dot.
                    request.ReservationIDs.Add(new ReservationIDs()
                    {
                        PmsId = string.Empty,
                        ConfirmationNumber = string.Empty,
                        Accomm = room.Value.TotalStayRate,
                        Taxes = room.Value.TotalTax.ToString(CultureInfo.InvariantCulture),
                        AddOns = AddOnsTotal.ToString(CultureInfo.InvariantCulture),
                        RatePlanIdentifier = room.Value.RatePlanIdentifier
                    });
                }

                var response = await Service.ListVouchersAynsc(request);
                // A null or failed response leaves LstRedeemVoucher as it was, and the method
                // returns false.
                if (response != null && response.IsSuccess)
                {
                    // Deserialization errors go to the booking model's handler instead of being
                    // thrown, so a partly readable payload can still yield vouchers.
                    var voucherResult = JsonConvert.DeserializeObject<ListRedeemableVoucherResponse>(response.ResponseMessage, new JsonSerializerSettings { Error = BaseNativeBookingViewModel.HandleDeserializationError });
                    // Only cash and discount vouchers survive ProcessRedeemVoucherList. A response
                    // with no vouchers leaves an empty list, never null, so the screen can bind to
                    // it directly.
                    LstRedeemVoucher = (voucherResult?.Vouchers?.Count > 0) ? ProcessRedeemVoucherList(voucherResult.Vouchers) : new List<RedeemVoucher>();
                    isSuccess = true;
                }

                return isSuccess;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as false. The finally block still clears the
                // busy flag.
                CommonUtility.ReportLog(ex, "ListOfRedeemableVoucherAsync");
                return isSuccess;
            }
            finally
            {
                BaseNativeBookingViewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Three outcomes reach the caller: the filled voucher, the input voucher unchanged
        /// (offline or after an exception), or null from ProcessError when the service gives no
        /// usable details.
        /// </summary>
        public async Task<VoucherModal> GetVoucherDetailsAsync(VoucherModal voucher, string programCode = null)
        {
            try
            {
                // This return is inside the try, so the finally block still sets IsBusy to false
                // even though it was never set to true.
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return voucher;
                }
                BaseNativeBookingViewModel.IsBusy = true;
                // A non-empty programCode overrides the voucher's own programme code. With a null
                // voucher and no programCode, reading the voucher's code throws and the catch
                // returns null.
                var request = new VoucherDetailRequest
                {
                    Token = BaseNativeBookingViewModel.User?.token,
                    MemberId = BaseNativeBookingViewModel.User?.profile?.memberId,
                    VoucherProgrammeCode = string.IsNullOrEmpty(programCode) ? voucher.VoucherProgrammeCode : programCode
                };
                var response = await Service?.GetVoucherDetailsAsync(request);
                if (response.IsSuccess)
                {
                    // Unlike the other calls, this one passes no error handler. Malformed JSON
                    // throws and ends in the catch, which returns the input voucher.
                    var voucherResult = JsonConvert.DeserializeObject<VoucherDetailResponse>(response.ResponseMessage);
                    // A payload with no ErrorCode is the success case. Any error code skips the
                    // mapping and falls through to ProcessError, which returns null.
                    if (voucherResult?.ErrorCode == null)
                    {
                        if (voucherResult != null)
                        {
                            if (voucher == null)
                            {
                                // A null input voucher is replaced by a new, empty model that the
                                // response then fills.
                                voucher = new VoucherModal();
                            }

                            if (voucherResult.Content?.LstVoucherTabs?.Count > 0)
                            {
                                // Tab "1" supplies the description and tab "4" the terms. If
                                // either tab is missing, First throws, and the catch returns the
                                // voucher exactly as it was passed in.
                                voucher.description = voucherResult.Content?.LstVoucherTabs.First(f => f.TabID == "1").Description
                                .Replace("<p>", "\n");
                                voucher.termsAndConditions = voucherResult.Content?.LstVoucherTabs.First(f => f.TabID == "4").Description
                                   .Replace("<p>", "\n");
                            }

                            // Participating properties and the thumbnail are copied only when
                            // present. Otherwise whatever the input voucher already held is kept.
                            if (voucherResult.Content.LstParticipatingProperties != null)
                            {
                                voucher.LstParticipatingProperties = voucherResult.Content.LstParticipatingProperties;
                            }

                            if(voucherResult.Content?.VoucherDetails?.ImageThumbnail != null)
                            {
                                voucher.imageUrl = voucherResult.Content?.VoucherDetails?.ImageThumbnail;
                            }

                            // Entities are decoded before the terms are wrapped in an HTML page
                            // for display with a fixed, non-zoomable viewport.
                            voucher.termsAndConditions = voucher.termsAndConditions?.Replace("&quot;", "\"")
                            .Replace("&amp;", "&")
                            .Replace("&gt;", ">")
                            .Replace("&lt;", "<");
                            voucher.termsAndConditions = "<html>\r\n<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' ></head>\r\n<body>"
                             + voucher.termsAndConditions + "</body </html>";
                            // All tags are stripped from the description so it shows as plain
                            // text. A null description makes Regex.Replace throw, which lands in
                            // the catch.
                            voucher.description = _htmlRegx.Replace(voucher.description, "")
                            .Replace("&nbsp;", "");
                            // After wrapping, the terms are never empty, so in practice only the
                            // description decides between returning the voucher and returning
                            // null.
                            if (!string.IsNullOrEmpty(voucher.termsAndConditions) && !string.IsNullOrEmpty(voucher.description))
                            {
                                // Both texts must be non-empty for the voucher to be returned.
                                // Otherwise control reaches ProcessError.
                                return voucher;
                            }

                        }
                    }
                }
                // Callers get null when the service answers without usable details. They get the
                // original voucher back when offline or when an exception occurs.
                return ProcessError();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetVoucherDetailsAsync");
                return voucher;
            }
            finally
            {
                BaseNativeBookingViewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Returns the participating property offers for a voucher, or null when offline, when no
        /// URL can be built, when nothing comes back, or on an exception.
        /// </summary>
        public async Task<List<PropertyOffer>> HandleParticipateclick(VoucherModal voucherModal)
        {
            try
            {
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return null;
                }
                BaseNativeBookingViewModel.IsBusy = true;
                // Newer voucher types carry their participating properties inline. Other types
                // fetch the list from the web endpoint built by GetParticipateUrl.
                if (IsNewVoucherTypeDetails(voucherModal))
                {
                    // The inline property list is converted by the shared in-stay service manager.
                    // No network request is made on this path.
                    var offers = InStayServiceManager.GetInstance().ConvertToParticipateList(voucherModal.LstParticipatingProperties);
                    return offers.OfferProperties;
                }
                else
                {
                    // An empty result from GetParticipateUrl means the voucher has no programme
                    // code.
                    var participateUrl = GetParticipateUrl(voucherModal);
                    if (String.IsNullOrEmpty(participateUrl))
                    {
                        return null;
                    }
                    // A plain GET to the built URL. The raw response string is deserialized below
                    // into the participate model.
                    var responseString = await APIHelper.GetInstance().RestService.GetVoucherParticipateList(participateUrl);
                    if (responseString != null)
                    {
                        var participateResult = JsonConvert.DeserializeObject<Models.Output.Participate>(responseString);
                        var offers = InStayServiceManager.GetInstance().ConvertToParticipateList(participateResult?.ParticipatingProperties);
                        // The busy flag is cleared here as soon as the response is processed. The
                        // finally block clears it again on every path.
                        BaseNativeBookingViewModel.IsBusy = false;
                        if (offers != null)
                        {
                            return offers.OfferProperties;
                        }
                    }
                    // Reached when the request returned nothing or the conversion produced no
                    // offers.
                    return null;
                }
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "HandleParticipateclick");
                return null;
            }
            finally
            {
                BaseNativeBookingViewModel.IsBusy = false;
            }
        }
        /// <summary>
        /// Builds the full participating-properties URL by placing the programme code and the
        /// user's language into fixed placeholders. The programme code is inserted exactly as
        /// given.
        /// </summary>
        private string GetParticipateUrl(VoucherModal voucherModal)
        {
            // With no programme code there is no URL, and the caller returns null without making a
            // request.
            if (string.IsNullOrEmpty(voucherModal.VoucherProgrammeCode))
            {
                return string.Empty;
            }
            StringBuilder urlBuilder = new StringBuilder();
            // The language code is lowercased before it goes into the query string.
            var baseUrl = "/apis/brand/voucher/bookable-properties.json?programmeCode=##code##&lang=##language##".Replace("##code##", voucherModal.VoucherProgrammeCode).Replace("##language##", BaseNativeBookingViewModel.UserLanguage.ToLower());
            urlBuilder.Append("https://www.hotel-stays.example");
            urlBuilder.Append(baseUrl);
            return urlBuilder.ToString();
        }
        /// <summary>
        /// Validates a typed code. Outside the redeem journey, only the member, code and token are
        /// sent. Inside it, the full booking and a per-room price breakdown are sent as well. The
        /// result is null when offline or when nothing could be read.
        /// </summary>
        public async Task<RedeemVoucher> ValidateRedeemableVoucherAsync(string voucherCode, bool IsRedeeemVoucherJourney = false)
        {
            RedeemVoucher voucherResult = null;

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return voucherResult;
            }
            try
            {
                BaseNativeBookingViewModel.IsBusy = true;
                var request = new ValidateVoucherRequest();
                request.MemberId = BaseNativeBookingViewModel.User?.profile?.memberId ?? string.Empty;
                // The redeem-journey flag is sent to the service and also decides below whether
                // the returned voucher becomes the selection.
                request.RedeemJourney = IsRedeeemVoucherJourney;
                // Spaces are removed only for the request. The code the user typed is put back on
                // the result further down.
                request.VoucherCode = voucherCode.Replace(" ", "");
                request.Token = BaseNativeBookingViewModel.User?.token;
                if (IsRedeeemVoucherJourney)
                {
                    request.Currency = BaseNativeBookingViewModel.PropertyCurrencyCode;
                    request.PrefCurrency = UserCurrency;
                    request.PropertyCode = BaseNativeBookingViewModel.SelectedPropertyCode;
                    request.TotalReservationAmount = BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble();
                    request.AmountDue = BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble();
                    request.NoOfReservations = BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count;
                    request.TransactionType = "Booking";
                    // Only the validate request sends BookingJourney and the room and adult
                    // counts, in addition to the fields the list request shares.
                    request.BookingJourney = true;
                    request.NoOfRooms = BaseNativeBookingViewModel.SelectedNoOfRooms;
                    request.NoOfadults = BaseNativeBookingViewModel.SelectedNoOfAdults;
                    request.CheckInDate = (BaseNativeBookingViewModel.CheckInDate == DateTime.MinValue) ? DateTime.Now.Date.ToString("yyyy-MM-dd") : BaseNativeBookingViewModel.CheckInDate.ToString("yyyy-MM-dd");
                    request.CheckOutDate = (BaseNativeBookingViewModel.CheckOutDate == DateTime.MinValue) ? DateTime.Now.Date.ToString("yyyy-MM-dd") : BaseNativeBookingViewModel.CheckOutDate.ToString("yyyy-MM-dd");

                    request.ReservationIDs = new List<ReservationIDs>();

                    foreach (var room in BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList)
                    {
                        // Add-on totals are built exactly as in the list request, including the
                        // whole-number rule for long-currency transfers and the skip after
                        // transfer groups.
                        double TotalTax = 0;
                        double AddOnsTotal = 0;
                        if (room.Value.AddOnList != null)
                        {
                            var addOns = room.Value.AddOnList.Where(AddOn => AddOn.IsAddOnSelected);

                            var IsLongCurrency = CommonUtility.IsLongCurrency(BaseNativeBookingViewModel.PropertyCurrencyCode);

                            foreach (var addOn in addOns)
                            {
                                if (addOn.AirportTransfer != null)
                                {
                                    if (addOn.AirportTransfer?.Count > 0)
                                    {
                                        foreach (var transferGroup in addOn.AirportTransfer)
                                        {
                                            if (transferGroup.Value.FirstOrDefault(item => item.IsAirportTranferSelected) != null)
                                            {
                                                var selectedTransfer = transferGroup.Value.FirstOrDefault(item => item.IsAirportTranferSelected);
                                                TotalTax += selectedTransfer.TotalTaxAmount.ToDouble();
                                                AddOnsTotal += IsLongCurrency == true ? Convert.ToInt32(selectedTransfer.TotalPriceBeforeTax) : selectedTransfer.TotalPriceBeforeTax.ToDouble();
                                            }
                                        }
                                        continue;
                                    }
                                }

                                if (addOn.PricingType == AddOnsPricingType.PerStay || addOn.PricingType == AddOnsPricingType.PerNight)
                                {
                                    AddOnsTotal += addOn.TotalPriceBeforeTax.ToDouble() + addOn.TotalChildPriceBeforeTax.ToDouble();
                                    TotalTax += addOn.TotalTaxAmount.ToDouble() + addOn.TotalChildTaxAmount.ToDouble();
                                }
                                else
                                {
                                    AddOnsTotal += addOn.TotalPriceBeforeTax.ToDouble() * addOn.SelectedAdultsCount + addOn.TotalChildPriceBeforeTax.ToDouble() * addOn.SelectedChildsCount;
                                    TotalTax += addOn.TotalTaxAmount.ToDouble() * addOn.SelectedAdultsCount + addOn.TotalChildTaxAmount.ToDouble() * addOn.SelectedChildsCount;
                                }

                            }
                        }
                        // In the validate request, add-on tax is summed with the room tax into
                        // Taxes, and AddOns carries only the pre-tax add-on price.
                        TotalTax += room.Value.TotalTax.ToDouble();

                        // Unlike the list request, each entry here also carries the room's
                        // RatePlanTemplate.
                        request.ReservationIDs.Add(new ReservationIDs()
                        {
                            PmsId = string.Empty,
                            ConfirmationNumber = string.Empty,
                            Accomm = room.Value.TotalStayRate,
                            Taxes = TotalTax.ToString(CultureInfo.InvariantCulture),
                            AddOns = AddOnsTotal.ToString(CultureInfo.InvariantCulture),
                            RatePlanTemplate = room.Value.RatePlanTemplate,
                            RatePlanIdentifier = room.Value.RatePlanIdentifier
                        });
                    }
                }
                var response = await Service.ValidateVouchersAynsc(request);
                if (response != null && response.IsSuccess)
                {
                    // The success payload is read directly as a voucher. Fields that fail to map
                    // go to the booking model's error handler instead of being thrown.
                    voucherResult = JsonConvert.DeserializeObject<RedeemVoucher>(response.ResponseMessage, new JsonSerializerSettings { Error = BaseNativeBookingViewModel.HandleDeserializationError });
                    // The apartment limit is refreshed after every successful validation, whatever
                    // the journey.
                    BaseNativeBookingViewModel.ApartmentInfoModel.SetMaxNoOfApartment();
                    if (IsRedeeemVoucherJourney)
                    {
                        // Eligibility is worked out again locally from the returned voucher. Only
                        // an eligible voucher becomes the selection and triggers a refresh of
                        // redeemable points.
                        voucherResult.IsEligible = IsVoucherEligible(voucherResult);
                        // An ineligible voucher is still returned, with IsEligible false, so the
                        // caller can show why it cannot be used. The current selection stays as it
                        // was.
                        if (voucherResult.IsEligible)
                        {
                            SelectedVoucher = voucherResult;
                            BaseNativeBookingViewModel.GetRedeemablePoints();
                        }
                    }
                }
                else
                {
                    // The error body is read into the same voucher type, so error codes, status
                    // and member ID can be checked by InvalidVoucherError.
                    voucherResult = JsonConvert.DeserializeObject<RedeemVoucher>(response.ErrorMessage, new JsonSerializerSettings { Error = BaseNativeBookingViewModel.HandleDeserializationError });
                    // Known error codes, an invalid or expired status, or a voucher owned by
                    // another member all get the "no longer valid" message.
                    if (InvalidVoucherError(voucherResult))
                    {
                        // Only matched invalid cases get this flag and message. Other error bodies
                        // come back without them.
                        voucherResult.IsVocherError = true;
                        voucherResult.VocherErrorMsg = Language.NB_Property_Result_voucher_voucher_no_longer_valid;
                    }
                }

                if (voucherResult != null)
                {
                    // The code is restored to the text as entered, spaces included.
                    voucherResult.VoucherCode = voucherCode;
                }

                return voucherResult;
            }
            catch (Exception ex)
            {
                // An exception returns whatever voucherResult held at that point, which is either
                // null or the partly processed object.
                CommonUtility.ReportLog(ex, "ValidateRedeemableVoucherAsync");
                return voucherResult;
            }
            finally
            {
                BaseNativeBookingViewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Wraps the text in a voucher that holds only the code. No spaces are removed here, unlike
        /// in validation.
        /// </summary>
        public async Task<bool> LinkRedeemableVoucherAsync(string text)
        {
            var voucher = new RedeemVoucher()
            {
                VoucherCode = text
            };
            // Linking from plain text never uses the redeem journey, so no reservation figures are
            // sent.
            return await LinkRedeemableVoucherAsync(voucher);
        }
        /// <summary>
        /// Adds a voucher to the member's account. Returns true only on a successful response,
        /// which also replaces LstRedeemVoucher.
        /// </summary>
        public async Task<bool> LinkRedeemableVoucherAsync(RedeemVoucher voucher, bool IsRedeeemVoucherJourney = false)
        {
            bool isSuccess = false;

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                BaseNativeBookingViewModel.IsBusy = true;
                var request = new LinkVoucherRequest();
                request.MemberId = BaseNativeBookingViewModel.User?.profile?.memberId ?? string.Empty;
                // A null voucher sends a null code instead of throwing.
                request.VoucherCode = voucher?.VoucherCode;
                request.RedeemJourney = IsRedeeemVoucherJourney;
                request.Token = BaseNativeBookingViewModel.User?.token;
                // The list is created on every path, so a call outside the redeem journey sends an
                // empty reservation list rather than null.
                request.ReservationIDs = new List<ReservationIDs>();
                if (IsRedeeemVoucherJourney)
                {
                    request.TransactionType = "Booking";
                    request.Currency = BaseNativeBookingViewModel.PropertyCurrencyCode;
                    request.PrefCurrency = UserCurrency;
                    request.PropertyCode = BaseNativeBookingViewModel.SelectedPropertyCode;
                    request.TotalReservationAmount = BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble();
                    request.AmountDue = BaseNativeBookingViewModel.PaymentInfoModel.TotalPropertyCurrencyAmount.ToDouble();
                    request.NoOfReservations = BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count;
                    // Empty and null promotion codes are both sent as an empty string.
                    request.PromotionCode = string.IsNullOrEmpty(BaseNativeBookingViewModel.SelectedPromotionCode) ? string.Empty : BaseNativeBookingViewModel.SelectedPromotionCode;
                    request.CheckInDate = (BaseNativeBookingViewModel.CheckInDate == DateTime.MinValue) ? DateTime.Now.Date.ToString("yyyy-MM-dd") : BaseNativeBookingViewModel.CheckInDate.ToString("yyyy-MM-dd");
                    request.CheckOutDate = (BaseNativeBookingViewModel.CheckOutDate == DateTime.MinValue) ? DateTime.Now.Date.ToString("yyyy-MM-dd") : BaseNativeBookingViewModel.CheckOutDate.ToString("yyyy-MM-dd");

                    // The per-room breakdown repeats the validate request's rules, including
                    // RatePlanTemplate and the summing of room tax with add-on tax.
                    foreach (var room in BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList)
                    {
                        double TotalTax = 0;
                        double AddOnsTotal = 0;
                        if (room.Value.AddOnList != null)
                        {
                            var addOns = room.Value.AddOnList.Where(AddOn => AddOn.IsAddOnSelected);

                            var IsLongCurrency = CommonUtility.IsLongCurrency(BaseNativeBookingViewModel.PropertyCurrencyCode);

                            foreach (var addOn in addOns)
                            {
                                if (addOn.AirportTransfer != null)
                                {
                                    if (addOn.AirportTransfer?.Count > 0)
                                    {
                                        foreach (var transferGroup in addOn.AirportTransfer)
                                        {
                                            if (transferGroup.Value.FirstOrDefault(item => item.IsAirportTranferSelected) != null)
                                            {
                                                var selectedTransfer = transferGroup.Value.FirstOrDefault(item => item.IsAirportTranferSelected);
                                                TotalTax += selectedTransfer.TotalTaxAmount.ToDouble();
                                                AddOnsTotal += IsLongCurrency == true ? Convert.ToInt32(selectedTransfer.TotalPriceBeforeTax) : selectedTransfer.TotalPriceBeforeTax.ToDouble();
                                            }
                                        }
                                        continue;
                                    }
                                }
                                if (addOn.PricingType == AddOnsPricingType.PerStay || addOn.PricingType == AddOnsPricingType.PerNight)
                                {
                                    AddOnsTotal += addOn.TotalPriceBeforeTax.ToDouble() + addOn.TotalChildPriceBeforeTax.ToDouble();
                                    TotalTax += addOn.TotalTaxAmount.ToDouble() + addOn.TotalChildTaxAmount.ToDouble();
                                }
                                else
                                {
                                    AddOnsTotal += addOn.TotalPriceBeforeTax.ToDouble() * addOn.SelectedAdultsCount + addOn.TotalChildPriceBeforeTax.ToDouble() * addOn.SelectedChildsCount;
                                    TotalTax += addOn.TotalTaxAmount.ToDouble() * addOn.SelectedAdultsCount + addOn.TotalChildTaxAmount.ToDouble() * addOn.SelectedChildsCount;
                                }
                            }
                        }
                        // This matches the validate request: Taxes holds room tax plus add-on tax,
                        // and AddOns stays pre-tax.
                        TotalTax += room.Value.TotalTax.ToDouble();

                        request.ReservationIDs.Add(new ReservationIDs()
                        {
                            PmsId = string.Empty,
                            ConfirmationNumber = string.Empty,
                            Accomm = room.Value.TotalStayRate,
                            Taxes = TotalTax.ToString(CultureInfo.InvariantCulture),
                            AddOns = AddOnsTotal.ToString(CultureInfo.InvariantCulture),
                            RatePlanTemplate = room.Value.RatePlanTemplate,
                            RatePlanIdentifier = room.Value.RatePlanIdentifier
                        });
                    }
                }
                // A null response skips the success branch. Reading ErrorMessage in the else
                // branch then throws, and the catch returns false.
                var response = await Service.LinkVouchersAynsc(request);
                if (response != null && response.IsSuccess)
                {
                    var voucherResult = JsonConvert.DeserializeObject<LinkVoucherResponse>(response.ResponseMessage, new JsonSerializerSettings { Error = BaseNativeBookingViewModel.HandleDeserializationError });
                    isSuccess = true;
                    // A successful link replaces the whole voucher list with the processed list
                    // from the response.
                    LstRedeemVoucher = (voucherResult?.Vouchers?.Count > 0) ? ProcessRedeemVoucherList(voucherResult.Vouchers) : new List<RedeemVoucher>();
                }
                else
                {
                    if (IsRedeeemVoucherJourney)
                    {
                        // A failed link during the redeem journey clears the current selection, so
                        // no unlinked voucher stays applied.
                        SelectedVoucher = null;
                    }
                    var result = JsonConvert.DeserializeObject<LinkVoucherResponse>(response.ErrorMessage, new JsonSerializerSettings { Error = BaseNativeBookingViewModel.HandleDeserializationError });
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and reported as failure. The selection and list are
                // untouched unless the service had already answered.
                CommonUtility.ReportLog(ex, "LinkRedeemableVoucherAsync");
                return isSuccess;
            }
            finally
            {
                BaseNativeBookingViewModel.IsBusy = false;
            }
        }

        #endregion
        #region Voucher Methods
        /// <summary>
        /// Decides whether a voucher can be applied to the current booking. The checks are:
        /// selected rooms exist, an active status, a cash or discount category, DisplayVoucher set,
        /// minimum spend strictly below the redeemable charges, and the card-BIN promo check.
        /// </summary>
        public bool IsVoucherEligible(RedeemVoucher voucher)
        {
            var isCashOrDiscountVoucher = IsCashOrDiscountVoucher(voucher?.Category);
            var isVoucherActive = true;
            //Add checks for category type
            if (voucher.Status == null || voucher.Status.ToLower() == "active" || voucher.Status.ToLower() == "valid")
            {
                isVoucherActive = true;
            }
            else
            {
                isVoucherActive = false;
            }

            // Eligibility needs at least one selected room, an active status, a cash or discount
            // category, and DisplayVoucher set. Package, free-stay and rate vouchers always come
            // back false from here.
            if (BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count > 0 && isVoucherActive && isCashOrDiscountVoucher && voucher.DisplayVoucher
                && !string.IsNullOrEmpty(voucher.Category))
            {
                // Because IsCashOrDiscountVoucher compares exactly, only lowercase categories pass
                // the outer test, even though these comparisons ignore case.
                if (voucher.Category.Equals("cash", StringComparison.OrdinalIgnoreCase))
                {
                    // The minimum spend must be strictly below the redeemable charges. With
                    // MinSpent 200 and charges of 200 the voucher is not eligible; charges of
                    // 200.01 make it eligible, as long as the card-BIN promo check also passes.
                    return (voucher.MinSpent < BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble()) && IsInElligibleVoucherAfterCcbinPromo(voucher);
                }
                else if (voucher.Category.Equals("discount", StringComparison.OrdinalIgnoreCase) || voucher.Category.Equals("discount_room", StringComparison.OrdinalIgnoreCase)
                    || voucher.Category.Equals("discount_total", StringComparison.OrdinalIgnoreCase))
                {
                    // Discount categories use the same strict minimum-spend rule as cash vouchers.
                    // The discount percentage and cap play no part in eligibility.
                    return (voucher.MinSpent < BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble()) && IsInElligibleVoucherAfterCcbinPromo(voucher);
                }
            }
            return false;
        }

        /// <summary>
        /// Method to check ccbin promo and its matching with applied voucher
        /// </summary>
        /// <returns><c>true</c>, if in elligible voucher after ccbin promo was ised, <c>false</c> otherwise.</returns>
        /// <param name="reedemVoucher">Voucher.</param>
        private bool IsInElligibleVoucherAfterCcbinPromo(RedeemVoucher reedemVoucher)
        {
            // The only ineligible case is this: a promo code is applied, the first property in the
            // search result has a card-BIN list, and the voucher names a card type. Every other
            // combination returns true.
            if (BaseNativeBookingViewModel.IsPromoCodeApplied)
            {
                // Only the first property in the search result decides whether card-BIN rules
                // apply. Other properties are not looked at.
                if (BaseNativeBookingViewModel.ApartmentInfoModel.BookingSearchResultResponse.PropertyList?.FirstOrDefault()?.CCbinsupportedCardList != null)
                {
                    if (reedemVoucher?.CCbinsupportedCardList != null)
                    {
                        if (!string.IsNullOrEmpty(reedemVoucher.CCbinsupportedCardList?.CardType))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // When no card-BIN list is present on that property, any voucher passes,
                    // whatever card type it names.
                    return true;
                }
            }
            return true;
        }
        private List<RedeemVoucher> ProcessRedeemVoucherList(List<RedeemVoucher> redeemVouchers)
        {
            // The list keeps only cash and discount categories. It is ordered by StatusFilter,
            // then expiry date, then title, falling back to the English title when the title is
            // null.
            return redeemVouchers.Where(f => f.Category == "discount" || f.Category == "cash" ||
                                         f.Category == "discount_room" || f.Category == "discount_total")
                .Select(voucher =>
                {
                    // Each voucher object from the response is changed in place. Eligibility,
                    // dates, subtitle and error text all reflect the booking state at the moment
                    // the list is processed.
                    voucher.IsEligible = IsVoucherEligible(voucher);
                    voucher.DisplayDate = GetDisplayExpiryDate(voucher);
                    voucher.DisplayIssueDate = GetIssuanceDate(voucher);
                    voucher.SubTitle = GetSubTitle(voucher);
                    if (!voucher.IsEligible)
                    {
                        // An error message is attached only to ineligible vouchers, so an eligible
                        // voucher keeps whatever message it already had.
                        voucher.VocherErrorMsg = HandleSelectVoucherError(voucher);
                    }
                    return voucher;
                })
                .OrderBy(st => st.StatusFilter).ThenBy(ob => CommonUtility.GetDateFromString(ob.ExpiryDate)).ThenBy(nm => nm.VoucherTitle ?? nm.VoucherEnTitle).ToList();
        }

        /// <summary>
        /// Applies a voucher only when IsVoucherEligible passes. An ineligible voucher returns
        /// false without touching the selection, the code or the journey type.
        /// </summary>
        public bool HandleSelectVoucher(RedeemVoucher voucher)
        {
            if (IsVoucherEligible(voucher))
            {
                SelectedVoucher = voucher;
                // The booking keeps the voucher code separately, and IsVoucherCodeApplied reads it
                // from there.
                BaseNativeBookingViewModel.SelectedVoucherCode = voucher.VoucherCode;
                IsCashDiscountVoucherCodeApplied = true;
                // A booking that started from manage reservation keeps that journey type. Any
                // other journey switches to the voucher journey.
                if (BaseNativeBookingViewModel.NBJourneyType != NativeBookingJourneyType.BookingFromManageReservation)
                {
                    BaseNativeBookingViewModel.NBJourneyType = NativeBookingJourneyType.BookingFromVouchers;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Called with the result of VerifyVoucher. The order is: refresh redeemable points first,
        /// then either clamp the points or refresh the amount-due display.
        /// </summary>
        public void HandleVoucherApply(RedeemVoucher voucher, string voucherCondition)
        {
            BaseNativeBookingViewModel.GetRedeemablePoints();
            // When the slider already reaches or passes the points available to redeem, the points
            // are clamped to that maximum and the amount-due refresh below is skipped.
            if (voucherCondition == PointExceed || voucherCondition == VoucherExceed)
            {
                // The clamp needs a slider value other than the literal string "0". Its numeric
                // value must also be at least the points available to redeem.
                if (BaseNativeBookingViewModel.SliderPointsReedemed != "0" && (BaseNativeBookingViewModel.SliderPointsReedemed.ToDouble() >= (BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem)))
                {
                    CalculateAmountForPointsExceed(BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem);

                    return;
                }
            }
            // With a null voucher and no clamp, only the points refresh above takes effect.
            if (voucher != null)
            {
                // The amount due is recalculated by the booking model, then formatted with the
                // invariant culture and the property currency for display.
                double amountDue = BaseNativeBookingViewModel.CalculateAmountDue();
                BaseNativeBookingViewModel.PaymentInfoModel.AmountDueDisplay = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(amountDue.ToString(CultureInfo.InvariantCulture));
            }
        }

        public void CalculateAmountForPointsExceed(double points)
        {
            // Points are converted to money and rounded to 2 places. For example, 1500 points at a
            // point rate of 0.02 and a conversion rate of 1.5 gives 20.00.
            double amountRedeemed = points * BaseNativeBookingViewModel.PointRate / BaseNativeBookingViewModel.CurrencyConversionRate;
            amountRedeemed = Math.Round(amountRedeemed, 2);
            // The reservation and slider fields store the uncapped amount. Only the displayed
            // redeemed amount is capped at the redeemable charges.
            BaseNativeBookingViewModel.ReservationPointsReedemed = BaseNativeBookingViewModel.SliderPointsReedemed = points.ToString(CultureInfo.InvariantCulture);
            BaseNativeBookingViewModel.ReservationAmountredeemed = BaseNativeBookingViewModel.SliderAmountredeemed = amountRedeemed.ToString(CultureInfo.InvariantCulture);

            // Amount due is worked out after the new point values are stored, so it reflects them.
            double amountDue = BaseNativeBookingViewModel.CalculateAmountDue();
            // The cap applies only to the displayed amount. With a computed 20.00 and redeemable
            // charges of 15, the display shows 15 while the stored amount stays 20.
            amountRedeemed = amountRedeemed > BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble() ? BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble() : amountRedeemed;
            BaseNativeBookingViewModel.PaymentInfoModel.AmountRedeemedDisplay = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(amountRedeemed.ToString(CultureInfo.InvariantCulture));
            BaseNativeBookingViewModel.PaymentInfoModel.AmountDueDisplay = BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(amountDue.ToString(CultureInfo.InvariantCulture));
        }
        /// <summary>
        /// Returns an empty string when the voucher fits. Otherwise it returns one of the two
        /// marker fields, which HandleVoucherApply checks.
        /// </summary>
        public string VerifyVoucher(RedeemVoucher voucher)
        {
            var result = string.Empty;
            // The voucher-exceed check runs first and resets the redeemed amount. The points
            // checks run only when the voucher fits.
            if (voucher.VoucherAmount > BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble())
            {
                // voucher amount should be less than InLieuOfPoint amount to accept the voucher
                result = VoucherExceed;
                BaseNativeBookingViewModel.ResetReedemedAmount(false);
            }
            else if ((BaseNativeBookingViewModel.SliderPointsReedemed != "0" && BaseNativeBookingViewModel.SliderPointsReedemed.ToDouble() > voucher.TotalRedeemablePoints) || BaseNativeBookingViewModel.SliderPointsReedemed.ToDouble() > BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem)
            {
                result = PointExceed;
            }
            return result;
        }

        /// <summary>
        /// Reverses HandleSelectVoucher: it clears the selection, the flag and the booking's
        /// voucher code.
        /// </summary>
        public void HandleVoucherDiscarded()
        {
            SelectedVoucher = null;
            IsCashDiscountVoucherCodeApplied = false;
            BaseNativeBookingViewModel.SelectedVoucherCode = string.Empty;
            if (BaseNativeBookingViewModel.NBJourneyType != NativeBookingJourneyType.BookingFromManageReservation)
            {
                // A manage-reservation booking keeps its journey type. Any other journey returns
                // to Normal.
                BaseNativeBookingViewModel.NBJourneyType = NativeBookingJourneyType.Normal;
            }
        }
        #endregion

        /// <summary>
        /// Builds the one-line description under a voucher. Cash vouchers have two variants and
        /// discount vouchers have four, chosen by whether a minimum spend and a cap are set. Any
        /// other category, or a null voucher, gives an empty string.
        /// </summary>
        public string GetSubTitle(RedeemVoucher voucher)
        {
            var subtitle = string.Empty;
            // The trailing space separates the code from the amount in the final text. It is
            // trimmed off before GetAmountString receives the code.
            var currency = BaseNativeBookingViewModel.PropertyCurrencyCode + " ";
            if (voucher == null)
            {
                return subtitle;
            }
            // Values of zero are shown as a bare "0" without currency formatting. The currency
            // code is added again as a prefix in the format calls below.
            var minSpend = voucher.MinSpent > 0 ? BaseNativeBookingViewModel.GetAmountString(voucher.MinSpent.ToString(CultureInfo.InvariantCulture), currency.Trim()) : "0";
            var capAmount = voucher.MaxDiscountedAmount > 0 ? BaseNativeBookingViewModel.GetAmountString(voucher.MaxDiscountedAmount.ToString(CultureInfo.InvariantCulture), currency.Trim()) : "0";
            var voucherAmount = voucher.VoucherAmount > 0 ? BaseNativeBookingViewModel.GetAmountString(voucher.VoucherAmount.ToString(CultureInfo.InvariantCulture), currency.Trim()) : "0";

            // The category tests here are exact and case-sensitive, matching
            // IsCashOrDiscountVoucher.
            if (voucher.Category == "cash")
            {
                if (voucher.MinSpent > 0)
                {
                    // With currency "SGD", amount 50 and minimum spend 100, both arguments are
                    // "SGD " followed by the formatted amount.
                    subtitle = string.Format(Language.NB_cash_voucher_min_spend_present, currency + voucherAmount, currency + minSpend);
                }
                else
                {
                    subtitle = string.Format(Language.NB_cash_voucher_min_spend_not_present, currency + voucherAmount);
                }
            }
            else if (voucher.Category == "discount" || voucher.Category == "discount_room" || voucher.Category == "discount_total")
            {
                if (voucher.MinSpent > 0 && voucher.MaxDiscountedAmount > 0)
                {
                    subtitle = string.Format(Language.NB_discount_voucher_min_spend_and_cap_amount_present, voucher.DiscountPercentage, currency + minSpend, currency + capAmount);
                }
                else if (voucher.MinSpent > 0)
                {
                    subtitle = string.Format(Language.NB_discount_voucher_min_spend_present_cap_amount_not_present, voucher.DiscountPercentage, currency + minSpend);
                }
                else if (voucher.MinSpent < 1 && voucher.MaxDiscountedAmount > 0)
                {
                    subtitle = string.Format(Language.NB_discount_voucher_min_spend_not_present_cap_amount_present, voucher.DiscountPercentage, currency + capAmount);
                }
                else if (voucher.MinSpent < 1 && voucher.MaxDiscountedAmount < 1)
                {
                    subtitle = string.Format(Language.NB_discount_voucher_min_spend_and_cap_amount_not_present, voucher.DiscountPercentage);
                }
            }
            return subtitle;

        }

        #region API merge changes imported to DALVIREN.core

        public bool IsNewVoucherTypeDetails(VoucherModal voucherModal)
        {
            // Category is lowercased without a null check. A cash, package, free-stay or rate
            // category, or both a percentage and a cap, counts as the newer type.
            return voucherModal.category.ToLower() == "cash" || voucherModal.category.ToLower() == "package" || voucherModal.category.ToLower() == "free-stay" || voucherModal.category.ToLower() == "rate" || (voucherModal.discountPercentage > 0 && voucherModal.maxDiscountedAmount > 0);
        }
        /// <summary>
        /// Always null. GetVoucherDetailsAsync returns it as its failure value.
        /// </summary>
        VoucherModal ProcessError()
        {
            return null;
        }
        /// <summary>
        /// Builds the "valid from" text for a voucher from its issue and expiry dates.
        /// </summary>
        public string GetIssuanceDate(RedeemVoucher voucher)
        {
            var startDate = string.Empty;
            var expirtDate = string.Empty;
            var displayFormat = string.Empty;
            var validFrom = DateTime.MinValue;
            var validTo = DateTime.MinValue;
            // Each culture has its own date format. French, Indonesian and the default all use dd
            // MMM yyyy.
            switch (CommonUtility.CultureInfo.Name)
            {
                case "zh-CN":
                    displayFormat = "yyyy年MMMdd日";
                    break;
                case "ja-JP":
                    displayFormat = "yyyy'年'MM'月'dd'日'";
                    break;
                case "ko-KR":
                    displayFormat = "yyyy'년'MM'월'dd'일'";
                    break;
                case "fr-FR":
                    displayFormat = "dd MMM yyyy";
                    break;
                case "id-ID":
                    displayFormat = "dd MMM yyyy";
                    break;
                default:
                    displayFormat = "dd MMM yyyy";
                    break;
            }
            if (DateTime.TryParse(voucher.IssuedDate, CommonUtility.CultureInfo, System.Globalization.DateTimeStyles.None, out validFrom))
            {
                // Formatting uses the same app culture as parsing, so month names in the MMM
                // patterns appear in that language.
                startDate = validFrom.ToString(displayFormat, CommonUtility.CultureInfo);
            }
            if (DateTime.TryParse(voucher.ExpiryDate, CommonUtility.CultureInfo, System.Globalization.DateTimeStyles.None, out validTo))
            {
                expirtDate = validTo.ToString(displayFormat, CommonUtility.CultureInfo);
            }
            // If either date fails to parse, that side of the range is left blank. Both are parsed
            // with the app culture.
            return Language.NB_Vouchers_Valid_From + startDate + "-" + expirtDate;
        }
        /// <summary>
        /// Builds the "expiring on" text that ProcessRedeemVoucherList stores as DisplayDate.
        /// </summary>
        public string GetDisplayExpiryDate(RedeemVoucher redeemVoucher)
        {
            var displayDate = string.Empty;
            var expiryDate = DateTime.MinValue;
            // An expiry date that cannot be parsed produces an empty display string.
            if (DateTime.TryParse(redeemVoucher.ExpiryDate, CommonUtility.CultureInfo, System.Globalization.DateTimeStyles.None, out expiryDate))
            {
                var displayFormat = string.Empty;
                // The same culture-to-format table as GetIssuanceDate. A culture not listed falls
                // to dd MMM yyyy.
                switch (CommonUtility.CultureInfo.Name)
                {
                    case "zh-CN":
                        displayFormat = "yyyy年MMMdd日";
                        break;
                    case "ja-JP":
                        displayFormat = "yyyy'年'MM'月'dd'日'";
                        break;
                    case "ko-KR":
                        displayFormat = "yyyy'년'MM'월'dd'일'";
                        break;
                    case "fr-FR":
                        displayFormat = "dd MMM yyyy";
                        break;
                    case "id-ID":
                        displayFormat = "dd MMM yyyy";
                        break;
                    default:
                        displayFormat = "dd MMM yyyy";
                        break;
                }
                var formattedDate = expiryDate.ToString(displayFormat, CommonUtility.CultureInfo);
                // The prefix and the date are joined with a single space.
                displayDate = Language.NB_Vouchers_expiring_on + " " + formattedDate;
            }
            return displayDate;
        }
        public RedeemVoucher GetRedeemVoucherObj(VoucherModal voucherModal)
        {
            // Conversion goes through a JSON round trip, so only properties whose JSON names match
            // carry over.
            return JsonConvert.DeserializeObject<RedeemVoucher>(JsonConvert.SerializeObject(voucherModal), new JsonSerializerSettings { Error = BaseNativeBookingViewModel.HandleDeserializationError });
        }

        public bool IsPackageOrSimilarVoucher(string Category)
        {
            bool IsRateCapping = false;
            // Package, free-stay, rate and discount_rate are treated as rate-capping categories.
            // The comparison is case-sensitive.
            if (Category == "package" || Category == "free-stay" || Category == "rate" || Category == "discount_rate")
            {
                IsRateCapping = true;
            }
            return IsRateCapping;
        }
        /// <summary>
        /// Only the exact lowercase names cash, discount, discount_room and discount_total count.
        /// Null, empty and differently cased categories return false. This is the same set that
        /// ProcessRedeemVoucherList keeps.
        /// </summary>
        public bool IsCashOrDiscountVoucher(string Category)
        {
            bool IsCashDiscount = false;
            if (!string.IsNullOrEmpty(Category) && (Category == "cash" || Category == "discount" || Category == "discount_room" || Category == "discount_total"))
            {
                IsCashDiscount = true;
            }
            return IsCashDiscount;
        }

        /// <summary>
        /// Shows a success message with only an OK button and no callback.
        /// </summary>
        public void ShowVoucherRedeemedPrompt()
        {
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.Vouchers_redeemed_success, Language.Vouchers_redeemed_success_message, Language.Go_green_ok);
        }
        /// <summary>
        /// Shows a generic voucher-added message. OkAction runs on the single button.
        /// </summary>
        public void ShowVoucherAddedPopup(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.Redeem_voucher_voucher_added, Language.Buy_vouchers_successfully_added_your_voucher, Language.Go_green_ok, OkAction);
        }

        /// <summary>
        /// Shows two buttons but passes only OkAction, so no cancel callback is supplied here.
        /// </summary>
        public void ShowIneligibleVoucherPopup(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithTwoHandler(Language.NB_Redeem_voucher_ineligible_voucher, Language.NB_Redeem_voucher_this_voucher_is_not_eligible_Desc, Language.NB_Redeem_voucher_add_to_my_voucher, Language.Report_defect_gallery_cancel, OkAction);
        }

        public void ShowInvalidVoucherCodePopup(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.NB_Redeem_voucher_invalid_voucher_code, Language.NB_Redeem_voucher_this_voucher_is_invalid_Desc, Language.Go_green_ok, OkAction);
        }

        /// <summary>
        /// DismissAction is optional and defaults to null.
        /// </summary>
        public void ShowConfirmAddVoucherPopup(Action OkAction, Action DismissAction = null)
        {
            BaseNativeBookingViewModel.ShowMessageWithTwoHandler(Language.NB_Link_Voucher_to_Account_title, Language.NB_Link_Voucher_to_Account_desc, Language.NB_Link_Voucher_to_Account_yes, Language.NB_Link_Voucher_to_Account_no, OkAction, DismissAction);
        }
        /// <summary>
        /// Names the voucher by its English title, or by its code when the title is null. This
        /// overload reports that the voucher was added for a later reservation.
        /// </summary>
        public void ShowVoucherAddedPopup(RedeemVoucher voucher, Action OkAction)
        {
            var voucherNumber = voucher.VoucherEnTitle ?? voucher.VoucherCode;
            var message = string.Format(Language.Redeem_voucher_voucher_added_to_my_voucher_next_reservation, voucherNumber);
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.Redeem_voucher_voucher_added_to_my_voucher, message, Language.Go_green_ok, OkAction);
        }
        /// <summary>
        /// Uses the same title-or-code naming as the added popup, but with the failure title and
        /// message.
        /// </summary>
        public void ShowCannotAddVoucherPopup(RedeemVoucher voucher, Action OkAction)
        {
            var voucherNumber = voucher.VoucherEnTitle ?? voucher.VoucherCode;
            var message = string.Format(Language.Redeem_voucher_voucher_failed_to_added_to_my_voucher_next_reservation, voucherNumber);
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.NB_Redeem_voucher_voucher_cannot_add_to_my_voucher, message, Language.Go_green_ok, OkAction);
        }

        /// <summary>
        /// Shows the popup for a voucher worth more than the redeemable charges, the voucherExceed
        /// case.
        /// </summary>
        public void ShowVoucherExceedPopup(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.NB_Summary_Payment_voucher_value_popup_title, Language.NB_Summary_Payment_voucher_value_popup_description, Language.NB_Summary_Payment_voucher_value_popup_ok, OkAction);
        }
        /// <summary>
        /// Shows the popup for too many points, the pointExceed case. Its button text invites
        /// editing the points.
        /// </summary>
        public void ShowPointExceedPopup(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.NB_Points_Exceeded_total_amount_popup_title, Language.NB_Points_Exceeded_total_amount_popup_description, Language.NB_Points_Exceeded_total_amount_popup_edit_points, OkAction);
        }

        /// <summary>
        /// Shows a one-button notice with OkAction on its button.
        /// </summary>
        public void ShowPopUpForAlNPNBRates(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.NB_Voucher_not_applicable_for_all_NBNP_popup_title, Language.NB_Voucher_not_applicable_for_all_NBNP_popup_description, Language.NB_Voucher_not_applicable_for_all_NBNP_popup_ok, OkAction);
        }
        /// <summary>
        /// Shows a two-button prompt and passes only OkAction.
        /// </summary>
        public void ShowPopUpForNPNBRateSelected(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithTwoHandler(Language.NB_Voucher_not_applicable_on_room_selection_popup_title, Language.NB_Voucher_not_applicable_on_room_selection_popup_description, Language.NB_Voucher_not_applicable_on_room_selection_popup_yes_btn, Language.NB_Voucher_not_applicable_on_room_selection_popup_Select_Other_Rates_btn, OkAction);
        }

        /// <summary>
        /// Shows a one-button notice with OkAction on its button.
        /// </summary>
        public void ShowVoucherNoLongerAvailablePopup(Action OkAction)
        {
            BaseNativeBookingViewModel.ShowMessageWithOneHandler(Language.NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_title, Language.NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_description, Language.NB_Redeem_voucher_rateSpecific_Voucher_no_longer_available_popup_ok, OkAction);
        }
        /// <summary>
        /// Checks a voucher against the selected property and stay dates. It returns the error
        /// screen to show and its message, with None and an empty message when nothing is wrong. A
        /// null voucher also returns None.
        /// </summary>
        public Tuple<NativeBookingErrorScreen, string> ShowErrorMesagesForVouchers(RedeemVoucher redeemVoucher, string SelectedCheckInDate = "", string SelectedCheckOutDate = "", bool IsActionSheet = false)
        {
            try
            {

                var minNights = string.Empty;
                var error_msg = string.Empty;
                var IsVoucherTypePackage = false;
                var checkInDate = DateTime.MinValue;
                var checkOutDate = DateTime.MinValue;
                NativeBookingErrorScreen errorScreen = NativeBookingErrorScreen.None;
                if (redeemVoucher != null)
                {
                    var propertyChecker = redeemVoucher.PropertyCode?.FirstOrDefault(item => item == BaseNativeBookingViewModel.SelectedPropertyCode);
                    // A destination error needs all three: a selected property, a voucher that
                    // does not list it, and a search made by property. A voucher with no property
                    // list also fails the match.
                    if (!string.IsNullOrEmpty(BaseNativeBookingViewModel.SelectedPropertyCode) && propertyChecker == null && BaseNativeBookingViewModel.PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.PropertyDestination)
                    {
                        errorScreen = NativeBookingErrorScreen.DestinationError;
                        error_msg = Language.NB_Search_Confirmation_Voucher_not_applicable_for_destination;
                    }
                    else
                    {
                        // The property's own minimum stay is read only when the voucher sets
                        // neither a minimum nor a fixed night count.
                        var propertyInfo = BaseNativeBookingViewModel.BookingSearchListResponse?.PropertyList?.FirstOrDefault(item => item.PropertyCode == BaseNativeBookingViewModel.SelectedPropertyCode);
                        // A voucher with neither a minimum nor a fixed night count falls back to
                        // the property's minimum stay and is handled like a package.
                        if (redeemVoucher.MinNight <= 0 && redeemVoucher.FixedNight <= 0)
                        {
                            // A missing minimum stay leaves minNights null, so the package checks
                            // below are skipped.
                            minNights = propertyInfo?.MinLengthOfStay;
                            IsVoucherTypePackage = true;
                        }
                        else
                        {
                            // For non-package vouchers the minimum nights take priority. Packages
                            // use the fixed night count.
                            if (redeemVoucher.MinNight > 0 && redeemVoucher?.Category?.ToLower() != "package")
                            {
                                minNights = redeemVoucher.MinNight.ToString();
                            }
                            else if (redeemVoucher.FixedNight > 0)
                            {
                                minNights = redeemVoucher.FixedNight.ToString();
                            }
                        }

                        // Only the first booking configuration is used for the default date
                        // offsets.
                        var bookingConfiguration = BaseNativeBookingViewModel.BookingSearchListResponse?.BookingConfiguration?.FirstOrDefault();

                        // The check-in period is a day offset from today. A period of "2" with no
                        // check-out period gives check-in today plus 2 and check-out today plus 3.
                        var PreviousConfigurationDate = !string.IsNullOrEmpty(bookingConfiguration?.CheckInDatePeriod) ? Convert.ToInt32(bookingConfiguration.CheckInDatePeriod) : 0;
                        // Without a configured check-out period, the stay defaults to one night
                        // after check-in. A check-in period of 0 gives today to tomorrow.
                        var NextConfigurationDate = !string.IsNullOrEmpty(bookingConfiguration?.CheckOutDatePeriod) ? Convert.ToInt32(bookingConfiguration.CheckOutDatePeriod) : PreviousConfigurationDate + 1;   //PreviousConfigurationDate + 1 as the next date should always be one day behind or ahead
                        var currentDate = DateTime.Now.Date;
                        // The window checks apply only when the voucher has both StayFrom and
                        // StayTo. Otherwise the else branch further down checks night counts
                        // alone.
                        if (!string.IsNullOrEmpty(redeemVoucher.StayFrom) && !string.IsNullOrEmpty(redeemVoucher.StayTo))
                        {
                            var VoucherValidTo = BaseNativeBookingViewModel.GetDateTimeFromString(redeemVoucher?.StayTo);
                            var voucherValidFrom = BaseNativeBookingViewModel.GetDateTimeFromString(redeemVoucher?.StayFrom);
                            // With no dates chosen, dates are derived from the voucher window. If
                            // today is already past StayTo, both dates stay at MinValue, the range
                            // check fails, and the stay-period error is shown.
                            if (string.IsNullOrEmpty(SelectedCheckInDate) && string.IsNullOrEmpty(SelectedCheckOutDate))
                            {
                                // In this branch the check-in offset is not applied. Check-out is
                                // the first valid day plus NextConfigurationDate, which is one day
                                // under the defaults.
                                if (currentDate < voucherValidFrom.Date)
                                {
                                    checkInDate = voucherValidFrom.Date;
                                    // When the voucher window has not opened yet, the stay starts
                                    // on its first valid day.
                                    checkOutDate = checkInDate.AddDays(NextConfigurationDate);     //NextConfigurationDate gives the number of days to be added on the booked checkin date
                                }
                                else if (voucherValidFrom.Date <= currentDate && currentDate <= VoucherValidTo.Date)
                                {
                                    checkInDate = currentDate.AddDays(PreviousConfigurationDate);
                                    checkOutDate = currentDate.AddDays(NextConfigurationDate);
                                }
                            }
                            else
                            {
                                // Caller dates must be in yyyy-MM-dd form. If only one is
                                // supplied, this branch still runs and both strings are parsed.
                                checkInDate = BaseNativeBookingViewModel.GetDateTimeFromFormattedString(SelectedCheckInDate, "yyyy-MM-dd");
                                checkOutDate = BaseNativeBookingViewModel.GetDateTimeFromFormattedString(SelectedCheckOutDate, "yyyy-MM-dd");
                            }
                            // Only the date parts are compared. The check-in must be on or after
                            // StayFrom, and the check-out on or before StayTo.
                            if (checkInDate.Date >= voucherValidFrom.Date && checkOutDate.Date <= VoucherValidTo.Date)
                            {
                                if (IsVoucherTypePackage && !string.IsNullOrEmpty(minNights))
                                {
                                    // This compares against the full StayTo value, time of day
                                    // included, and only today is used as the start of the minimum
                                    // stay.
                                    if (currentDate.AddDays(Convert.ToInt32(minNights)) > VoucherValidTo)
                                    {
                                        errorScreen = IsActionSheet ? NativeBookingErrorScreen.ActionSheetError : NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                        error_msg = Language.NB_Property_Result_voucher_Minimum_stay_offer_no_longer_valid_Error_msg;
                                    }
                                    else if ((checkOutDate - checkInDate).Days < Convert.ToInt32(minNights))
                                    {
                                        errorScreen = NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                        error_msg = string.Format(Language.NB_Property_Result_Minimum_stay_required_Error_msg, minNights);
                                    }
                                }
                                else if (redeemVoucher?.Category?.ToLower() != "package" && redeemVoucher.MinNight > 0)
                                {
                                    // The "no longer valid" check runs only for the action sheet.
                                    // Otherwise just the night count is checked.
                                    if (IsActionSheet && currentDate.AddDays(redeemVoucher.MinNight) > VoucherValidTo)
                                    {
                                        errorScreen = NativeBookingErrorScreen.ActionSheetError;
                                        error_msg = Language.NB_Property_Result_voucher_voucher_no_longer_valid;
                                    }
                                    else if (((checkOutDate - checkInDate).Days) < redeemVoucher.MinNight)
                                    {
                                        errorScreen = NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                        error_msg = string.Format(Language.NB_Property_Result_voucher_minimum_nights_required_for_this_voucher, redeemVoucher.MinNight.ToString());
                                    }
                                }
                                else if (redeemVoucher.FixedNight > 0)
                                {
                                    if (IsActionSheet && currentDate.AddDays(redeemVoucher.FixedNight) > VoucherValidTo)
                                    {
                                        errorScreen = NativeBookingErrorScreen.ActionSheetError;
                                        error_msg = Language.NB_Property_Result_voucher_voucher_no_longer_valid;
                                    }
                                    else if (((checkOutDate - checkInDate).Days) != redeemVoucher.FixedNight)
                                    {
                                        errorScreen = NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                        error_msg = string.Format(Language.NB_Property_Result_voucher_A_nights_stay_required_for_this_voucher, redeemVoucher.FixedNight.ToString());
                                    }
                                }
                            }
                            else
                            {
                                // The window dates are formatted as dd MMM yyyy for the message.
                                errorScreen = NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                error_msg = string.Format(Language.NB_Property_Result_voucher_cant_used_for_selected_stay_period_Error_msg, CommonUtility.GetFormattedDate(voucherValidFrom.ToString(), "dd MMM yyyy"), CommonUtility.GetFormattedDate(VoucherValidTo.ToString(), "dd MMM yyyy"));
                            }
                        }
                        else
                        {
                            // Without a stay window, caller dates are used only when both are
                            // given. Otherwise the configured offsets from today apply.
                            if (!string.IsNullOrEmpty(SelectedCheckInDate) && !string.IsNullOrEmpty(SelectedCheckOutDate))
                            {
                                checkInDate = BaseNativeBookingViewModel.GetDateTimeFromFormattedString(SelectedCheckInDate, "yyyy-MM-dd");
                                checkOutDate = BaseNativeBookingViewModel.GetDateTimeFromFormattedString(SelectedCheckOutDate, "yyyy-MM-dd");
                            }
                            else
                            {
                                checkInDate = currentDate.AddDays(PreviousConfigurationDate);
                                checkOutDate = currentDate.AddDays(NextConfigurationDate);
                            }
                            if (IsVoucherTypePackage && !string.IsNullOrEmpty(minNights))
                            {
                                var selectedNights = (checkOutDate - checkInDate).Days;
                                if (selectedNights < Convert.ToInt32(minNights))
                                {
                                    errorScreen = NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                    // The condition repeats the enclosing test, so the message is
                                    // always the minimum-stay text here.
                                    error_msg = (selectedNights < Convert.ToInt32(minNights)) ? string.Format(Language.NB_Property_Result_Minimum_stay_required_Error_msg, minNights) : "";
                                }
                            }
                            else
                            {
                                // The minimum-night rule here applies only to non-package
                                // vouchers.
                                if (redeemVoucher.MinNight > 0 && redeemVoucher?.Category?.ToLower() != "package" && ((checkOutDate - checkInDate).Days < redeemVoucher.MinNight))
                                {
                                    errorScreen = NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                    error_msg = string.Format(Language.NB_Property_Result_voucher_minimum_nights_required_for_this_voucher, redeemVoucher.MinNight.ToString());
                                }
                                else
                                {
                                    if (redeemVoucher.FixedNight > 0)
                                    {
                                        // Outside a stay window, the fixed-night rule is enforced
                                        // only for packages.
                                        if (redeemVoucher?.Category?.ToLower() == "package")
                                        {
                                            if (((checkOutDate - checkInDate).Days) != redeemVoucher.FixedNight)
                                            {
                                                errorScreen = NativeBookingErrorScreen.SearchCriteriaCalendarError;
                                                error_msg = string.Format(Language.NB_Property_Result_voucher_A_nights_stay_required_for_this_voucher, redeemVoucher.FixedNight.ToString());
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The working dates are written back even when an error is found, and they
                        // can be MinValue.
                        BaseNativeBookingViewModel.CheckInDate = checkInDate;
                        BaseNativeBookingViewModel.CheckOutDate = checkOutDate;

                    }
                }
                return new Tuple<NativeBookingErrorScreen, string>(errorScreen, error_msg);
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "ShowErrorMesagesForVouchers");
                // A non-numeric configuration period or night count ends up here, and the caller
                // receives null instead of a tuple.
                return null;
            }
        }
        /// <summary>
        /// Checks room and guest counts for rate-capping categories. Other categories and a null
        /// voucher always return None with an empty message.
        /// </summary>
        public Tuple<NativeBookingErrorScreen, string> ShowRoomsAdultsSelectionErrorMesages(RedeemVoucher redeemVoucher, string SelectedNoOfRooms = "0", string SelectedNoOfAdults = "0", string SelectedNoOfChildren = "0")
        {
            var error_msg = string.Empty;
            NativeBookingErrorScreen errorScreen = NativeBookingErrorScreen.None;
            if (redeemVoucher != null)
            {
                // Rate-capping vouchers allow one room, and NoOfPax limits adults plus children
                // together. A NoOfPax of 0 means no guest limit. Non-numeric counts throw, since
                // nothing here catches them.
                if (redeemVoucher.Category?.ToLower() == "package" || redeemVoucher.Category?.ToLower() == "free-stay" || redeemVoucher.Category?.ToLower() == "rate" || redeemVoucher.Category?.ToLower() == "discount_rate")
                {
                    // The room check runs first. Two rooms with too many guests report only the
                    // room error.
                    if (Convert.ToInt32(SelectedNoOfRooms) > 1)
                    {
                        errorScreen = NativeBookingErrorScreen.RoomError;
                        error_msg = Language.NB_Search_Confirmation_voucher_can_only_book_one_room_with_the_selected_voucher;
                    }
                    else if (redeemVoucher.NoOfPax > 0 && (Convert.ToInt32(SelectedNoOfAdults) + Convert.ToInt32(SelectedNoOfChildren)) > redeemVoucher.NoOfPax)
                    {
                        errorScreen = NativeBookingErrorScreen.GuestError;
                        error_msg = string.Format(Language.NB_Search_Confirmation_voucher_exceeded_maximum_adults_allowed_for_voucher, redeemVoucher.NoOfPax);
                    }
                }
            }
            return new Tuple<NativeBookingErrorScreen, string>(errorScreen, error_msg);
        }

        /// <summary>
        /// Builds the reason shown for an ineligible voucher, using the booking's stored dates and
        /// redeemable charges.
        /// </summary>
        public string HandleSelectVoucherError(RedeemVoucher SelectedVoucher)
        {
            string message = string.Empty;
            if (SelectedVoucher.Category.ToLower() != "cash" || SelectedVoucher.Category.ToLower() != "package")
            {
                if (SelectedVoucher.MinNight > 0)
                {
                    // Nights are counted from the dates currently stored on the booking model.
                    if ((BaseNativeBookingViewModel.CheckOutDate - BaseNativeBookingViewModel.CheckInDate).Days < SelectedVoucher.MinNight)
                    {
                        message = string.Format(Language.NB_Redeem_voucher_A_minimum_nights_stay_required_to_apply_this_voucher, SelectedVoucher.MinNight.ToString());
                    }
                    else
                    {
                        message = Language?.NB_Voucher_not_Eligible_error;
                    }
                }
                else
                {
                    // Only a MinSpent strictly above the charges gives the minimum-spend text.
                    // Eligibility needs MinSpent strictly below them, so a MinSpent equal to the
                    // charges gets the generic not-eligible message.
                    if (SelectedVoucher.MinSpent > BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble())
                    {
                        message = Language?.NB_Redeem_voucher_voucher_doesnt_qualify_min_spend_criteria_error;
                    }
                    else
                    {
                        message = Language?.NB_Voucher_not_Eligible_error;
                    }
                }
            }
            else
            {
                if (SelectedVoucher.MinSpent > BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble())
                {

                    message = Language?.NB_Redeem_voucher_voucher_doesnt_qualify_min_spend_criteria_error;
                }
                else
                {
                    message = Language?.NB_Voucher_not_Eligible_error;
                }
            }
            return message;
        }
        /// <summary>
        /// Reads the error payload from validation. It returns true for a listed error code, an
        /// invalid or expired status, or a member ID that differs from the signed-in user's.
        /// </summary>
        public bool InvalidVoucherError(RedeemVoucher voucherOutput)
        {
            // These error codes, or an invalid or expired status, mark the voucher as unusable.
            if (voucherOutput.ErrorCode == "337" || voucherOutput.ErrorCode == "336" ||
                voucherOutput.ErrorCode == "331" || voucherOutput.ErrorCode == "360" ||
                voucherOutput.ErrorCode == "362" || voucherOutput.ErrorCode == "370" || 
                (voucherOutput.Status?.ToLower() == "invalid" || voucherOutput.Status?.ToLower() == "expired"))
            {
                return true;
            }
            // A voucher that belongs to a different member is treated as invalid. So is any
            // voucher with a member ID when no user is signed in.
            if (!string.IsNullOrEmpty(voucherOutput.MemberId))
            {
                // The member IDs are compared exactly, with no trimming or case change.
                if (BaseNativeBookingViewModel.User?.profile?.memberId != voucherOutput.MemberId)
                {
                    return true;
                }
            }

            return false;
        }

        public double CalculateMinSpendAmount()
        {
            double minSpendAmt = 0;
            // Outside manage reservation, and in manage reservation without tagged reservations,
            // the result is just the redeemable charges.
            if (BaseNativeBookingViewModel.NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation)
            {
                if (BaseNativeBookingViewModel.ModifyReservation.VoucherTaggedReservationList?.Count > 0)
                {
                    // In manage reservation, spend from the other reservations tagged to the
                    // voucher counts toward the minimum. Charges of 300 plus tagged reservations
                    // of 150 and 50 give 500. Empty amounts count as 0.
                    var otherReservationAmt = BaseNativeBookingViewModel.ModifyReservation.VoucherTaggedReservationList.Sum(item => string.IsNullOrEmpty(item.TotalBookingAmount) ? 0 : item.TotalBookingAmount.ToDouble());
                    minSpendAmt = BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble() + otherReservationAmt;
                }
                else
                {
                    minSpendAmt = BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble();
                }
            }
            else
            {
                minSpendAmt = BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble();
            }
            return minSpendAmt;
        }
        /// <summary>
        /// Returns the message to show and whether it blocks the voucher. The flag is also written
        /// onto the voucher itself.
        /// </summary>
        public Tuple<string, bool> ShowMinSpentError(RedeemVoucher voucherOutput)
        {
            var errorString = string.Empty;
            // The flag is cleared first so an earlier error does not carry over when both checks
            // pass.
            voucherOutput.IsVocherError = false;
            double minSpendAmt = 0;
            minSpendAmt = CalculateMinSpendAmount();
            // Unmet minimum spend is a blocking error. A voucher worth more than the charges only
            // warns that the remainder is forfeited, and stays usable.
            if (voucherOutput.MinSpent > minSpendAmt)
            {
                // The message receives the property currency code and the raw MinSpent value, not
                // a currency-formatted string. A MinSpent of 200 against a total of 150 sets the
                // error.
                errorString = string.Format(Language.NB_Summary_Payment_voucher_minimum_spend_required_msg, BaseNativeBookingViewModel.PropertyCurrencyCode, voucherOutput.MinSpent);
                voucherOutput.IsVocherError = true;
            }
            else if (voucherOutput.VoucherAmount > BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble())
            {
                // Reached only when the minimum spend is met.
                errorString = Language.NB_Summary_Payment_unused_voucher_amt_will_be_forfeited_msg;
                voucherOutput.IsVocherError = false;
            }

            // The second item always equals the voucher's IsVocherError after these checks.
            return new Tuple<string, bool>(errorString, voucherOutput.IsVocherError);
        }
        public string InvalidCCBinPromo(RedeemVoucher voucherOutput)
        {
            var CCbinerrorString = string.Empty;
            // The card-BIN message appears only when a minimum payment is set and the voucher
            // value exceeds the redeemable charges. It never marks the voucher as an error.
            if (voucherOutput.MinimumPaymentAmount.ToDouble() > 0 && voucherOutput.VoucherAmount > BaseNativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency.ToDouble())
            {
                // The minimum payment is converted with the invariant culture and formatted in the
                // property currency before being placed into the message.
                CCbinerrorString = string.Format(Language.NB_CCBin_Invalid_Voucher_Errormsg, BaseNativeBookingViewModel.GetAmountStringWithProprtyCurrency(voucherOutput.MinimumPaymentAmount.ToString(CultureInfo.InvariantCulture)));
                voucherOutput.IsVocherError = false;
            }

            return CCbinerrorString;
        }
        #endregion
    }
}

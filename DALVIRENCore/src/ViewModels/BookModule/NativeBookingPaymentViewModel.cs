/*
 * Builds and checks the payment step of a booking flow: it validates guest and registration
 * details, asks a remote service whether an email or mobile number is already registered, and
 * turns the selected rooms and add-ons into initiate or modify reservation requests. It also picks
 * the payment type from the rooms' rate plans and restricts saved and supported cards when a
 * voucher or promo limits card types. It maps per-room reservation errors back onto the displayed
 * rooms. One shared instance comes from GetInstance, which also sets the login type and language
 * bundle. Nearly every method reads and writes state on BaseNativeBookingViewModel, so that must
 * be assigned before they run.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Helper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models.Inpute;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public class NativeBookingPaymentViewModel
    {
        /// <summary>
        /// The one shared instance created by GetInstance; HandleCardSelection and
        /// ManageSavedCardSelectionForCCBin write the chosen card onto it directly.
        /// </summary>
        private static NativeBookingPaymentViewModel _instance;
        public string RATE_UNAVAILABLE = "RateUnavailable";
        public string INITIATE_RESERVATION = "Initiate";
        public string CONFIRM_RESERVATION = "Confirm";
        /// <summary>
        /// Status string that IsValidEmail and IsValidMobileNumber return, and store in
        /// EmailMobileNoStatus, when neither the format check nor the existence check produced a
        /// message.
        /// </summary>
        public const string SUCCESS = "success";
        public const string REGISTRATION_SUCCESS = "registrationSuccess";
        /// <summary>
        /// Display amounts are held as preformatted strings and start as empty strings rather than
        /// null.
        /// </summary>
        public string TotalPropertyCurrencyAmount = string.Empty;
        public string TotalChargesPrefCurrencyAmount = string.Empty;
        public string TotalPayableAmountPropertyCurrency = string.Empty;
        public string TotalPayablePrefCurrencyAmount = string.Empty;
        public string OutstandingAmountPropertyCurrency = string.Empty;
        public string OutstandingAmountPrefCurrency = string.Empty;
        public string TotalVoucherPropertyCurrencyAmount = string.Empty;
        public string TotalPointsRedeemableChargesPropertyCurrency = string.Empty;
        public string TotalPayableNowRoomsAndRatesName = string.Empty;
        public string AmountRedeemedDisplay = string.Empty;
        public string TotalPropertyCurrencyAmountWithOutRedemption = string.Empty;
        public NativeBookingModifyReservationResponse ModifyReservationResponse;
        public string AmountDueDisplay;

        /// <summary>
        /// Holds the last status from IsValidEmail or IsValidMobileNumber: either SUCCESS or a
        /// localized error message.
        /// </summary>
        public string EmailMobileNoStatus;
        public bool IsResrvationFullyRedeemed;

        #region Properties

        /// <summary>
        /// Overwritten on every GetInstance call; IsRegisterationDetailsValid uses it to decide
        /// whether password fields are required.
        /// </summary>
        private LoginType LoginType { get; set; }
        /// <summary>
        /// Source of every user-facing message this class produces; it is replaced on each
        /// GetInstance call, so the bundle passed by the latest caller is the one in use.
        /// </summary>
        private LangNativeBooking Language { get; set; }
        public NativeBookingInitiateReservationResponse IntiateReservationResponse { get; set; }
        public NativeBookingConfirmReservationResponse ConfirmReservationResponse { get; set; }
        public NativeBookingPriceDistributionResponse PriceDistributionResponse { get; set; }
        public List<NativeBookingInitiateReservation> InitiateReservations { get; set; }
        public NativeBookingModifyReservation NativeBookingModifyReservations { get; set; }
        /// <summary>
        /// Shared booking state that most methods dereference without a null check, so it must be
        /// set before validation, reservation building, payment typing or card handling runs.
        /// </summary>
        public NativeBookingViewModel BaseNativeBookingViewModel { get; set; }
        #endregion

        #region Common Details
        public string SelectedPropertyTimeZone { get; set; }
        public string SelectedPropertyCheckInTime { get; set; }
        public string SelectedPropertyCheckOutTime { get; set; }
        public GuestInformation GuestInformation { get; set; }
        public CardInformation CardInformation { get; set; }
        public string ConfirmationEmailMsg { get; set; }

        /// <summary>
        /// Read fresh from stored member dashboard preferences on every access rather than cached.
        /// </summary>
        public bool HideTermsAndCondition
        {
            get
            {
                Preference memberDashboards = PreferenceDataHelper.Instance.GetMemberDashboardPreferences();

                // True only when preferences exist and their offers contain "M"; a missing
                // preference object yields false.
                if (memberDashboards != null && memberDashboards.offers.Contains("M"))
                    return true;

                return false;
            }
        }

        public string TotalMemberDashboardPoints { get; set; }
        public int TotalPointsAvailableToRedeem { get; set; }
        public string DisplayTotalPointsAvailableToRedeem { get; set; }
        public string DisplayTotalEarnedPoints { get; set; }

        public string SpecialRequestComments { get; set; }
        public string DisplayCheckInDate { get; set; }
        public string DisplayCheckOutDate { get; set; }

        /// <summary>
        /// Null until one of the payment-type methods runs; SetInitialPaymentType can also reset it
        /// to null when no room matches a known payment type.
        /// </summary>
        public NativeBookingRoomPaymentType? FinalPaymentType { get; set; }
        #endregion

        #region Constructor & Instance
        private NativeBookingPaymentViewModel()
        {
        }

        /// <summary>
        /// Lazily creates the single instance on first call, then on every call overwrites
        /// LoginType and Language, so callers share one object and its stored guest, card and
        /// reservation state.
        /// </summary>
        public static NativeBookingPaymentViewModel GetInstance(LoginType LoginType, LangNativeBooking Language, string UserCurrency)
        {
            if (_instance == null)
            {
                _instance = new NativeBookingPaymentViewModel();
            }
            _instance.LoginType = LoginType;
            _instance.Language = Language;

            return _instance;
        }
        #endregion

        #region Validation
        /// <summary>
        /// Returns false whenever GuestInformation is null; otherwise both checks always run and
        /// both must pass.
        /// </summary>
        public bool IsFormValid()
        {
            bool isValid = false;

            if (GuestInformation != null)
            {
                bool result = this.IsUserDetailsValid();
                bool value = this.IsRegisterationDetailsValid();
                isValid = result && value;
            }
            return isValid;
        }

        private bool IsUserDetailsValid()
        {
            bool isValid = false;

            // Salutation, given name, surname, email and country code are all required; any null,
            // empty or whitespace-only value fails the form.
            if (string.IsNullOrWhiteSpace(this.GuestInformation.Salutation) || string.IsNullOrWhiteSpace(this.GuestInformation?.GivenName)
                || string.IsNullOrWhiteSpace(this.GuestInformation?.Surname) || string.IsNullOrWhiteSpace(this.GuestInformation?.Email)
                || string.IsNullOrWhiteSpace(this.GuestInformation?.CountryCode)) isValid = false;
            else
            {
                // For country code "CN" the contact number code and phone number also become
                // mandatory; for any other country they are not checked.
                if (this.GuestInformation?.CountryCode == "CN")
                {
                    if (string.IsNullOrWhiteSpace(this.GuestInformation?.ContactNumberCode) || string.IsNullOrWhiteSpace(this.GuestInformation?.PhoneNumber))
                        isValid = false;
                    else isValid = true;
                }
                else
                    isValid = true;
            }
            return isValid;
        }

        private bool IsRegisterationDetailsValid()
        {
            bool isValid = false;

            // Password fields are required only when a guest opts to join; logged-in users and
            // guests who do not join always pass this check.
            if (this.LoginType == LoginType.Guest && this.GuestInformation.IsJoinDALVIREN)
            {
                if (!string.IsNullOrWhiteSpace(GuestInformation.Password) && !string.IsNullOrWhiteSpace(GuestInformation.ReEnterPassword))
                    isValid = true;
                else
                    isValid = false;
            }
            else
                isValid = true;
            return isValid;
        }

        /// <summary>
        /// Returns true (treated as already registered) when offline, when the service call does
        /// not report success, or when anything throws, so every uncertain outcome is counted as a
        /// taken email or number.
        /// </summary>
        public async Task<bool> UserAlreadyExistsAsync(string data, bool isEmail)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                return true;

            try
            {
                bool userAlreadyExists = true;
                DalvirenResult result = null;

                if (isEmail)
                {
                    // isEmail chooses which existence endpoint is queried; the same response shape
                    // is parsed for both.
                    result = await DALVIREN.Helper.APIHelper.GetInstance().RestService.CheckUserEmailExist(data);
                }
                else
                {
                    result = await DALVIREN.Helper.APIHelper.GetInstance().RestService.CheckUserMobileNumberExist(data);
                }

                if (result?.IsSuccess is true)
                {
                    UserExistenceOutput userExistenceOutput = JsonConvert.DeserializeObject<UserExistenceOutput>(result.ResponseMessage);
                    // Only a successful response can lower the result to false, and only when its
                    // exist flag is false.
                    userAlreadyExists = userExistenceOutput.exist;
                }
                return userAlreadyExists;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "UserAlreadyExistsAsync");
                return true;
            }
        }

        public async Task<string> IsValidEmail(string username)
        {
            // Status is cleared first so a stale message is not left behind while the existence
            // check is awaited.
            EmailMobileNoStatus = string.Empty;
            var statusMessage = SUCCESS;
            // Input is trimmed and null is treated as empty, so a blank address fails the length
            // check and gets the invalid-format message without calling the service.
            username = (username ?? string.Empty).Trim();
            var isValidEmail = username.Length > 0 && ValidationHelper.GetInstance().ValidationService.IsValidEmail(username);

            // Format failure and an already-registered address produce different messages; the
            // existence check only runs for well-formed addresses.
            statusMessage = isValidEmail ? statusMessage : Language.NB_Payment_summary_page_invalid_email_format;
            
            if (isValidEmail)
            {

                bool userAlreadyExists = await UserAlreadyExistsAsync(username, true);
                if (userAlreadyExists)
                {
                    statusMessage = Language.NB_Payment_summary_page_email_exist;
                }
            }
            EmailMobileNoStatus = statusMessage;
            return statusMessage;
        }

        /// <summary>
        /// Only numbers with country code "CN" are checked against the service; any other country,
        /// or an empty number, returns SUCCESS without a network call.
        /// </summary>
        public async Task<string> IsValidMobileNumber(string mobileNumber, string countryCode)
        {
            var statusMessage = SUCCESS;
            mobileNumber = (mobileNumber ?? string.Empty).Trim();
            countryCode = (countryCode ?? string.Empty).Trim();
            if (countryCode == "CN" && !string.IsNullOrEmpty(mobileNumber.Trim()))
            {
                bool userAlreadyExists = await UserAlreadyExistsAsync(mobileNumber, false);
                statusMessage = userAlreadyExists ? Language.NB_Payment_summary_page_contact_exists : statusMessage;
            }
            EmailMobileNoStatus = statusMessage;
            return statusMessage;
        }
        #endregion

        #region Card Selection
        /// <summary>
        /// With no cardSupported, copies a saved card into a new CardInformation; with
        /// cardSupported, records only the card type and marks it as another payment option. Either
        /// way the previous CardInformation is replaced.
        /// </summary>
        public void HandleCardSelection(CreditCard cardInformation, CardSupported cardSupported = null)
        {
            CardInformation tempInformation = new CardInformation();
            if (cardSupported == null)
            {
                tempInformation.CardNumber = cardInformation.CcNumber;
                tempInformation.ExpireDate = cardInformation.CcExpiryDate;
                tempInformation.SeriesCode = cardInformation.CcNumber;
                tempInformation.CardHolderName = cardInformation.CcHolderName;
                tempInformation.CardCode = cardInformation.CcType;
                // Display name is the last four characters of the stored number, e.g. a number
                // ending "…1234" gives "1234"; numbers shorter than four characters throw
                // ArgumentOutOfRangeException.
                tempInformation.CreditCardDisplayName = cardInformation.CcNumber.Substring(cardInformation.CcNumber.Length - 4);
                tempInformation.OtherPaymentOption = false;
                tempInformation.OPGToken = cardInformation.OpgToken;
                tempInformation.MerchantID = cardInformation.MerchantId;
                tempInformation.IsDefault = cardInformation.IsDefault;
            }
            else
            {
                tempInformation.CardCode = cardSupported.CardType;
                tempInformation.OtherPaymentOption = true;
            }
            _instance.CardInformation = tempInformation;
        }
        #endregion

        #region Account Details
        /// <summary>
        /// Returns true when offline or when an exception is caught, false when the service reports
        /// failure, and true after a successful update and local refresh.
        /// </summary>
        public async Task<bool> UpdateMemberProfile()
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                return true;

            try
            {
                // IsBusy is raised only after the connectivity check, and the finally block clears
                // it whether the call succeeds, fails or throws.
                BaseNativeBookingViewModel.IsBusy = true;
                AccountDetailsIntput requestObj = new AccountDetailsIntput();
                // The request mixes fields edited on the guest form (names, mobile number,
                // country) with values kept from the stored profile; if GuestInformation is null
                // the request is sent with none of these set.
                if (GuestInformation != null)
                {
                    requestObj.memberId = BaseNativeBookingViewModel.User?.profile?.memberId;
                    requestObj.displayName = BaseNativeBookingViewModel.User.profile.displayName;
                    requestObj.firstName = GuestInformation.GivenName;
                    requestObj.lastName = GuestInformation.Surname;
                    requestObj.dateOfBirth = BaseNativeBookingViewModel.User.profile.dob;
                    requestObj.mobileNumber = GuestInformation.MobileNumber;
                    requestObj.companyName = BaseNativeBookingViewModel.User.profile.companyName;
                    // Falls back to the stored country of residence only when the form's country
                    // code is null.
                    requestObj.countryOfResidence = GuestInformation?.CountryCode ?? BaseNativeBookingViewModel.User.profile.countryOfResidence;
                    requestObj.nationality = BaseNativeBookingViewModel.User.profile.nationality;
                    requestObj.companyEmailAddress = BaseNativeBookingViewModel.User.profile.companyEmailAddress;
                    requestObj.euResident = BaseNativeBookingViewModel.User.profile.euResident;
                }

                var result = await DALVIREN.Helper.APIHelper.GetInstance().RestService.AccountDetails(requestObj, BaseNativeBookingViewModel.User?.token);
                bool isMemberUpdated = false;
                if (result.IsSuccess)
                {
                    // The local profile copy is updated only after the server accepts the change,
                    // so a failed call leaves the stored profile untouched.
                    await this.UpdateProfile(requestObj);
                    isMemberUpdated = true;
                }
                return isMemberUpdated;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "UpdateMemberProfile");
                return true;
            }
            finally
            {
                BaseNativeBookingViewModel.IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the request back into the in-memory user profile, including mobileNumber into
        /// both contact and mobile number, then persists the whole user object and refreshes the
        /// app-wide copy.
        /// </summary>
        private async Task UpdateProfile(AccountDetailsIntput inputModel)
        {
            //Update user singleton with latest profile info
            BaseNativeBookingViewModel.User.profile.salutation = inputModel.salutation;
            BaseNativeBookingViewModel.User.profile.firstName = inputModel.firstName;
            BaseNativeBookingViewModel.User.profile.lastName = inputModel.lastName;
            BaseNativeBookingViewModel.User.profile.nationality = inputModel.nationality;
            BaseNativeBookingViewModel.User.profile.contactNumber = inputModel.mobileNumber;
            BaseNativeBookingViewModel.User.profile.mobileNumber = inputModel.mobileNumber;
            BaseNativeBookingViewModel.User.profile.countryOfResidence = inputModel.countryOfResidence;
            BaseNativeBookingViewModel.User.profile.companyName = inputModel.companyName;
            BaseNativeBookingViewModel.User.profile.companyEmailAddress = inputModel.companyEmailAddress;
            BaseNativeBookingViewModel.User.profile.euResident = inputModel.euResident;
            BaseNativeBookingViewModel.User.profile.dob = inputModel.dateOfBirth;
            //Update userInfo in app settings
            var serializedModel = JsonConvert.SerializeObject(BaseNativeBookingViewModel.User);
            // Serialization happens after the profile fields are assigned, so the stored
            // "userInfo" JSON contains the new values.
            await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", serializedModel);
            AppSingletonHelper.Current.RefreshObjectV1(BaseNativeBookingViewModel.User, "userInfo");
        }
        #endregion

        #region Date Time Functions
        /// <summary>
        /// Returns default(DateTime) when parsing fails; the exception is logged, not rethrown, so
        /// callers must be ready for that value.
        /// </summary>
        public DateTime GetCheckInDate()
        {
            DateTime checkDate = new DateTime();

            try
            {
                string checkInDay = BaseNativeBookingViewModel.CheckInDate.ToShortDateString();
                string timeZone = SelectedPropertyTimeZone;
                string checkInTime = SelectedPropertyCheckInTime;

                // The date part is formatted and re-parsed in the current culture, then the
                // property's check-in time and time-zone text are appended and the combined string
                // is parsed again.
                checkInDay = Convert.ToDateTime(checkInDay).ToShortDateString();
                checkDate = Convert.ToDateTime($"{checkInDay} {checkInTime} {timeZone}");
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetCheckInDate");
            }

            return checkDate;
        }

        /// <summary>
        /// Same steps as GetCheckInDate but with the check-out date and time; a parse failure is
        /// logged and default(DateTime) is returned.
        /// </summary>
        public DateTime GetCheckOutDate()
        {
            DateTime checkDate = new DateTime();

            try
            {
                string checkOutDay = BaseNativeBookingViewModel.CheckOutDate.ToShortDateString();
                string timeZone = SelectedPropertyTimeZone;
                string checkOutTime = SelectedPropertyCheckOutTime;

                checkOutDay = Convert.ToDateTime(checkOutDay).ToShortDateString();
                checkDate = Convert.ToDateTime($"{checkOutDay} {checkOutTime} {timeZone}");
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetCheckInDate");
            }

            return checkDate;
        }
        #endregion

        #region Initiate Reservation
        /// <summary>
        /// Builds one initiate request per selected room from the room's rates and its selected
        /// add-ons; when no rooms are selected, InitiateReservations is not reset and keeps what it
        /// held before.
        /// </summary>
        public void PrepareInitiateReservationData()
        {
            if (BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count > 0)
            {
                InitiateReservations = new List<NativeBookingInitiateReservation>();
                BaseNativeBookingViewModel.GetChildAge(BaseNativeBookingViewModel.PropertyInfoModel.SelectedDestinationType, BaseNativeBookingViewModel.SelectedDestionationInput);

                // For long currencies every amount below is rounded to a whole number with
                // Convert.ToInt32, which rounds halves to even (12.5 becomes 12, 13.5 becomes 14).
                bool isLongCurrency = CommonUtility.IsLongCurrency(BaseNativeBookingViewModel.PropertyCurrencyCode);

                foreach (var item in BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList)
                {
                    List<AddOn> addons = new List<AddOn>();
                    if (item.Value.AddOnList != null)
                    {
                        foreach (var addonselected in item.Value.AddOnList.Where(AddOn => AddOn.IsAddOnSelected))
                        {
                            // Airport transfers are sent per transfer group using the first
                            // selected option's precomputed price strings; continue then skips the
                            // generic tax calculation for that add-on.
                            if (addonselected.AirportTransfer != null && addonselected.AirportTransfer?.Count > 0)
                            {
                                foreach (var airportParent in addonselected.AirportTransfer)
                                {
                                    if (airportParent.Value.FirstOrDefault(item => item.IsAirportTranferSelected) is AddOnList selected)
                                    {
                                        addons.Add(new AddOn
                                        {
                                            AddOnName = selected.Category,
                                            ServiceInventoryCode = selected.ServiceInventoryCode,
                                            NoOfAdults = selected.SelectedAdultsCount.ToString(),
                                            NoOfChildren = selected.SelectedChildsCount.ToString(),
                                            AddOnAmountAfterTax = selected.TotalPrice,
                                            AddOnAmountBeforeTax = selected.TotalPriceBeforeTax,
                                            AddOnTax = selected.TotalTaxAmount,
                                            FlightNumber = BaseNativeBookingViewModel.AddOnsInfoModel.FlightNo ?? string.Empty,
                                            ArrivalTime = BaseNativeBookingViewModel.AddOnsInfoModel.ArrivalTime ?? string.Empty
                                        });
                                    }
                                }
                                continue;
                            }

                            // Per-person taxes are taken separately for adults and children before
                            // multiplying by the selected counts.
                            var output = isLongCurrency ? Convert.ToInt32((addonselected.TotalTaxAmount).ToDouble()) : (addonselected.TotalTaxAmount).ToDouble();
                            var outputChild = isLongCurrency ? Convert.ToInt32((addonselected.TotalChildTaxAmount).ToDouble()) : (addonselected.TotalChildTaxAmount).ToDouble();
                            // Example: adult tax 10, child tax 5, two adults and one child gives
                            // 10 × 2 + 5 × 1 = 25.
                            double tax = (output * addonselected.SelectedAdultsCount) + (outputChild * addonselected.SelectedChildsCount);

                            double addOntotalWithOutTax = isLongCurrency ? Convert.ToInt32((addonselected.AddOnLineItemAmountPropertyCurrency).ToDouble()) : (addonselected.AddOnLineItemAmountPropertyCurrency).ToDouble();
                            // Pre-tax amount is the line item amount minus the computed tax; with
                            // a line amount of 200 and tax 25 this is 175. It is formatted with
                            // the invariant culture so the decimal separator does not depend on
                            // the device locale.
                            string addOnBeforeTax = (addOntotalWithOutTax - tax).ToString(CultureInfo.InvariantCulture);

                            var addOnBeforetaxOutPut = isLongCurrency ? Convert.ToInt32((addOnBeforeTax).ToDouble()) : (addOnBeforeTax).ToDouble();

                            addons.Add(new AddOn()
                            {
                                AddOnName = addonselected.Category,
                                ServiceInventoryCode = addonselected.ServiceInventoryCode,
                                NoOfAdults = addonselected.SelectedAdultsCount.ToString(),
                                NoOfChildren = addonselected.SelectedChildsCount.ToString(),
                                AddOnAmountAfterTax = addOntotalWithOutTax.ToString(CultureInfo.InvariantCulture),
                                AddOnAmountBeforeTax = addOnBeforetaxOutPut.ToString(CultureInfo.InvariantCulture),
                                AddOnTax = tax.ToString(CultureInfo.InvariantCulture),
                                FlightNumber = BaseNativeBookingViewModel.AddOnsInfoModel.FlightNo ?? string.Empty,
                                ArrivalTime = BaseNativeBookingViewModel.AddOnsInfoModel.ArrivalTime ?? string.Empty
                            });
                        }
                    }

                    string totalStayRate = item.Value.TotalStayRate;
                    string totalTax = item.Value.TotalTax;
                    // Adults are never sent below "1" and children never below "0", so a zero or
                    // negative count is clamped.
                    string adults = BaseNativeBookingViewModel.SelectedNoOfAdults <= 1 ? "1" : BaseNativeBookingViewModel.SelectedNoOfAdults.ToString();
                    string children = BaseNativeBookingViewModel.SelectedNoOfChildren <= 0 ? "0" : BaseNativeBookingViewModel.SelectedNoOfChildren.ToString();

                    var redeemAmount = CommonUtility.IsLongCurrency(BaseNativeBookingViewModel.PropertyCurrencyCode) ? Convert.ToInt32((item.Value.BonusAmountRedeemed).ToDouble()) : (item.Value.BonusAmountRedeemed).ToDouble();

                    InitiateReservations.Add(new NativeBookingInitiateReservation
                    {
                        RatePlanCode = item.Value.RatePlanCode,
                        RoomTypeCode = item.Key.ApartmentType,
                        RatePlanPaymentType = item.Value.RatePlanPaymentType,
                        RatePlanIdentifier = item.Value.RatePlanIdentifier,
                        NoOfAdults = adults,
                        RatePlanChannel = item.Value.RatePlanChannel,
                        NoOfChildren = children,
                        RatePlanTemplate = item.Value.RatePlanTemplate,
                        TotalStayRateBeforeTax = totalStayRate,
                        TotalTaxes = totalTax,
                        BonusPointsRedeemed = Convert.ToInt32((item.Value.DisplayBonusPointsRedeemed).ToDouble()).ToString(CultureInfo.InvariantCulture),
                        BonusAmountRedeemed = redeemAmount.ToString(CultureInfo.InvariantCulture),
                        AddOns = addons.Count > 0 ? addons : new List<AddOn>(),
                        CampaignName = item.Value.CampaignName
                    });
                }
            }
        }
        #endregion

        #region Modify Reservation
        /// <summary>
        /// Builds a modify request from the selected rooms using the same add-on arithmetic as the
        /// initiate path, but without flight number or arrival time on add-ons and without clamping
        /// guest counts.
        /// </summary>
        public void PrepareModifyReservationData()
        {
            if (BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.Count > 0)
            {
                BaseNativeBookingViewModel.GetChildAge(BaseNativeBookingViewModel.PropertyInfoModel.SelectedDestinationType, BaseNativeBookingViewModel.SelectedDestionationInput);

                bool isLongCurrency = CommonUtility.IsLongCurrency(BaseNativeBookingViewModel.PropertyCurrencyCode);

                foreach (var item in BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList)
                {
                    List<AddOn> addons = new List<AddOn>();
                    if (item.Value.AddOnList != null)
                    {
                        foreach (var addonselected in item.Value.AddOnList.Where(AddOn => AddOn.IsAddOnSelected))
                        {
                            if (addonselected.AirportTransfer != null && addonselected.AirportTransfer?.Count > 0)
                            {
                                foreach (var airportParent in addonselected.AirportTransfer)
                                {
                                    if (airportParent.Value.FirstOrDefault(item => item.IsAirportTranferSelected) is AddOnList selected)
                                    {
                                        addons.Add(new AddOn
                                        {
                                            AddOnName = selected.Category,
                                            ServiceInventoryCode = selected.ServiceInventoryCode,
                                            NoOfAdults = selected.SelectedAdultsCount.ToString(),
                                            NoOfChildren = selected.SelectedChildsCount.ToString(),
                                            AddOnAmountAfterTax = selected.TotalPrice,
                                            AddOnAmountBeforeTax = selected.TotalPriceBeforeTax,
                                            AddOnTax = selected.TotalTaxAmount
                                        });
                                    }
                                }
                                continue;
                            }

                            var output = isLongCurrency ? Convert.ToInt32((addonselected.TotalTaxAmount).ToDouble()) : (addonselected.TotalTaxAmount).ToDouble();
                            var outputChild = isLongCurrency ? Convert.ToInt32((addonselected.TotalChildTaxAmount).ToDouble()) : (addonselected.TotalChildTaxAmount).ToDouble();
                            double tax = (output * addonselected.SelectedAdultsCount) + (outputChild * addonselected.SelectedChildsCount);

                            double addOntotalWithOutTax = isLongCurrency ? Convert.ToInt32((addonselected.AddOnLineItemAmountPropertyCurrency).ToDouble()) : (addonselected.AddOnLineItemAmountPropertyCurrency).ToDouble();
                            string addOnBeforeTax = (addOntotalWithOutTax - tax).ToString(CultureInfo.InvariantCulture);

                            var addOnBeforetaxOutPut = isLongCurrency ? Convert.ToInt32((addOnBeforeTax).ToDouble()) : (addOnBeforeTax).ToDouble();

                            addons.Add(new AddOn()
                            {
                                AddOnName = addonselected.Category,
                                ServiceInventoryCode = addonselected.ServiceInventoryCode,
                                NoOfAdults = addonselected.SelectedAdultsCount.ToString(),
                                NoOfChildren = addonselected.SelectedChildsCount.ToString(),
                                AddOnAmountAfterTax = addOntotalWithOutTax.ToString(CultureInfo.InvariantCulture),
                                AddOnAmountBeforeTax = addOnBeforetaxOutPut.ToString(CultureInfo.InvariantCulture),
                                AddOnTax = tax.ToString(CultureInfo.InvariantCulture)
                            });
                        }
                    }

                    string totalStayRate = item.Value.TotalStayRate;
                    string totalTax = item.Value.TotalTax;
                    // Unlike the initiate request, guest counts are sent exactly as selected with
                    // no minimum applied.
                    string adults = BaseNativeBookingViewModel.SelectedNoOfAdults.ToString();
                    string children = BaseNativeBookingViewModel.SelectedNoOfChildren.ToString();

                    List<VoucherTaggedReservation> voucherTaggedReservations = new List<VoucherTaggedReservation>();

                    // Only the confirmation numbers of vouchers tagged to the existing reservation
                    // are carried over; with none, an empty list is sent.
                    if (BaseNativeBookingViewModel.ModifyReservation?.VoucherTaggedReservationList != null)
                    {
                        foreach (VoucherTaggedReservationDetails voucher in BaseNativeBookingViewModel.ModifyReservation?.VoucherTaggedReservationList)
                        {
                            voucherTaggedReservations.Add(new VoucherTaggedReservation()
                            {
                                ConfirmationNo = voucher.ConfirmationNo
                            });
                        }
                    }
                    var redeemAmount = CommonUtility.IsLongCurrency(BaseNativeBookingViewModel.PropertyCurrencyCode) ? Convert.ToInt32((item.Value.BonusAmountRedeemed).ToDouble()) : (item.Value.BonusAmountRedeemed).ToDouble();

                    // Each iteration replaces NativeBookingModifyReservations, so with several
                    // selected rooms the values built from the last one remain.
                    NativeBookingModifyReservations = new NativeBookingModifyReservation()
                    {
                        OldRatePlanChannel = BaseNativeBookingViewModel.ModifyReservation.RatePlanChannel,
                        ConfirmationNumber = BaseNativeBookingViewModel.ModifyReservation?.ConfirmationNo,
                        RatePlanCode = item.Value.RatePlanCode,
                        RoomTypeCode = item.Key.ApartmentType,
                        RatePlanPaymentType = item.Value.RatePlanPaymentType,
                        RatePlanIdentifier = item.Value.RatePlanIdentifier,
                        RatePlanChannel = item.Value.RatePlanChannel,
                        NoOfAdults = adults,
                        NoOfChildren = children,
                        RatePlanTemplate = item.Value.RatePlanTemplate,
                        TotalStayRateBeforeTax = totalStayRate,
                        TotalTaxes = totalTax,
                        VoucherTaggedReservation = voucherTaggedReservations,
                        BonusPointsRedeemed = Convert.ToInt32((item.Value.DisplayBonusPointsRedeemed).ToDouble()).ToString(CultureInfo.InvariantCulture),
                        BonusAmountRedeemed = redeemAmount.ToString(CultureInfo.InvariantCulture),
                        AddOns = addons.Count > 0 ? addons : new List<AddOn>(),
                        CampaignName = item.Value.CampaignName
                    };
                }
            }
        }
        #endregion

        #region Payment
        /// <summary>
        /// Picks the payment type from which rate-plan types are present in ViewSelectedRooms, with
        /// precedence Prepaid, then Guaranteed, then CCOptional; if none match, the type is left
        /// null.
        /// </summary>
        public void SetInitialPaymentType()
        {
            // Rate-plan types are matched against the enum names ignoring case, so "prepaid"
            // counts as Prepaid.
            var queryCC = BaseNativeBookingViewModel.ApartmentInfoModel.ViewSelectedRooms.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.CCOptional.ToString(), StringComparison.OrdinalIgnoreCase));
            var queryPrepaid = BaseNativeBookingViewModel.ApartmentInfoModel.ViewSelectedRooms.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Prepaid.ToString(), StringComparison.OrdinalIgnoreCase));
            var queryNoCard = BaseNativeBookingViewModel.ApartmentInfoModel.ViewSelectedRooms.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Guaranteed.ToString(), StringComparison.OrdinalIgnoreCase));

            FinalPaymentType = null;
            if (queryPrepaid.Count > 0)
                FinalPaymentType = NativeBookingRoomPaymentType.Prepaid;
            else if (queryNoCard.Count > 0)
                FinalPaymentType = NativeBookingRoomPaymentType.Guaranteed;
            else if (queryCC.Count > 0)
                FinalPaymentType = NativeBookingRoomPaymentType.CCOptional;
        }

        /// <summary>
        /// Unlike SetInitialPaymentType, this decides by amounts owed in DisplaySelectedRoomsList,
        /// so a rate-plan type with zero to pay does not win; when nothing is owed the type becomes
        /// FullRedeemed.
        /// </summary>
        public void SetFinalPaymentType()
        {
            var queryPrepaid = BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Prepaid.ToString(), StringComparison.OrdinalIgnoreCase));
            var queryNoCard = BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.Guaranteed.ToString(), StringComparison.OrdinalIgnoreCase));
            var queryCcOptional = BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList.FindAll(x => x.Value.RatePlanPaymentType.Equals(NativeBookingRoomPaymentType.CCOptional.ToString(), StringComparison.OrdinalIgnoreCase));

            // Prepaid rooms are summed by amount payable now, Guaranteed and CCOptional rooms by
            // amount payable later.
            var totalValue = queryPrepaid.Sum(x => (x.Value.TotalPayableNowRoomWisePropertyCurrency).ToDouble());
            var totalValueLater = queryNoCard.Sum(x => (x.Value.TotalPayableLaterRoomWisePropertyCurrency).ToDouble());
            // Null amounts are skipped by the nullable Sum, which yields 0 rather than null when
            // there are none.
            double? amountDue = queryCcOptional.Sum(x => x.Value.TotalPayableLaterRoomWisePropertyCurrency?.ToDouble());

            // Example: prepaid total 0 and guaranteed total 150 gives Guaranteed; all three totals
            // at 0 gives FullRedeemed.
            if (totalValue > 0)
                FinalPaymentType = NativeBookingRoomPaymentType.Prepaid;
            else if (totalValueLater > 0)
                FinalPaymentType = NativeBookingRoomPaymentType.Guaranteed;
            else if (amountDue > 0)
                FinalPaymentType = NativeBookingRoomPaymentType.CCOptional;
            else
                FinalPaymentType = NativeBookingRoomPaymentType.FullRedeemed;
        }
        #endregion

        #region CCbin promo
        /// <summary>
        /// Narrows the list of supported card types to the one card type required by the selected
        /// voucher or applied promo; with no such restriction the list is left unchanged.
        /// </summary>
        public void ProcessCardTypesAccordingToVoucherCCBinPromo()
        {
            CcbinsupportedCard ccbinsupportedCard = ProcessCardListForCCbinPromoAndVoucher();

            if (ccbinsupportedCard == null)
                return;

            if (ccbinsupportedCard != null && BaseNativeBookingViewModel.LstSupportedCreditCards != null && !string.IsNullOrEmpty(ccbinsupportedCard.CardType))
                BaseNativeBookingViewModel.LstSupportedCreditCards.RemoveAll(x => x.CardType.ToLower() != ccbinsupportedCard.CardType?.ToLower());
        }

        /// <summary>
        /// Unlike the method above, this keeps every card but disables the ones whose type does not
        /// match the required type and attaches the not-applicable message.
        /// </summary>
        public void ProcessListedCreditCardCCBinPromo()
        {
            CcbinsupportedCard ccbinsupportedCard = ProcessCardListForCCbinPromoAndVoucher();

            if (ccbinsupportedCard == null)
                return;

            if (!string.IsNullOrEmpty(ccbinsupportedCard?.CardType))
            {
                if (BaseNativeBookingViewModel.LstCreditCards != null && !string.IsNullOrEmpty(ccbinsupportedCard.CardType))
                {
                    foreach (var item in BaseNativeBookingViewModel.LstCreditCards)
                    {
                        // Non-matching saved cards are also unselected so a disabled card cannot
                        // remain the active choice; matching cards are left as they were.
                        if (item.CcType.ToLower() != ccbinsupportedCard.CardType?.ToLower())
                        {
                            item.IsSelectedCard = false;
                            item.Enabled = false;
                            item.ErrorMesage = Language.NB_Payment_Method_promotion_code_not_applicable_msg;
                        }
                    }
                }

                if (BaseNativeBookingViewModel.LstSupportedCreditCards != null && !string.IsNullOrEmpty(ccbinsupportedCard?.CardType))
                {
                    foreach (var item in BaseNativeBookingViewModel.LstSupportedCreditCards)
                    {
                        if (item.CardType.ToLower() != ccbinsupportedCard?.CardType?.ToLower())
                        {
                            item.IsEnabled = false;
                            item.ErrorMessage = Language.NB_Payment_Method_promotion_code_not_applicable_msg;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A voucher's card restriction takes precedence over a promo's and counts only when it
        /// names a card type. With a promo applied, the first property's list is returned and may
        /// still have an empty type, so callers check CardType themselves. Otherwise null means no
        /// restriction.
        /// </summary>
        private CcbinsupportedCard ProcessCardListForCCbinPromoAndVoucher()
        {
            if (BaseNativeBookingViewModel.VoucherInfoModel.SelectedVoucher != null && BaseNativeBookingViewModel.VoucherInfoModel.SelectedVoucher.CCbinsupportedCardList != null &&
                !string.IsNullOrEmpty(BaseNativeBookingViewModel.VoucherInfoModel.SelectedVoucher.CCbinsupportedCardList.CardType))
            {
                return BaseNativeBookingViewModel.VoucherInfoModel.SelectedVoucher.CCbinsupportedCardList;
            }

            if (BaseNativeBookingViewModel.IsPromoCodeApplied)
                return BaseNativeBookingViewModel.ApartmentInfoModel.BookingSearchResultResponse.PropertyList[0]?.CCbinsupportedCardList;

            return null;
        }

        /// <summary>
        /// Auto-selects the first saved card whose type matches the required card type and returns
        /// true; returns false when there is no restriction or no matching saved card.
        /// </summary>
        public bool ManageSavedCardSelectionForCCBin()
        {
            CcbinsupportedCard ccbinsupportedCard = ProcessCardListForCCbinPromoAndVoucher();

            if (ccbinsupportedCard == null)
                return false;

            if (ccbinsupportedCard != null && BaseNativeBookingViewModel.LstCreditCards != null &&
                        !string.IsNullOrEmpty(ccbinsupportedCard?.CardType))
            {
                // The current card is cleared before searching, so when a restriction exists but
                // no saved card matches, CardInformation ends up null.
                _instance.CardInformation = null;
                foreach (var item in BaseNativeBookingViewModel.LstCreditCards)
                {
                    if (item.CcType.ToLower().Equals(ccbinsupportedCard.CardType.ToLower()))
                    {
                        CardInformation tempInformation = new CardInformation();
                        tempInformation.CardNumber = item.CcNumber;
                        tempInformation.ExpireDate = item.CcExpiryDate;
                        tempInformation.SeriesCode = item.CcNumber;
                        tempInformation.CardHolderName = item.CcHolderName;
                        tempInformation.CardCode = item.CcType;
                        tempInformation.CreditCardDisplayName = item.CcNumber.Substring(item.CcNumber.Length - 4);
                        tempInformation.OtherPaymentOption = false;
                        tempInformation.OPGToken = item.OpgToken;
                        tempInformation.MerchantID = item.MerchantId;
                        tempInformation.IsDefault = item.IsDefault;
                        // The new CardInformation has to be assigned before
                        // ManageSavedCardDefaultSelection runs, because that method matches saved
                        // cards against it.
                        _instance.CardInformation = tempInformation;
                        ManageSavedCardDefaultSelection();
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Marks as selected the first saved card whose number, holder name and merchant ID equal
        /// the current CardInformation; other cards' selection flags are not changed here.
        /// </summary>
        void ManageSavedCardDefaultSelection()
        {
            CcbinsupportedCard ccbinsupportedCard = ProcessCardListForCCbinPromoAndVoucher();

            if (ccbinsupportedCard == null)
                return;

            if (BaseNativeBookingViewModel.LstCreditCards != null && !string.IsNullOrEmpty(ccbinsupportedCard?.CardType))
            {
                foreach (var item in BaseNativeBookingViewModel.LstCreditCards)
                {
                    if (item.CcNumber == CardInformation.CardNumber
                        && item.CcHolderName == CardInformation.CardHolderName && item.MerchantId == CardInformation.MerchantID)
                    {
                        item.IsSelectedCard = true;
                        return;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Error details are matched to displayed rooms by position, so entry i describes
        /// DisplaySelectedRoomsList[i]; the room list must be at least as long as the error list.
        /// </summary>
        public void RoomErrorHandling(string ErrCode)
        {
            if (BaseNativeBookingViewModel.PaymentInfoModel.IntiateReservationResponse.ErrorDetail != null && BaseNativeBookingViewModel.PaymentInfoModel.IntiateReservationResponse.ErrorDetail.Count > 0)
            {
                for (int i = 0; i < BaseNativeBookingViewModel.PaymentInfoModel.IntiateReservationResponse.ErrorDetail.Count; i++)
                {
                    var errItem = BaseNativeBookingViewModel.PaymentInfoModel.IntiateReservationResponse.ErrorDetail[i];

                    // Code "374" flags only rooms whose amount check failed; code "371" flags only
                    // rooms marked unavailable. Any other code changes nothing.
                    if (ErrCode == "374" && !errItem.IsAmountValid)
                    {
                        BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.RoomErrorType = NativeBookingRoomErrorType.RoomRateUpdated;
                        BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.BookingCancellationRoomErrorMsg = Language.NB_Summary_Payment_room_rate_has_been_updated;
                    }
                    if (ErrCode == "371" && !errItem.IsAvailable)
                    {
                        BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.RoomErrorType = NativeBookingRoomErrorType.RoomNoLongerAvailable;
                        BaseNativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList[i].Value.BookingCancellationRoomErrorMsg = Language.NB_Summary_Payment_room_no_longer_available_please_remove_select_another_room;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the forfeiture warning when the bonus amount the guest chose differs from the
        /// original redeem amount in the price distribution, and an empty string when they match or
        /// no distribution has been received.
        /// </summary>
        public string HandleBonusPointsForfeitedAmountError()
        {
            var bonusAmountError = string.Empty;
            // The comparison is an exact double inequality; e.g. a chosen amount of 50 against an
            // original of "40" produces the warning.
            if (BaseNativeBookingViewModel.PaymentInfoModel.PriceDistributionResponse != null && BaseNativeBookingViewModel.ApartmentInfoModel.TotalBonusAmountToRedeem != BaseNativeBookingViewModel.PaymentInfoModel.PriceDistributionResponse.OriginalBonusRedeemAmount.ToDouble())
            {
                bonusAmountError = Language.NB_Summary_Payment_unused_Bonus_Point_Amount_will_be_forfeited_msg;
            }
            return bonusAmountError;
        }
    }
}

/*
 * Shared base for the buy flows. It loads supported card types and a member's saved cards,
 * registers or updates a buyer, checks whether an email or mobile number is taken, and polls the
 * payment status of an order. Network calls go through the account service resolved in the
 * constructor or through the REST helper, and each one raises IsBusy while it runs and returns
 * false or a fallback on failure. GetGlobalPropertyConfigurations should run before
 * GetCreditCardsAsync, because card processing disables any card whose type is not in
 * LstSupportedCreditCards. The default card that survives processing supplies the payment channel
 * used by GetTransactionStatusAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.AccountService;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Helper;
using Newtonsoft.Json;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.BuyModule
{
    public class BaseBuyViewModel<TLangM>: Base.BaseViewModel<TLangM> where TLangM: LangBaseBuyModule
    {
        /// <summary>
        /// Returned by the private validators when a value passes; any other return value is a
        /// localized error message.
        /// </summary>
        public const string SUCCESS = "success";
        public const string REGISTRATION_SUCCESS = "registrationSuccess";
        /// <summary>
        /// Read afresh from preferences on each access, under the same key that
        /// GetTransactionStatusAsync blanks after a successful voucher purchase.
        /// </summary>
        protected List<InCartVocuher> CartItems => PreferenceDataHelper.Instance
                                                                       .GetObjectFromKey<List<InCartVocuher>
                                                                       >("BuyVoucherCartItems");
        protected IAccountService Service { get; set; }
        /// <summary>
        /// True when the stored dashboard preferences already list the "M" offer, the same code
        /// RegisterUserAsync adds for a mail opt-in; false when no preferences are stored.
        /// </summary>
        public bool HideTermsAndCondition
        {
            get
            {
                var memberPreference = PreferenceDataHelper.Instance.GetMemberDashboardPreferences();
                if(memberPreference != null && memberPreference.offers.Contains("M"))
                {
                    return true;
                }
                return false;
            }
        }
        public List<CreditCard> LstCreditCards { get; set; }
        public string CurrentOrderId { get; set; }
        public bool OtherPaymentOption { get; set; }
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string MemberEmail { get; set; }
        public bool JoinDalvirenForFreeAndEnjoy { get; set; }
        public bool ILikeToJoinMailTnC { get; set; }
        public bool IHaveReadAndAgreeTnC { get; set; }
        public string Salutation { get; set; }
        public string CountryCode { get; set; }
        public bool? IsEUResident { get; set; }
        public string ContactNumberCode { get; set; }
        public string ContactNumber { get; set; }
        public string Password { get; set; }
        public string ReEnterPassword { get; set; }
        /// <summary>
        /// True only when the stored preferred currency is SGD in any letter case; missing
        /// preferences or a missing currency give false.
        /// </summary>
        public bool ShowPreferredCurrency => PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency?.ToUpper() == "SGD";
        public bool IsEmailDistinct { get; set; }
        public bool IsContactNumberDistinct { get; set; }
        public string FullName => $"{Firstname} {Lastname}";
        public bool SendReceiptToAnotherMail { get; set; }
        public string ReceiptMailId { get; set; }
        /// <summary>
        /// The registration success message applies only to guest buyers who ticked the join
        /// option.
        /// </summary>
        public bool ShowRegisterationSuccessMessage => JoinDalvirenForFreeAndEnjoy && LoginType == LoginType.GuestLogin;
        public List<CardSupported> LstSupportedCreditCards { get; set; }
        /// <summary>
        /// Set only by a successful RegisterUserAsync and never reset in this class.
        /// </summary>
        public bool IsUserRegistered { get; private set; }
        /// <summary>
        /// Registers the default account service in the shared container only when none is
        /// registered yet, so every view model resolves the same registration.
        /// </summary>
        public BaseBuyViewModel()
        {
            if (!TinyIoCContainer.Current.CanResolve<IAccountService>())
            {
                TinyIoCContainer.Current.Register<IAccountService, AccountService>();
            }
            Service = TinyIoCContainer.Current.Resolve<IAccountService>();
        }
        /// <summary>
        /// Requests configuration for the single "global" property code and keeps the supported
        /// card types of the first entry. Returns false offline, on a failed response or on an
        /// exception, and LstSupportedCreditCards is left unchanged in those cases.
        /// </summary>
        public async Task<bool> GetGlobalPropertyConfigurations()
        {
            var isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable) {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                var inputModel = new PropertyConfigInput();
                inputModel.MemberId = User?.profile?.memberId;
                inputModel.Propertycode = new List<string> { "global" };
                var response = await Service?.GetGlobalPropertyConfigurations(inputModel, User?.token);
                if (response?.IsSuccess == true)
                {
                    var lstPropertyConfig = JsonConvert.DeserializeObject<List<PropertyInformation>>(response.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    // Entries without details are dropped first, so the first remaining entry is
                    // the one that supplies CardsSupported.
                    lstPropertyConfig.RemoveAll(x => x.PropertyDetails == null);
                    LstSupportedCreditCards = CommonUtility.GetFirstItem(lstPropertyConfig)?.PropertyDetails?.CardsSupported;
                    isSuccess = true;
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "GetGlobalPropertyConfigurations");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Loads the member's saved cards and passes them through ProcessCrediCards. It is skipped
        /// offline and for LoginType.Others. Returns true only when at least one card comes back;
        /// an empty list leaves LstCreditCards as it was. A signed-in User is required, since its
        /// profile and token are read without null checks.
        /// </summary>
        public async Task<bool> GetCreditCardsAsync()
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable || LoginType == LoginType.Others)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                var objMemCreditCards = new CreditCardInput();
                objMemCreditCards.MemberId = User.profile.memberId;
                objMemCreditCards.CcId = string.Empty;
                var objRes = await Service?.GetMemberCreditCards(objMemCreditCards, User.token);

                if (objRes.IsSuccess)
                {
                    DALVIRENLoger.WriteLine(objRes.ResponseMessage);
                    var listCreditCards = JsonConvert.DeserializeObject<CreditCardOutput>(objRes.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if(listCreditCards.CreditCards != null && listCreditCards.CreditCards.Count > 0)
                    {
                        LstCreditCards = ProcessCrediCards(listCreditCards.CreditCards);
                        isSuccess = true;
                    }
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "GetCreditCardsAsync");
                ShowUnexpectedError();
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Registers a new member from the form fields through the REST helper and sets
        /// IsUserRegistered on success. Returns false offline, on a failed response or on an
        /// exception; an exception also shows the unexpected-error message.
        /// </summary>
        public async Task<bool> RegisterUserAsync()
        {
            var isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                var parms = new RegisterInput();
                parms.offers = new List<string>();
                parms.firstName = Firstname;
                parms.lastName = Lastname;
                parms.email = MemberEmail;
                parms.password = Password;
                parms.countryOfResidence = CountryCode;
                // A mobile number is sent only for country code CN, as dial code and number joined
                // by a pipe, for example "86|1234567". Every other country sends an empty string.
                if (CountryCode == "CN")
                {
                    parms.mobileNumber = ContactNumberCode + "|" + ContactNumber;
                }
                else
                {
                    parms.mobileNumber = string.Empty;
                }

                // Opting into mail offers subscribes to both the "M" and "C" offer codes.
                if (ILikeToJoinMailTnC)
                {
                    parms.offers.Add("M");
                    parms.offers.Add("C");
                }

                var objRes = await APIHelper.GetInstance().RestService.RegisterNewUser(parms);
                if (objRes?.IsSuccess == true)
                {
                    isSuccess = true;
                    IsUserRegistered = true;
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(e, "RegisterUserAsync");
                return isSuccess;
            }
            finally
            {                
                IsBusy = false;
            }
        }
        /// <summary>
        /// Checks an email (isEmail true) or a mobile number against the server. Any uncertain
        /// outcome, whether offline, a failed response or an exception, is reported as already
        /// existing, so callers treat the value as unavailable.
        /// </summary>
        public async Task<bool> UserAlreadyExistsAsync(string data, bool isEmail)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return true;
            }
            try
            {
                var userAlreadyExists = true;
                DalvirenResult objRes = null;
                if (isEmail)
                {
                    objRes = await APIHelper.GetInstance().RestService.CheckUserEmailExist(data);
                }
                else
                {
                    objRes = await APIHelper.GetInstance().RestService.CheckUserMobileNumberExist(data);
                }

                if (objRes?.IsSuccess ?? false)
                {
                    var userExistence = JsonConvert.DeserializeObject<UserExistenceOutput>(objRes.ResponseMessage);
                    userAlreadyExists = userExistence.exist;
                }

                return userAlreadyExists;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "UserAlreadyExistsAsync");
                return true;
            }
        }
        /// <summary>
        /// Polls the payment status for CurrentOrderId and returns true only for response code "0".
        /// On that code it refreshes a registered user's dashboard and clears the voucher cart.
        /// Offline, failed, non-zero or thrown outcomes give false, and a thrown outcome also shows
        /// the unexpected-error message.
        /// </summary>
        public async Task<bool> GetTransactionStatusAsync(string redirectUrl)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                var selectedCreditCard = LstCreditCards?.Find((CreditCard card) => card.IsDefault);
                // The payment channel is the default card's type unless another payment option was
                // chosen. The transaction id is taken from the redirect URL only when one is
                // given.
                var statusInput = new TransactionStatusInput()
                {
                    Process = "payment",
                    PaymentChannel = !OtherPaymentOption ? selectedCreditCard?.CcType : string.Empty,
                    TransactionId = string.IsNullOrEmpty(redirectUrl) ? string.Empty : GetTransactionIdFromUrl(redirectUrl),
                    OrderId = CurrentOrderId,                    
                    MemberId = User?.profile?.memberId
                };
                // Point purchases and tier maintenance or upgrade share the points transaction
                // type; every other subclass is treated as a voucher purchase.
                if (this is BuyPointViewModel || this is BuyModule.MaintainUpgradeTier.MaintainUpgradeTierViewModel)
                {
                    statusInput.TransactionType = "purchasepoints";
                }
                else
                {
                    statusInput.TransactionType = "purchasevouchers";
                }
                var objRes = await Service.GetTransactionStatus(statusInput, User?.token);
                // An empty reply is retried every 4 seconds while the counter is within
                // StatusRetry, so a setting of 2 allows up to three more calls after the first. A
                // missing config makes the comparison false, and no retry happens.
                int retryCount = 0;
                while (retryCount <= AppConfigHelper.Current.GetLocalAppConfig()?.StatusRetry)
                {
                    if (!string.IsNullOrEmpty(objRes.ResponseMessage))
                    {
                        break;
                    }

                    await Task.Delay(4000);
                    objRes = await Service.GetTransactionStatus(statusInput, User?.token);
                    retryCount++;
                }
                if (objRes != null && objRes.IsSuccess)
                {
                    var serverResponse = JsonConvert.DeserializeObject<TransactionStatusOutput>(objRes.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    // Only response code "0" counts as a paid order.
                    if (serverResponse.ResponseCode == "0")
                    {
                        isSuccess = true;
                        if (LoginType == LoginType.RegisteredUser)
                        {
                            // Only registered users reload their dashboard data after a paid
                            // order.
                            await new LoginViewModel(null).FetchMemberDashboardDataAsync(User);
                        }
                        if (this is BuyVouchers.BVCartViewModel)
                        {
                            PreferenceDataHelper.Instance.SetStringFor("BuyVoucherCartItems", string.Empty);
                        }
                    }
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                IsBusy = false;
                CrashAnalytics(e, new Dictionary<string, string> { { "Method Name", "GetTransactionStatusAsync" } });
                CommonUtility.ReportLog(e, "GetTransactionStatusAsync");
                ShowUnexpectedError();
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Saves the combined "MC" offer preference, which matches the two codes RegisterUserAsync
        /// sends for a mail opt-in.
        /// </summary>
        protected async Task UpdateMemberPreferenceAsync()
        {
            var viewModel = new PreferenceViewModel(null);
            var dictPreferences = new KeyValuePair<string, string>("offer", "MC");
            await viewModel.SaveData(dictPreferences, PreferenceType.EmailMemberAndCorporateOffer);
        }
        /// <summary>
        /// Sends the form's name, country and mobile number for the current member and, on success,
        /// writes them into the cached User. Offline and on an exception it returns true, the same
        /// as a success; a failed response returns false.
        /// </summary>
        public async Task<bool> UpdateMemberProfile()
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable) {
                return true;
            }
            try
            {
                IsBusy = true;
                var requestObj = new AccountDetailsIntput();
                requestObj.memberId = User?.profile?.memberId;
                requestObj.displayName = string.Empty;
                requestObj.firstName = Firstname;
                requestObj.lastName = Lastname;
                requestObj.countryOfResidence = CountryCode;
                // The mobile number is sent as code|number only when both parts are filled;
                // otherwise it is cleared to an empty string.
                if (!string.IsNullOrEmpty(ContactNumberCode) && !string.IsNullOrEmpty(ContactNumber))
                {
                    requestObj.mobileNumber = ContactNumberCode + "|" + ContactNumber;
                }
                else
                {
                    requestObj.mobileNumber = string.Empty;
                }
                var objRes = await APIHelper.GetInstance().RestService.AccountDetails(requestObj, User?.token);
                var isUpdated = false;
                if (objRes.IsSuccess)
                {
                    await UpdateProfile(requestObj);
                    isUpdated = true;
                }
                return isUpdated;
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "UpdateMemberProfile");
                return true;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Copies the sent values into User.profile, using the mobile number for both contact
        /// fields. It then stores the serialized user under "userInfo" and refreshes the app-wide
        /// copy, so User must not be null here.
        /// </summary>
        async Task UpdateProfile(AccountDetailsIntput inputModel)
        {
            User.profile.firstName = inputModel.firstName;
            User.profile.lastName = inputModel.lastName;
            User.profile.contactNumber = inputModel.mobileNumber;
            User.profile.mobileNumber = inputModel.mobileNumber;
            User.profile.countryOfResidence = inputModel.countryOfResidence;
            string memberObj = JsonConvert.SerializeObject(User);
            await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", memberObj);
            AppSingletonHelper.Current.RefreshObjectV1(User, "userInfo");
        }
        /// <summary>
        /// Puts the default card first while keeping the server order for the rest, since OrderBy
        /// is stable. Each card then gets its last four digits as a display name, a shortened
        /// expiry year, and an enabled flag taken from LstSupportedCreditCards.
        /// </summary>
        List<CreditCard> ProcessCrediCards(List<CreditCard> creditCards)
        {
            if (creditCards != null && creditCards.Count > 0)
            {
                creditCards = creditCards.OrderBy(x => {
                    if (x.IsDefault)
                    {
                        return 0;
                    }
                    return 1;
                }).ToList();
                foreach (var card in creditCards)
                {
                    card.CreditCardDisplayName = card.CcNumber.Substring(card.CcNumber.Length - 4, 4);
                    if (card.CcExpiryDate.Split('/').Length > 1)
                    {
                        string month = card.CcExpiryDate.Split('/')[0];
                        string year = card.CcExpiryDate.Split('/')[1];
                        // A year longer than three characters keeps its last two, so MM/YYYY
                        // becomes MM/YY; a two-digit year is left as it is.
                        year = year.Length > 3 ? year.Substring(year.Length - 2) : year;
                        card.CcExpiryDate = month + "/" + year;
                    }
                    // A card is enabled only when its type matches a supported card type, ignoring
                    // case. When no supported list is loaded, every card is disabled.
                    if(LstSupportedCreditCards?.Find(item => item?.CardType?.ToLower() == card?.CcType?.ToLower()) != null)
                    {
                        card.Enabled = true;
                    }
                    else
                    {
                        card.Enabled = false;
                        // The unsupported-card message names vouchers in the cart flow and points
                        // in every other flow.
                        if (this is BuyVouchers.BVCartViewModel)
                        {
                            card.ErrorMesage = Language.Buy_vouchers_this_card_is_not_supported_for_voucher_purchase;
                        }
                        else
                        {
                            card.ErrorMesage = Language.Buy_vouchers_this_card_is_not_supported_for_points_purchase;
                        }
                    }
                    // A disabled card cannot stay default, so GetSelectedCreditCard returns null
                    // when the only default card is unsupported.
                    if (!card.Enabled)
                    {
                        card.IsDefault = false;
                    }
                }
            }
            return creditCards;
        }
        /// <summary>
        /// Builds "AP3" followed by 17 digits of local time: year, month, day, 12-hour hour,
        /// minutes, seconds and milliseconds.
        /// </summary>
        public string GenerateOrderId()
        {
            return "AP3" + DateTime.Now.ToString("yyyyMMddhhmmssfff");
        }
        /// <summary>
        /// Returns the text between the first and second '=' of the URL, so "...?tid=12345" yields
        /// "12345".
        /// </summary>
        public string GetTransactionIdFromUrl(string redirectUrl)
        {
            return redirectUrl.Split('=')[1];
        }
        /// <summary>
        /// Trims the name and rejects empty or badly formatted input with the invalid-format
        /// message, then asks the server. Because UserAlreadyExistsAsync reports true offline or on
        /// error, those cases also yield the email-exists message.
        /// </summary>
        private async Task<string> IsValidEmail(string username)
        {
            var statusMessage = SUCCESS;
            username = (username ?? string.Empty).Trim();
            var isValidEmail = (username.Length) > 0 && ValidationHelper.GetInstance().ValidationService.IsValidEmail(username);
            statusMessage = isValidEmail ? statusMessage : Language.Buy_points_invalid_email_format;
            if (isValidEmail)
            {
                var isAvailable = await UserAlreadyExistsAsync(username, true);
                if (isAvailable == true)
                {
                    statusMessage = Language.Buy_points_email_exist;
                }
            }
            return statusMessage;
        }

        /// <summary>
        /// Only CN residents with a non-empty number are checked against the server; all other
        /// input passes with SUCCESS.
        /// </summary>
        private async Task<string> IsValidMobileNumber(string mobileNumber, string countryCode)
        {
            var statusMessage = SUCCESS;
            mobileNumber = (mobileNumber ?? string.Empty).Trim();
            countryCode = (countryCode ?? string.Empty).Trim();
            if (countryCode == "CN" && !string.IsNullOrEmpty(mobileNumber.Trim()))
            {
                var isavailable = await UserAlreadyExistsAsync(mobileNumber, false);
                statusMessage = isavailable ? Language.Buy_points_contact_exists : statusMessage;
            }
            return statusMessage;
        }
        /// <summary>
        /// The selected card is the first one flagged default, which after ProcessCrediCards sits
        /// first in the list when present.
        /// </summary>
        protected CreditCard GetSelectedCreditCard()
        {
            return LstCreditCards?.Find((CreditCard card) => card.IsDefault);
        }
        /// <summary>
        /// Inserts the receipt address into the localized confirmation text when the buyer asked
        /// for the receipt elsewhere; otherwise it inserts the member email.
        /// </summary>
        public string GetConfirmationEmailId()
        {
            return string.Format(Language.Buy_points_confirmation_email_sent, SendReceiptToAnotherMail ? ReceiptMailId : MemberEmail);
        }
    }
}

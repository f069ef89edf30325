/*
 * Runs the buy-points flow. A single lazily created view model holds the chosen package, the gift
 * recipient and the receipt options, checks them, and calls the service to verify eligibility,
 * list packages, buy and fetch a PDF receipt. Each service method returns early when there is no
 * network, sets IsBusy while the call runs, deserializes the JSON reply with Newtonsoft.Json, and
 * logs any exception before returning whatever it has built so far, usually null.
 * ConfirmButtonTapped validates the form, checks eligibility and optionally registers unregistered
 * users, and returns a status string that the UI turns into the popups built by the Display
 * helpers. PurchasePointsAsync sets CurrentOrderId, which DownloadReceiptAsync and DisplayOrderId
 * read later, so the purchase must run before them.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.BuyModule
{
    public class BuyPointViewModel : BaseBuyViewModel<LangBuyPoint>
    {
        static BuyPointViewModel _current;
        /// <summary>
        /// Creates the instance on first read. The constructor is private, so this property is the
        /// only way to get an instance, and every screen shares the same purchase state.
        /// </summary>
        public static BuyPointViewModel Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new BuyPointViewModel();
                }
                return _current;

            }
            private set
            {
                _current = value;
            }
        }


        public PurchasePointsRequest PurchasePoint { get; set; }
        /// <summary>
        /// Cached package list, assigned only when GetPointsPurchasedAsync deserializes a non-null
        /// reply; DisposeUserElements clears it.
        /// </summary>
        public GetPointPurchaseResponse PointListResponse{ get; set; }

        public bool IsBuyPointsEnable
        {
            get
            {
                // Buying is allowed only when a local config exists and says it is not blocked. A
                // missing config falls through to ?? true, which counts as blocked, so the
                // property returns false.
                return !(AppConfigHelper.Current.GetLocalAppConfig()?.IsBuyPointsBlocked ?? true);
            }
        }

        /// <summary>
        /// The chosen package: LocalAmount becomes the purchase and receipt amount, and Points and
        /// Bonus go onto the receipt.
        /// </summary>
        public PointDetails SelectedPoints { get; set; }
        /// <summary>
        /// Set true by ReinitLanguage; nothing in this class sets it back to false.
        /// </summary>
        public bool LanguageChanged { get; set; }

        #region For Individual account only
        /// <summary>
        /// When true, purchase and receipt use the recipient fields instead of the member's, and
        /// IsUserDetailsValid also requires all recipient fields and the message.
        /// </summary>
        public bool IsGiftToSomeone { get; set; }
        public string RecipentFirstname { get; set; }
        public string RecipentLastname { get; set; }
        public string RecipentEmail { get; set; }
        public string PersonalisedMessage { get; set; }

        /// <summary>
        /// Joins the first and last names with one space, so two null names give a single space
        /// rather than an empty string.
        /// </summary>
        public string RecepientFullName
        {
            get
            {
                return $"{RecipentFirstname} {RecipentLastname}";
            }
        }
        #endregion

        private BuyPointViewModel()
        { }

        /// <summary>
        /// Signed-in users are identified from User, and optionalEmailId is used only when there is
        /// no User. On a failed call the error body is still deserialized, so the caller can read
        /// ErrorCode.
        /// </summary>
        public async Task<VerifyPointPurchaseResponse> VerifyPointsPurchasedAsync(string optionalEmailId = null)
        {
            VerifyPointPurchaseResponse response = null;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return response;
            }
            try
            {
                IsBusy = true;
                VerifyPointPurchaseRequest request = new VerifyPointPurchaseRequest();
                if (User != null)
                {
                    request.MemberId = User.profile?.memberId;
                    request.Token = User.token;
                    request.PurchaserEmail = User.profile.email;
                    // Falls back to "CNY" when there are no dashboard preferences or they carry no
                    // currency.
                    request.Currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
                }
                else
                {
                    request.PurchaserEmail = optionalEmailId;
                }
                DalvirenResult result = await Service?.VerifyPointsPurchasedAsync(request);
                if (result?.IsSuccess == true)
                {
                    response = JsonConvert.DeserializeObject<VerifyPointPurchaseResponse>(result.ResponseMessage);
                    if (response != null)
                    {
                        DALVIRENLoger.WriteLine(response.ToJson());
                    }
                }
                else
                {
                    // Parses the error body into the same response type; ConfirmButtonTapped
                    // relies on this to see ErrorCode on failure.
                    response = JsonConvert.DeserializeObject<VerifyPointPurchaseResponse>(result.ErrorMessage);
                }
                return response;
            }
            catch (Exception exp)
            {
                CommonUtility.ReportLog(exp, nameof(VerifyPointsPurchasedAsync));
                return response;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Fetches the purchasable packages. Currency is set for anonymous users too, while member
        /// id and token are added only when signed in.
        /// </summary>
        public async Task<GetPointPurchaseResponse> GetPointsPurchasedAsync()
        {
            GetPointPurchaseResponse response = null;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return response;
            }
            try
            {
                IsBusy = true;
                GetPointPurchaseRequest request = new GetPointPurchaseRequest();
                request.Currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
                if (User != null)
                {
                    request.MemberId = User.profile?.memberId;
                    request.Token = User.token;
                }
                var result = await Service?.GetPointsPurchasedAsync(request);

                if (result?.IsSuccess == true)
                {
                    response = JsonConvert.DeserializeObject<GetPointPurchaseResponse>(result.ResponseMessage);
                    if (response != null)
                    {
                        DALVIRENLoger.WriteLine(response.ToJson());
                        // Cached so later screens can read the list without another request.
                        PointListResponse = response;
                    }
                }
                return response;
            }
            catch (Exception exp)
            {
                CommonUtility.ReportLog(exp, nameof(GetPointsPurchasedAsync));
                return response;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds the purchase request from the view model's current fields and returns the
        /// deserialized reply, or null when offline, on failure or on an exception.
        /// </summary>
        public async Task<PurchasePointsResponse> PurchasePointsAsync()
        {
            PurchasePointsResponse response = null;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return response;
            }
            try
            {
                IsBusy = true;
                // Picks the first card flagged IsDefault; it is null when there is no list or no
                // default card, and the payer fields below then become empty.
                var selectedCard = LstCreditCards?.Find(card => card.IsDefault == true);
                var request = new PurchasePointsRequest();
                request.PurchaserEmail = MemberEmail;
                // For a signed-in user the purchaser email is replaced with User.profile.email
                // further down; the receiver is the member unless this is a gift.
                request.ReceiverEmail = IsGiftToSomeone ? RecipentEmail : MemberEmail;
                // Parses with the invariant culture, so "100.50" gives 100.5. With no package
                // selected the empty string fails to parse, and the catch logs it and returns
                // null.
                request.Amount = Convert.ToDouble(SelectedPoints?.LocalAmount ?? string.Empty, CultureInfo.InvariantCulture);
                request.PurchaseType = "points";
                request.ProgrammeCode = SelectedPoints?.ProgrammeCode;
                // A fresh order id is made on every call and stored, so the receipt and
                // DisplayOrderId show the id of the latest attempt.
                this.CurrentOrderId = this.GenerateOrderId();
                request.OrderId = this.CurrentOrderId;
                // With OtherPaymentOption set, payer and channel are sent empty; otherwise they
                // come from the default card's token and type.
                request.PayerId = OtherPaymentOption ? string.Empty : selectedCard?.OpgToken ?? string.Empty;
                request.PaymentChannel = OtherPaymentOption ? string.Empty : selectedCard?.CcType ?? string.Empty;
                request.ReceiverFirstName = RecipentFirstname;
                request.ReceiverLastName = RecipentLastname;
                request.PersonalisedMessage = PersonalisedMessage;
                // ReceiptMailId is sent whatever the value of SendReceiptToAnotherMail; the
                // receipt request below is the one that checks that flag.
                request.PurchaserAlternativeEmail = ReceiptMailId;

                // Session identity overrides the form email and adds the member id and token.
                if (User != null)
                {
                    request.PurchaserEmail = User.profile?.email;
                    request.MemberId = User.profile?.memberId;
                    request.Token = User.token;
                }

                DalvirenResult result = await Service?.PurchasePointsAsync(request);
                if (result?.IsSuccess == true)
                {
                    response = JsonConvert.DeserializeObject<PurchasePointsResponse>(result.ResponseMessage);
                }
                return response;
            }
            catch (Exception exp)
            {
                CommonUtility.ReportLog(exp, nameof(PurchasePointsAsync));
                return response;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Requests the receipt for CurrentOrderId and returns the PDF as bytes decoded from the
        /// reply's base64 field, or null when offline, on failure or on an exception.
        /// </summary>
        public async Task<byte[]> DownloadReceiptAsync()
        {
            byte[] pdfFileBytes = null;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return pdfFileBytes;
            }
            try
            {
                IsBusy = true;
                string purchaserFullName = $"{Firstname} {Lastname}";
                // If this is not a gift, the recipient is the purchaser, using the same name and
                // MemberEmail.
                string recipentFullName = IsGiftToSomeone ? $"{RecipentFirstname} {RecipentLastname}" : purchaserFullName;
                string recipentEmail = IsGiftToSomeone ? RecipentEmail : MemberEmail;


                var request = new PointPurchaseReciptRequest();
                request.OrderId = CurrentOrderId;
                request.PurchaserName = purchaserFullName;
                // The receipt goes to ReceiptMailId only when the user chose another address;
                // otherwise it goes to MemberEmail.
                request.PurchaserEmail = SendReceiptToAnotherMail ? ReceiptMailId : MemberEmail;
                request.ReceiverName = recipentFullName;
                request.ReceiverEmail = recipentEmail;
                request.PurchasedPoints = SelectedPoints?.Points ?? string.Empty;
                request.BonusPoints = SelectedPoints?.Bonus ?? string.Empty;
                request.Amount = SelectedPoints?.LocalAmount ?? string.Empty;

                if (User != null)
                {
                    request.MemberId = User.profile?.memberId;
                    request.Token = User.token;
                }

                var result = await Service?.DownloadReceiptPDFAsync(request);

                if (result?.IsSuccess == true)
                {
                    var model = JsonConvert.DeserializeObject<DownloadPdfResponse>(result.ResponseMessage);
                    // Malformed base64 throws FormatException, which the catch logs before
                    // returning null.
                    pdfFileBytes = Convert.FromBase64String(model.Base64ReceiptPDF);
                }
                return pdfFileBytes;
            }
            catch (Exception exp)
            {
                CommonUtility.ReportLog(exp, nameof(DownloadReceiptAsync));
                return pdfFileBytes;
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// The form is valid only when a package is selected and both the user-detail and
        /// registration checks pass.
        /// </summary>
        public bool IsFormValid()
        {
            bool isPointsSelected = SelectedPoints != null;
            bool isUserInfoValid = IsUserDetailsValid();
            bool isRegisterationInfoValid = IsRegisterationDetailsValid();

            return isPointsSelected && isUserInfoValid && isRegisterationInfoValid;
        }
        /// <summary>
        /// Runs three stages in order: the name and email checks set the first result, the phone
        /// checks for registered users can only turn it false, and the gift checks run only if the
        /// result is still true.
        /// </summary>
        bool IsUserDetailsValid()
        {
            bool isValid = false;
            if (string.IsNullOrWhiteSpace(Firstname) ||
               string.IsNullOrWhiteSpace(Lastname) ||
               string.IsNullOrWhiteSpace(MemberEmail)||
               IsEmailDistinct==false
               )
            {
                isValid = false;
            }
            else if (SendReceiptToAnotherMail)
            {
                // When the receipt goes to another address, that address must be filled in.
                isValid = !string.IsNullOrWhiteSpace(ReceiptMailId);
            }
            else
            {
                isValid = true;
            }

            //Additional validation for contact number & contact number code
            if (LoginType == LoginType.RegisteredUser)
            {
                if (string.IsNullOrEmpty(CountryCode))
                {
                    isValid = false;
                }
                else if (CountryCode == "CN")
                {
                    if (string.IsNullOrWhiteSpace(ContactNumberCode) ||
                      string.IsNullOrWhiteSpace(ContactNumber) ||
                      IsContactNumberDistinct==false
                     )
                    {
                        isValid = false;
                    }
                }
            }

            // A gift needs the recipient's first name, last name, email and a personalised
            // message; any blank field fails the form.
            if (isValid && IsGiftToSomeone)
            {
                if (string.IsNullOrWhiteSpace(RecipentFirstname) ||
                string.IsNullOrWhiteSpace(RecipentLastname) ||
                string.IsNullOrWhiteSpace(RecipentEmail) ||
                string.IsNullOrWhiteSpace(PersonalisedMessage)
                )
                {
                    isValid = false;
                }
                else
                {
                    isValid = true;
                }
            }
            return isValid;
        }
        /// <summary>
        /// Applies only to unregistered users who opted to join; every other case passes. Joining
        /// needs a country code, an EU-residence answer and both password fields, plus contact
        /// details when the country is "CN".
        /// </summary>
        bool IsRegisterationDetailsValid()
        {
            bool isValid = true;
            if (LoginType == LoginType.UnRegisteredUser && JoinDalvirenForFreeAndEnjoy)
            {
                if (string.IsNullOrWhiteSpace(CountryCode) ||
                    IsEUResident == null ||
                    string.IsNullOrWhiteSpace(Password) ||
                    string.IsNullOrWhiteSpace(ReEnterPassword)
                   )
                {
                    isValid = false;
                }
                else
                {
                    if (CountryCode == "CN")
                    {
                        if (string.IsNullOrWhiteSpace(ContactNumberCode) ||
                          string.IsNullOrWhiteSpace(ContactNumber) ||  
                          IsContactNumberDistinct==false)
                        {
                            isValid = false;
                        }
                        else
                        {
                            isValid = true;
                        }
                    }
                    else
                    {
                        isValid = true;
                    }

                }
            }
            return isValid;
        }

        /// <summary>
        /// Returns SUCCESS, "Form is invalid", the raw error code, an available amount string, the
        /// registration-failed title, or REGISTRATION_SUCCESS; the caller chooses the popup from
        /// this value.
        /// </summary>
        public async Task<string> ConfirmButtonTapped()
        {
            string responseMessage = SUCCESS;
            if (!IsFormValid())
            {
                responseMessage = "Form is invalid";
                return responseMessage;
            }

            if (LoginType == LoginType.UnRegisteredUser)
            {

                string email = MemberEmail;
                var verifyPointsPurchasedResponse = await this.VerifyPointsPurchasedAsync(email);
                // A null reply (offline or exception) skips the eligibility checks, and the flow
                // goes on to registration.
                if (verifyPointsPurchasedResponse != null)
                {
                    // The error code is returned unchanged as the message, so the caller compares
                    // against the same "326" string.
                    if (verifyPointsPurchasedResponse.ErrorCode == "326")
                    {
                        responseMessage = verifyPointsPurchasedResponse.ErrorCode;
                        return responseMessage;
                    }
                    else if (!verifyPointsPurchasedResponse.CanBuyPoints(SelectedPoints?.LocalAmount))
                    {
                        // When the selected amount is not allowed, the returned message is the
                        // amount the verify reply still reports as available.
                        responseMessage = verifyPointsPurchasedResponse.AvailablePurchaseAmountSGD;
                        return responseMessage;
                    }
                }

                if (JoinDalvirenForFreeAndEnjoy)
                {
                    // Registration is tried only after the eligibility checks pass; its bool
                    // result becomes one of two status strings.
                    var response = await this.RegisterUserAsync();
                    if (response == false)
                    {
                        responseMessage = Language.Buy_points_registration_failed_title;
                    }
                    else
                    {
                        responseMessage = REGISTRATION_SUCCESS;
                    }
                }
            }
            else if (ILikeToJoinMailTnC)
            {
                // Started without awaiting, so the method returns SUCCESS at once, and any outcome
                // of the preference update is not seen here.
                _ = this.UpdateMemberPreferenceAsync();
            }
            return responseMessage;
        }

        /// <summary>
        /// Clears cards, order id, package list and selection, and resets the opt-in, gift, receipt
        /// and distinct flags, then marks the language for reload through ReinitLanguage.
        /// </summary>
        public void DisposeUserElements()
        {
            LstCreditCards = null;
            LstSupportedCreditCards = null;
            CurrentOrderId = null;

            PointListResponse = null;
            SelectedPoints = null; 

            JoinDalvirenForFreeAndEnjoy = false;
            IsGiftToSomeone = false;
            SendReceiptToAnotherMail = false;
            IsContactNumberDistinct = IsEmailDistinct = false;

            ReinitLanguage();
        }

        /// <summary>
        /// Rounds to a whole number with group separators under CommonUtility.USCulture, for
        /// example "12500.6" becomes 12,501 with comma grouping, and puts it into the
        /// selected-points template.
        /// </summary>
        public string DisplayPointsWithPts(string points)
        {
            if (string.IsNullOrEmpty(points))
            {
                return string.Empty;
            }

            var formattedPoints = Convert.ToDouble(points, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture) ?? "";
            return string.Format(Language.Buy_points_selected_points, formattedPoints);
        }

        public string DisplayPoints(string points)
        {
            if (string.IsNullOrEmpty(points))
            {
                return string.Empty;
            }
            // Same number formatting as above but with no template; null or empty input gives an
            // empty string.
            return string.Format(Convert.ToDouble(points, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture) ?? "");
        }

        public string DisplayBonusPoints(string points, string bonusPoints)
        {
            // A bonus that is null, empty or parses as 0 hides the bonus line; int.Parse means the
            // bonus must be an integer string.
            if (string.IsNullOrEmpty(bonusPoints) || int.Parse(bonusPoints) == 0)
            {
                return string.Empty;
            }
            var formattedPoints = Convert.ToDouble(points, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture) ?? "";
            var formattedBonusPoints = Convert.ToDouble(bonusPoints, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture) ?? "";
            return string.Format(Language.Buy_points_selected_points_with_bonus, formattedPoints, formattedBonusPoints);
        }

        /// <summary>
        /// Shows the id from the latest PurchasePointsAsync call, or an empty slot when none has
        /// run since the last reset.
        /// </summary>
        public string DisplayOrderId()
        {
            return string.Format(Language.Buy_points_confirmation_order_id, this.CurrentOrderId);
        }

        public void DisplayPointLimitReachedMessage()
        {
            ShowMessageWithOneHandler(Language.Buy_points_title, Language.Buy_points_reached_max_points, Language.Go_green_ok, null);
        }
        /// <summary>
        /// Puts the given amount, such as the available-amount string ConfirmButtonTapped returns,
        /// into the exceeded-limit template.
        /// </summary>
        public void DisplayPointLimitExceedMessage(string sgdAmount)
        {
            string message = string.Format(Language.Buy_points_exceeded_max_points, sgdAmount);

            ShowMessageWithOneHandler(Language.Buy_points_title, message, Language.Go_green_ok, null);
        }

        public void DisplayRegistrationFailedMessage()
        {
            ShowMessageWithOneHandler(Language.Buy_points_registration_failed_title, Language.Unexpected_error_popup_message, Language.Go_green_ok, null);
        }
        /// <summary>
        /// okClick runs when the user taps OK; the other popups here pass null and just close.
        /// </summary>
        public void DisplayConfirmResultPopup(string message, Action okClick)
        {
            ShowMessageWithOneHandler(Language.Buy_points_title, message, Language.Go_green_ok, okClick);
        }
        /// <summary>
        /// Uses the OK-and-close handler variant, so OkAction is tied to both dismiss paths that
        /// ShowMessageWithOkNCloseHandler offers.
        /// </summary>
        public void DisplayRegistrationSuccessPopup(Action OkAction)
        {
            ShowMessageWithOkNCloseHandler(Language.Account_Created, Language.PopupSuccessMessageText, Language.Go_green_ok, OkAction);
        }


        /// <summary>
        /// Only sets the flag; reading it and reloading the text is left to whatever code observes
        /// LanguageChanged.
        /// </summary>
        public void ReinitLanguage()
        {
            this.LanguageChanged = true;
        }
    }
}

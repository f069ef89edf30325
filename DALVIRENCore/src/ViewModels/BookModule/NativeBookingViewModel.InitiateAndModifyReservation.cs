/*
 * Builds, sends and processes the three booking requests of the native booking flow: creating a
 * new reservation, modifying an existing one, and pricing a modified booking that carries a
 * voucher. InitiateReservation and CallModifyReservation follow the same steps. They check the
 * network, set IsBusy, derive CurrentOrderId from a fresh message id, and copy user, date, code,
 * card, points and voucher state into a request. After calling Service, they store the parsed
 * response on PaymentInfoModel. When that response has no PaymentURL they call ConfirmReservation
 * at once; otherwise they log the URL and report success so payment can go on elsewhere.
 * CallModifiedBookingDetails instead posts the modified reservation's totals and writes the
 * returned discount and points back onto VoucherInfoModel.SelectedVoucher.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.Services.BookingService;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BookModule.NativeBooking;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        #region InitiateReservation
        /// <summary>
        /// Returns a pair whose Item1 is success and whose Item2 is empty or names the failing
        /// step. Item2 is PaymentInfoModel.INITIATE_RESERVATION when the service call fails and
        /// PaymentInfoModel.CONFIRM_RESERVATION when the direct confirmation fails. With no network
        /// it returns (false, empty) without touching PaymentInfoModel.
        /// </summary>
        public async Task<Tuple<bool, string>> InitiateReservation()
        {
            // These locals sit outside the try so that the catch block can return whatever
            // progress was reached. For example, an exception thrown inside ConfirmReservation
            // still yields (false, empty).
            bool IsSuccess = false;
            string ErrorBy = string.Empty;

            try
            {
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return new Tuple<bool, string>(IsSuccess, ErrorBy);
                }
                // Gives PaymentInfoModel a non-null response object before any work starts, so
                // readers of IntiateReservationResponse see an object even if this call throws
                // before the real response is assigned.
                if (PaymentInfoModel.IntiateReservationResponse == null)
                {
                    PaymentInfoModel.IntiateReservationResponse = new NativeBookingInitiateReservationResponse();
                }

                // Set only after the network check, but the finally block resets it on every exit,
                // including the early network return.
                IsBusy = true;

                InitiateReservationRequest request = new InitiateReservationRequest();

                // Runs before any PaymentInfoModel value, such as GuestInformation or
                // InitiateReservations, is copied into the request, so whatever it prepares is in
                // place for those reads.
                PaymentInfoModel.PrepareInitiateReservationData();
                //set initial value
                var MessageId = Service.CreateMessageIdForModifyAndInitiate();
                // One message id feeds both the request and CurrentOrderId, so the order id stays
                // tied to this exact request. The stored CurrentOrderId is sent again as
                // request.OrderId further down.
                request.MessageId = MessageId;
                CurrentOrderId = GenerateOrderId(MessageId);

                request.MemberId = User?.profile?.memberId ?? string.Empty;
                // Falls back to "ZH" only when UserLanguage is null; an empty string is sent as it
                // is.
                request.Language = UserLanguage ?? "ZH";
                request.Token = User?.token;
                request.PropertyCode = SelectedPropertyCode;
                request.CheckinDate = CheckInDate.ToString("yyyy-MM-dd");
                request.CheckoutDate = CheckOutDate.ToString("yyyy-MM-dd");
                request.PromotionCode = SelectedPromotionCode ?? string.Empty;
                request.CorporateCode = SelectedCorporateCode ?? string.Empty;
                // Sends the number of selected rooms only when it is above one, otherwise "1". For
                // example, 3 selected rooms send "3", while 0 or 1 selected rooms both send "1".
                request.NoOfRooms = ApartmentInfoModel.DisplaySelectedRoomsList.Count > 1 ? ApartmentInfoModel.DisplaySelectedRoomsList.Count.ToString() : "1";
                // The offer's promotion code is used only when the guest entered neither a
                // promotion code nor a corporate code. On top of that there must be no voucher, or
                // one whose category IsCashOrDiscountVoucher accepts. If the offer's own code is
                // null, the fallback is SelectedPromotionCode, which this branch has already found
                // null or empty.
                if (DalvirenOffer != null && string.IsNullOrEmpty(SelectedPromotionCode) && string.IsNullOrEmpty(SelectedCorporateCode))
                {
                    if (VoucherInfoModel.SelectedVoucher == null || VoucherInfoModel.IsCashOrDiscountVoucher(VoucherInfoModel.SelectedVoucher.Category))
                    {
                        request.PromotionCode = DalvirenOffer.PromotionCode ?? SelectedPromotionCode;
                    }
                }
               
                // Makes sure the guest list exists before the single guest from PaymentInfoModel
                // is added to it.
                if (request.GuestInformation == null)
                {
                    request.GuestInformation = new List<GuestInformation>();
                }
                request.GuestInformation.Add(PaymentInfoModel.GuestInformation);
                if (PaymentInfoModel.GuestInformation != null)
                {
                    
                    // JoinAndBook is set only in this branch and keeps its default otherwise. It
                    // is true when either the apartment model or the guest asks to join.
                    if (ApartmentInfoModel.IsJoinAndBook || PaymentInfoModel.GuestInformation.IsJoinDALVIREN)
                    {
                        request.JoinAndBook = ApartmentInfoModel.IsJoinAndBook || PaymentInfoModel.GuestInformation.IsJoinDALVIREN;
                        // The offers list is replaced, not appended to, so it holds exactly "M"
                        // and "C". It must be filled before the registration data below copies
                        // GuestInformation.Offers.
                        if (ILikeToJoinMailTnC)//if user selected i would like to receive
                        {
                            PaymentInfoModel.GuestInformation.Offers = new List<string>();
                            PaymentInfoModel.GuestInformation.Offers.Add("M");
                            PaymentInfoModel.GuestInformation.Offers.Add("C");
                        }
                        // Must run before the passwords are cleared on the next line, because it
                        // serializes and encrypts the guest's password into RegistrationData.
                        CreateRegistrationDataForInitiateReservation(request);                       
                        // Clears both password fields on every guest in the request, so the
                        // passwords travel only inside the encrypted registration data. Select is
                        // lazy, so the ToList call is what runs the lambda; its result is
                        // discarded.
                        request.GuestInformation.Select(item => { item.Password = string.Empty;item.ReEnterPassword = string.Empty;  return item; }).ToList();
                    }
                }

                // No card data is sent for a prepaid rate plan with a payable amount other than
                // the string "0", or when the stay is fully redeemed. Otherwise the card is
                // encrypted if present. The test compares strings, so with a prepaid plan "0"
                // takes the else branch but "0.00" does not.
                if ((ApartmentInfoModel.IsRatePlanPaymentTypePrepaid && PaymentInfoModel.TotalPayableAmountPropertyCurrency != "0") || PaymentInfoModel.IsResrvationFullyRedeemed)
                {
                    request.CardInformation = null;
                }
                else
                {
                    if (PaymentInfoModel.CardInformation != null)
                    {
                        // Joins the card fields with "|" in a fixed order: number with spaces
                        // removed, expiry date, series code, holder name and card code. For
                        // example, a number "1234 5678" enters the string as "12345678".
                        string cardinfo = PaymentInfoModel.CardInformation.CardNumber.Replace(" ", "") + "|" + PaymentInfoModel.CardInformation.ExpireDate + "|" + PaymentInfoModel.CardInformation.SeriesCode + "|" + PaymentInfoModel.CardInformation.CardHolderName + "|" + PaymentInfoModel.CardInformation.CardCode;
                        request.CardDetails = CommonUtility.GetEncryptedCard(cardinfo);
                    }
                }

                // Set from the card code whether or not card details were included above; it is
                // null when there is no card. The same value is sent as request.PaymentChannel.
                PaymentChannel = PaymentInfoModel.CardInformation?.CardCode;

                request.Reservations = PaymentInfoModel.InitiateReservations;      
                request.Currency = PropertyCurrencyCode;
                request.CartId = ApartmentInfoModel.BookingCartResponse?.CartId ?? string.Empty;
                request.PaymentChannel = PaymentChannel;
                request.OrderId = CurrentOrderId;
                request.PayerId = PaymentInfoModel.CardInformation?.OPGToken;
                request.PayerEmail = PaymentInfoModel.GuestInformation?.Email;
                // Points come straight from the slider, while the matching amount is computed from
                // SliderAmountredeemed just below.
                request.TotalPointsRedeemed = SliderPointsReedemed;

                //Do not pass Voucher amount for Reverification call
                request.VoucherAmount = string.Empty;
                // For currencies that IsLongCurrency reports, the redeemed amount is rounded to a
                // whole number with Convert.ToInt32, so 99.6 becomes "100". Other currencies keep
                // the fraction, so 99.6 stays "99.6". A NaN amount with "0" points is sent as 0.
                // The invariant culture keeps "." as the decimal separator.
                if(CommonUtility.IsLongCurrency(PropertyCurrencyCode))
                {
                    var availableAmount = (double.IsNaN(SliderAmountredeemed.ToDouble()) && request.TotalPointsRedeemed == "0") ? 0 : Convert.ToInt32(SliderAmountredeemed.ToDouble());
                    request.TotalAmountRedeemed = availableAmount.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    var availableAmount = (double.IsNaN(SliderAmountredeemed.ToDouble()) && request.TotalPointsRedeemed == "0") ? 0 : SliderAmountredeemed.ToDouble();
                    request.TotalAmountRedeemed = availableAmount.ToString(CultureInfo.InvariantCulture);
                }
                // All voucher fields are reset to empty or zero here, so the request carries no
                // voucher unless the valid-voucher branch below fills them.
                request.VoucherCode = string.Empty;
                request.VoucherCode = string.Empty;
                request.VoucherTitle = string.Empty;
                request.VoucherProgrammeCode = string.Empty;
                request.VoucherMinSpend = 0;
                // The conversion rate and dollar-per-point value are copied from the view model so
                // the server receives the rates that produced the redeemed amount.
                request.RedeemCurrencyConversionRate = _currencyConversionRate;
                request.DollarPerPoint = _pointRate;
                // A null special request is sent as an empty string.
                request.Comments = PaymentInfoModel.SpecialRequestComments ?? string.Empty;
                // Only a selected voucher with no error is sent. The title falls back to the
                // English title when the local title is null.
                if (VoucherInfoModel.SelectedVoucher != null)
                {
                    if (!VoucherInfoModel.SelectedVoucher.IsVocherError)
                    {
                        request.VoucherType = VoucherInfoModel.SelectedVoucher.Category;
                        request.VoucherCode = SelectedVoucherCode ?? string.Empty;
                        request.VoucherProgrammeCode = VoucherInfoModel.SelectedVoucher.VoucherProgrammeCode;
                        request.VoucherTitle = VoucherInfoModel.SelectedVoucher.VoucherTitle ?? VoucherInfoModel.SelectedVoucher.VoucherEnTitle;

                        // The category is compared case-insensitively. "free-stay" and "package"
                        // vouchers send the property-currency voucher total from PaymentInfoModel
                        // and keep VoucherMinSpend at 0. Every other category sends
                        // VoucherRedeemAmount and the voucher's minimum spend as an Int32.
                        if (VoucherInfoModel.SelectedVoucher.Category.Equals("free-stay", StringComparison.OrdinalIgnoreCase) || VoucherInfoModel.SelectedVoucher.Category.Equals("package", StringComparison.OrdinalIgnoreCase))
                        {
                            request.VoucherAmount = PaymentInfoModel.TotalVoucherPropertyCurrencyAmount;
                        }
                        else
                        {
                            request.VoucherAmount = VoucherInfoModel.VoucherRedeemAmount.ToString(CultureInfo.InvariantCulture);
                            request.VoucherMinSpend = Convert.ToInt32(VoucherInfoModel.SelectedVoucher.MinSpent);
                        }
                    }
                }
                // The apartment count is always 1. Adults are at least 1 and children at least 0,
                // so 0 adults send 1 and a negative child count sends 0.
                request.SearchCriteriaNumberOfApartment = 1;
                request.SearchCriteriaNumberOfAdults = SelectedNoOfAdults > 1 ? SelectedNoOfAdults : 1;
                request.SearchCriteriaNumberOfChildren = SelectedNoOfChildren > 0 ? SelectedNoOfChildren : 0;
                // The display dates are reformatted from the default DateTime string into "dd MMM
                // yyyy" and stored for later screens. This happens whether or not the call
                // succeeds.
                PaymentInfoModel.DisplayCheckInDate = CommonUtility.GetFormattedDate(CheckInDate.ToString(), "dd MMM yyyy");
                PaymentInfoModel.DisplayCheckOutDate = CommonUtility.GetFormattedDate(CheckOutDate.ToString(), "dd MMM yyyy");

                DalvirenResult result = await Service.NativeBookingInitiateReservation(request);
                if (result != null && result.IsSuccess)
                {
                    // Parse errors are routed to HandleDeserializationError instead of going
                    // straight out of this method. An empty PaymentURL means no payment page is
                    // needed, so the booking is confirmed right away with an empty argument.
                    // Otherwise the URL is logged and success is reported for the payment step
                    // that follows.
                    PaymentInfoModel.IntiateReservationResponse = JsonConvert.DeserializeObject<NativeBookingInitiateReservationResponse>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if (string.IsNullOrEmpty(PaymentInfoModel.IntiateReservationResponse.PaymentURL))
                    {
                        IsSuccess = await ConfirmReservation(string.Empty);
                        if (!IsSuccess)
                        {
                            ErrorBy = PaymentInfoModel.CONFIRM_RESERVATION;
                        }
                    }
                    else
                    {
                        LogPaymentUrl(PaymentInfoModel.IntiateReservationResponse.PaymentURL, "InitiateReservation");
                        IsSuccess = result.IsSuccess;
                    }
                }
                else
                {
                    // On failure, the server's error message is parsed into the same response
                    // property so callers can read it. Item2 is tagged as an initiate failure.
                    PaymentInfoModel.IntiateReservationResponse = JsonConvert.DeserializeObject<NativeBookingInitiateReservationResponse>(result.ErrorMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    ErrorBy = PaymentInfoModel.INITIATE_RESERVATION;
                    IsSuccess = false;
                }
                // Runs after both success and failure, for registered users who opted in to mail.
                // The call is not awaited, so this method returns without waiting for it.
                if (LoginType == LoginType.RegisteredUser && ILikeToJoinMailTnC)
                {
                    UpdateMemberPreferenceAsync();
                }
                return new Tuple<bool, string>(IsSuccess, ErrorBy);
            }
            catch (Exception ex)
            {
                // Exceptions go to both crash analytics and the log, tagged with this method's
                // name. The returned pair carries whatever IsSuccess and ErrorBy held when the
                // exception was thrown.
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "InitiateReservation" } });
                CommonUtility.ReportLog(ex, "InitiateReservation");
                return new Tuple<bool, string>(IsSuccess, ErrorBy);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the guest's details into a registration input, mapping GivenName to FirstName,
        /// Surname to LastName and CountryCode to CountryOfResidence, with Action "register". The
        /// input is serialized to JSON and encrypted into request.RegistrationData. It reads
        /// PaymentInfoModel.GuestInformation without a null check; its only caller has already
        /// checked it.
        /// </summary>
        private void CreateRegistrationDataForInitiateReservation(InitiateReservationRequest request)
        {
            GuestInformationForRegisterInput registerData = new GuestInformationForRegisterInput();
            registerData.Salutation = PaymentInfoModel.GuestInformation.Salutation;
            registerData.FirstName = PaymentInfoModel.GuestInformation.GivenName;
            registerData.LastName = PaymentInfoModel.GuestInformation.Surname;
            registerData.Email = PaymentInfoModel.GuestInformation.Email;
            registerData.PhoneNumber = PaymentInfoModel.GuestInformation.PhoneNumber;
            registerData.MobileNumber = PaymentInfoModel.GuestInformation.MobileNumber;
            registerData.CountryOfResidence = PaymentInfoModel.GuestInformation.CountryCode;
            registerData.Address = PaymentInfoModel.GuestInformation.Address;
            registerData.Offers = PaymentInfoModel.GuestInformation.Offers;
            registerData.Action = "register";
            registerData.Password = PaymentInfoModel.GuestInformation.Password;
            request.RegistrationData = SecurityManager.Instance().EncryptData(JsonConvert.SerializeObject(registerData));
        }
        #endregion

        #region CallModifyReservation
        /// <summary>
        /// Follows the same steps and returns the same pair as InitiateReservation, with these
        /// differences. It uses the modify data and reservations, takes the room count from
        /// SelectedNoOfRooms and builds the guest from ModifyReservation. It sends no registration
        /// data, skips the voucher when voucher-tagged rooms are unavailable, and sends no search
        /// criteria. A successful response is stored as a modify response before the shared
        /// confirm-or-pay decision.
        /// </summary>
        public async Task<Tuple<bool, string>> CallModifyReservation()
        {
            bool IsSuccess = false;
            string ErrorBy = string.Empty;

            try
            {
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return new Tuple<bool, string>(IsSuccess, ErrorBy);
                }
                if (PaymentInfoModel.IntiateReservationResponse == null)
                {
                    PaymentInfoModel.IntiateReservationResponse = new NativeBookingInitiateReservationResponse();
                }
                IsBusy = true;

                ModifyReservationInputRequest request = new ModifyReservationInputRequest();

                // Runs before PaymentInfoModel.NativeBookingModifyReservations is copied into the
                // request below.
                PaymentInfoModel.PrepareModifyReservationData();

                //set initial value
                var MessageId = Service.CreateMessageIdForModifyAndInitiate();
                request.MessageId = MessageId;
                CurrentOrderId = GenerateOrderId(MessageId);

                request.MemberId = User?.profile?.memberId ?? string.Empty;
                request.Language = UserLanguage ?? "ZH";
                request.Token = User?.token;
                request.PropertyCode = SelectedPropertyCode;
                request.CheckinDate = CheckInDate.ToString("yyyy-MM-dd");
                request.CheckoutDate = CheckOutDate.ToString("yyyy-MM-dd");
                request.PromotionCode = SelectedPromotionCode ?? string.Empty;
                request.CorporateCode = SelectedCorporateCode ?? string.Empty;
                // Any count of one or less sends "1"; for example, 0 sends "1" and 4 sends "4".
                request.NoOfRooms = SelectedNoOfRooms > 1 ? SelectedNoOfRooms.ToString() : "1";
                // The existing reservation's special request is used only when
                // SpecialRequestComments is null; an empty string from the user is kept.
                request.Comments = PaymentInfoModel.SpecialRequestComments ?? ModifyReservation.SpecialRequest;

                // Unlike InitiateReservation, the offer code here depends only on the journey
                // type. It replaces any promotion code the user entered whenever the booking came
                // from offers.
                if (DalvirenOffer != null)
                {
                    if (NBJourneyType == NativeBookingJourneyType.BookingFromOffers)
                    {
                        request.PromotionCode = DalvirenOffer.PromotionCode ?? SelectedPromotionCode;
                    }
                }
                  
                if (request.GuestInformation == null)
                {
                    request.GuestInformation = new List<GuestInformation>();
                }

                // The guest keeps the existing ResGuestId. Salutation and names come from the
                // reservation, falling back to PaymentInfoModel's guest when they are empty. Email
                // always comes from the reservation. With no ModifyReservation, the guest list is
                // sent empty.
                if (ModifyReservation != null)
                {
                    request.GuestInformation.Add(new GuestInformation()
                    {
                        ResGuestId = ModifyReservation.ResGuestId,
                        Salutation = string.IsNullOrEmpty(ModifyReservation.Salutation) ? PaymentInfoModel.GuestInformation?.Salutation : ModifyReservation.Salutation,
                        GivenName = string.IsNullOrEmpty(ModifyReservation.FirstName) ? PaymentInfoModel.GuestInformation?.GivenName : ModifyReservation.FirstName,
                        Surname = string.IsNullOrEmpty(ModifyReservation.LastName) ? PaymentInfoModel.GuestInformation?.Surname : ModifyReservation.LastName,
                        Email = ModifyReservation.Email,
                        
                    });
                }

                // Same card rule as InitiateReservation: no card data for a prepaid plan with a
                // payable amount other than the string "0", or for a fully redeemed stay.
                if ((ApartmentInfoModel.IsRatePlanPaymentTypePrepaid && PaymentInfoModel.TotalPayableAmountPropertyCurrency != "0") || PaymentInfoModel.IsResrvationFullyRedeemed)
                {
                    request.CardInformation = null;
                }
                else
                {
                    if (PaymentInfoModel.CardInformation != null)
                    {
                        string cardinfo = PaymentInfoModel.CardInformation.CardNumber.Replace(" ", "") + "|" + PaymentInfoModel.CardInformation.ExpireDate + "|" + PaymentInfoModel.CardInformation.SeriesCode + "|" + PaymentInfoModel.CardInformation.CardHolderName + "|" + PaymentInfoModel.CardInformation.CardCode;
                        request.CardDetails = CommonUtility.GetEncryptedCard(cardinfo);
                    }
                }

                // Null when there is no card, and set even when card details were left out above.
                PaymentChannel = PaymentInfoModel.CardInformation?.CardCode;

                request.Reservations = PaymentInfoModel.NativeBookingModifyReservations;      
                request.Currency = PropertyCurrencyCode;
                request.CartId = ApartmentInfoModel.BookingCartResponse?.CartId ?? string.Empty;
                request.PaymentChannel = PaymentChannel;
                request.OrderId = CurrentOrderId;
                request.PayerId = PaymentInfoModel.CardInformation?.OPGToken;
                request.PayerEmail = PaymentInfoModel.GuestInformation?.Email;
                request.TotalPointsRedeemed = SliderPointsReedemed;
                
               
                // Whole-number currencies are rounded with Convert.ToInt32, and the conditional
                // expression widens the result back to double. So 99.6 sends "100" for such
                // currencies and "99.6" otherwise. Unlike InitiateReservation, there is no NaN
                // guard here.
                var availableAmount = (CommonUtility.IsLongCurrency(PropertyCurrencyCode)) ? (Convert.ToInt32(SliderAmountredeemed.ToDouble())) : SliderAmountredeemed.ToDouble();
                request.TotalAmountRedeemed = availableAmount.ToString(CultureInfo.InvariantCulture);

                //Do not pass Voucher amount for Reverification call
                request.VoucherAmount = string.Empty;

                // The voucher fields are reset so the request carries none unless the branch below
                // applies.
                request.VoucherCode = string.Empty;
                request.VoucherCode = string.Empty;
                request.VoucherTitle = string.Empty;
                request.VoucherProgrammeCode = string.Empty;
                request.VoucherMinSpend = 0;
                request.RedeemCurrencyConversionRate = _currencyConversionRate;
                request.DollarPerPoint = _pointRate;
                // The voucher is sent only when one is selected, it has no error, and the
                // voucher-tagged rooms are not marked unavailable.
                if (VoucherInfoModel.SelectedVoucher != null && !ApartmentInfoModel.IsVoucherTaggedRoomsUnavailable)
                {
                    if (!VoucherInfoModel.SelectedVoucher.IsVocherError)
                    {
                        request.VoucherType = VoucherInfoModel.SelectedVoucher.Category;
                        request.VoucherCode = SelectedVoucherCode ?? string.Empty;
                        request.VoucherProgrammeCode = VoucherInfoModel.SelectedVoucher.VoucherProgrammeCode;
                        request.VoucherTitle = VoucherInfoModel.SelectedVoucher.VoucherTitle ?? VoucherInfoModel.SelectedVoucher.VoucherEnTitle;

                        // "free-stay" and "package" vouchers send the property-currency voucher
                        // total. Other categories send VoucherRedeemAmount and a minimum spend.
                        if (VoucherInfoModel.SelectedVoucher.Category.Equals("free-stay", StringComparison.OrdinalIgnoreCase) || VoucherInfoModel.SelectedVoucher.Category.Equals("package", StringComparison.OrdinalIgnoreCase))
                        {
                            request.VoucherAmount = PaymentInfoModel.TotalVoucherPropertyCurrencyAmount;
                        }
                        else
                        {
                            request.VoucherAmount = VoucherInfoModel.VoucherRedeemAmount.ToString(CultureInfo.InvariantCulture);
                            // A journey from manage-reservation takes the minimum spend stored on
                            // the existing reservation; any other journey uses the selected
                            // voucher's MinSpent.
                            request.VoucherMinSpend = NBJourneyType == NativeBookingJourneyType.BookingFromManageReservation ? ModifyReservation.MinSpendAmount : VoucherInfoModel.SelectedVoucher.MinSpent;
                        }
                    }
                }

                PaymentInfoModel.DisplayCheckInDate = CommonUtility.GetFormattedDate(CheckInDate.ToString(), "dd MMM yyyy");
                PaymentInfoModel.DisplayCheckOutDate = CommonUtility.GetFormattedDate(CheckOutDate.ToString(), "dd MMM yyyy");

                DalvirenResult result = await Service.NativeBookingModifyReservation(request);
                if (result != null && result.IsSuccess)
                {
                    // The modify response goes into ModifyReservationResponse, and
                    // ConvertToInitiateReservationObject is called next. Only then does the
                    // PaymentURL check read IntiateReservationResponse, sending modify and
                    // initiate through the same confirm-or-pay path.
                    PaymentInfoModel.ModifyReservationResponse = JsonConvert.DeserializeObject<NativeBookingModifyReservationResponse>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    }); 
                    ConvertToInitiateReservationObject();
                    if (string.IsNullOrEmpty(PaymentInfoModel.IntiateReservationResponse.PaymentURL))
                    {
                        IsSuccess = await ConfirmReservation(string.Empty);
                        if (!IsSuccess)
                        {
                            ErrorBy = PaymentInfoModel.CONFIRM_RESERVATION;
                        }
                    }
                    else
                    {
                        LogPaymentUrl(PaymentInfoModel.IntiateReservationResponse.PaymentURL, "CallModifyReservation");
                        IsSuccess = result.IsSuccess;
                    }

                }
                else
                {
                    // The failure body is parsed into IntiateReservationResponse and tagged
                    // INITIATE_RESERVATION, the same tag InitiateReservation uses, so callers
                    // handle both failures alike.
                    PaymentInfoModel.IntiateReservationResponse = JsonConvert.DeserializeObject<NativeBookingInitiateReservationResponse>(result.ErrorMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    IsSuccess = false;
                    ErrorBy = PaymentInfoModel.INITIATE_RESERVATION;
                }
                
                // Not awaited, and runs after both success and failure for registered users who
                // opted in.
                if(LoginType == LoginType.RegisteredUser && ILikeToJoinMailTnC)
                {
                    UpdateMemberPreferenceAsync();
                }
                return new Tuple<bool, string>(IsSuccess, ErrorBy);
            }
            catch (Exception ex)
            {
                // Reports to crash analytics and the log, then returns the progress reached, as
                // InitiateReservation does.
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "CallModifyReservation" } });
                CommonUtility.ReportLog(ex, "CallModifyReservation");
                return new Tuple<bool, string>(IsSuccess, ErrorBy);
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region CallModifiedBookingDetails
        /// <summary>
        /// Posts the existing reservation's confirmation, voucher and rate totals, and returns true
        /// when the service reports success. On success the response's discount and redeemable
        /// points are written onto the selected voucher, if there is one. The network check sits
        /// before the try, so IsBusy is untouched when offline.
        /// </summary>
        public async Task<bool> CallModifiedBookingDetails()
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                IsBusy = true;

                ModifiedBookingDetailsInput request = new ModifiedBookingDetailsInput();

                request.MemberId = User?.profile?.memberId ?? string.Empty;
                request.Token = User?.token;

                if (ModifyReservation != null)
                {
                    request.ConfirmationNumber = ModifyReservation.ConfirmationNo;
                    request.VoucherRedemptionAmount = ModifyReservation.VoucherRedemptionAmount.ToString(CultureInfo.InvariantCulture);
                    request.VoucherCode = ModifyReservation.VoucherCode;
                    request.Currency = ModifyReservation.Currency;
                    // Defaults to "CNY" only when UserCurrency is null.
                    request.PreferredCurrencyCode = UserCurrency ?? "CNY";
                    request.PropertyCode = ModifyReservation.PropertyCode;

                    // Takes the participation flag from the first property in the search results,
                    // and only when a property list exists.
                    if (ApartmentInfoModel.BookingSearchResultResponse?.PropertyList != null)
                    {
                        request.DalvirenParticipating = CommonUtility.GetFirstItem(ApartmentInfoModel.BookingSearchResultResponse.PropertyList).DalvirenParticipating;
                    }

                    if (request.VoucherTaggedReservation == null)
                    {
                        request.VoucherTaggedReservation = new List<DALVIREN.Core.Models.Inpute.VoucherTaggedReservationDetails>();
                    }

                    // Adds one entry per voucher-tagged reservation, carrying its confirmation
                    // number, redemption amount and booking total.
                    if (ModifyReservation.VoucherTaggedReservationList != null)
                    {
                        foreach (var item in ModifyReservation.VoucherTaggedReservationList)
                        {
                            request.VoucherTaggedReservation.Add(new DALVIREN.Core.Models.Inpute.VoucherTaggedReservationDetails()
                            {
                                ConfirmationNumber = item.ConfirmationNo,
                                VoucherRedemptionAmount = item.VoucherRedemptionAmount,
                                TotalBookingAmount = item.TotalBookingAmount
                            });
                        }
                    }

                    if (request.ReservationIDs == null)
                    {
                        request.ReservationIDs = new ReservationIdsDetails();
                    }

                    // Only the first selected room and rate pair is priced. HasValue is false only
                    // when DisplaySelectedRoomsList is null, because FirstOrDefault over pairs
                    // returns a default pair rather than null.
                    KeyValuePair<Apartments, RatePlan>? firstItem = ApartmentInfoModel.DisplaySelectedRoomsList?.FirstOrDefault();
                    if (firstItem.HasValue)
                    {
                        request.ReservationIDs.Accomm = firstItem.Value.Value.TotalStayRate;
                        request.ReservationIDs.Taxes = firstItem.Value.Value.TotalTax;
                        request.ReservationIDs.RatePlanIdentifier = firstItem.Value.Value.RatePlanIdentifier;
                        // These totals are captured by the lambda below and added to as it runs
                        // over each selected add-on.
                        double AddOnsAmount = 0.0;
                        double AddOnsTaxAmount = 0.0;

                        if (firstItem.Value.Value.AddOnList != null)
                        {
                            if (firstItem.Value.Value.AddOnList.Count > 0)
                            {
                                // Only add-ons marked selected are counted. The lambda does its
                                // work through side effects, so ToList is what makes it run; its
                                // result is discarded.
                                firstItem.Value.Value.AddOnList.Where(AddOnItem => AddOnItem.IsAddOnSelected).Select(AddOnItem =>
                                {
                                    if (AddOnItem.AirportTransfer != null)
                                    {
                                        // A non-empty airport transfer list decides that add-on's
                                        // cost on its own. The early return skips the pricing-type
                                        // arithmetic below for it.
                                        if (AddOnItem.AirportTransfer?.Count > 0)
                                        {
                                            foreach (var item in AddOnItem.AirportTransfer)
                                            {
                                                // When any option in an entry is selected, the
                                                // pre-tax price and tax of every item in that
                                                // entry's list are added to the totals.
                                                if (item.Value.FirstOrDefault(item => item.IsAirportTranferSelected) != null)
                                                {
                                                    AddOnsAmount += item.Value.Sum(selectedItems => selectedItems.TotalPriceBeforeTax.ToDouble());
                                                    AddOnsTaxAmount += item.Value.Sum(selectedItems => selectedItems.TotalTaxAmount.ToDouble());
                                                }
                                            }
                                            return AddOnItem;
                                        }
                                    }
                                    // Per-stay and per-night add-ons add adult and child totals
                                    // once each. Other pricing types multiply those totals by the
                                    // selected counts. For example, an adult price of 100 and a
                                    // child price of 50 with 2 adults and 1 child add 250.
                                    if (AddOnItem.PricingType == AddOnsPricingType.PerStay || AddOnItem.PricingType == AddOnsPricingType.PerNight)
                                    {
                                        AddOnsAmount += AddOnItem.TotalPriceBeforeTax.ToDouble() + AddOnItem.TotalChildPriceBeforeTax.ToDouble();
                                        AddOnsTaxAmount += AddOnItem.TotalTaxAmount.ToDouble() + AddOnItem.TotalChildTaxAmount.ToDouble();
                                    }
                                    else
                                    {
                                        AddOnsAmount += (AddOnItem.TotalPriceBeforeTax.ToDouble() * AddOnItem.SelectedAdultsCount) + (AddOnItem.TotalChildPriceBeforeTax.ToDouble() * AddOnItem.SelectedChildsCount);
                                        AddOnsTaxAmount += (AddOnItem.TotalTaxAmount.ToDouble() * AddOnItem.SelectedAdultsCount) + (AddOnItem.TotalChildTaxAmount.ToDouble() * AddOnItem.SelectedChildsCount);
                                    }
                                    return AddOnItem;
                                }).ToList();
                            }
                        }
                        // Price and tax are combined into one invariant string; for example, 250
                        // and 25 send "275".
                        request.ReservationIDs.Addons = (AddOnsAmount + AddOnsTaxAmount).ToString(CultureInfo.InvariantCulture);
                    }
                }

                var result = await Service?.GetModifiedBookingDetails(request);
               
                // Comparing with true treats a null result as failure.
                if (result?.IsSuccess == true)
                {
                    isSuccess = true;
                    ModifiedBookingDetailsOutput output = JsonConvert.DeserializeObject<ModifiedBookingDetailsOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    // The response updates the voucher's discount and redeemable points. MinSpent
                    // is set from the existing reservation, and GetRedeemablePoints runs only
                    // after these values are in place.
                    if (VoucherInfoModel.SelectedVoucher != null)
                    {
                        VoucherInfoModel.SelectedVoucher.DiscountedAmount = output.DiscountedAmount;
                        VoucherInfoModel.SelectedVoucher.TotalRedeemablePoints = output.TotalRedeemablePoints;
                        VoucherInfoModel.SelectedVoucher.MinSpent = ModifyReservation.MinSpendAmount;

                        GetRedeemablePoints();
                    }
                }
                return isSuccess;
            }
        
            catch (Exception ex)
            {
                // Unlike the other two methods, exceptions here go only to the log, not to crash
                // analytics.
                CommonUtility.ReportLog(ex, "CallModifiedBookingDetails");
                return isSuccess;
            }
            finally
            {
                // Resets IsBusy on every path that got past the network check.
                IsBusy = false;
            }
        }
        #endregion
    }
}

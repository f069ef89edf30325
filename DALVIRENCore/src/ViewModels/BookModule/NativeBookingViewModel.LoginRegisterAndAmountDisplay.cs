/*
 * Handles the sign-in and sign-up steps of native booking, and fills display strings for prices.
 * PerformLoginAsync calls the login service, stores the returned user and the password, and loads
 * dashboard data; ShowLoginErrorMessage maps its failure codes to popup text. RegisterUserAsync
 * builds a registration request from PaymentInfoModel.GuestInformation. Both return false without
 * calling the service when the network is unavailable, and both set the shared IsBusy flag while
 * they run. The remaining helpers write formatted amount strings into add-on and price objects in
 * place and return the same instances.
 */
using AutoMapper;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using DALVIREN.iOS.Helper;
using Newtonsoft.Json;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using System.Net.Mail;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {      
        #region Login Screen          


        /// <summary>
        /// Returns true only when the service reports success and the response deserializes to a
        /// non-null UserInfo. No network, a null result or a null UserInfo all give false without a
        /// popup. A service failure or any exception gives false and calls OnFailurePopUp once.
        /// </summary>
        public async Task<bool> PerformLoginAsync(string username, string password, Action<string, string> OnFailurePopUp)
        {
            var IsSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return IsSuccess;
            }
            try
            {
                IsBusy = true;
                var loginResult = await APIHelper.GetInstance().RestService.DoLogin(username, password);

                if (loginResult != null)
                {
                    if (loginResult.IsSuccess)
                    {
                        // HandleDeserializationError is passed as the serializer's error callback,
                        // so how malformed JSON is treated depends on it. A null userInfo here
                        // leaves IsSuccess false.
                        var userInfo = JsonConvert.DeserializeObject<UserInfo>(loginResult.ResponseMessage, new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError
                        });

                        if (userInfo != null)
                        {
                            // The steps run in order. The user is stored in preferences and in the
                            // singleton before dashboard data is fetched, and the password is
                            // saved only after that fetch finishes. If the fetch throws, the
                            // generic catch runs with userInfo already saved but no password
                            // stored.
                            Microsoft.AppCenter.AppCenter.SetUserId(userInfo.profile.memberId);
                            await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", userInfo.ToJson());
                            AppSingletonHelper.Current.RefreshObjectV1(userInfo, "userInfo");
                            await new LoginViewModel().FetchMemberDashboardDataAsync(userInfo, 0);
                            await PreferenceDataHelper.Instance.SetSensitiveInfo("password", password);
                            IsSuccess = true;
                        }                        
                    }
                    else
                    {
                        // The failure is logged before parsing. If ErrorMessage is not valid JSON
                        // for DALVIRENErrorResponse, the exception goes to the generic catch and
                        // the unexpected-error text is shown.
                        CommonUtility.ReportAPIFailureLog(loginResult.ErrorMessage, "PerformLoginAsync");
                        var errorresponse = JsonConvert.DeserializeObject<DALVIRENErrorResponse>(loginResult.ErrorMessage);
                        ShowLoginErrorMessage(errorresponse, OnFailurePopUp);
                    }
                }
                IsBusy = false;
                return IsSuccess;
            }
            catch (System.ArgumentNullException e)
            {
                // Both catch branches act alike: the null response gives the unexpected-error
                // text, the exception is logged, and false is returned; the finally block clears
                // IsBusy.
                ShowLoginErrorMessage(null, OnFailurePopUp);
                CommonUtility.ReportLog(e, "PerformLoginAsync");
                return IsSuccess;
            }
            catch (Exception e)
            {
                ShowLoginErrorMessage(null, OnFailurePopUp);
                CommonUtility.ReportLog(e, "PerformLoginAsync");
                return IsSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        
        /// <summary>
        /// Picks the popup body from the error code. A null response or a null errorCode leads to
        /// the unexpected-error text. The fallback set before the switch comes from this view
        /// model's Language, while every other text, including the title, comes from a new
        /// LoginViewModel's Language.
        /// </summary>
        void ShowLoginErrorMessage(DALVIRENErrorResponse errorresponse, Action<string, string> OnFailurePopUp)
        {
			string loginErrorMsg = Language.Unexpected_error_popup_message;

            LoginViewModel loginViewModel = new LoginViewModel();

            if (errorresponse != null)
            {
                var errorcode = errorresponse.errorCode ?? string.Empty;

                // Example: errorCode "1505" selects Login_accout_locked, while an unlisted code
                // such as "1999" falls to the default branch.
                switch (errorcode)
                {
                case "1504": loginErrorMsg = loginViewModel.Language.Login_falied_please_activate_account;
                        break;
                case "1505": loginErrorMsg = loginViewModel.Language.Login_accout_locked;
                        break;
                case "1506": loginErrorMsg = loginViewModel.Language.Login_accout_deactivated;
                        break;
                case "1500": loginErrorMsg = loginViewModel.Language.PopupLoginFailedMessageText;
                        break;
                case "1502": loginErrorMsg = loginViewModel.Language.Login_failed_invalid_token;
                        break;
                default:loginErrorMsg = loginViewModel.Language.Unexpected_error_popup_message;
                        break;
                }
            }
            OnFailurePopUp.Invoke(loginViewModel.Language.PopupLoginFailedTitleText, loginErrorMsg);
        }

        #endregion



        #region Payment       
        /// <summary>
        /// Returns true only when the service response is non-null and successful. A failed or null
        /// response gives false with no popup, and an exception shows the unexpected-error popup
        /// and gives false. PaymentInfoModel and its GuestInformation must already be set.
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
                RegisterInput inputParams = new RegisterInput();
                // offers starts as an empty list so it is never null and the Add calls below can
                // run.
                inputParams.offers = new List<string>();
                inputParams.salutation = PaymentInfoModel.GuestInformation.Salutation;
                inputParams.firstName = PaymentInfoModel.GuestInformation.GivenName;
                inputParams.lastName = PaymentInfoModel.GuestInformation.Surname;
                inputParams.email = PaymentInfoModel.GuestInformation.Email;
                inputParams.password = PaymentInfoModel.GuestInformation.Password;
                inputParams.countryOfResidence = PaymentInfoModel.GuestInformation.CountryCode;
                // Only the country code "CN" sends a mobile number, joined as ContactNumberCode, a
                // pipe and MobileNumber: "86" and "1234" give "86|1234". Every other country sends
                // an empty string.
                if(PaymentInfoModel.GuestInformation.CountryCode == "CN")
                {
                    inputParams.mobileNumber = PaymentInfoModel.GuestInformation.ContactNumberCode + "|" + PaymentInfoModel.GuestInformation.MobileNumber;
                }
                else
                {
                    inputParams.mobileNumber = string.Empty;
                }
                // Opting in adds both "M" and "C"; opting out leaves offers empty.
                if (ILikeToJoinMailTnC)
                {
                    inputParams.offers.Add("M");
                    inputParams.offers.Add("C");
                }
                var response = await APIHelper.GetInstance().RestService.RegisterNewUser(inputParams);
                if (response?.IsSuccess ?? false)
                {                    
                    isSuccess = true;
                }
                return isSuccess;
            }
            catch (Exception e)
            {
                ShowUnexpectedError(null);
                CommonUtility.ReportLog(e, "RegisterUserAsync");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        #region Round Currency Rate in App (According to Currecncy Value)
        double GetRoomRoundOffValue(RatePlan item)
        {
            // A guest login uses the stay total in the base currency. Any other login type uses the
            // total in the preferred currency.
            return LoginType == LoginType.GuestLogin ? OtherExts.ToDouble(item.TotalStayRate) : OtherExts.ToDouble(item.TotalStayRatePrefCurr);
        }
        /// <summary>
        /// Writes the preferred-currency display strings for the adult and child totals of each
        /// item in place and returns the same group. Its body matches GetAirportTransferDetail and
        /// GetExtrasDetail.
        /// </summary>
        GroupedAddOnList GetAirportTransferDetailToConfirm(GroupedAddOnList AirportTranfer)
        {
            // Select is lazy, so the ToList call is what makes the lambda run for each item; the
            // list it builds is discarded. Value must be non-null.
            AirportTranfer.Value.Select(AirportItem =>
            {
                AirportItem.DisplayTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalPricePrefCurr);
                AirportItem.DisplayChildTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalChildPricePrefCurr);
                return AirportItem;
            }).ToList();

            return AirportTranfer;
        }

        GroupedAddOnList GetAirportTransferDetail(GroupedAddOnList AirportTranfer)
        {
            // As above, ToList forces the lambda to run for every item, and the group itself is
            // returned.
            AirportTranfer.Value.Select(AirportItem =>
            {
                AirportItem.DisplayTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalPricePrefCurr);
                AirportItem.DisplayChildTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalChildPricePrefCurr);
                return AirportItem;
            }).ToList();

            return AirportTranfer;
        }

        GroupedAddOnList GetExtrasDetail(GroupedAddOnList AirportTranfer)
        {
            // Same in-place update as the airport transfer helpers, applied to the group passed in
            // and returned unchanged in identity.
            AirportTranfer.Value.Select(AirportItem =>
            {
                AirportItem.DisplayTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalPricePrefCurr);
                AirportItem.DisplayChildTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalChildPricePrefCurr);
                return AirportItem;
            }).ToList();

            return AirportTranfer;
        }

        /// <summary>
        /// Fills display strings on the base price and on each additional guest amount in place and
        /// returns the same object. All four fields, including the preferred-currency ones, go
        /// through GetAmountString rather than GetAmountStringWithUserCurrency.
        /// </summary>
        AddOnPrice GetAddonStayExtraPriceRateBreakdown(AddOnPrice Price)
        {
            // A null BasePrice is skipped, leaving its display fields untouched.
            if (Price.BasePrice != null)
            {
                Price.BasePrice.DisplayAmountAfterTax = GetAmountString(Price.BasePrice.AmountAfterTax);
                Price.BasePrice.DisplayAmountBeforeTax = GetAmountString(Price.BasePrice.AmountBeforeTax);
                Price.BasePrice.DisplayAmountAfterTaxPrefCurr = GetAmountString(Price.BasePrice.AmountAfterTaxPrefCurr);
                Price.BasePrice.DisplayAmountBeforeTaxPrefCurr = GetAmountString(Price.BasePrice.AmountBeforeTaxPrefCurr);
            }

            // A null or empty list is skipped. Each entry's AdditionalGuestAmount must be
            // non-null.
            if (Price.AdditionalGuestAmountList != null && Price.AdditionalGuestAmountList.Count > 0)
            {
                // As in the add-on helpers, ToList forces the lazy Select so the assignments run.
                Price.AdditionalGuestAmountList.Select(AdditionalAmount =>
                {
                    AdditionalAmount.AdditionalGuestAmount.DisplayAmountAfterTax = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountAfterTax);
                    AdditionalAmount.AdditionalGuestAmount.DisplayAmountBeforeTax = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountBeforeTax);
                    AdditionalAmount.AdditionalGuestAmount.DisplayAmountAfterTaxPrefCurr = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountAfterTaxPrefCurr);
                    AdditionalAmount.AdditionalGuestAmount.DisplayAmountBeforeTaxPrefCurr = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountBeforeTaxPrefCurr);
                    return AdditionalAmount;
                }).ToList();
            }
            return Price;
        }
        #endregion
    }
}

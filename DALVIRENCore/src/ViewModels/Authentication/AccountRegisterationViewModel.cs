/*
 * Runs account registration: it checks with the REST service whether an email or mobile number is
 * already registered, then submits the filled RegisterationInput. The view fills
 * RegisterationInput before calling RegisterUserAsync. The view also supplies an
 * IViewModelInteraction, which is told of success once the user confirms the popup.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.Authentication
{
    public class AccountRegisterationViewModel : BaseViewModel<LangCreatAccountModel>
    {
        public IViewModelInteraction ViewInteraction;
        public RegisterInput RegisterationInput;
        
        public AccountRegisterationViewModel(IViewModelInteraction viewInteraction)
        {
            ViewInteraction = viewInteraction;
            RegisterationInput = new RegisterInput();
            // euResident starts as "No", so it holds a value even if the view never changes it.
            RegisterationInput.euResident = "No";
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Returns true when the value is free. It also returns true when offline or when any
        /// exception occurs, so a failed check never blocks the user. It returns false when the
        /// service says the value exists or the response is unsuccessful.
        /// </summary>
        public async Task<bool> IsUserAuthentic(string data, bool isEmail)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                return true;
            try
            {

                // Starts as true, so a null or unsuccessful response counts as taken and the
                // method returns false.
                var userAlreadyExists = true;
                DalvirenResult response = null;
                if (isEmail)
                {
                    response = await Helper.APIHelper.GetInstance().RestService.CheckUserEmailExist(data);
                }
                else
                {
                    response = await Helper.APIHelper.GetInstance().RestService.CheckUserMobileNumberExist(data);
                }
                if(response?.IsSuccess ?? false)
                {
                    var userExistenceOutput = JsonConvert.DeserializeObject<UserExistenceOutput>(response.ResponseMessage);
                    userAlreadyExists = userExistenceOutput.exist;
                }
                
                return !userAlreadyExists;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "IsUserAuthentic");
                return true;
            }
        }

        public async Task RegisterUserAsync()
        {
            // Clear Saved Filter Data
            PreferenceDataHelper.Instance.ClearReservationData();

            // Reservation data is already cleared at this point, and going offline returns
            // silently with no message.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                return;
            try
            {
                IsBusy = true;
                // The list is rebuilt on each call, so repeated submissions never pile up codes;
                // it stays empty unless the terms flag is set.
                RegisterationInput.offers = new List<string>();
                if (RegisterationInput.IsTermsNConditionAgree)
                {
                    RegisterationInput.offers.Add("M");
                    RegisterationInput.offers.Add("C");
                }
                
                var response = await Helper.APIHelper.GetInstance().RestService.RegisterNewUser(RegisterationInput);
                // Cleared before any popup shows; the finally block covers the exception path.
                IsBusy = false;
                if (!response.IsSuccess)
                {
                    ShowUnexpectedError(null);
                    return;
                }
                // If AppConfigHelper.Current is null, the consent fetch is skipped by awaiting an
                // already completed task.
                await (AppConfigHelper.Current?.GetMarketingConsent() ?? Task.CompletedTask);
                ShowMessageWithOneHandler(Language.Account_Created, Language.PopupSuccessMessageText, Language.Go_green_ok, () =>
                {
                    // Runs only after the user taps the popup button; a null ViewInteraction is
                    // tolerated.
                    ViewInteraction?.DidReceiveSuccess();
                });
            }
            catch (Exception ex)
            {
                ShowUnexpectedError(null);
                CommonUtility.ReportLog(ex, "RegisterUserAsync");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

/*
 * Shared base for screen view models. It loads the copy-text bundle of type T when constructed,
 * reloads it whenever a LangModel message is published, and then raises LanguageBundleChanged. It
 * also provides a busy flag with change notification and values derived from the signed-in user.
 * Alerts go through a platform alert view resolved from TinyIoC, and reservation data is stored in
 * preferences under member-specific keys. A messaging-service login caches its session in secure
 * storage, and amounts are formatted with a currency prefix. The non-generic base only formats
 * failed service results for logging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.PlatformServices;
using DALVIREN.Core.Services.ReservationService;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.Base
{
    /// <summary>
    /// Members shared by every view model that do not depend on the copy-text bundle.
    /// </summary>
    public class BaseViewModel
    {
        /// <summary>
        /// Describes a failed or empty service result for the error log.
        /// </summary>
        public static Task<string> GetErrorMessageForWrongOrEmptyResponseAsync(DalvirenResult result)
        {
            // A null result gives a fixed text; otherwise status, error code and message are
            // joined. Both paths return completed tasks, so nothing is awaited.
            if (result == null)
            {
                return Task.FromResult("Empty response");
            }
            // The (int) cast writes the status as a number.
            return Task.FromResult($"StatusCode: {(int)result.StatusCode} ErrorCode: {result.ErrorCode} ErrorMessage: {result.ErrorMessage}");
        }
    }

    /// <summary>
    /// Base of the screen view models: the copy text of type T, the busy state, the signed-in
    /// user and the shared alert, storage and reservation-status helpers.
    /// </summary>
    public class BaseViewModel<T> : BaseViewModel, INotifyPropertyChanged where T : LangModel
    {
        /// <summary>
        /// Used as the prefix by DisplayAmoutWithLocalCurrency and passed to IsLongCurrency to pick
        /// the number format.
        /// </summary>
        public const string LOCAL_CURRENCY = "SGD";
        bool isBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with the new bundle after the app language changes.
        /// </summary>
        public event Action<T> LanguageBundleChanged;

        public T Language { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value twice
                // does not notify bindings again.
                if (isBusy != value)
                {
                    isBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Read from the app singleton on every access, so UserCurrency, LoginType and the
        /// reservation-status key always follow the current sign-in.
        /// </summary>
        public UserInfo User => AppSingletonHelper.Current.User;

        /// <summary>
        /// Null when the member has no saved preferences.
        /// </summary>
        public string UserCurrency => PreferenceDataHelper.Instance.GetUserPreferences()?.currency;

        /// <summary>
        /// Null when the member has no saved preferences, like UserCurrency.
        /// </summary>
        public string UserLanguage => PreferenceDataHelper.Instance.GetUserPreferences()?.language;

        /// <summary>
        /// A missing user or an empty token counts as a guest: with User null, User?.token is null
        /// and the result is GuestLogin.
        /// </summary>
        public LoginType LoginType => string.IsNullOrEmpty(User?.token) ? LoginType.GuestLogin : LoginType.RegisteredUser;

        public BaseViewModel()
        {
            // Language is set before ViewDidLoad can run. The subscription that follows ignores
            // the message payload and always reloads from CopyWriteHelper.
            Language = CopyWriteHelper.Instance().LanguageData<T>();
            // The app publishes LangModel when the language bundle changes.
            DALVIRENMessenger.GetInstance().Subscribe<LangModel>(_ => ReloadLanguage());
        }

        /// <summary>
        /// Empty hook, so overrides need not call the base.
        /// </summary>
        public virtual void ViewDidLoad()
        {
        }

        /// <summary>
        /// Language is replaced before the event fires, so handlers reading either the argument or
        /// the property see the new bundle.
        /// </summary>
        void ReloadLanguage()
        {
            Language = CopyWriteHelper.Instance().LanguageData<T>();
            LanguageBundleChanged?.Invoke(Language);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the caller, so the IsBusy setter raises the event for
            // "IsBusy".
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
        {
            // Marking the error handled lets deserialization skip the bad member and go on.
            DALVIRENLoger.Write(errorArgs.ErrorContext.Error.Message, false);
            errorArgs.ErrorContext.Handled = true;
        }

        public void CrashAnalytics(Exception exception, Dictionary<string, string> properties)
        {
            // Forwards the exception and its properties to the analytics instance; nothing is
            // logged locally.
            DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(exception, properties);
        }

        #region Alerts
        // Alerts go to the platform's IASRAlertView registered in the container.
        public void ShowMessageWithOneHandler(string title, string message, string buttonTitle, Action clickHandler = null)
        {
            // If no IASRAlertView is registered, no alert appears and clickHandler never runs; the
            // same holds for the other alert helpers.
            if (TinyIoCContainer.Current.TryResolve(out IASRAlertView alertView))
            {
                alertView.ShowMessageWithOneHandler(title, message, buttonTitle, clickHandler);
            }
        }

        public void ShowMessageWithTwoHandler(string title, string message, string primaryButtonTitle, string secondaryButtonTitle, Action primaryButtonHandler, Action secondaryButtonHandler = null)
        {
            if (TinyIoCContainer.Current.TryResolve(out IASRAlertView alertView))
            {
                alertView.ShowMessageWithTwoHandler(title, message, primaryButtonTitle, secondaryButtonTitle, primaryButtonHandler, secondaryButtonHandler);
            }
        }

        public void ShowMessageWithOkNCloseHandler(string title, string message, string buttonTitle, Action clickHandler)
        {
            if (TinyIoCContainer.Current.TryResolve(out IASRAlertView alertView))
            {
                alertView.ShowMessageWithOkNCloseHandler(title, message, buttonTitle, clickHandler);
            }
        }

        public void ShowUnexpectedError(Action clickHandler = null)
        {
            // With a null Language, the title, message and button text are all passed as null.
            ShowMessageWithOneHandler(Language?.Unexpected_error_popup_title, Language?.Unexpected_error_popup_message, Language?.Go_green_ok, clickHandler);
        }
        #endregion

        #region Storage
        public void SaveToPreferences(string key, string value)
        {
            PreferenceDataHelper.Instance.SetStringFor(key, value);
        }

        public string GetFromPreferences(string key)
        {
            return PreferenceDataHelper.Instance.GetStringFor(key);
        }

        public void SaveReservations(List<Reservation> lstReservation, ReservationType reservationType)
        {
            // Stays empty for any ReservationType other than the three cases below.
            var key = string.Empty;
            switch (reservationType)
            {
                case ReservationType.Upcoming:
                    key = LocalStorageHelper.UpcomingReservationsKey;
                    break;
                case ReservationType.Past:
                    key = LocalStorageHelper.PastReservationsKey;
                    break;
                case ReservationType.Cancelled:
                    key = LocalStorageHelper.CancelledReservationsKey;
                    break;
            }
            // An empty key means the list is not stored at all.
            if (key.Length > 0)
            {
                // The whole list under this key is replaced, not merged with what was stored.
                PreferenceDataHelper.Instance.SetObjectKey(key, lstReservation);
            }
        }

        public List<ReservationStatusCheck> GetReservationStatuses()
        {
            // With no user or profile, a null member id is passed to build the key.
            return PreferenceDataHelper.Instance.GetObjectFromKey<List<ReservationStatusCheck>>(LocalStorageHelper.GetReservationStatusKey(User?.profile?.memberId));
        }

        /// <summary>
        /// Replaces the stored status of the same confirmation number and PMS reservation id, or
        /// adds it.
        /// </summary>
        public void SaveOrUpdateReservationStatus(ReservationStatusCheck reservationStatus)
        {
            if (reservationStatus == null)
            {
                return;
            }
            // A missing stored list starts a new one.
            var lstReservationStatus = GetReservationStatuses() ?? new List<ReservationStatusCheck>();
            // Removing matches first keeps each confirmation number and PMS id pair at most once.
            // Stored [A/1, B/2] updated with A/1 becomes [B/2, A/1], so the updated entry moves to
            // the end.
            lstReservationStatus.RemoveAll(x => x.ConfirmationNumber == reservationStatus.ConfirmationNumber && x.PmsResId == reservationStatus.PmsResId);
            lstReservationStatus.Add(reservationStatus);
            // Written back under the same member key it was read from.
            PreferenceDataHelper.Instance.SetObjectKey(LocalStorageHelper.GetReservationStatusKey(User?.profile?.memberId), lstReservationStatus);
        }
        #endregion

        /// <summary>
        /// Signs the member in to the messaging service unless a valid session is stored. The
        /// session is kept in secure storage for AppSingletonHelper.ObmenexUserData.
        /// </summary>
        public async Task<bool> DoObmenexLogin()
        {
            try
            {
                var obmenexUser = AppSingletonHelper.Current.ObmenexUserData;
                // An unexpired cached session succeeds without touching the network.
                if (obmenexUser != null && !obmenexUser.IsTokenExpired)
                {
                    return true;
                }
                // Without a profile the email is unknown, and without a network the call cannot
                // succeed, so both fail early.
                if (User?.profile == null || !DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return false;
                }
                // Registers the default service when none is registered, so the Resolve below does
                // not throw.
                if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
                {
                    TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
                }
                // The password comes from secure storage; the email comes from the current
                // profile.
                var password = await PreferenceDataHelper.Instance.GetSensitiveInfoAsync(LocalStorageHelper.Password);
                var result = await TinyIoCContainer.Current.Resolve<IReservationService>().DoLogin(User.profile.email, password);
                // Comparing with true treats a null result the same as a failed one.
                if (result?.IsSuccess == true)
                {
                    // HandleDeserializationError logs and skips bad members instead of throwing,
                    // so a partly malformed response can still yield Content.
                    var loginResponse = JsonConvert.DeserializeObject<OBMENEXUser>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    // Only Content is stored; a response without it counts as a failed login.
                    if (loginResponse?.Content != null)
                    {
                        await PreferenceDataHelper.Instance.SetSensitiveInfo(LocalStorageHelper.ObmenexUserInfo, JsonConvert.SerializeObject(loginResponse.Content));
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is logged and reported as false, so callers never see it thrown.
                CommonUtility.ReportLog(ex, "DoObmenexLogin");
                return false;
            }
        }

        #region Amounts
        /// <summary>
        /// An invariant-culture amount in the member's currency, e.g. "CNY 1,234.50".
        /// </summary>
        public string DisplayAmoutWithCurrency(string amount)
        {
            // A null UserCurrency leaves only the space as prefix, because concatenating null adds
            // nothing.
            return FormatAmount(UserCurrency, amount);
        }

        /// <summary>
        /// An invariant-culture amount in the local currency, e.g. "SGD 1,234.50".
        /// </summary>
        public string DisplayAmoutWithLocalCurrency(string amount)
        {
            return FormatAmount(LOCAL_CURRENCY, amount);
        }

        static string FormatAmount(string currency, string amount)
        {
            double value = 0;
            // The parse result is ignored: a null or unparsable amount leaves value at 0 and still
            // prints with the currency. NumberStyles.Any accepts group separators such as
            // "1,234.5".
            double.TryParse(amount, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
            // Currencies that IsLongCurrency flags use N0 with no decimals. For example, 1234.56
            // gives "1,235" with N0 and "1,234.56" with N.
            return currency + " " + value.ToString(CommonUtility.IsLongCurrency(currency) ? "N0" : "N", CommonUtility.USCulture);
        }
        #endregion
    }
}

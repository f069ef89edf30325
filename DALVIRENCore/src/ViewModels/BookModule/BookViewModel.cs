/*
 * Shows a booking screen's data: the current offer's title and subtitle in the active language,
 * the member's tier name and point balance from cached dashboard data, and whether the member has
 * any upcoming reservation. The constructor loads tier data and the offer from local storage.
 * IsReservationAvailable checks locally stored reservations first and asks the reservation service
 * only when none are stored and the network is up. Its yes/no answer goes back to the view through
 * the interaction callback.
 */
using System;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public class BookViewModel : BaseViewModel<LangBookView>
    {
        /// <summary>
        /// Callback to the view; IsReservationAvailable reports its outcome only through this.
        /// </summary>
        readonly IBookViewInteraction ViewInteraction;

        public OfferModel CurrentOffer { get; set; }
        /// <summary>
        /// Returns the Chinese title when the current language code is "ZH" and the default title
        /// otherwise, reading CurrentOffer on every access.
        /// </summary>
        public string OfferTitle
        {
            get
            {

                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH")
                {
                    return CurrentOffer.Title_Zh;
                }
                return CurrentOffer.Title;
            }
        }
        public string OfferSubTitle
        {
            get
            {

                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH")
                {
                    return CurrentOffer.SubTitle_Zh;
                }
                return CurrentOffer.SubTitle;
            }
        }
        /// <summary>
        /// Filled by RefreshData; stays null when no tier entry is cached.
        /// </summary>
        public string TierTitle { get; set; }
        public UserCardType TierType { get; set; }
        public string DalvirenPoints { get; set; }

        public BookViewModel(IBookViewInteraction interaction)
        {
            ViewInteraction = interaction;
            // Tier and points come from local cache, so they are ready before any network call.
            RefreshData();
            CurrentOffer = FileManager.GetInstance().GetCurrentOffer();
        }
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

        }
        public async Task IsReservationAvailable()
        {
            // Starts false so every early exit or exception reports "no reservation" from the
            // finally block.
            bool isReservationAvailable = false;
            try
            {
                IsBusy = true;
                // The refresh-token update is awaited first; when AppConfigHelper.Current is null,
                // an already completed task is awaited instead and the flow continues.
                await (AppConfigHelper.Current?.GetLatestRefreshTokenAsync() ?? Task.CompletedTask);
                var localReservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
                isReservationAvailable = localReservations != null && localReservations.Count > 0;
                // The server is queried only when no upcoming reservation is stored locally and
                // the network is available; a local hit skips the request.
                if (!isReservationAvailable && DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    // Registers the default implementation on first use so the Resolve below
                    // succeeds.
                    if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
                        TinyIoCContainer.Current.Register<IReservationService, ReservationService>();

                    var reservationService = TinyIoCContainer.Current.Resolve<IReservationService>();
                    var localInput = PreferenceDataHelper.Instance.GetReservationInput();

                    // The stored query gets the current member id and email before the request;
                    // without stored input or a signed-in user, the answer stays false.
                    if (localInput != null && User != null)
                    {
                        localInput.memberId = User.profile.memberId;
                        localInput.email = User.profile.email;
                        var result = await reservationService.GetReservation(localInput, User.token);
                        isReservationAvailable = IsListAvailable(result);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ReportLog(nameof(IsListAvailable));
            }
            finally
            {
                IsBusy = false;
                // Runs in finally, so the view always gets exactly one callback, including after
                // an exception.
                ViewInteraction?.DidReceiveSuccess(isReservationAvailable);
            }
        }

        /// <summary>
        /// A result counts as available only when the call succeeded and the parsed list has at
        /// least one entry; a null response or null list makes the lifted comparison false.
        /// </summary>
        bool IsListAvailable(DalvirenResult result)
        {
            bool isListAvailable = false;
            if (result != null && result.IsSuccess)
            {
                string response = result.ResponseMessage;
                var settings = new JsonSerializerSettings();
                // Deserialization errors are passed to HandleDeserializationError.
                settings.Error = HandleDeserializationError;
                ReservationResponse reservationResponse = JsonConvert.DeserializeObject<ReservationResponse>(response, settings);
                isListAvailable = reservationResponse?.ReservationList?.Count > 0;
            }
            return isListAvailable;
        }

        /// <summary>
        /// Matches the lowercased code, so "GOLD" gives Gold; any other code falls back to Classic.
        /// TierType is set as a side effect so it always matches the returned name. The code must
        /// not be null.
        /// </summary>
        public string GetTierName(string _tierCode)
        {
            if (_tierCode.ToLower().Equals("platinum"))
            {
                TierType = UserCardType.Platinum;
                return Language.Dashboard_Platinum;
            }
            else if (_tierCode.ToLower().Equals("silver"))
            {
                TierType = UserCardType.Silver;
                return Language.Dashboard_Silver;
            }
            else if (_tierCode.ToLower().Equals("gold"))
            {
                TierType = UserCardType.Gold;
                return Language.Dashboard_Gold;
            }
            TierType = UserCardType.Classic;
            return Language.Dashboard_Classic;
        }

        public void RefreshData()
        {
            // Reads the cached dashboard under "MemberDashboardProfile"; any missing link in the
            // chain yields null and leaves the tier fields unchanged.
            var tierInfo = PreferenceDataHelper.Instance
                                               .GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile")
                                               ?.memberDashboard?.memberPointsandTier
                                               .GetFirstItem();

            if (tierInfo != null)
            {
                TierTitle = GetTierName(tierInfo?.tierCode);
                // Formats with thousands separators and no decimals in US culture, so 12345
                // becomes "12,345"; missing points show as "0".
                DalvirenPoints = (tierInfo?.points ?? 0).ToString("N0", CommonUtility.USCulture);
            }
        }

    }
}

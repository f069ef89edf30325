/*
 * Loads the events of the current reservation's property in pages of ten and keeps them in
 * LstProperyEvent, appending each page or starting over on a refresh. EventMaxCountReached tells
 * callers when paging should stop, and the interaction is told only after a page arrives. In
 * demo-data mode the list comes from local files and the network is skipped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// Events of the current stay's property, loaded a page at a time.
    /// </summary>
    public class EventsViewModel : BaseViewModel<LangEvents>
    {
        private IEventsInteraction EventsInteraction;
        public CurrentReservation _currentReservation;
        public List<PropertyEvent> LstProperyEvent { get; set; }
        public bool EventMaxCountReached { get; set; }
        /// <summary>
        /// Page size for every request, and also the threshold that marks the last page.
        /// </summary>
        int _pageSize = 10;

        public EventsViewModel(IEventsInteraction eventsInteraction, CurrentReservation currentReservation)
        {
            EventsInteraction = eventsInteraction;
            _currentReservation = currentReservation;
            LstProperyEvent = new List<PropertyEvent>();
        }

        /// <summary>
        /// A refresh reloads from the first page; otherwise the next page is appended. A page
        /// shorter than the page size means no more events remain.
        /// </summary>
        public async Task<bool> GetEventsAsync(bool forceRefresh)
        {
            if (DalvirenConfig.ShowDummyData)
            {
                LstProperyEvent = FileManager.GetInstance().GetPropertyEvents();
                // The demo list is complete, so paging stops here.
                EventMaxCountReached = true;
                return true;
            }
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                // Returns before IsBusy is set, so the busy flag is left alone when offline.
                return false;
            }
            try
            {
                IsBusy = true;
                if (forceRefresh)
                {
                    // Cleared before the page number is computed, so a refresh asks for page 1.
                    LstProperyEvent = new List<PropertyEvent>();
                    EventMaxCountReached = false;
                }
                EventsInput input = new EventsInput
                {
                    Language = CopyWriteHelper.Instance().CurrentLanguage.ToLower(),
                    PropertyCode = _currentReservation?.PropertyCode,
                    CurrencyCode = UserCurrency,
                    PageNo = (LstProperyEvent.Count / _pageSize + 1).ToString(),
                    PageSize = _pageSize.ToString(),
                    MemberId = User?.profile?.memberId
                };
                DalvirenResult result = await APIHelper.GetInstance().RestService.GetPropertyEvents(input, User?.token);
                if (result?.IsSuccess == true)
                {
                    var response = JsonConvert.DeserializeObject<EventsOutput>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    var propertyEvents = response?.ProperyEvents ?? new List<PropertyEvent>();
                    // A short page ends paging: 7 events stop it, while exactly 10 leave it open,
                    // so the next call may return an empty page.
                    EventMaxCountReached = propertyEvents.Count < _pageSize;
                    LstProperyEvent.AddRange(propertyEvents);
                    EventsInteraction?.DidReceiveSuccess();
                    return true;
                }
                // On failure the list is left as it was and the interaction is not told.
                CommonUtility.ReportAPIFailureLog(result?.ErrorMessage, nameof(GetEventsAsync));
                return false;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", nameof(GetEventsAsync) } });
                CommonUtility.ReportLog(ex, nameof(GetEventsAsync));
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

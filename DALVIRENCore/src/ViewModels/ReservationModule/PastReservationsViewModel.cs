/*
 * Loads the signed-in member's past reservations and turns them into display groups.
 * GetReservations picks a source: dummy data, the in-memory list or stored preferences. It uses
 * that source directly, or calls GetReservationsAsync to request the next page from the service
 * and merge it with what is already held. SortData then merges in saved retrieved reservations,
 * removes duplicate confirmation numbers, orders the list by check-in date and groups it into
 * LstReservations. SortData notifies the interaction callback in its finally block, so the view
 * hears back even when sorting fails.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
using DALVIREN.Core.Services;
using DALVIREN.Core.Models;
using System.Linq;
using DALVIREN.Core.Configurations;
using Microsoft.AppCenter.Crashes;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public class PastReservationsViewModel : BaseReservationViewModel
    {
        /// <summary>
        /// Receives DidReceiveSuccess after every SortData run; it may be null, hence the
        /// null-conditional call.
        /// </summary>
        private IPastReservationInteraction PastReservationInteraction;
        /// <summary>
        /// Set true when a successful page returns fewer than _pageSize items, meaning no further
        /// pages remain.
        /// </summary>
        public bool PastMaxCountReached { get; set; }
        /// <summary>
        /// Accumulates every page fetched so far; GetReservations prefers it over stored
        /// preferences when non-empty.
        /// </summary>
        public List<Reservation> PastReservations { get; set; }
        /// <summary>
        /// Page length used to compute the startPage/endPage window sent to the service.
        /// </summary>
        int _pageSize = 10;
        public PastReservationsViewModel(IPastReservationInteraction reservationInteraction)
        {
            PastReservationInteraction = reservationInteraction;           
            PastReservations = new List<Reservation>();

        }

        /// <summary>
        /// With dummy data configured, forceRefresh is cleared so the dummy list is sorted without
        /// a network call unless resetData is set or the list is empty.
        /// </summary>
        public async Task GetReservations(bool forceRefresh = false, bool showDummyData = false, bool resetData = false)
        {
            List<Reservation> storedReservations = null;
            if (DalvirenConfig.ShowDummyData)
            {
                forceRefresh = false;
                storedReservations = FileManager.GetInstance().GetDummyReservations(ReservationType.Past);
            }
            else if (PastReservations != null && PastReservations.Count > 0)
            {
                storedReservations = PastReservations;
            }
            else
            {
                storedReservations = Helpers.PreferenceDataHelper.Instance.GetPastResrvations();
            }
            // Cached data is used as-is only when it is non-empty and neither forceRefresh nor
            // resetData is requested; otherwise a fetch runs, receiving the cached list for paging
            // and fallback.
            if (storedReservations != null && storedReservations.Count > 0 && !forceRefresh && !resetData)
            {
                SortData(storedReservations);
            }
            else
            {
                await GetReservationsAsync(storedReservations, resetData);
            }
        }

        async Task GetReservationsAsync(List<Reservation> storedReservations = null, bool resetData = false)
        {
            try
            {
                // Offline, the cached list (or an empty one) is displayed and nothing is fetched
                // or saved.
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    if (storedReservations != null && storedReservations.Count > 0)
                    {
                        SortData(storedReservations);
                    }
                    else
                    {
                        SortData(new List<Reservation>());
                    }
                    return;
                }
                IsBusy = true;
                if (storedReservations == null)
                {
                    storedReservations = new List<Reservation>();
                }
                List<Reservation> lstReservation = null;
                DalvirenResult result = null;
                PastReservationInput pastReservationInput = Helpers.PreferenceDataHelper.Instance.GetPastReservationInput();
                // A reset requests the first page only (1 to 10) and later discards stored items.
                if (resetData)
                {
                    pastReservationInput.endPage = _pageSize.ToString();
                    pastReservationInput.startPage = "1";
                }
                else
                {
                    // Continues after the held items: with 10 already stored, startPage is "11"
                    // and endPage "20"; with none, 1 to 10.
                    pastReservationInput.endPage = (_pageSize + storedReservations?.Count).ToString();
                    pastReservationInput.startPage = (storedReservations != null ? (storedReservations.Count + 1) : 1).ToString();
                }
                pastReservationInput.memberId = User.profile.memberId;

                result = await ReservationService.GetPastReservation(pastReservationInput, User.token);
                if (result != null && result.IsSuccess)
                {
                    JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
                    jsonSerializerSettings.Error += HandleDeserializationError;
                    ReservationResponse reservationResponse = JsonConvert.DeserializeObject<ReservationResponse>(result.ResponseMessage, jsonSerializerSettings);

                    lstReservation = reservationResponse.ReservationList;
                }
                else
                {
                    // On a failed call the cached list is shown, but PastReservations and saved
                    // data stay unchanged because the block below is skipped.
                    lstReservation = storedReservations;
                }
                if (lstReservation == null)
                {
                    lstReservation = new List<Reservation>();
                }
                else
                {
                    // Property codes the manager reports for this list trigger a configuration
                    // fetch.
                    List<string> propertyCodes = ReservationManager.GetInstance().GetOldProperyCodes(lstReservation);
                    if (propertyCodes != null && propertyCodes.Count > 0)
                    {
                        List<PropertyInformation> propertyInformations = await ReservationManager.GetInstance().GetPropertyConfigurations(propertyCodes, User);
                        if (propertyInformations != null && propertyInformations.Count > 0)
                        {
                            // LocalPropertyInformation is replaced from FileManager only when that
                            // fetch returned at least one configuration.
                            LocalPropertyInformation = FileManager.GetInstance().PropertyInformations;
                        }
                    }
                }
                if (result != null && result.IsSuccess)
                {
                    // Measured before the stored items are appended, so it reflects only the page
                    // just received.
                    PastMaxCountReached = lstReservation.Count < _pageSize;
                    if (!resetData)
                    {
                        // The new page comes first, then the older items; order does not matter
                        // because SortData re-sorts by check-in date.
                        lstReservation.AddRange(storedReservations);
                    }
                    PastReservations = new List<Reservation>(lstReservation);
                    SaveReservations(lstReservation, ReservationType.Past);
                }

                

                SortData(lstReservation, true);

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // On any failure the cached list is still shown so the view is not left empty.
                CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", "GetReservationsAsync" } });
                CommonUtility.ReportLog(ex, "GetReservationsAsync");
                if (storedReservations != null && storedReservations.Count > 0)
                {
                    SortData(storedReservations, true);
                }
                else
                {
                    SortData(new List<Reservation>(), true);
                }
            }
            finally
            {
                IsBusy = false;

            }
        }
        void SortData(List<Reservation> lstReservation, bool isForceRefresh = false)
        {
            try
            {
                List<List<Reservation>> groupReservations = LstReservations != null ? new List<List<Reservation>>(LstReservations) : new List<List<Reservation>>();
                List<Reservation> lstRecentReservation = ReservationManager.GetInstance().GetSavedRetrivedReservations(ReservationType.Past);
                if (lstRecentReservation != null && lstRecentReservation.Count > 0)
                {
                    // Saved entries whose confirmation number already appears in the loaded list
                    // are dropped, so loaded data wins.
                    lstRecentReservation.RemoveAll(a => lstReservation.Exists(w => w.ConfirmationNumber == a.ConfirmationNumber));
                    lstReservation = lstReservation.Concat(lstRecentReservation).ToList();
                }
                // Keeps the first entry per confirmation number, which removes repeats that came
                // from overlapping pages.
                lstReservation = lstReservation.GroupBy(x => x.ConfirmationNumber).Select(y => y.First()).ToList();

                if (lstReservation != null)
                {
                    if (lstReservation?.Count > 0)
                    {
                        // Newest check-in first; dates are parsed from strings by
                        // CommonUtility.GetDateFromString.
                        lstReservation = lstReservation.OrderByDescending(reservation => CommonUtility.GetDateFromString(reservation.CheckInDate))?.ToList();

                        FillPropertydetails(lstReservation);

                        // Reservations sharing a property code and check-in short date form one
                        // group. GroupBy keeps first-occurrence order, so groups stay
                        // newest-first. Example: two stays at one property checking in the same
                        // day become one group, ordered by check-out date.
                        List<IGrouping<(string PropertyCode, DateTime dDate), Reservation>> groupLists = lstReservation.GroupBy(reservation => (reservation.PropertyCode, reservation.CheckInShortDate)).ToList();
                        groupReservations.Clear();
                        foreach (var item in groupLists)
                        {
                            var orderedCheckOutDate = item.OrderBy(x => x.CheckOutDate);
                            groupReservations.Add(orderedCheckOutDate.ToList());
                        }
                        LstReservations.Clear();
                        LstReservations = new List<List<Reservation>>(groupReservations);
                        return;
                    }
                }
                // Reached only when the list is empty, leaving an empty grouping for the view.
                LstReservations = new List<List<Reservation>>();

            }
            catch (Exception ex)
            {
                // A failure while sorting clears the busy flag and shows no groups rather than
                // stale ones.
                IsBusy = false;
                CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", "SortData" } });
                LstReservations = new List<List<Reservation>>();
            }
            finally
            {
                PastReservationInteraction?.DidReceiveSuccess(ReservationType.Past, this);
            }
        }
    }
}

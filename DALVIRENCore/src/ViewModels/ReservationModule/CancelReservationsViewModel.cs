/*
 * Loads the member's cancelled reservations one page at a time and turns them into grouped rows
 * for a list screen. GetReservations picks a source: dummy data, the list already held in memory,
 * or reservations saved in preferences. It shows that source directly, or calls
 * GetReservationsAsync to fetch the next page from the reservation service. The fetch merges the
 * new page with the held list and saves the result. Both paths end in SortData, which adds locally
 * changed reservations, drops duplicates, groups rows by property and check-in day and tells the
 * interaction object the list is ready.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public class CancelReservationsViewModel : BaseReservationViewModel
    {
        /// <summary>
        /// Receives DidReceiveSuccess at the end of each SortData run; every call uses ?. so it may
        /// be null.
        /// </summary>
        ICancelReservationInteraction CancelReservationInteraction;

        /// <summary>
        /// True when the last successful fetch returned fewer than _pageSize items, e.g. 7 &lt; 10,
        /// meaning no further page is expected.
        /// </summary>
        public bool CancelMaxCountReached { get; set; }
        /// <summary>
        /// Merged list from the last successful fetch; GetReservations reuses it before falling
        /// back on preferences.
        /// </summary>
        public List<Reservation> CancelReservations { get; set; }
        /// <summary>
        /// Number of items requested per page; it also sets the width of the page window.
        /// </summary>
        private int _pageSize = 10;

        public CancelReservationsViewModel(ICancelReservationInteraction reservationInteraction)
        {
            CancelReservationInteraction = reservationInteraction;
            CancelReservations = new List<Reservation>();
        }

        /// <summary>
        /// Stored data is shown without a request unless forceRefresh is set; a request is made
        /// only when forceRefresh is set or nothing is stored.
        /// </summary>
        public async Task GetReservations(bool forceRefresh = false, bool showDummyData = false, bool resetData = false)
        {
            List<Reservation> stored = null;


            if (DalvirenConfig.ShowDummyData)
            {
                // With dummy data on, forceRefresh is cleared, so a non-empty dummy list is sorted
                // rather than fetched.
                forceRefresh = false;
                stored = FileManager.GetInstance().GetDummyReservations(ReservationType.Cancelled);
            }
            else
            {
                if (CancelReservations != null && CancelReservations.Count > 0)
                {
                    // App is already in list and getting details and reservations have not been retrived.
                    stored = CancelReservations;
                }
                else
                {
                    // Saved preferences are read only when the in-memory list is empty.
                    stored = PreferenceDataHelper.Instance.GetCancelledReservations();
                }
            }
            // If not stay and app has saved reservations get it and show
            if (stored != null && stored.Count > 0 && !forceRefresh)
            {
                SortData(stored);
            }
            else
            {
                // The stored list is passed along so the fetched page can be combined with it, and
                // so it can be shown if the request fails.
                await GetReservationsAsync(stored, resetData);
            }
        }

        private async Task GetReservationsAsync(List<Reservation> storedReservations = null, bool resetData = false)
        {
            // When offline, no request is made: the stored list, or an empty one, is shown and the
            // busy flag is cleared.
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
                IsBusy = false;
                return;
            }
            try
            {
                IsBusy = true;

                if (storedReservations == null)
                    storedReservations = new List<Reservation>();

                List<Reservation> lstReservation = null;
                DalvirenResult response = null;

                var cancelledInp = PreferenceDataHelper.Instance.GetCancelledReservationInput();
                // With resetData, items 1 to 10 are requested. Otherwise the window starts after
                // the held items: with 25 held, startPage is 26 and endPage is 35.
                if (resetData)
                {
                    cancelledInp.endPage = _pageSize.ToString();
                    cancelledInp.startPage = "1";
                }
                else
                {
                    cancelledInp.endPage = (_pageSize + (storedReservations?.Count ?? 0)).ToString();
                    cancelledInp.startPage = ((storedReservations?.Count ?? 0) + 1).ToString();
                }
                cancelledInp.memberId = User.profile.memberId;
                response = await ReservationService.GetCancelledReservation(cancelledInp, User.token,0);

                if (response != null && response.IsSuccess)
                {
                    var result = JsonConvert.DeserializeObject<ReservationResponse>(response.ResponseMessage,
                        new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError
                        });
                    lstReservation = result.ReservationList;
                }
                else
                {
                    // A failed response falls back on the stored list; that list is neither saved
                    // nor used to update CancelMaxCountReached.
                    lstReservation = storedReservations;
                }

                if (lstReservation != null)
                {
                    // Get property configuration for the properties 
                    var property = ReservationManager.GetInstance().GetOldProperyCodes(lstReservation);
                    if (property != null && property.Count > 0)
                    {
                        // LocalPropertyInformation is refreshed only when configurations come back
                        // for at least one property code.
                        var propertyConfigurations = await ReservationManager.GetInstance()
                            .GetPropertyConfigurations(property, User);
                        if (propertyConfigurations != null && propertyConfigurations.Count > 0)
                        {
                            LocalPropertyInformation = FileManager.GetInstance().PropertyInformations;
                        }
                    }

                }
                else
                {
                    lstReservation = new List<Reservation>();
                }


                if (response != null && response.IsSuccess)
                {
                    // Measured before the stored items are appended, so it reflects only the newly
                    // fetched page.
                    CancelMaxCountReached = lstReservation.Count < _pageSize;

                    // The new page goes first and the held items follow it; on reset, the held
                    // items are dropped.
                    if (!resetData)
                        lstReservation.AddRange(storedReservations);

                    // A copy is taken so the held list stays separate from the one given to SortData.
                    CancelReservations = new List<Reservation>(lstReservation);
                    SaveReservations(lstReservation, ReservationType.Cancelled);
                    
                }
                SortData(lstReservation, true);

                IsBusy = false;
                lstReservation = null;
                response = null;
            }
            catch (Exception e)
            {
                // On any error, the failure is logged and the stored list, or an empty one, is
                // still sorted so the view gets its callback.
                CrashAnalytics(e, new Dictionary<string, string> { { "Method Name", "GetReservationsAsync" } });
                CommonUtility.ReportLog(e, "GetReservationsAsync");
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

        /// <summary>
        /// Builds LstReservations as a list of rows, where each row holds the reservations for one
        /// property and one check-in day. A placeholder row is appended last.
        /// </summary>
        private void SortData(List<Reservation> lstReservation, bool isForceRefresh = false)
        {
            try
            {
                var listReservations = LstReservations != null ? new List<List<Reservation>>(LstReservations) : new List<List<Reservation>>();

                var modifiedReservation = ReservationManager.GetInstance().GetSavedRetrivedReservations(ReservationType.Cancelled);
                if (modifiedReservation != null && modifiedReservation.Count > 0)
                {
                    // Locally saved reservations whose confirmation number is already in the list
                    // are removed from the manager's list, so the incoming copy wins; the rest are
                    // appended.
                    modifiedReservation.RemoveAll(res => lstReservation.Exists(w => w.ConfirmationNumber == res.ConfirmationNumber));
                    lstReservation = lstReservation.Concat(modifiedReservation).ToList();
                }

                // Keeps the first entry per confirmation number; e.g. two entries for the same
                // number collapse to the earlier one.
                lstReservation = lstReservation?.GroupBy(x => x.ConfirmationNumber).Select(y => y.First())?.ToList();
                if (lstReservation != null)
                {
                    if (lstReservation?.Count > 0)
                    {
                        // Sorts by check-in date, newest first. GroupBy keeps groups in order of
                        // first appearance, so rows stay in that order.
                        lstReservation = lstReservation?.OrderByDescending(reservation =>
                            CommonUtility.GetDateFromString(reservation.CheckInDate))?.ToList();
                        FillPropertydetails(lstReservation);
                        // Each distinct pair of property code and check-in short date becomes one
                        // row.
                        var CheckInGrouped = lstReservation?.GroupBy(reservation => new
                        {
                            property = reservation.PropertyCode,
                            CheckInDate = reservation.CheckInShortDate
                        })?.ToList();
                        listReservations?.Clear();
                        foreach (var group in CheckInGrouped)
                        {
                            // Within a row, reservations are ordered by their CheckOutDate value.
                            var sortedInGroup = group?.OrderBy(x => x.CheckOutDate);
                            listReservations?.Add(sortedInGroup?.ToList());
                        }
                        LstReservations.Clear();
                        LstReservations = new List<List<Reservation>>(listReservations);

                        if (LstReservations != null && LstReservations.Count > 0)
                        {
                            // A placeholder reservation marked by this confirmation number is
                            // added as the final row. The check keeps it from being added twice
                            // when the last row already holds it.
                            var reservationId = "ExplicitCancelledReservationgItemId";
                            var placeholderReservation = new Reservation
                            {
                                ConfirmationNumber = reservationId
                            };
                            var newCellData = new List<Reservation> { placeholderReservation };


                            if ((LstReservations[LstReservations.Count - 1])
                                ?.Find(x => x.ConfirmationNumber == reservationId) == null)
                            {
                                LstReservations.Add(newCellData);
                            }
                        }
                    }
                    else
                    {
                        // An empty input yields no rows and no placeholder.
                        LstReservations = new List<List<Reservation>>();
                    }
                }
                else
                {
                    LstReservations = new List<List<Reservation>>();
                }

                // Signals the view that the cancelled list is ready, whatever path led here.
                CancelReservationInteraction?.DidReceiveSuccess(ReservationType.Cancelled, this);
            }
            catch (Exception e)
            {
                // On failure, the rows are cleared and the view is still notified, so it is not
                // left waiting.
                IsBusy = false;
                CrashAnalytics(e, new Dictionary<string, string> { { "Method Name", "SortData" } });
                LstReservations = new List<List<Reservation>>();
                CancelReservationInteraction?.DidReceiveSuccess(ReservationType.Cancelled, this);
            }

        }
    }
}

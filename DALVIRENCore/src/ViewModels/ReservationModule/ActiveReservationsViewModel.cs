/*
 * Loads a guest's reservations and splits them into current stays and grouped upcoming stays for
 * the reservations screen, then reports each finished load through
 * IActiveReservationInteraction.DidReceiveSuccess. GetReservations picks a source: dummy data, the
 * in-memory ActiveReservations, stored preferences, or the reservation service through
 * GetReservationsAsync. Every path ends in SortData, which builds CurrentReservations and
 * LstReservations and merges locally saved status flags into each upcoming item. Messenger
 * subscriptions made in the constructor re-run loading on refresh messages and patch guest lists
 * in place. The remaining members issue and cache mobile keys, create or reuse a stored key
 * endpoint, choose bubbles, navigation targets and service lists, and build QR and feedback
 * strings.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.DataModel;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.MessageObmenex;
using DALVIREN.Core.Models.Output;
using DALVIREN.Helper;
using Xamarin.Essentials;
using NavigationScreen = DALVIREN.Core.ViewModels.ReservationModule.NavigationScreen;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// View model behind both the current and the upcoming reservation views. ActiveReservations
    /// holds the raw server or stored list, CurrentReservations holds the arrived stays, and
    /// LstReservations, which comes from the base class, holds the upcoming groups.
    /// </summary>
    public class ActiveReservationsViewModel : BaseReservationViewModel
    {
        /// <summary>
        /// Callback target for load results and the source of device and key-file details. It is
        /// passed on to AutoMobileKeyManager and ReservationManager when mobile keys are processed.
        /// </summary>
        private IActiveReservationInteraction ReservationInteraction;
        /// <summary>
        /// Messenger subscription created once in the constructor. Each published
        /// CurrentReservation is routed to UpdateReservationDetails.
        /// </summary>
        private Subscription<CurrentReservation> RetriveSubScription;
        /// <summary>
        /// Refresh subscription, created only when the view model is built for
        /// ReservationType.Upcoming. For any other type it stays null and refresh messages are not
        /// received.
        /// </summary>
        private Subscription<ReservationRefreshMessage> RefreshSubScription;
        /// <summary>
        /// Filled by GetEndPoint with the endpoint id that was either created or read from the
        /// cache.
        /// </summary>
        public DeviceMobileKeyInfo DeviceMobileKeyInfo { get; set; }
        /// <summary>
        /// Arrived, non-booker reservations whose property is RMS and DALVIREN-enabled.
        /// PrepareCurrentReservations replaces this list on every sort that finds arrived
        /// reservations.
        /// </summary>
        public List<CurrentReservation> CurrentReservations { get; set; }
        /// <summary>
        /// Last full reservation list received from the service or read from preferences.
        /// GetReservations reuses it instead of reading storage, unless restoreLocalData is set.
        /// </summary>
        public List<Reservation> ActiveReservations { get; set; }
        /// <summary>
        /// Set to Current by GetSelectedCurrentReservationItem and
        /// SetReservationTypeToCurrentExplicitly. UpdateBubbleMessageLanguage only rebuilds
        /// messages when this value is Upcoming.
        /// </summary>
        public ReservationType CurrentReservationType { get; private set; }
        /// <summary>
        /// Set by SortData to whether CurrentReservations ended up non-empty. Together with
        /// DisableAutoMobileKey it gates the automatic mobile key loading.
        /// </summary>
        public bool IsCurrentReservationsAvilable { get; set; }
        /// <summary>
        /// Locally saved status records, refreshed at the start of GetReservations.
        /// </summary>
        public List<ReservationStatusCheck> LstReservationStatus { get; set; }

        /// <summary>
        /// Computed on every read, so it reflects the key files the interaction reports at that
        /// moment. It is null when no interaction was supplied. It is passed to the mobile key
        /// status logger.
        /// </summary>
        public List<string> LstKeyLabels => ReservationInteraction?.SaflokFilesDetails();
        /// <summary>
        /// Backing field for SelectedCurrentReservationIndex only. The effective index is always
        /// resolved through CurrentReservationIndex.
        /// </summary>
        private int _selectedCurrentReservationIndex;
        private int _currentReservationIndex;

        /// <summary>
        /// Setting this also sets CurrentReservationIndex, so a UI selection is saved to
        /// preferences as a confirmation number, not as a position.
        /// </summary>
        public int SelectedCurrentReservationIndex
        {
            get => _selectedCurrentReservationIndex;
            set
            {
                _selectedCurrentReservationIndex = value;
                this.CurrentReservationIndex = value;
            }
        }

        /// <summary>
        /// The index is rebuilt from the confirmation number stored under
        /// "selectedCurrentReservationKey", so the selection follows the reservation when the list
        /// is reordered or rebuilt.
        /// </summary>
        public int CurrentReservationIndex
        {
            get
            {
                // Example: the stored value is "B2" and CurrentReservations is [A1, B2], so the
                // index is 1. After a reload to [B2, C3] the index is 0. If "B2" is gone, or
                // nothing is stored, or the list is empty, the index is also 0.
                var confirmationNumber = GetFromPreferences("selectedCurrentReservationKey");
                if (string.IsNullOrEmpty(confirmationNumber) || CurrentReservations == null || CurrentReservations.Count == 0)
                {
                    return 0;
                }
                var selectedIndex = CurrentReservations.FindIndex(_ => _.ConfirmationNumber == confirmationNumber);
                if (selectedIndex >= 0)
                {
                    return selectedIndex;
                }
                return 0;
            }
            // Stores the confirmation number of the item at the given index. An index at or beyond
            // the list count has no item, so the previously saved selection stays unchanged.
            set
            {
                _currentReservationIndex = value;

                var aItem = GetSelectedCurrentReservationItem(value);
                if (aItem != null)
                {
                    SaveToPreferences("selectedCurrentReservationKey", aItem.ConfirmationNumber);
                }
            }
        }

        public bool HasUpcomingReservation { get; set; }

        /// <summary>
        /// Fills the "##ROOMS##" placeholder with the room count. Example: 3 with PaymentBubble
        /// yields the check-in-disabled text containing "3". Every other bubble type uses the
        /// registration-form text.
        /// </summary>
        public string PopupDescriptionText(int roomCount, BubbleType bubbleType)
        {
            if (bubbleType == BubbleType.PaymentBubble)
            {
                return Language.Upcoming_multiple_reservation_multiple_apartment_check_in_disable_select_rooms.Replace("##ROOMS##", roomCount.ToString());
            }
            return Language.Upcoming_multiple_reservation_multiple_apartment_register_form_selected_select_rooms.Replace("##ROOMS##", roomCount.ToString());
        }

        /// <summary>
        /// Both subscriptions are made before the background messenger login starts. That login
        /// runs without being awaited, so the constructor returns before it finishes.
        /// </summary>
        public ActiveReservationsViewModel(IActiveReservationInteraction reservationInteraction, ReservationType reservationType, string platfrom = "") : base()
        {
            this.ReservationInteraction = reservationInteraction;
            CurrentReservations = new List<CurrentReservation>();
            ActiveReservations = new List<Reservation>();

            if (RefreshSubScription == null && reservationType == ReservationType.Upcoming)
            {
                // Only upcoming-type instances listen for refresh requests, which
                // UpdateReservations forwards to GetReservations.
                RefreshSubScription = DALVIRENMessenger.GetInstance().Subscribe<ReservationRefreshMessage>(UpdateReservations);
            }

            if (RetriveSubScription == null)
            {
                RetriveSubScription = DALVIRENMessenger.GetInstance().Subscribe<CurrentReservation>(UpdateReservationDetails);
            }
            // Runs the messenger login on the thread pool. Its result is not observed here.
            // CheckUnreadMessageAvailable repeats the login before it queries messages.
            Task.Run(DoObmenexLogin);
        }


        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }


        /// <summary>
        /// Entry point for loading. forceRefresh sends the load to the service. restoreLocalData
        /// ignores the in-memory list and re-reads preferences. isRetrieveCall allows automatic
        /// mobile key loading when the data is served locally.
        /// </summary>
        public async Task GetReservations(bool forceRefresh = false, bool restoreLocalData = false, bool isRetrieveCall = false)
        {
            // Property information and status records are reloaded first, because SortData reads
            // both LocalPropertyInformation and the saved statuses.
            LocalPropertyInformation = ReservationManager.GetInstance().GetSavedPropertiesInfo();
            LstReservationStatus = this.GetReservationStatuses();

            List<Reservation> storedReservations = null;
            if (DalvirenConfig.ShowDummyData)
            {
                // In dummy mode a non-empty dummy list is never refreshed from the service. It is
                // also saved as the stored upcoming list.
                forceRefresh = false;
                storedReservations = FileManager.GetInstance().GetDummyReservations(ReservationType.Upcoming);
                this.SaveReservations(storedReservations, ReservationType.Upcoming);
            }
            else if (ActiveReservations.Count > 0 && restoreLocalData == false)
            {
                // Reuses the in-memory list as a new list instance, so SortData works on its own
                // list rather than on ActiveReservations.
                storedReservations = new List<Reservation>(ActiveReservations);
            }
            else
            {
                // Falls back to stored preferences. Only a non-empty stored list replaces
                // ActiveReservations, so an empty store keeps the previous in-memory data.
                storedReservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
                if (storedReservations != null && storedReservations.Count > 0)
                {
                    ActiveReservations = new List<Reservation>(storedReservations);
                }
            }

            // Local data is shown without a service call only when it exists and no refresh was
            // asked for. A refresh request, or an empty or missing local list, goes to
            // GetReservationsAsync with whatever was found.
            if (storedReservations != null && storedReservations.Count > 0 && forceRefresh == false)
            {
                IsBusy = true;
                // SortData runs without isForceRefresh here. Key pruning and past or cancelled
                // processing are therefore skipped, and the registration flags come from the saved
                // statuses rather than from the server.
                await SortData(storedReservations);
                if ((IsCurrentReservationsAvilable && DalvirenConfig.DisableAutoMobileKey == false) && isRetrieveCall)
                {
                    // Keys are loaded only when at least one current reservation's property
                    // reports IsMobileKeyEnabled. The load is started on another task and is not
                    // awaited, so GetReservations finishes first.
                    if (CurrentReservations.Find(_ => _.PropertyDetails?.IsMobileKeyEnabled == true) != null)
                    {
                        Task.Factory.StartNew(LoadMobileKeys);
                        
                    }
                }
            }
            else
            {
                await GetReservationsAsync(storedReservations);
            }

            IsBusy = false;

        }

        /// <summary>
        /// Fetches reservations from the service and falls back to the passed list when the call
        /// fails, when the device is offline, or when an exception is thrown. Every outcome ends in
        /// SortData with isForceRefresh set, so the screen is always rebuilt.
        /// </summary>
        private async Task GetReservationsAsync(List<Reservation> storedReservations = null)
        {
            if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                try
                {
                    IsBusy = true;

                    if (storedReservations == null)
                    {
                        // A null list becomes empty, so PrepareReservationIdData and the fallback
                        // paths can iterate it.
                        storedReservations = new List<Reservation>();
                    }

                    // The request carries the ids of every known reservation plus the member's
                    // retrieved ones, so the service can return their current state.
                    var input = PreferenceDataHelper.Instance.GetReservationInput();
                    input.memberId = this.User.profile.memberId;
                    input.email = this.User.profile.email;
                    input.ReservationIDs = PrepareReservationIdData(storedReservations);

                    var result = await this.ReservationService.GetReservation(input, this.User.token);
                    List<Reservation> reservations;
                    if (result != null && result.IsSuccess)
                    {
                        // Deserialization problems are routed to HandleDeserializationError
                        // instead of the default behaviour.
                        var res = JsonConvert.DeserializeObject<ReservationResponse>(result.ResponseMessage,
                            new JsonSerializerSettings
                            {
                                Error = HandleDeserializationError
                            });
                        reservations = res.ReservationList;
                        // Only a successful response replaces ActiveReservations. A failed call
                        // keeps the previous in-memory list.
                        ActiveReservations = new List<Reservation>(reservations);
                    }
                    else
                    {
                        reservations = storedReservations;
                    }
                    if (reservations == null)
                    {
                        reservations = new List<Reservation>();
                    }
                    else
                    {
                        // Property configurations are fetched only for the codes
                        // ReservationManager returns from GetOldProperyCodes.
                        // LocalPropertyInformation is then reloaded from FileManager, so SortData
                        // sees the updated properties.
                        var lstReservaiton = ReservationManager.GetInstance().GetOldProperyCodes(reservations);
                        if (lstReservaiton != null && lstReservaiton.Count > 0)
                        {
                            var lstPropertyConfiguration = await ReservationManager.GetInstance().GetPropertyConfigurations(lstReservaiton, this.User);
                            if (lstPropertyConfiguration != null && lstPropertyConfiguration.Count > 0)
                            {
                                this.LocalPropertyInformation = FileManager.GetInstance().PropertyInformations;
                            }
                        }
                    }
                    // isForceRefresh is true on this path. SortData then prunes stale mobile keys,
                    // hands retrieved departed and cancelled stays to ReservationManager, and
                    // takes the registration state from RegisterationFormUploaded.
                    await SortData(reservations, true);
                    if (result != null && result.IsSuccess)
                    {
                        // Saving only on success keeps fallback data from being written back as if
                        // it came from the server.
                        this.SaveReservations(reservations, ReservationType.Upcoming);
                    }

                    IsBusy = false;
                    // Unlike the local path in GetReservations, the automatic key load here does
                    // not depend on isRetrieveCall.
                    if (IsCurrentReservationsAvilable && DalvirenConfig.DisableAutoMobileKey == false)
                    {
                        if (CurrentReservations.Find(_ => _.PropertyDetails?.IsMobileKeyEnabled == true) != null)
                        {
                            Task.Factory.StartNew(LoadMobileKeys);
                        }
                    }

                }
                catch (Exception aException)
                {
                    // The failure is reported and the passed list is still shown. With no list, an
                    // empty sort clears the upcoming groups and still calls DidReceiveSuccess.
                    CrashAnalytics(aException, new Dictionary<string, string> { { "Method Name", "GetReservationsAsync" } });
                    IsBusy = false;
                    if (storedReservations != null && storedReservations.Count > 0)
                    {
                        await SortData(storedReservations, true);
                    }
                    else
                    {
                        await SortData(new List<Reservation>(), true);
                    }
                    CommonUtility.ReportLog(aException, "GetReservationsAsync");
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                // Offline: the screen is built from the passed list, or emptied, with
                // isForceRefresh set. Nothing is saved.
                if (storedReservations != null && storedReservations.Count > 0)
                {
                    await SortData(storedReservations, true);
                }
                else
                {
                    await SortData(new List<Reservation>(), true);
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Hands a snapshot of CurrentReservations to AutoMobileKeyManager. It runs on a background
        /// task, and a later sort may replace the list while it works.
        /// </summary>
        private void LoadMobileKeys()
        {
            List<CurrentReservation> currentReservations = new List<CurrentReservation>(CurrentReservations);
            AutoMobileKeyManager.GetInstance(ReservationInteraction).ProcessMobileKeys(currentReservations);
        }

        /// <summary>
        /// Maps each stored reservation to a ReservationId, with PmsResId as a string. It then
        /// appends the member's retrieved reservations that are not already listed. Example: stored
        /// A and B, retrieved B and C, gives A, B, C.
        /// </summary>
        private List<ReservationId> PrepareReservationIdData(List<Reservation> aStoredLocactions)
        {
            var currentReservations = new List<ReservationId>();
            foreach (var item in aStoredLocactions)
            {
                var reservation = new ReservationId { ConfirmationNumber = item.ConfirmationNumber, PmsId = item.PmsResId.ToString(), IsRetrivedReservation = item.IsRetrievedReservation, PmsMemberID = item.PmsMemberID, PropertyCode = item.PropertyCode };
                currentReservations.Add(reservation);
            }
            var aRetrivedReservations = ReservationManager.GetInstance().GetRetrieveReservations(User?.profile?.memberId);
            if (aRetrivedReservations != null && aRetrivedReservations.Count > 0)
            {
                // Duplicates are matched on ConfirmationNumber only, so a retrieved entry that
                // matches a stored one is dropped.
                aRetrivedReservations.RemoveAll(_ => aStoredLocactions.Exists(w => w.ConfirmationNumber == _.ConfirmationNumber));
                currentReservations.AddRange(aRetrivedReservations);
            }
            return currentReservations;
        }

        /// <summary>
        /// Core sort. It orders by check-in date, separates current stays, sets notification dates,
        /// drops departed, cancelled and no-show stays, merges saved statuses, and groups the rest
        /// into LstReservations. DidReceiveSuccess is called on success and on failure.
        /// </summary>
        private async Task SortData(List<Reservation> lstReservation, bool isForceRefresh = false)
        {
            try
            {
                List<List<Reservation>> groupedReservation = LstReservations != null ? new List<List<Reservation>>(LstReservations) : new List<List<Reservation>>();
                if (lstReservation?.Count > 0)
                {
                    // Runs on the whole list before anything is filtered out.
                    FillPropertydetails(lstReservation);
                    // Orders the list by the check-in date parsed with
                    // CommonUtility.GetDateFromString. This order decides the order of the groups
                    // built further down.
                    var lstReservationCopy = lstReservation.OrderBy(reservation => CommonUtility.GetDateFromString(reservation.CheckInDate));
                    if (lstReservationCopy != null)
                    {
                        lstReservation = lstReservationCopy.ToList();

                        // Provisional value. It is recomputed once departed, cancelled and no-show
                        // stays have been removed.
                        HasUpcomingReservation = true;
                        //--Process and Sort  Current Reservations-----//
                        var lstCurrentConfirmedReservation = lstReservation.FindAll(x => x.ReservationStatus == "Arrived" && x.MemberType.ToLower() != "booker");

                        //---- Starts Notification Logic----
                        //Reservation Status - Arrived (check out - 2hrs & checkout)
                        //Reservation Status - Confirmed(24hrs & confirmed)

                        var lstNotificationDates = lstReservation.FindAll(x => x.ReservationStatus == "Arrived" || x.ReservationStatus == "Confirmed");
                        // Notification dates are set before current stays are split off, so
                        // arrived stays also get their checkout alerts.
                        FillNotificactionDates(lstNotificationDates);
                        //---- Ends Notification Logic-----

                        if (lstCurrentConfirmedReservation != null && lstCurrentConfirmedReservation.Count > 0)
                        {
                            PrepareCurrentReservations(lstCurrentConfirmedReservation);
                            // PrepareCurrentReservations can drop arrived stays at non-RMS or
                            // non-DALVIREN properties, so the flag reflects the filtered list.
                            // Those dropped stays stay in lstReservation because the removal below
                            // matches CurrentReservations only.
                            IsCurrentReservationsAvilable = CurrentReservations.Count > 0;
                            lstReservation.RemoveAll(a => CurrentReservations.Exists(w => w.ConfirmationNumber == a.ConfirmationNumber));

                            if (isForceRefresh)
                            {
                                // On a refresh, each stored mobile key must still match a current
                                // reservation by both confirmation number and room. Example: a key
                                // for A1 in room 101, while A1 now shows room 205, is removed.
                                var lstAllMobileKeys = ReservationManager.GetInstance().GetAllMobileKeyStatuses();
                                if (lstAllMobileKeys != null)
                                {
                                    foreach (var item in lstAllMobileKeys)
                                    {
                                        if (CurrentReservations.Find(_ => _.ConfirmationNumber == item.ConfirmationNumber && _.MobileKeyRoomNumber == item.RoomNo) == null)
                                        {
                                            ReservationManager.GetInstance().RemoveMobileKey(item);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No arrived non-booker stay means there is no current view. The list
                            // is cleared so old current stays are not shown.
                            IsCurrentReservationsAvilable = false;
                            CurrentReservations.Clear();
                        }

                        //--Process and Filter Check Out/Cancel/No Show Reservations-----//
                        if (isForceRefresh)
                        {
                            //for checked out explicitly
                            var lstCurrentCheckedOutReservation = lstReservation.FindAll(x => x.ReservationStatus == "Departed" && x.IsRetrievedReservation == true);
                            var lstCurrentCancelledReservation = lstReservation.FindAll(x => x.ReservationStatus == "Cancelled" && x.IsRetrievedReservation == true);

                            if (lstCurrentCheckedOutReservation != null && lstCurrentCheckedOutReservation.Count > 0)
                            {
                                ReservationManager.GetInstance().ProcessPastAndCancelRetrive(lstCurrentCheckedOutReservation, ReservationType.Past);
                            }
                            if (lstCurrentCancelledReservation != null && lstCurrentCancelledReservation.Count > 0)
                            {
                                ReservationManager.GetInstance().ProcessPastAndCancelRetrive(lstCurrentCancelledReservation, ReservationType.Cancelled);
                            }
                        }

                        // Removed after the optional hand-off above, so both refresh and local
                        // loads end with only live upcoming stays.
                        lstReservation.RemoveAll(x => x.ReservationStatus == "Departed");
                        lstReservation.RemoveAll(x => x.ReservationStatus == "Cancelled");
                        lstReservation.RemoveAll(x => x.ReservationStatus == "NoShow");

                        HasUpcomingReservation = lstReservation.Count > 0;
                        // Re-read here because SaveOrUpdateReservationStatus calls in this loop
                        // can add new records.
                        List<ReservationStatusCheck> lstReservationStatus = GetReservationStatuses();

                        // Decides the ready-to-check-in flag only for RMS properties. Bookers, and
                        // reservations with no matching property, keep whatever
                        // CanShowReadyToCheckInBubble already holds.
                        foreach (Reservation item in lstReservation)
                        {
                            PropertyInformation propertyInformation = LocalPropertyInformation.Find(x =>
                                    x.PropertyDetails.SynxisCode.ToString() == item.PropertyCode);
                            if (propertyInformation != null && propertyInformation.PropertyDetails.IsRMS)
                            {
                                if (item.MemberType.ToLower() == "booker")
                                {

                                }
                                else if (propertyInformation.PropertyDetails.IsDALVIRENEnabled == false)
                                {
                                    item.CanShowReadyToCheckInBubble = false;
                                }
                                else if (item.ReservationSync == false)
                                {
                                    item.CanShowReadyToCheckInBubble = false;
                                }
                                else
                                {
                                    // Needs the property's time zone and the property clock to
                                    // have reached its check-in time on the check-in day. See
                                    // HasPropertyTimeReached.
                                    item.CanShowReadyToCheckInBubble = !string.IsNullOrEmpty(propertyInformation.PropertyDetails.TimeZone) && CanChekInByDate(item.CheckInDate, propertyInformation.PropertyDetails.TimeZone, propertyInformation.PropertyDetails.CheckInTime);
                                }
                            }
                            //As DALVIREN-3820 we can caluculate Bubblemessage based on Property Information and ReservationStatus
                            ReservationStatusCheck itemReservationStatus = lstReservationStatus?.Find(x => x.ConfirmationNumber == item.ConfirmationNumber);
                            // A saved record exists. Payment is taken from it. Registration comes
                            // from the server flag on a refresh and from the saved record
                            // otherwise. ReadyForCheckIn uses the saved record's values as they
                            // were before any update below.
                            if (itemReservationStatus != null)
                            {
                                item.ReservationStatusCheck.PaymentCompleted = itemReservationStatus.PaymentCompleted;
                                item.ReservationStatusCheck.RegistrationFormSubmited = isForceRefresh ? item.RegisterationFormUploaded : itemReservationStatus.RegistrationFormSubmited;
                                item.ReservationStatusCheck.ConfirmationNumber = itemReservationStatus.ConfirmationNumber;
                                item.ReservationStatusCheck.PmsResId = itemReservationStatus.PmsResId;
                                item.ReservationStatusCheck.ReadyForCheckIn = itemReservationStatus.PaymentCompleted && itemReservationStatus.RegistrationFormSubmited;
                                // Keeps the saved record in step with the server's registration
                                // flag, so later local sorts see the same value.
                                if (isForceRefresh && itemReservationStatus.RegistrationFormSubmited != item.RegisterationFormUploaded)
                                {
                                    itemReservationStatus.RegistrationFormSubmited = item.RegisterationFormUploaded;
                                    SaveOrUpdateReservationStatus(itemReservationStatus);
                                }
                            }
                            else
                            {
                                // First sight of this reservation: a record is created with the
                                // server's registration flag and payment false, and it is saved.
                                item.ReservationStatusCheck.ConfirmationNumber = item.ConfirmationNumber;
                                item.ReservationStatusCheck.RegistrationFormSubmited = item.RegisterationFormUploaded;
                                item.ReservationStatusCheck.PmsResId = item.PmsResId;
                                item.ReservationStatusCheck.PaymentCompleted = false;
                                SaveOrUpdateReservationStatus(item.ReservationStatusCheck);
                            }
                            // Bubble and navigation are chosen from the merged status, so both
                            // follow the same order: registration, then payment, then QR code.
                            item.ReservationBubble = GetBubbleType(item);
                            item.ReservationNavigation = GetNavigationScreenName(item);
                        }
                        // Groups by property, check-in day and voucher redeemability. Example: two
                        // rooms at one property arriving the same day form one group and show as a
                        // multi-room item.
                        var groupedReservationsIterator = from reservation in lstReservation
                                                          group reservation by new
                                                          {
                                                              reservation.PropertyCode,
                                                              reservation.CheckInShortDate,
                                                              reservation.IsVoucherRedeemable
                                                          }
                            into g
                                                          where g.Count() >= 1
                                                          select g;


                        var stayGroups = groupedReservationsIterator.ToList();
                        groupedReservation.Clear();
                        // Groups keep the order in which they first appear in the check-in-sorted
                        // list. Inside each group, reservations are ordered by CheckOutDate.
                        foreach (var stayGroup in stayGroups)
                        {
                            var sorted = stayGroup.OrderBy(x => x.CheckOutDate);
                            groupedReservation.Add(sorted.ToList());
                        }

                        LstReservations.Clear();
                        LstReservations = new List<List<Reservation>>(groupedReservation);
                        //Explicitly adding upcoming reservation item to reservation list
                        if (LstReservations != null && LstReservations.Count > 0)
                        {
                            // Adds a one-item group at the end that holds only this marker
                            // confirmation number. It is added only when at least one real group
                            // exists, and the check skips it if the last group already contains
                            // it.
                            string reservationId = "ExplicitUpcomingReservationgItemId";
                            var item = new Reservation { ConfirmationNumber = reservationId };
                            var aItemList = new List<Reservation> { item };
                            if (LstReservations[LstReservations.Count - 1]?.Find(x => x.ConfirmationNumber == reservationId) == null)
                            {
                                LstReservations.Add(aItemList);
                            }
                        }
                    }
                    else
                    {
                        HasUpcomingReservation = false;
                        LstReservations = new List<List<Reservation>>();
                    }
                }
                else
                {
                    // An empty input clears the upcoming groups and the current flag.
                    // CurrentReservations keeps its old contents, but the flag reports none.
                    IsCurrentReservationsAvilable = false;
                    HasUpcomingReservation = false;
                    LstReservations = new List<List<Reservation>>();
                }
                // Re-applies the saved selection to the rebuilt list. The getter finds the saved
                // confirmation number's new position and the setter saves it again. A missing
                // reservation falls back to index 0, and the first item is then saved.
                SelectedCurrentReservationIndex = CurrentReservationIndex;

                // Always signals completion for the upcoming type, including the error path below,
                // so the caller can stop waiting.
                ReservationInteraction?.DidReceiveSuccess(ReservationType.Upcoming, this);
                IsBusy = false;
            }
            catch (Exception aException)
            {
                IsBusy = false;
                CrashAnalytics(aException, new Dictionary<string, string> { { "Method Name", "SortData" } });
                HasUpcomingReservation = false;
                LstReservations = new List<List<Reservation>>();
                ReservationInteraction?.DidReceiveSuccess(ReservationType.Upcoming, this);
            }
        }

        /// <summary>
        /// Attaches alert times only to reservations whose property has a time zone. An exception
        /// ends the loop, so later reservations get no dates.
        /// </summary>
        public void FillNotificactionDates(List<Reservation> aReservations)
        {
            try
            {
                foreach (var item in aReservations)
                {
                    if (string.IsNullOrEmpty(item.ReservationPropertyDetails?.TimeZone) == false)
                    {
                        if (item.ReservationStatus == "Arrived")
                        {
                            // Arrived stays get two checkout alerts: one at the checkout time and
                            // one two hours before it, both in the property's time zone.
                            ReservationNotificationDate notificationDate = new Models.ReservationNotificationDate();
                            notificationDate.CheckOutDate = CommonUtility.GetNotificationDate(item.CheckOutDate, item.ReservationPropertyDetails?.TimeZone);
                            notificationDate.CheckOut_2 = CommonUtility.GetNotificationDateByHours(item.CheckOutDate, item.ReservationPropertyDetails.TimeZone, -2);
                            notificationDate.Checkkout_2_Title = Language.Notification_Heading_2_Check_Out;
                            notificationDate.Checkkout_2_Title_Desc = Language.Notification_Description_2_Check_Out;
                            notificationDate.Checkout_Title = Language.Notification_Heading_Check_out;
                            notificationDate.Checkout_Desc = Language.Notification_Description_Check_Out;
                            notificationDate.ReservationType = NotificationType.CheckOutAlert;
                            notificationDate.PmsReservationId = item.PmsResId;
                            item.NotificationDate = notificationDate;
                        }
                        else if (item.ReservationStatus == "Confirmed")
                        {
                            // Confirmed stays get one alert 24 hours before check-in. Its text has
                            // the property name and confirmation number substituted into the
                            // "##HotelName##" and "##ConfirmationNumber##" placeholders.
                            ReservationNotificationDate notificationDate = new Models.ReservationNotificationDate();
                            notificationDate.PreCheckInDate_24 = CommonUtility.GetNotificationDateByHours(item.CheckInDate, item.ReservationPropertyDetails.TimeZone, -24);
                            notificationDate.PreCheckInDate_24_Title = Language.Notification_Heading_Checkin;
                            notificationDate.PreCheckInDate_24_Desc = Language.Notification_Description_Checkin.Replace("##HotelName##", item.ReservationPropertyDetails?.PropertyName).Replace("##ConfirmationNumber##", item?.ConfirmationNumber);
                            notificationDate.ReservationType = NotificationType.CheckInAlert;
                            notificationDate.PmsReservationId = item.PmsResId;
                            item.NotificationDate = notificationDate;
                        }

                    }
                }
            }
            catch (Exception aException)
            {
                CrashAnalytics(aException, new Dictionary<string, string> { { "Method Name", "FillNotificactionDates" } });
            }

        }

        /// <summary>
        /// Checks in priority order: a missing registration form, then missing payment, then a
        /// QR-enabled property, then the check-in text. It also writes BubbleMessage as a side
        /// effect, which UpdateBubbleMessageLanguage relies on to rebuild the text.
        /// </summary>
        public BubbleType GetBubbleType(Reservation reservation)
        {
            if (reservation.ReservationStatusCheck.RegistrationFormSubmited == false)
            {
                reservation.BubbleMessage = Language.Upcoming_reservation__check_in_day_room_ready;
                return BubbleType.RegisterFormBubble;
            }

            if (reservation.ReservationStatusCheck.PaymentCompleted == false)
            {
                reservation.BubbleMessage = Language.Upcoming_reservation__check_in_day_room_ready;
                return BubbleType.PaymentBubble;
            }

            if (reservation?.ReservationPropertyDetails.IsQRCodeEnabled == true)
            {
                reservation.BubbleMessage = Language.QR_Code_title_message;
                return BubbleType.QRCodeBubble;
            }
            // The final text is chosen by CommonUtility from the check-in date, from the
            // collect-your-keys text and the not-assigned text.
            reservation.BubbleMessage = CommonUtility.GetCheckInBubbleText(reservation.CheckInDate, Language.Upcoming_reservation_list_collect_your_keys, Language.Current_reservation_not_assigned_collect_key);
            return BubbleType.CheckInBubble;
        }

        /// <summary>
        /// Multi-room variant. A missing form or a missing payment both yield one combined "rooms
        /// ready" text, and unlike GetBubbleType nothing on the reservation is changed.
        /// </summary>
        public string GetBubbleTypeForMultipleResercation(Reservation reservation)
        {
            if (reservation.ReservationStatusCheck.RegistrationFormSubmited == false || reservation.ReservationStatusCheck.PaymentCompleted == false)
            {
                return Language.Upcoming_reservation_rooms_ready_for_check_in;
            }

            if (reservation?.ReservationPropertyDetails.IsQRCodeEnabled == true)
            {
                return Language.QR_Code_title_message;
            }

            return CommonUtility.GetCheckInBubbleText(reservation.CheckInDate, Language.Upcoming_reservation_list_collect_your_keys, Language.Current_reservation_not_assigned_collect_key);
        }

        /// <summary>
        /// Builds a flat JSON object with property code, confirmation number, the primary guest's
        /// names and the dates formatted as yyyy-MM-dd. With no primary guest, both names are empty
        /// strings.
        /// </summary>
        public string GetQRCodeString(Reservation reservation)
        {
            var primaryGuest = reservation?.Guests?.Find(x => x.IsPrimary == true);
            var qrCodeDic = new Dictionary<string, string> {
                { "propertyCode", reservation.PropertyCode },
                { "confirmationNumber", reservation.ConfirmationNumber },
                { "firstName", primaryGuest?.FirstName ?? "" },
                { "lastName", primaryGuest?.LastName ?? "" },
                { "checkinDate", CommonUtility.GetFormattedDateWithTime(reservation.CheckInDate.ToString(),"yyyy-MM-dd").ToLower() },
                {"checkoutDate",  CommonUtility.GetFormattedDateWithTime(reservation.CheckOutDate.ToString(),"yyyy-MM-dd").ToLower()}
               };
            return JsonConvert.SerializeObject(qrCodeDic);
        }

        /// <summary>
        /// Uses the same order as GetBubbleType, so a bubble and its navigation always agree. The
        /// check-in bubble maps to None.
        /// </summary>
        public NavigationScreen GetNavigationScreenName(Reservation reservation)
        {
            if (reservation.ReservationStatusCheck.RegistrationFormSubmited == false)
            {
                return NavigationScreen.RegisterScreen;
            }
            if (reservation.ReservationStatusCheck.PaymentCompleted == false)
            {
                return NavigationScreen.PaymentScreen;
            }
            if (reservation?.ReservationPropertyDetails.IsQRCodeEnabled == true)
            {
                return NavigationScreen.QRCodeScreen;
            }
            return NavigationScreen.None;
        }

        /// <summary>
        /// Points the shared ReservationManager's interaction at this view model's before
        /// submitting, so the checkout request uses this screen's interaction.
        /// </summary>
        public async Task<CheckoutOutPut> HandleCheckOutClick(CurrentReservation currentReservation)
        {
            IsBusy = true;
            ReservationManager.GetInstance().ReservationInteraction = ReservationInteraction;
            var result = await ReservationManager.GetInstance().SubmitCheckoutRequest(this.User, currentReservation, this.UserCurrency);
            IsBusy = false;

            return result;
        }

        /// <summary>
        /// Rebuilds CurrentReservations from scratch. A reservation is added only when its property
        /// details are found, the property is RMS and DALVIREN-enabled, and no earlier entry has
        /// the same confirmation number, so the first duplicate wins.
        /// </summary>
        public void PrepareCurrentReservations(List<Reservation> aReservations)
        {
            CurrentReservations = new List<CurrentReservation>();
            foreach (Reservation item in aReservations)
            {
                CurrentReservation aReservation = new CurrentReservation();
                aReservation = item.ConvertToCurrentReservation();
                aReservation.PropertyDetails = GetPropertyInformation(item.PropertyCode)?.PropertyDetails;
                if (aReservation.PropertyDetails != null)
                {
                    // The property's service list is replaced with the filtered, ordered list for
                    // this reservation's member type and dates.
                    aReservation.PropertyDetails.PropertyServices = FilterDataServices(aReservation.PropertyDetails.GetServices(), aReservation);
                    if (CurrentReservations?.Find(x => x.ConfirmationNumber == item.ConfirmationNumber) == null && aReservation.PropertyDetails.IsRMS && aReservation.PropertyDetails.IsDALVIRENEnabled)
                    {
                        CurrentReservations.Add(aReservation);
                    }
                }

            }

        }

        /// <summary>
        /// Issues keys for every current reservation of the vendor type MobileKeyVenderType.Saflok
        /// that has no saved key status yet. Example: two attempts where one succeeds and one fails
        /// invoke both onSuccess and OnIssueKeyFailure.
        /// </summary>
        public async void CallIssueMobileKey(CurrentReservation currentSelectedReservation, Action<bool, bool> onSuccess, Action OnIssueKeyFailure, bool modifyreservations = false)
        {
            try
            {
                bool atleaseoneIssueMobileKeySuccess = false;
                bool currentIssueMobileKeySucces = false;
                bool atleaseoneIssueMobileKeyFailure = false;

                if (modifyreservations)
                {
                    // Only after a reservation change is the notification list for the selected
                    // reservation updated, before any key is issued.
                    DalvirenSaflokKeyStatus.Current.UpdateNotificationReservationsListAfterModifyReservation(currentSelectedReservation);
                }
                foreach (var currentReservation in CurrentReservations)
                {
                    if (currentReservation.MobileKeyVendorType == MobileKeyVenderType.Saflok.ToString()
                        && ReservationManager.GetInstance().GetMobileKeyStatusByReservation(currentReservation.ConfirmationNumber) == null)
                    {
                        var output = await this.IssueMobilekey(currentReservation);
                        if (output != null)
                        {
                            // Records each attempt's outcome with DalvirenSaflokKeyStatus, which
                            // is updated for both success and failure.
                            DalvirenSaflokKeyStatus.Current.UpdateAllSaflokLists(currentReservation, true);
                        }
                        else
                        {
                            DalvirenSaflokKeyStatus.Current.UpdateAllSaflokLists(currentReservation, false);
                        }



                        if (output != null && !atleaseoneIssueMobileKeySuccess)
                        {
                            atleaseoneIssueMobileKeySuccess = true;
                        }

                        if (output == null && !atleaseoneIssueMobileKeyFailure)
                        {
                            atleaseoneIssueMobileKeyFailure = true;
                        }

                        if (currentSelectedReservation.ConfirmationNumber == currentReservation.ConfirmationNumber)
                        {
                            currentIssueMobileKeySucces = true;
                        }
                    }
                }
                if (atleaseoneIssueMobileKeySuccess)
                {
                    onSuccess?.Invoke(currentIssueMobileKeySucces, modifyreservations);
                }
                if (atleaseoneIssueMobileKeyFailure)
                {
                    OnIssueKeyFailure?.Invoke();
                }
            }
            catch (Exception exception)
            {
                // This method is async void, so an exception cannot reach the caller. It is only
                // logged here, and neither callback runs.
                DALVIRENLoger.WriteLine(exception.StackTrace, false);
            }
        }

        /// <summary>
        /// Uses the endpoint saved under the member's key. A saved status that already has a key
        /// number is returned as a cache hit, with CameFromCache set, and no service call is made.
        /// Any exception, a failed call, or a response without credentials yields null.
        /// </summary>
        public async Task<DalvirenMobileKeyOutput> IssueMobilekey(CurrentReservation currentReservation)
        {
            try
            {
                var preEndPoint = PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetSaflokEndPointKey(this.User?.profile?.memberId));

                string endPointId = JsonConvert.DeserializeObject<CredentialResponse>(preEndPoint, new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                })?.EndpointId;
                var aReservation = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(currentReservation.ConfirmationNumber);
                if (aReservation != null && string.IsNullOrEmpty(aReservation.MobileKeyNo) == false)
                {
                    return new DalvirenMobileKeyOutput
                    {
                        CameFromCache = true,
                        CredentialResponse = new CredentialResponse { EndpointId = aReservation.EndPoint, InvitationCode = aReservation.InvitationCode },
                        PmsId = aReservation.PmsResId,
                        PropertyCode = aReservation.PropertyCode,
                        Status = "success",
                        VisionlineCredentialId = aReservation.MobileKeyNo
                    };
                }
                var result = await ReservationManager.GetInstance().IssueMobileKey(currentReservation, endPointId, "saflok");
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.IssueMobileKey, LstKeyLabels, result, MobileKeyVenderType.Saflok.ToString());
                if (result != null && string.IsNullOrEmpty(result.ResponseMessage) == false)
                {
                    var response = JsonConvert.DeserializeObject<DalvirenMobileKeyOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if (response != null && response.CredentialResponse != null)
                    {
                        // All stored key statuses are saved again through SaveMobileKeys before a
                        // new status is added.
                        var lstMobileKeys = ReservationManager.GetInstance().GetAllMobileKeyStatuses();
                        if (lstMobileKeys != null && lstMobileKeys.Count > 0)
                        {
                            ReservationManager.GetInstance().SaveMobileKeys(lstMobileKeys);
                        }

                        //save mobilehey object
                        if (ReservationManager.GetInstance().GetMobileKeyStatusByReservation(currentReservation.ConfirmationNumber) == null)
                        {
                            MobileKeyStatus mobileKeyStatus = new MobileKeyStatus
                            {
                                EndPoint = response.CredentialResponse.EndpointId,
                                InvitationCode = response.CredentialResponse.InvitationCode,
                                ConfirmationNumber = currentReservation.ConfirmationNumber,
                                PropertyCode = currentReservation.PropertyCode,
                                CurrentKeyStatus = MobileKeyStatusType.RequestForKey,
                                MobileKeyNo = response.VisionlineCredentialId,
                                PmsResId = currentReservation.PmsResId,
                                RoomNo = currentReservation.MobileKeyRoomNumber,
                                MemberId = this.User?.profile?.memberId,
                                MobileKeyCredentialId = response.MobileKeyCredentialId
                            };
                            ReservationManager.GetInstance().SaveOrUpdateMobileKeystatus(mobileKeyStatus);
                        }



                    }
                    else
                    {
                        return null;
                    }
                    return response;
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "IssueMobilekey");
                return null;
            }

        }

        /// <summary>
        /// Parses the SDK's date and queries the key status with the first entry of the stored
        /// MobileKeyCredentialId. A reservation with no stored status, or any other exception,
        /// yields null.
        /// </summary>
        public async Task<KeyStatusOutput> GetMobileKeyStatus(CurrentReservation currentReservation, string endpoint, string sdkDate)
        {
            try
            {
                DateTime dtSdkDate = CommonUtility.GetDateFromString(sdkDate);
                var aReservation = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(currentReservation.ConfirmationNumber);
                var result = await ReservationManager.GetInstance().GetKeyStatus(currentReservation, endpoint, aReservation.MobileKeyCredentialId[0], dtSdkDate);
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.MobileKeyStatus, LstKeyLabels, result, MobileKeyVenderType.Saflok.ToString());
                if (result != null && string.IsNullOrEmpty(result.ResponseMessage) == false)
                {
                    return JsonConvert.DeserializeObject<KeyStatusOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }
                return null;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetMobileKeyStatus");
                return null;
            }

        }

        /// <summary>
        /// Builds the ordered list of services shown for a current stay. Every named service must
        /// be present in the input, because each one found is used without a null check.
        /// </summary>
        public List<PropertyServices> FilterDataServices(List<PropertyServices> aPropertyServices, CurrentReservation aReservationDetail)
        {
            var listOfActiveServices = new List<PropertyServices>();
            PropertyServices mobileKeyService = aPropertyServices.Find(_ => _.ServiceName == "IsMobileKeyEnabled");
            PropertyServices serviceRequestEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsServiceRequestEnabled");
            PropertyServices isReportDefectsEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsReportDefectsEnabled");
            PropertyServices isViewBillEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsViewBillEnabled");
            PropertyServices isinHouseFeedbackEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsinHouseFeedbackEnabled");
            PropertyServices isEditGuestEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsEditGuestEnabled");

            PropertyServices isCheckInEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsCheckinEnabled");
            PropertyServices isCheckOutEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsCheckOutEnabled");
            PropertyServices isEmergencyEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsEmergencyEnabled");


            PropertyServices isEventsEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsEventsEnabled");
            PropertyServices isHealthDeclarationEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsHealthDeclarationEnabled");
            PropertyServices isChatEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsChatEnabled");
            PropertyServices isSocialWallEnabled = aPropertyServices.Find(_ => _.ServiceName == "IsSocailWallEnabled");
            // The member type comes from the reservation's own MemberType string when it is set.
            // Otherwise it is derived from the guests: any primary guest gives Primary, otherwise
            // Secondary.
            MemberType memberType = (MemberType)System.Enum.Parse(typeof(MemberType), string.IsNullOrEmpty(aReservationDetail.MemberType) ? GetMemberType(aReservationDetail.Guests).ToString() : aReservationDetail.MemberType);

            // Non-RMS properties lose mobile key, service request, defect reports, bill view,
            // in-house feedback and checkout, whatever their stored flags say.
            if (aReservationDetail.PropertyDetails.IsRMS == false)
            {
                mobileKeyService.Enabled = false;
                serviceRequestEnabled.Enabled = false;
                isReportDefectsEnabled.Enabled = false;
                isViewBillEnabled.Enabled = false;
                isinHouseFeedbackEnabled.Enabled = false;
                isCheckOutEnabled.Enabled = false;
            }
            switch (memberType)
            {
                case MemberType.All:
                case MemberType.Primary:
                    // Guest editing needs a Primary or All member, an RMS property, no sighting
                    // requirement and a synced reservation. Bookers and secondary guests never get
                    // it.
                    isEditGuestEnabled.Enabled = (aReservationDetail.PropertyDetails.IsRMS && aReservationDetail.PropertyDetails.IsSightingRequired == false && aReservationDetail.ReservationSync);
                    break;
                case MemberType.Booker:
                    isEditGuestEnabled.Enabled = false;
                    break;
                case MemberType.Secondary:
                    isEditGuestEnabled.Enabled = false;
                    break;
            }
            if (isCheckOutEnabled.Enabled && string.IsNullOrEmpty(aReservationDetail.PropertyDetails.TimeZone) == false)
            {
                // An enabled checkout is further limited to when the property's checkout-enabled
                // time has been reached, and only when a time zone is known.
                isCheckOutEnabled.Enabled = CanChekOutByDate(aReservationDetail.CheckOutDate, aReservationDetail.PropertyDetails.TimeZone, aReservationDetail.PropertyDetails.checkoutEnabledTime);
            }
            // Check-in is always switched off and never added to the list.
            isCheckInEnabled.Enabled = false;
            if (string.IsNullOrEmpty(aReservationDetail?.PropertyDetails?.EmergencyHelpNumber))
            {
                isEmergencyEnabled.Enabled = false;
            }
            // An enabled checkout goes first, followed by the other enabled services in a fixed
            // order.
            if (isCheckOutEnabled.Enabled)
            {
                listOfActiveServices.Add(isCheckOutEnabled);
                if (mobileKeyService.Enabled)
                {
                    listOfActiveServices.Add(mobileKeyService);
                }

                if (serviceRequestEnabled.Enabled)
                {
                    listOfActiveServices.Add(serviceRequestEnabled);
                }

                if (isReportDefectsEnabled.Enabled)
                {
                    listOfActiveServices.Add(isReportDefectsEnabled);
                }

                if (isChatEnabled.Enabled)
                {
                    listOfActiveServices.Add(isChatEnabled);
                }

                if (isEventsEnabled.Enabled)
                {
                    listOfActiveServices.Add(isEventsEnabled);

                }

                if (isSocialWallEnabled.Enabled)
                {
                    listOfActiveServices.Add(isSocialWallEnabled);

                }

                if (isEmergencyEnabled.Enabled)
                {
                    listOfActiveServices.Add(isEmergencyEnabled);
                }

                if (isEditGuestEnabled.Enabled)
                {
                    listOfActiveServices.Add(isEditGuestEnabled);
                }

                if (isinHouseFeedbackEnabled.Enabled)
                {

                    listOfActiveServices.Add(isinHouseFeedbackEnabled);
                }

                if (isViewBillEnabled.Enabled)
                {

                    listOfActiveServices.Add(isViewBillEnabled);
                }

                if (isHealthDeclarationEnabled.Enabled)
                {
                    listOfActiveServices.Add(isHealthDeclarationEnabled);
                }
            }
            else
            {
                if (mobileKeyService.Enabled)
                {
                    listOfActiveServices.Add(mobileKeyService);
                }

                if (serviceRequestEnabled.Enabled)
                {
                    listOfActiveServices.Add(serviceRequestEnabled);
                }
                if (isReportDefectsEnabled.Enabled)
                {
                    listOfActiveServices.Add(isReportDefectsEnabled);
                }

                if (isChatEnabled.Enabled)
                {
                    listOfActiveServices.Add(isChatEnabled);
                }

                if (isEventsEnabled.Enabled)
                {
                    listOfActiveServices.Add(isEventsEnabled);

                }

                if (isSocialWallEnabled.Enabled)
                {
                    listOfActiveServices.Add(isSocialWallEnabled);

                }

                if (isEmergencyEnabled.Enabled)
                {
                    listOfActiveServices.Add(isEmergencyEnabled);
                }

                if (isEditGuestEnabled.Enabled)
                {
                    listOfActiveServices.Add(isEditGuestEnabled);
                }

                if (isinHouseFeedbackEnabled.Enabled)
                {

                    listOfActiveServices.Add(isinHouseFeedbackEnabled);
                }

                if (isViewBillEnabled.Enabled)
                {

                    listOfActiveServices.Add(isViewBillEnabled);
                }

                if (isHealthDeclarationEnabled.Enabled)
                {
                    listOfActiveServices.Add(isHealthDeclarationEnabled);
                }
                // When checkout is not enabled it is still appended, as the last entry, so the
                // returned list always contains the checkout service.
                listOfActiveServices.Add(isCheckOutEnabled);
            }


            return listOfActiveServices;
        }

        /// <summary>
        /// Primary if any guest is marked primary, otherwise Secondary.
        /// </summary>
        private MemberType GetMemberType(List<Guest> guests)
        {
            if (guests.Find(x => x.IsPrimary == true) != null)
            {
                return MemberType.Primary;
            }
            else
            {
                return MemberType.Secondary;
            }
        }

        /// <summary>
        /// Reads the saved property list fresh on each call rather than using
        /// LocalPropertyInformation. SynxisCode is compared as a string with the reservation's
        /// property code.
        /// </summary>
        public PropertyInformation GetPropertyInformation(string aPropertyCode)
        {

            return ReservationManager.GetInstance().GetSavedPropertiesInfo().Find(x => x.PropertyDetails.SynxisCode.ToString() == aPropertyCode);
        }

        /// <summary>
        /// Fetches one property's details, caches the raw response under that property's storage
        /// key, and returns the deserialized object. Any failure clears IsBusy, is reported, and
        /// returns null.
        /// </summary>
        public async Task<PropertyInformation> GetPropertDetails(string aPropertyCode)
        {
            try
            {
                IsBusy = true;
                var input = PreferenceDataHelper.Instance.GetPropertyInput();
                input.memberId = this.User.profile.memberId;
                input.propertycode = aPropertyCode;
                var result = await APIHelper.GetInstance().RestService.GetPropertyInfo(input, this.User.token);

                var propertyDetails = JsonConvert.DeserializeObject<PropertyInformation>(result.ResponseMessage);

                PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetPropertyInfoKey(aPropertyCode), result.ResponseMessage);

                IsBusy = false;
                return propertyDetails;
            }
            catch (Exception aException)
            {
                IsBusy = false;
                CrashAnalytics(aException, new Dictionary<string, string> { { "Method Name", "GetPropertDetails" } });
                return null;
            }
        }

        /// <summary>
        /// Switches CurrentReservationType to Current as a side effect. It returns null when the
        /// list is missing or shorter than the selected index, and also when an exception occurs.
        /// </summary>
        public CurrentReservation GetSelectedCurrentReservationItem()
        {
            try
            {
                CurrentReservationType = ReservationType.Current;
                if (CurrentReservations != null && CurrentReservations.Count > SelectedCurrentReservationIndex)
                {
                    return CurrentReservations[SelectedCurrentReservationIndex];

                }
                return null;
            }
            catch (Exception aException)
            {
                CommonUtility.ReportLog(aException, "GetSelectedCurrentReservationItem");
                return null;
            }



        }

        /// <summary>
        /// Same bounds check, with no side effect and no exception handling. It is used by the
        /// CurrentReservationIndex setter.
        /// </summary>
        public CurrentReservation GetSelectedCurrentReservationItem(int index)
        {
            if (CurrentReservations != null && CurrentReservations.Count > index)
            {
                return CurrentReservations[index];

            }
            return null;


        }
        public void SetReservationTypeToCurrentExplicitly()
        {
            CurrentReservationType = ReservationType.Current;
        }

        /// <summary>
        /// Copies the published guest list onto the first upcoming reservation with the same
        /// confirmation number. Later matches are not touched.
        /// </summary>
        public void UpdateReservationDetails(CurrentReservation currentReservation)
        {
            foreach (var lstReservations in LstReservations)
            {
                var reservation = lstReservations.Find(x => x.ConfirmationNumber == currentReservation.ConfirmationNumber);
                if (reservation != null)
                {
                    reservation.Guests = currentReservation.Guests;
                    return;
                }
            }
        }
        /// <summary>
        /// Reacts only to refreshable messages of the upcoming type. It reloads on the thread pool
        /// with stored data re-read and automatic mobile keys allowed.
        /// </summary>
        public void UpdateReservations(ReservationRefreshMessage retriveReservationMessage)
        {
            if (retriveReservationMessage.CanRefresh && retriveReservationMessage.ReservationType == ReservationType.Upcoming)
            {
                Task.Run(() => this.GetReservations(retriveReservationMessage.ForceRefresh, true, true));

            }


        }

        /// <summary>
        /// Asks for the charges of the given reservations. An empty AmountDue, "0" or "0.00" counts
        /// as paid. Example: "12.50" sends the user to PaymentScreen. A null response shows an
        /// error and returns a response with no charges set.
        /// </summary>
        public async Task<ResgisterFormSubmitResponse> GetPaymentStatus(List<Reservation> reservations)
        {
            try
            {
                var reservationResponse = new ResgisterFormSubmitResponse();
                var reservationIds = ReservationManager.GetInstance().GetReservatinIds(reservations);

                IsBusy = true;
                var response = await ReservationManager.GetInstance().GetReservationCharges(reservationIds, this.User);
                IsBusy = false;

                if (response != null)
                {
                    reservationResponse.ReservationCharges = response;
                    if (string.IsNullOrEmpty(response.AmountDue) || response.AmountDue == "0" || response.AmountDue == "0.00")
                    {
                        reservationResponse.NextScreen = NavigationScreen.None;
                        // Paid reservations are marked locally as fully ready, which also triggers
                        // a reload.
                        SaveLocalReservationStatus(reservations);
                    }
                    else
                    {
                        reservationResponse.NextScreen = NavigationScreen.PaymentScreen;
                    }
                }
                else
                {
                    this.ShowUnexpectedError();
                }
                return reservationResponse;
            }
            catch (Exception aException)
            {
                IsBusy = false;
                CrashAnalytics(aException, new Dictionary<string, string> { { "Method Name", "GetPaymentStatus" } });
                CommonUtility.ReportLog(aException, "GetPaymentStatus");
                return null;
            }


        }

        /// <summary>
        /// Sets registration, payment and readiness to true for each reservation and saves them. It
        /// then reloads from stored data without a service call, so the new flags appear at once.
        /// </summary>
        public void SaveLocalReservationStatus(List<Reservation> reservations)
        {
            foreach (var reservation in reservations)
            {
                reservation.ReservationStatusCheck.RegistrationFormSubmited = true;
                reservation.ReservationStatusCheck.PaymentCompleted = true;
                reservation.ReservationStatusCheck.ReadyForCheckIn = true;
                SaveOrUpdateReservationStatus(reservation.ReservationStatusCheck);
            }

            Task.Run(() => this.GetReservations(false, true));
        }


        /// <summary>
        /// Calls GetBubbleType again for each upcoming reservation only for its side effect, which
        /// rewrites BubbleMessage in the current language. The returned type is ignored.
        /// </summary>
        public void UpdateBubbleMessageLanguage()
        {
            if (CurrentReservationType == ReservationType.Upcoming)
            {
                foreach (var reservationList in LstReservations)
                {
                    foreach (var reservation in reservationList)
                    {
                        this.GetBubbleType(reservation);
                    }
                }
            }
        }

        /// <summary>
        /// Informational popup with a single OK button and no completion action.
        /// </summary>
        public void ShowReservationInProgressMessage()
        {
            ShowMessageWithOneHandler(Language.Reservation_popup_processing_reservation_title, Language.Reservation_popup_processing_reservation_message, Language.Go_green_ok, null);
        }

        /// <summary>
        /// Front-desk popup. completionHandler runs when it is dismissed.
        /// </summary>
        public void ShowFrontDeskMessage(Action completionHandler)
        {
            ShowMessageWithOneHandler(Language.Checkout_no_redot_title, Language.Checkout_no_redot_message, Language.Go_green_ok, completionHandler);
        }
        public void ShowSomethingWentWrong()
        {
            ShowMessageWithOneHandler(Language.Checkout_no_redot_title, Language.Checkout_api_error_message, Language.Go_green_ok, null);
        }

        /// <summary>
        /// Two-button confirmation. Only the "yes" button carries completionHandler. "No" does
        /// nothing.
        /// </summary>
        public void ConfirmCheckoutReservation(Action completionHandler)
        {
            ShowMessageWithTwoHandler(Language.Checkout_popup_title, Language.Checkout_popup_message, Language.Checkout_popup_no, Language.Checkout_popup_yes, null, completionHandler);
        }

        /// <summary>
        /// Each query value is encrypted separately with SecurityManager before it is put into the
        /// URL. A null reservation returns an empty string.
        /// </summary>
        public string GetFeedBackUrl(CurrentReservation currentReservation)
        {
            if (currentReservation == null)
            {
                return string.Empty;
            }

            var pmsConfirmationId = SecurityManager.Instance().EncryptData(currentReservation.PmsResId);
            var memberId = SecurityManager.Instance().EncryptData(this.User?.profile?.memberId);
            var propertyCode = SecurityManager.Instance().EncryptData(currentReservation.PropertyDetails?.SynxisCode);
            var languageCode = "";
            // The language code "ja" is sent as "jp". Any other code is only lowercased.
            if (CopyWriteHelper.Instance().CurrentLanguage.ToLower() == "ja")
            {
                languageCode = "jp";
            }
            else
            {
                languageCode = CopyWriteHelper.Instance().CurrentLanguage.ToLower();
            }
            languageCode = SecurityManager.Instance().EncryptData(languageCode);
            var roomNumber = SecurityManager.Instance().EncryptData(currentReservation.RoomNumber);

            // The host comes from DalvirenConfig.Host, and the encrypted values are appended as
            // query parameters.
            string url = DalvirenConfig.Host("https://guest-feedback.example") + $"/?reservationno={pmsConfirmationId}&memberid={memberId}&propertyid={propertyCode}&language={languageCode}&roomno={roomNumber}&xs_app=pulse";
            return url;
        }

        /// <summary>
        /// The estimate is passed straight to the interaction's ShowGoGreen once ReservationManager
        /// calls back.
        /// </summary>
        public void GetGogreenEstimates(Reservation reservation)
        {
            ReservationManager.GetInstance().GetGoGreenEstitmates(reservation, respose =>
            {
                ReservationInteraction.ShowGoGreen(respose);
            });
        }

        /// <summary>
        /// Offline it returns at once without calling successHandler. Otherwise the work runs on a
        /// background task, and successHandler is called there, on both the normal and the
        /// exception path.
        /// </summary>
        public void CheckUnreadMessageAvailable(CurrentReservation reservation, Action<bool> successHandler)
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return;
            }
            Task.Run(async () =>
            {
                bool isSuccess = false;
                try
                {
                    // Logs in to the messenger first and then uses the stored user's member id and
                    // token for the unread-message query.
                    bool isLoginSuccess = await DoObmenexLogin();
                    Models.MessageObmenex.Content user = AppSingletonHelper.Current.ObmenexUserData;

                    if (isLoginSuccess && ReservationService != null)
                    {
                        var result = await ReservationService?.GetCheckAllUnreadMessages(CommonUtility.GetPropertyCode(reservation),
                            user.ProfileDto.MemberId,
                         AppSingletonHelper.Current.ObmenexUserData?.Token);
                        // Success means a non-empty response. The reservation's unread flag is set
                        // from it, and a missing value counts as no unread messages.
                        if (!string.IsNullOrEmpty(result?.ResponseMessage))
                        {
                            ApiCheckNewMessageResponse checkNew = JsonConvert.DeserializeObject<ApiCheckNewMessageResponse>(result?.ResponseMessage);
                            isSuccess = true;
                            reservation.HasUnreadMessageFromGuard = checkNew?.hasMessageUnread ?? false;
                        }
                    }
                    else
                    {
                        DALVIRENLoger.WriteLine("Login Failed", false);
                    }
                    successHandler?.Invoke(isSuccess);

                }
                catch (Exception aException)
                {
                    CommonUtility.ReportLog(aException, "CheckUnreadMessageAvailable");
                    successHandler?.Invoke(isSuccess);

                }
                finally
                {
                    IsBusy = false;
                }
            });

        }

        /// <summary>
        /// Applies to a single reservation the same ready-to-check-in rules SortData uses. IsRMS is
        /// false when the property is not in LocalPropertyInformation. The same object is returned
        /// after it is modified.
        /// </summary>
        public CurrentReservation UpdateNotificationReservationData(CurrentReservation cReservation)
        {
            PropertyInformation itemRMS = LocalPropertyInformation.Find(x =>
                                        x.PropertyDetails.SynxisCode.ToString() == cReservation.PropertyCode);
            cReservation.IsRMS = itemRMS?.PropertyDetails?.IsRMS ?? false;
            if (itemRMS != null && itemRMS.PropertyDetails.IsRMS)
            {
                if (cReservation.MemberType.ToLower() == "booker")
                {

                }
                else if (itemRMS.PropertyDetails.IsDALVIRENEnabled == false)
                {
                    cReservation.CanShowReadyToCheckInBubble = false;
                }
                else if (cReservation.ReservationSync == false)
                {
                    cReservation.CanShowReadyToCheckInBubble = false;
                }
                else
                {
                    cReservation.CanShowReadyToCheckInBubble = !string.IsNullOrEmpty(itemRMS.PropertyDetails.TimeZone) && CanChekInByDate(cReservation.CheckInDate, itemRMS.PropertyDetails.TimeZone, itemRMS.PropertyDetails.CheckInTime);
                }
            }
            return cReservation;
        }

        /// <summary>
        /// Check-in and checkout share one rule. They differ only in which date and which property
        /// time are passed.
        /// </summary>
        bool CanChekInByDate(string checkInDate, string timeZone, string checkInTime)
        {
            return HasPropertyTimeReached(checkInDate, timeZone, checkInTime);
        }

        bool CanChekOutByDate(string checkOutDate, string timeZone, string checkoutEnabledTime)
        {
            return HasPropertyTimeReached(checkOutDate, timeZone, checkoutEnabledTime);
        }

        /// <summary>
        /// True once the day of date at the given time (e.g. "15:00") has come at the property,
        /// whose time zone is an offset such as "+8:00". Without a readable time the date's own
        /// time is used.
        /// </summary>
        bool HasPropertyTimeReached(string date, string timeZone, string time)
        {
            try
            {
                // The offset is parsed as a TimeSpan after the plus sign is stripped. Example:
                // "+8:00" becomes 8 hours, so at 10:00 UTC the property clock reads 18:00. "-5:00"
                // parses as minus 5 hours.
                DateTime propertyNow = DateTime.UtcNow.Add(TimeSpan.Parse(timeZone.TrimStart('+'), System.Globalization.CultureInfo.InvariantCulture));
                DateTime dateTime = CommonUtility.GetDateFromString(date);
                if (DateTime.TryParse(time, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime propertyTime))
                {
                    // Example: check-in day D with time "15:00" gives D at 15:00 on the property
                    // clock, so the result turns true once the property time reaches it.
                    dateTime = dateTime.Date + propertyTime.TimeOfDay;
                }
                return propertyNow >= dateTime;
            }
            catch (Exception aException)
            {
                CommonUtility.ReportLog(aException, nameof(HasPropertyTimeReached));
                // A bad offset or date makes the check fail closed, so no check-in bubble is shown
                // and checkout is not enabled.
                return false;
            }
        }

        /// <summary>
        /// Sends the key event data only when the network is available. Offline events are dropped.
        /// As async void, it gives the caller nothing to await.
        /// </summary>
        public async void LogSaflockEvents(string data)
        {
            if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                await DALVIRENLoger.SyncSaflockEventsAsync(data);
            }
        }

        /// <summary>
        /// Waits until the automatic key process finishes before it reads or creates an endpoint,
        /// so the two do not overlap.
        /// </summary>
        public async Task<DalvirenEndPointOutput> GetEndPoint(Reservation reservation, string deviceId)
        {
            int retryCount = 0;
            do
            {
                // Polls once per second. When a check finds more than 20 earlier polls it clears
                // AutoMobileKeyInProgress itself. This bounds the wait to 22 one-second delays,
                // and even an idle flag still costs one second.
                if (retryCount > 20)
                {
                    DalvirenConfig.AutoMobileKeyInProgress = false;
                }
                retryCount++;
                await Task.Delay(1 * 1000);
            }
            while (DalvirenConfig.AutoMobileKeyInProgress);
            DeviceMobileKeyInfo = new DeviceMobileKeyInfo();
            string getEndPointStatus = "Loggging EndPoint Status: ";
            var cachedEndPoint = GetPreviousEndpoint();
            ReservationInteraction.IsSaflokEndPointActive();
            getEndPointStatus += $"\nOur Cache EndPoint Data: ";
            if (cachedEndPoint == null)
            {
                getEndPointStatus += $"Empty";
            }
            else
            {
                getEndPointStatus += $"\n {cachedEndPoint.ToJson()}";
            }
            // With no saved endpoint a new one is created for this device using the interaction's
            // device name and type.
            if (cachedEndPoint == null)
            {
                var response = await ReservationManager.GetInstance().CreateEndPoint(deviceId,
                                 this.ReservationInteraction?.DeviceInformation()?.DeviceName,
                                 this.ReservationInteraction?.DeviceInformation()?.DeviceType,
                                 reservation.ConvertToCurrentReservation());

                // Adds a fixed two-second pause after creation, before the result is logged and
                // stored.
                await Task.Delay(2000);

                getEndPointStatus += $"\nTook From API \n {response?.ToJson()}";
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.GetEndPoint, LstKeyLabels, response, MobileKeyVenderType.Saflok.ToString());
                if (response != null && response.CredentialResponse != null)
                {

                    // Only a response with credentials is saved and recorded. Other responses are
                    // still returned to the caller unchanged.
                    this.SaveEndPointInfo(response.CredentialResponse);
                    DeviceMobileKeyInfo.Endpoint = response.CredentialResponse.EndpointId;
                }
                return response;
            }
            else
            {
                DeviceMobileKeyInfo.Endpoint = cachedEndPoint.EndpointId;
                getEndPointStatus += $"\nTook From Cache \n {cachedEndPoint.ToJson()}";
                // A saved endpoint is returned as a successful cached result without calling the
                // service.
                return new DalvirenEndPointOutput
                {
                    CredentialResponse = new CredentialResponse { EndpointId = cachedEndPoint.EndpointId, InvitationCode = cachedEndPoint.InvitationCode },
                    IsFromCache = true,
                    Status = "success"
                };
            }
        }

        /// <summary>
        /// Stores the credentials as JSON under the member-specific key that GetPreviousEndpoint
        /// and the single-argument IssueMobilekey read.
        /// </summary>
        private void SaveEndPointInfo(CredentialResponse credentialResponse)
        {
            string Endpoint = JsonConvert.SerializeObject(credentialResponse);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetSaflokEndPointKey(this.User?.profile?.memberId), Endpoint);
        }

        /// <summary>
        /// Overwrites the stored credentials with an empty value, which GetPreviousEndpoint reads
        /// back as no endpoint, so the next GetEndPoint creates a new one.
        /// </summary>
        public void ResetEndPointInfo()
        {
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetSaflokEndPointKey(this.User?.profile?.memberId), "");
        }

        /// <summary>
        /// Deserializes the stored credentials for the current member, with errors routed to
        /// HandleDeserializationError.
        /// </summary>
        public CredentialResponse GetPreviousEndpoint()
        {
            return JsonConvert.DeserializeObject<CredentialResponse>(PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetSaflokEndPointKey(this.User?.profile?.memberId)), new JsonSerializerSettings
            {
                Error = HandleDeserializationError
            });
        }

        /// <summary>
        /// Same cache check and storage as the other overload, but the caller supplies the
        /// endpoint, and the new status does not record MobileKeyCredentialId. A response without
        /// credentials is still returned. An empty or failed response returns an empty output
        /// instead of null, so callers must not treat non-null as success.
        /// </summary>
        public async Task<DalvirenMobileKeyOutput> IssueMobilekey(CurrentReservation currentReservation, string endpoint)
        {
            try
            {
                var aReservation = ReservationManager.GetInstance().GetMobileKeyStatusByReservation(currentReservation.ConfirmationNumber);
                if (aReservation != null && string.IsNullOrEmpty(aReservation.MobileKeyNo) == false)
                {
                    return new DalvirenMobileKeyOutput
                    {
                        CameFromCache = true,
                        CredentialResponse = new CredentialResponse { EndpointId = aReservation.EndPoint, InvitationCode = aReservation.InvitationCode },
                        PmsId = aReservation.PmsResId,
                        PropertyCode = aReservation.PropertyCode,
                        Status = "success",
                        VisionlineCredentialId = aReservation.MobileKeyNo
                    };
                }

                var result = await ReservationManager.GetInstance().IssueMobileKey(currentReservation, endpoint, "saflok");
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.IssueMobileKey, LstKeyLabels, result, MobileKeyVenderType.Saflok.ToString());
                if (result != null && string.IsNullOrEmpty(result.ResponseMessage) == false)
                {
                    var response = JsonConvert.DeserializeObject<DalvirenMobileKeyOutput>(result.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if (response != null && response.CredentialResponse != null)
                    {
                        var lstMobileKeys = ReservationManager.GetInstance().GetAllMobileKeyStatuses();
                        if (lstMobileKeys != null && lstMobileKeys.Count > 0)
                        {
                            ReservationManager.GetInstance().SaveMobileKeys(lstMobileKeys);
                        }

                        //save mobilehey object
                        if (ReservationManager.GetInstance().GetMobileKeyStatusByReservation(currentReservation.ConfirmationNumber) == null)
                        {
                            MobileKeyStatus mobileKeyStatus = new MobileKeyStatus
                            {
                                EndPoint = response.CredentialResponse.EndpointId,
                                InvitationCode = response.CredentialResponse.InvitationCode,
                                ConfirmationNumber = currentReservation.ConfirmationNumber,
                                PropertyCode = currentReservation.PropertyCode,
                                CurrentKeyStatus = MobileKeyStatusType.RequestForKey,
                                MobileKeyNo = response.VisionlineCredentialId,
                                PmsResId = currentReservation.PmsResId,
                                RoomNo = currentReservation.MobileKeyRoomNumber,
                                MemberId = this.User?.profile?.memberId
                            };
                            ReservationManager.GetInstance().SaveOrUpdateMobileKeystatus(mobileKeyStatus);
                        }
                    }
                    return response;
                }
                else
                {
                    var errorResult = JsonConvert.DeserializeObject<IssueKeyError>(result?.ErrorMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });

                    return new DalvirenMobileKeyOutput { };
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "IssueMobilekey");
                return null;
            }
        }
    }
}

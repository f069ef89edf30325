/*
 * Edits a member's account preferences (currency, language, email offers, room, interests, app
 * notifications) and keeps the local copies in step with the server. Each save path sets
 * CurrentPreferenceType, builds a request from the freshly read stored preference through
 * GetCurrentPreferenceObject, changes only the part being edited, and passes it to
 * UpdateMemberPreferenceAsync. When the server accepts it, SavePreferences writes the result to
 * the "accountPreference" store and the cached dashboard profile, then replaces the Preference
 * property. The room and interest screens first load their option lists and compare them against
 * the stored selections to tell whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.Authentication;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.AccountModule

{
    public class PreferenceViewModel : BaseViewModel<LangDashboard>
    {


        #region Properties

        /// <summary>
        /// Optional callback told after a successful server update; when null, nothing is notified.
        /// </summary>
        public IViewModelInteraction ViewInteraction;
        /// <summary>
        /// Set by each save entry point before the request is built, and read again after the call
        /// to decide whether room fields are copied into the stored preference and whether a new
        /// language needs the dashboard refetched.
        /// </summary>
        public PreferenceType CurrentPreferenceType;

        public Preference Preference { get; set; }


        /// <summary>
        /// Option groups for the room screen, rebuilt by PopulateList; stays null if no preference
        /// was stored when it ran.
        /// </summary>
        public List<RoomPreferenceCategory> LstRoomPreference { get; set; }
        public List<InterestPreference> LstInterestPreference { get; set; }
        /// <summary>
        /// Interest codes that a save adds on top of the stored ones, filled by
        /// GetNewSelectedInterestPrefernce.
        /// </summary>
        public List<string> LstIntPrefAnalytics { get; set; }
        /// <summary>
        /// Codes of the interests selected at the last interest save.
        /// </summary>
        public List<string> LstCodes { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Loads the stored preference once and builds the room option lists from it; a null
        /// interaction is allowed.
        /// </summary>
        public PreferenceViewModel(IViewModelInteraction interaction = null)
        {
            ViewInteraction = interaction;
            Preference = PreferenceDataHelper.Instance.GetPreferenceData();
            PopulateList();
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }
        #endregion

        #region GetLanguage
        public Dictionary<string, string> GetLanguageDictionary()
        {
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(DalvirenConfig.LanguageJson);
        }

        #endregion

        #region functions
        /// <summary>
        /// Applies one setting picked on screen. For currency and language the pair's key is the
        /// new code. For the two single offer types the pair's value works as a switch: null
        /// removes the offer letter and anything else adds it, so offers ["M"] with a non-null
        /// corporate pick become ["M","C"]. The combined type resets the list to "M" and "C". Other
        /// types resend the stored values unchanged.
        /// </summary>
        public async Task SaveData(KeyValuePair<string, string> keyValuePair, PreferenceType preference)
        {
            CurrentPreferenceType = preference;
            var updatedPreferenceRequest = GetCurrentPreferenceObject();
            if (updatedPreferenceRequest != null)
            {
                switch (CurrentPreferenceType)
                {
                    case PreferenceType.Currency:
                        updatedPreferenceRequest.currencyCode = keyValuePair.Key;
                        break;
                    case PreferenceType.Language:
                        updatedPreferenceRequest.language = keyValuePair.Key;
                        break;
                    case PreferenceType.EmailCorporateOfffer:
                        if (keyValuePair.Value == null)
                        {
                            updatedPreferenceRequest.offers?.Remove("C");
                        }
                        else
                        {
                            updatedPreferenceRequest.offers?.Add("C");
                        }
                        break;
                    case PreferenceType.EmailMemberOffer:
                        if (keyValuePair.Value == null)
                        {
                            updatedPreferenceRequest.offers?.Remove("M");
                        }
                        else
                        {
                            updatedPreferenceRequest.offers?.Add("M");
                        }
                        break;
                    case PreferenceType.EmailMemberAndCorporateOffer:
                        updatedPreferenceRequest.offers?.Clear();
                        updatedPreferenceRequest.offers?.Add("M");
                        updatedPreferenceRequest.offers?.Add("C");
                        break;
                }
                await UpdateMemberPreferenceAsync(updatedPreferenceRequest);
            }
        }
        /// <summary>
        /// Returns false at once when offline, with no error shown. Otherwise sends the request
        /// with the user's token (empty if none) and keeps IsBusy set until the call ends,
        /// exceptions included. A failed or null response and an exception both show the generic
        /// error; exceptions are also logged.
        /// </summary>
        private async Task<bool> UpdateMemberPreferenceAsync(UpdateAccountPreferenceInput updatedPreference)
        {
            var isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                var token = User.token ?? string.Empty;

                IsBusy = true;

                var response = await APIHelper.GetInstance().RestService.UpdateMemberPreference(updatedPreference, token);

                if (response?.IsSuccess ?? false)
                {
                    // Local stores change only after the server has accepted the update, so the
                    // cached copies match what the server holds.
                    SavePreferences(updatedPreference);

                    if (CurrentPreferenceType == PreferenceType.Language)
                    {
                        // A language change refetches the member dashboard so content tied to the
                        // language is reloaded.
                        await new LoginViewModel(null).FetchMemberDashboardDataAsync(User);
                    }

                    ViewInteraction?.DidReceiveSuccess();

                    isSuccess = true;
                }
                else
                {
                    ShowUnexpectedError();
                }
            }
            catch (Exception ex)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(ex, "UpdateMemberPreferenceAsync");
            }
            finally
            {
                IsBusy = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Builds a full update request from the stored preference, so a save that edits one field
        /// resends all the others with their current values; missing values become empty strings,
        /// empty lists or false.
        /// </summary>
        public UpdateAccountPreferenceInput GetCurrentPreferenceObject()
        {
            // The stored preference is read again, as the screen's own switches save offers past
            // this view model.
            Preference = PreferenceDataHelper.Instance.GetPreferenceData() ?? Preference;
            var updatedPreference = new UpdateAccountPreferenceInput();
            updatedPreference.memberId = User?.profile?.memberId ?? string.Empty;
            updatedPreference.roomPreferences = new List<string>();

            if (!string.IsNullOrEmpty(Preference?.BedType))
            {
                updatedPreference.roomPreferences.Add(Preference?.BedType);
            }

            updatedPreference.roomPreferences = Preference?.RoomPrefernces;
            updatedPreference.eventsAndActivities = Preference?.eventsAndActivities ?? new List<string>();
            // ToList copies the offers, so SaveData can add or remove letters without touching the
            // stored preference before the server accepts.
            updatedPreference.offers = Preference?.offers?.ToList() ?? new List<string>();
            updatedPreference.currencyCode = Preference?.currency ?? string.Empty;
            updatedPreference.language = Preference?.language ?? string.Empty;
            updatedPreference.appNotification = Preference?.AppNotification ?? false;

            return updatedPreference;
        }

        /// <summary>
        /// Turns the accepted request into a Preference and makes it the first entry of the stored
        /// account preference list, creating or adding to the list when it is null or empty. Room
        /// fields are copied explicitly only during a room save. The cached dashboard is updated
        /// next and the in-memory Preference is replaced last.
        /// </summary>
        void SavePreferences(UpdateAccountPreferenceInput updatedPreference)
        {
            var savePreference = new Preference(updatedPreference);
            if (CurrentPreferenceType == PreferenceType.RoomPreference)
            {
                savePreference.BedType = updatedPreference.bedType;
                savePreference.RoomPrefernces = updatedPreference.roomPreferences;
            }

            var AccountPreference = PreferenceDataHelper.Instance.GetObjectFromKey<AccountPreference>("accountPreference");
            if (AccountPreference.preference == null)
            {
                AccountPreference.preference = new List<Preference>();
            }

            if (AccountPreference.preference.Count > 0)
            {
                AccountPreference.preference[0] = savePreference;
            }
            else
            {
                AccountPreference.preference.Add(savePreference);
            }

            PreferenceDataHelper.Instance.SetObjectKey("accountPreference", AccountPreference);
            UpdateMemberDashboard(savePreference);
            Preference = savePreference;
        }

        /// <summary>
        /// Mirrors the saved preference into the first preference of the cached
        /// "MemberDashboardProfile", with language and currency uppercased, writes it back, then
        /// applies the culture setting so the new language is in effect before marketing consent is
        /// fetched. The caller does not await it, so only the steps before the first await run in
        /// order with SavePreferences.
        /// </summary>
        private async void UpdateMemberDashboard(Preference _preferences)
        {
            var Member = PreferenceDataHelper.Instance.GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile");
            var firstItem = CommonUtility.GetFirstItem<Preference>(Member.memberDashboard.preference);
            firstItem.language = _preferences.language.ToUpper();
            firstItem.currency = _preferences.currency.ToUpper();
            firstItem.offers = _preferences.offers;
            firstItem.AppNotification = _preferences.AppNotification;
            firstItem.eventsAndActivities = _preferences.eventsAndActivities;
            firstItem.BedType = _preferences.BedType;
            firstItem.RoomPrefernces = _preferences.RoomPrefernces;
            Member.memberDashboard.preference[0] = firstItem;
            PreferenceDataHelper.Instance.SetObjectKey("MemberDashboardProfile", Member);
            CommonUtility.SetCultureInfo();
            await AppConfigHelper.Current?.GetMarketingConsent();
        }

        public void ReloadRoomPreference()
        {
            PopulateList();
        }

        /// <summary>
        /// True only when at least one room category reports a changed value; false when the lists
        /// were never built.
        /// </summary>
        public bool IsValidateForm()
        {
            var roomList = LstRoomPreference;

            if (roomList == null)
            {
                return false;
            }

            var hasRoomChanged = roomList.Any(item => item.ValueChanged);
            return hasRoomChanged;
        }

        #endregion
        /// <summary>
        /// Does nothing when no preference is stored. Otherwise replaces a null bed type and room
        /// list with empty values so later lookups can read them, then builds the room location and
        /// smoking categories, each with its options and the current selection.
        /// </summary>
        void PopulateList()
        {
            if (Preference != null)
            {
                Preference.BedType = Preference.BedType ?? string.Empty;
                Preference.RoomPrefernces = Preference.RoomPrefernces ?? new List<string>();

                LstRoomPreference = new List<RoomPreferenceCategory>{
                    new RoomPreferenceCategory(Language.RoomLocationText,
                    RoomPreferenceType.RoomLocation,
                    GetPreferenceListFromType(RoomPreferenceType.RoomLocation),
                    Preference.SelectedRoomLocation),
                    new RoomPreferenceCategory(Language.SmokingPreferenceText,
                    RoomPreferenceType.SmokingPreference,
                    GetPreferenceListFromType(RoomPreferenceType.SmokingPreference),
                    Preference.SelectedSmokingPreference),
                };
            }
        }

        /// <summary>
        /// Gives three options per category, the last with an empty id meaning no preference; each
        /// option receives the stored selection so it can mark itself. Bed type ids are a single
        /// space, which the Trim in GetValueFromRoomPreferenceType reduces to empty. Any other
        /// category yields an empty list.
        /// </summary>
        List<RoomPreference> GetPreferenceListFromType(RoomPreferenceType category)
        {
            List<RoomPreference> roomPreferences = new List<RoomPreference>();
            if (category == RoomPreferenceType.BedType)
            {
                roomPreferences.Add(new RoomPreference(" ", Language.Preferences_room_bed_type_double, Preference.BedType));
                roomPreferences.Add(new RoomPreference(" ", Language.Preferences_room_bed_type_king, Preference.BedType));
                roomPreferences.Add(new RoomPreference(string.Empty, Language.Preferences_room_bed_type_no, Preference.BedType));
            }
            else if (category == RoomPreferenceType.RoomLocation)
            {
                var floor = this.Preference.SelectedRoomLocation;
                roomPreferences.Add(new RoomPreference("HIFPRE", Language.Preferences_room_floor_high, floor));
                roomPreferences.Add(new RoomPreference("LOFPRE", Language.Preferences_room_floor_low, floor));
                roomPreferences.Add(new RoomPreference(string.Empty, Language.Preferences_room_floor_no, floor));
            }
            else if (category == RoomPreferenceType.SmokingPreference)
            {
                var smoking = this.Preference.SelectedSmokingPreference;
                roomPreferences.Add(new RoomPreference("SSMPRE", Language.Preferences_room_smoking_preference_smok, smoking));
                roomPreferences.Add(new RoomPreference("NSMPRE", Language.Preferences_room_smoking_preference_no_smok, smoking));
                roomPreferences.Add(new RoomPreference(string.Empty, Language.Preferences_room_smoking_preference_no, smoking));
            }

            return roomPreferences;
        }

        /// <summary>
        /// Saves the room screen: the selected id of each category is read and only non-empty ids
        /// go into roomPreferences. High floor with no smoking choice sends ["HIFPRE"]; no
        /// preference in both sends an empty list. Returns the server result.
        /// </summary>
        public async Task<bool> SaveData(List<RoomPreferenceCategory> roomPreferences)
        {
            CurrentPreferenceType = PreferenceType.RoomPreference;
            var updatedPreferenceRequest = GetCurrentPreferenceObject();

            if (updatedPreferenceRequest != null)
            {
                var roomLocation = GetValueFromRoomPreferenceType(RoomPreferenceType.RoomLocation, roomPreferences);
                var smokingPreference = GetValueFromRoomPreferenceType(RoomPreferenceType.SmokingPreference, roomPreferences);
                updatedPreferenceRequest.bedType = GetValueFromRoomPreferenceType(RoomPreferenceType.BedType, roomPreferences);

                //set room locaitons here
                updatedPreferenceRequest.roomPreferences = new List<string>();

                if (!string.IsNullOrEmpty(roomLocation))
                {
                    updatedPreferenceRequest.roomPreferences.Add(roomLocation);
                }
                if (!string.IsNullOrEmpty(smokingPreference))
                {
                    updatedPreferenceRequest.roomPreferences.Add(smokingPreference);
                }

                return await UpdateMemberPreferenceAsync(updatedPreferenceRequest);
            }
            return false;
        }

        /// <summary>
        /// Takes the first category of the given type and its first selected option; a missing
        /// list, category or selection, or a blank id, gives an empty string.
        /// </summary>
        string GetValueFromRoomPreferenceType(RoomPreferenceType bedType, List<RoomPreferenceCategory> roomPreferences)
        {
            var item = roomPreferences?.Find(item => item.PreferenceType == bedType);
            var itemSelected = item?.LstRoomPreference?.Find(item => item.IsSelected == true);
            return itemSelected?.Id?.Trim() ?? string.Empty;
        }

        /// <summary>
        /// Maps a stored room id back to its display text. Unknown ids fall to their category's
        /// no-preference text; bed type gives the no-bed-type text whatever the id, and other types
        /// give an empty string.
        /// </summary>
        public string GetTitleFromPreferenceId(RoomPreferenceType preferenceType, string PreferenceId)
        {
            string Title = string.Empty;
            switch (preferenceType)
            {
                case RoomPreferenceType.BedType:
                    Title = Language.Preferences_room_bed_type_no;
                    break;
                case RoomPreferenceType.RoomLocation:

                    if (PreferenceId == "HIFPRE")
                    {
                        Title = Language.Preferences_room_floor_high;
                    }
                    else if (PreferenceId == "LOFPRE")
                    {
                        Title = Language.Preferences_room_floor_low;
                    }
                    else
                    {
                        Title = Language.Preferences_room_floor_no;
                    }

                    break;
                case RoomPreferenceType.SmokingPreference:
                    if (PreferenceId == "SSMPRE")
                    {
                        Title = Language.Preferences_room_smoking_preference_smok;
                    }
                    else if (PreferenceId == "NSMPRE")
                    {
                        Title = Language.Preferences_room_smoking_preference_no_smok;
                    }
                    else
                    {
                        Title = Language.Preferences_room_smoking_preference_no;
                    }
                    break;
            }

            return Title;
        }

        #region Interest and notification methods

        /// <summary>
        /// Fetches the interest list in the current copy language; returns false when offline or on
        /// failure, showing the generic error for failed responses and exceptions. On success the
        /// list replaces LstInterestPreference (empty if the body has none) and the stored
        /// selections are marked.
        /// </summary>
        public async Task<bool> GetInterestPreferences()
        {
            var isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                var token = User.token ?? string.Empty;
                IsBusy = true;
                var lang = CopyWriteHelper.Instance()?.CurrentLanguage;
                var response = await APIHelper.GetInstance().RestService.GetInterestPreferenceList(token, User?.profile?.memberId, lang);
                if (response?.IsSuccess == true)
                {
                    // The response encodes ampersands as "&amp;", which is turned back into "&"
                    // before parsing so names show correctly.
                    var interestPrefOutput = JsonConvert.DeserializeObject<InterestPreferenceResponse>(response.ResponseMessage?.Replace("&amp;", "&"));
                    LstInterestPreference = interestPrefOutput?.LstInterestPreferences ?? new List<InterestPreference>();
                    PopulateIsSelectedList();
                    isSuccess = true;
                }
                else
                {
                    ShowUnexpectedError();
                }
            }
            catch (Exception ex)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(ex, "UpdateMemberPreferenceAsync");
            }
            finally
            {
                IsBusy = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Marks each interest whose code is already stored as both selected and preselected, so
        /// the preselected flags keep the starting state for later comparison. Needs Preference and
        /// its events list to be non-null.
        /// </summary>
        void PopulateIsSelectedList()
        {
            foreach (var item in LstInterestPreference)
            {
                if (Preference.eventsAndActivities.Contains(item.Code))
                {
                    item.IsSelected = true;
                    item.PreSelected = true;
                }
            }
        }
        /// <summary>
        /// Reports a change when the count of selected items differs from the count preselected,
        /// or, with equal counts, when any preselected item is no longer selected. Preselected
        /// {A,B} and selected {A,C}: both counts are 2, but B is unselected, so the result is true.
        /// A null list gives false.
        /// </summary>
        public bool IsInterestPreferenceFormValid()
        {
            var hasValueChanged = false;
            var preSelectedList = LstInterestPreference?.FindAll(item => item.PreSelected);
            var selectedCount = preSelectedList?.Count;
            var count = LstInterestPreference?.FindAll(item => item.IsSelected)?.Count;
            if (selectedCount != count)
            {
                hasValueChanged = true;
            }
            else
            {
                hasValueChanged = preSelectedList?.Any(item => !item.IsSelected) ?? false;
            }
            return hasValueChanged;
        }
        /// <summary>
        /// Sends the codes of all selected interests as the new events and activities, replacing
        /// the stored ones; no selection sends an empty list.
        /// </summary>
        public async Task<bool> SaveInterestPreference()
        {
            CurrentPreferenceType = PreferenceType.InterestPreference;
            var updatedPreferenceRequest = GetCurrentPreferenceObject();
            var Codes = LstInterestPreference?.FindAll(item => item.IsSelected);

            if (updatedPreferenceRequest != null)
            {
                LstCodes = new List<string>();
                if (Codes?.Count > 0)
                {
                    foreach (var item in Codes)
                    {
                        LstCodes.Add(item.Code);
                    }
                }
                updatedPreferenceRequest.eventsAndActivities = LstCodes;
                // Runs before the server call, while Preference still holds the old list, so the
                // added codes can be found.
                GetNewSelectedInterestPrefernce();
                return await UpdateMemberPreferenceAsync(updatedPreferenceRequest);
            }
            return false;
        }

        /// <summary>
        /// Collects codes added by this save, only when the new selection is larger than the stored
        /// one: stored [A] and new [A,B] give [B], while stored [A,B] and new [A,C] give an empty
        /// list because the counts match.
        /// </summary>
        public void GetNewSelectedInterestPrefernce()
        {
            LstIntPrefAnalytics = new List<string>();
            if (LstCodes.Count > Preference.eventsAndActivities.Count)
            {
                LstIntPrefAnalytics = LstCodes.Except(Preference.eventsAndActivities).ToList();
            }
        }

        /// <summary>
        /// Sends the app notification flag and changes the local notification setting only when the
        /// server accepts it.
        /// </summary>
        public async Task<bool> UpdateNotificationSubscription(bool subscribe)
        {
            CurrentPreferenceType = PreferenceType.PushNotification;
            var updatedPreferenceRequest = GetCurrentPreferenceObject();
            if (updatedPreferenceRequest != null)
            {
                updatedPreferenceRequest.appNotification = subscribe;
                var isSuccess = await UpdateMemberPreferenceAsync(updatedPreferenceRequest);
                if (isSuccess)
                {
                    DalvirenConfig.NotificationEnabled = subscribe;
                }
                return isSuccess;
            }
            return false;
        }
        #endregion
    }
}

/*
 * Drives the native booking search: it sends guest-occupancy, property-list, destination-catalogue
 * and add-on price requests through Service, turns the JSON replies into view state, and resets
 * the search form. Each request method checks connectivity, sets IsBusy, builds its request from
 * User and, where needed, UserLanguage, the chosen dates and the _room list, and clears IsBusy in
 * finally whatever the outcome. The destination search keeps three server lists (countries,
 * properties, cities) that MobileGetBookingSearchDataAPI refills and BookingSearchTextChanged
 * filters into LocalsearchList. BookingPropertyList feeds PropertyInfoModel, whose grouped,
 * filtered and sort state it rebuilds after each fetch. GetAddOnQualifierPriceAPI decorates the
 * add-ons for the room and rate plan already held in SelectedRoomInfo and SelectedRatePlanInfo.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Services;
using System.Threading.Tasks;
using Newtonsoft.Json.Serialization;
using System.Text.RegularExpressions;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using System.Net;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        #region RoomOccupancyGuestSummaryJsonProperty
        /// <summary>
        /// Asks the server for a per-age-range breakdown of the rooms in _room and rewrites the
        /// guest counts and GuestSummaryText from it. Returns true only when the reply reports
        /// success. No network, a failed reply, a null result or any exception yields false, and
        /// exceptions are logged rather than rethrown.
        /// </summary>
        private async Task<bool> GetRoomOccupancySummaryBreakDown()
        {
            try
            {
                if (CommonHelpers.IsNetworkAvailable)
                {
                    IsBusy = true;
                    bool IsResponseSuccess = false;
                    BookingRoomOccupancySummaryBreakDownRequest request = new BookingRoomOccupancySummaryBreakDownRequest();
                    // Missing profile data becomes an empty member id rather than null; the token,
                    // by contrast, may stay null.
                    request.MemberId = User?.profile?.memberId ?? string.Empty;
                    request.Language = UserLanguage;
                    request.Token = User?.token;
                    // Without a selected property the hotel code is sent as an empty string
                    // instead of failing on the null chain.
                    request.HotelCode = PropertyInfoModel?.SelectedProperty?.PropertyCode?.ToString() ?? string.Empty;
                    request.CheckIn = CommonHelpers.ISODateConvertion(CheckInDate);
                    request.CheckOut = CommonHelpers.ISODateConvertion(CheckOutDate);
                    request.NoOfRooms = NoOfRooms.ToString();
                    // Each room is projected into a flat shape whose infant field is named
                    // InfantCount, copied from Infant. The object is stored on
                    // RoomOccupancyGuestSummaryJson, not on request, and mirrors _room entry for
                    // entry in the same order.
                    RoomOccupancyGuestSummaryJson = new
                    {
                        Room = _room.Select(item => new
                        {
                            RoomId = item.RoomId,
                            Adult = item.Adult,
                            AdultDisablityCount = item.AdultDisablityCount,
                            OldChild = item.OldChild,
                            YoungChild = item.YoungChild,
                            ChildDisablityCount = item.ChildDisablityCount,
                            InfantCount = item.Infant
                        }).ToArray()
                    };
                    // The second argument is 0 here, as in every service call in this file.
                    var result = await Service.GetRoomOccupancySummaryBreakDown(request, 0);
                    if (result != null)
                    {
                        RoomOccupancyGuestSummaryResponse RoomOccupancyResponse = new RoomOccupancyGuestSummaryResponse();
                        if (result.IsSuccess)
                        {
                            // Malformed JSON members are reported to HandleDeserializationError
                            // through the settings Error hook.
                            RoomOccupancyResponse = JsonConvert.DeserializeObject<RoomOccupancyGuestSummaryResponse>(result.ResponseMessage, new JsonSerializerSettings
                            {
                                Error = HandleDeserializationError
                            });
                            // Adults are summed over every entry regardless of age range code. The
                            // child and infant counts below are summed only over entries whose
                            // AgeRangeCode string equals the matching DemographiesAgeRange name.
                            _guestsModel.Adult = RoomOccupancyResponse.GuestOccupancyList.Select(s => s.Adult).Sum();
                            // Example: entries {BELOWTWELVEYEAR, Child 2}, {BELOWEIGHTEENYEARS,
                            // Child 1} and {SENIORCITIZENADULT, Adult 1} give BelowTwelveYears 2,
                            // ThirteenToSeventeen 1 and SeniorCitizenAdult 1, and Adult also
                            // counts that senior. An entry with a null code matches none of these
                            // filters.
                            _guestsModel.BelowTwelveYears = RoomOccupancyResponse.GuestOccupancyList.Where(w => DemographiesAgeRange.BELOWTWELVEYEAR.ToString().Equals(w?.AgeRangeCode?.ToString())).Select(s => s.Child).Sum();
                            _guestsModel.BelowTwelveMonths = RoomOccupancyResponse.GuestOccupancyList.Where(w => DemographiesAgeRange.BELOWTWELVEMONTHS.ToString().Equals(w?.AgeRangeCode?.ToString())).Select(s => s.Infant).Sum();
                            _guestsModel.ThirteenToSeventeen = RoomOccupancyResponse.GuestOccupancyList.Where(w => DemographiesAgeRange.BELOWEIGHTEENYEARS.ToString().Equals(w?.AgeRangeCode?.ToString())).Select(s => s.Child).Sum();
                            _guestsModel.SeniorCitizenAdult = RoomOccupancyResponse.GuestOccupancyList.Where(w => DemographiesAgeRange.SENIORCITIZENADULT.ToString().Equals(w?.AgeRangeCode?.ToString())).Select(s => s.Adult).Sum();
                            // The format string receives six arguments in a fixed order: rooms,
                            // adults, under-twelve children, infants, thirteen-to-seventeen
                            // children and senior adults. Reordering them changes which
                            // placeholder each one fills.
                            GuestSummaryText = String.Format(
                                Language.BMC_WaitingForCheckIn, _guestsModel.Rooms.ToString(),
                                _guestsModel.Adult.ToString(),
                                _guestsModel.BelowTwelveYears.ToString(),
                                _guestsModel.BelowTwelveMonths.ToString(),
                                _guestsModel.ThirteenToSeventeen.ToString(),
                                _guestsModel.SeniorCitizenAdult.ToString()
                                );
                            IsResponseSuccess = true;
                        }
                        else
                        {
                            RoomOccupancyResponse = JsonConvert.DeserializeObject<RoomOccupancyGuestSummaryResponse>(result.ErrorMessage, new JsonSerializerSettings
                            {
                                Error = HandleDeserializationError
                            });
                        }
                    }
                    // A null result also ends here, with IsResponseSuccess still false.
                    return IsResponseSuccess;
                }
                else
                {
                    // The offline path returns without setting IsBusy, though finally still sets
                    // it false.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Both reporting calls tag the failure with this method's name; the exception is
                // swallowed and surfaces to the caller as false.
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "GetRoomOccupancySummaryBreakDown" } });
                CommonUtility.ReportLog(ex, "GetRoomOccupancySummaryBreakDown");
                return false;
            }
            finally
            {
                // Runs on every exit, including the offline path, so IsBusy is always false once
                // this method returns.
                IsBusy = false;
            }
        }
        #endregion
        #region ShowPartialViewForProperty
        /// <summary>
        /// Fetches properties for the chosen destination and rebuilds PropertyInfoModel's display
        /// state: the cleaned property list, gallery entries, grouping mode, filtered list and sort
        /// options. Nothing is requested when offline. Exceptions leave the grouped and filtered
        /// lists empty instead of propagating.
        /// </summary>
        public async Task BookingPropertyList()
        {
            try
            {
                // Offline, the method does nothing but clear the two flags in finally.
                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    // Guarantees a non-null response object from this point until the reply
                    // replaces it.
                    if (PropertyInfoModel.BookingPropertyListResponse == null)
                    {
                        PropertyInfoModel.BookingPropertyListResponse = new BookingPropertyListResponse();
                    }

                    IsBusy = true;
                    BookingPropertyListRequest request = new BookingPropertyListRequest();
                    request.MemberId = User?.profile?.memberId ?? string.Empty;
                    // Falls back to the ZH language code only when UserLanguage is null; an empty
                    // string is sent as is.
                    request.Language = UserLanguage ?? "ZH";
                    request.Token = User?.token;
                    // The destination text goes into exactly one field: CountryCode for a country
                    // destination and City for every other destination type.
                    if (PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.CountryDestination)
                        request.CountryCode = SelectedDestionationInput ?? string.Empty;
                    else
                        request.City = SelectedDestionationInput ?? string.Empty;
                    // Unset promotion, corporate and voucher codes are sent as empty strings, not
                    // null.
                    request.PromotionCode = SelectedPromotionCode ?? string.Empty;
                    request.CorporateCode = SelectedCorporateCode ?? string.Empty;
                    request.VoucherCode = SelectedVoucherCode ?? string.Empty;
                    // Sort choices are reset before the call and again after a successful parse. A
                    // new list therefore starts in total-stay order with SelectedSortOption
                    // cleared.
                    PropertyInfoModel.SelectedSortOption = null;
                    PropertyInfoModel.SelectedStaySortOption = PropertyListSortingOptions.TotalStay;
                    // Search criteria are logged before the request is sent, whether or not the
                    // request then succeeds.
                    SearchCriteriaLogs();
                    var result = await Service.BookingPropertyList(request, 0);

                    // Only a non-null, successful reply is parsed as a property list.
                    if (result != null && result.IsSuccess)
                    {
                        PropertyInfoModel.BookingPropertyListResponse = JsonConvert.DeserializeObject<BookingPropertyListResponse>(result.ResponseMessage, new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError
                        });
                        // Properties are processed only when the list has at least one entry.
                        // Otherwise both derived lists are set empty in the else branch.
                        if (PropertyInfoModel.BookingPropertyListResponse?.PropertyList != null && PropertyInfoModel.BookingPropertyListResponse?.PropertyList?.Count > 0)
                        {
                            // Null entries are dropped first so that the per-property steps below
                            // can dereference each item.
                            PropertyInfoModel.BookingPropertyListResponse.PropertyList = PropertyInfoModel.BookingPropertyListResponse?.PropertyList?.Where(item => item != null)?.ToList();
                            // Select is used here for its side effects. The trailing ToList forces
                            // each property through PreparePropertyDetails and the gallery fix-up,
                            // and the projected list is discarded because the items are changed in
                            // place.
                            PropertyInfoModel.BookingPropertyListResponse?.PropertyList?.Select(Property =>
                            {
                                PreparePropertyDetails(Property);
                                // An empty gallery gets one entry: the literal path /unavailable
                                // when NewPropertyThumbnail is null or empty, otherwise the
                                // thumbnail path. A null gallery matches neither branch and stays
                                // null.
                                if (Property?.GalleryDetails?.Count == 0)
                                {
                                    Property.GalleryDetails = new List<GalleryDetails>();
                                    if (String.IsNullOrEmpty(Property.NewPropertyThumbnail))
                                        Property.GalleryDetails.Add(new GalleryDetails { Path = "/unavailable" });
                                    else
                                        Property.GalleryDetails.Add(new GalleryDetails() { Path = Property.NewPropertyThumbnail });

                                    Property.GalleryDetails.Select(item =>
                                    {
                                        item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath); return item;
                                    });
                                }
                                else if (Property?.GalleryDetails != null && Property?.GalleryDetails.Count > 0)
                                {
                                    // Every existing gallery entry has its DisplayPath URL-encoded
                                    // in place; for example, a space becomes +. The ToList makes
                                    // the lazy Select actually run.
                                    Property.GalleryDetails.Select(item =>
                                    {
                                        item.DisplayPath = WebUtility.UrlEncode(item.DisplayPath); return item;
                                    }).ToList();
                                }
                                return Property;
                            }).ToList();

                            // The grouped list starts empty on each fetch. Only the grouped
                            // branches below call a Process method on PropertyInfoModel.
                            PropertyInfoModel.GroupedPropertyList = new List<BookingPropertyListKeyValue>();

                            PropertyInfoModel.SelectedStaySortOption = PropertyListSortingOptions.TotalStay;
                            PropertyInfoModel.SelectedSortOption = null;
                            // When the previous selection found no rooms and a reprocess is
                            // pending, the pending flag is consumed so the reprocess runs once.
                            // The rooms message is shown, and the list is shown grouped through
                            // ProcessPropertyListForSelectedProperty.
                            if (IsNoRoomAvailableForSelectedProperty && IsProcessPropertyListForSelectedProperty)
                            {
                                IsProcessPropertyListForSelectedProperty = false;
                                IsPropertyRoomsFoundMessageVisible = true;
                                PropertyInfoModel.DisplayPropertyListType = PropertyListType.Grouped;
                                PropertyInfoModel.ProcessPropertyListForSelectedProperty(false);
                            }
                            else
                            {
                                // Any other case clears the no-room flag and the message. It then
                                // groups the list for a country destination, or shows a flat list
                                // for every other destination type.
                                IsNoRoomAvailableForSelectedProperty = false;
                                IsPropertyRoomsFoundMessageVisible = false;

                                if (PropertyInfoModel.SelectedDestinationType == NativeBookingSearchDestination.CountryDestination)
                                {
                                    PropertyInfoModel.DisplayPropertyListType = PropertyListType.Grouped;
                                    PropertyInfoModel.ProcessPropertyList(false);
                                }
                                else
                                {
                                    PropertyInfoModel.DisplayPropertyListType = PropertyListType.Normal;//Normal Type is for Normal Mode
                                }
                            }

                            // The filtered list starts as the same list instance as the full
                            // property list. It is narrowed only when filters are already
                            // selected, so earlier filter choices carry over to the new results.
                            PropertyInfoModel.FilteredPropertyList = PropertyInfoModel.BookingPropertyListResponse.PropertyList;

                            if (PropertyInfoModel.SelectedFilters?.Count > 0)
                                PropertyInfoModel.FilterBookingPropertyList(false);
                        }
                        else
                        {
                            // An empty or missing property list leaves empty grouped and filtered
                            // lists, not null ones.
                            PropertyInfoModel.GroupedPropertyList = new List<BookingPropertyListKeyValue>();
                            PropertyInfoModel.FilteredPropertyList = new List<BookingPropertyList>();
                        }
                    }
                    else
                    {
                        // On failure the error body replaces the response, so any earlier property
                        // list gives way to whatever the error JSON holds.
                        PropertyInfoModel.BookingPropertyListResponse = JsonConvert.DeserializeObject<BookingPropertyListResponse>(result.ErrorMessage, new JsonSerializerSettings
                        {
                            Error = HandleDeserializationError
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions clear both lists so that the view shows no results from an earlier
                // search.
                PropertyInfoModel.GroupedPropertyList = new List<BookingPropertyListKeyValue>();
                PropertyInfoModel.FilteredPropertyList = new List<BookingPropertyList>();
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "BookingPropertyList" } });
                CommonUtility.ReportLog(ex, "BookingPropertyList");
            }
            finally
            {
                // IsRateDataAvailable is cleared on every exit, including the offline and failure
                // paths.
                IsBusy = false;
                IsRateDataAvailable = false;
            }
        }
        #endregion

        #region From Homepage to BMC FLOW        
        /// <summary>
        /// BMC - WAITING FOR CHECK IN CHANGE RESPONSE
        /// </summary>  
        private async Task<bool> BookingSearchTextChanged()
        {
            // Reacts to a change in the destination search box and always returns true; the real
            // work is the view state it sets. A non-blank destination filters the three cached
            // lists into LocalsearchList. A blank or too-short destination resets the whole search
            // form: codes, dates, rooms and the guest summary.
            var CheckGuestAccountId = User?.profile?.memberId ?? string.Empty;
            // The input is kept only when SearchHandler's text has at least five characters. A
            // shorter text, or a null SearchHandler or Text, nulls the destination and sends the
            // method to its reset branch. For example, Tok clears it and Tokyo keeps it.
            SelectedDestionationInput = SearchHandler?.Text?.Length >= 5 ? SelectedDestionationInput : null;
            // Because && binds tighter than ||, the whole test is true whenever the destination is
            // non-blank, for guest and member accounts alike.
            if (!String.IsNullOrWhiteSpace(SelectedDestionationInput)
                    && _isGuestAccount && (!String.IsNullOrWhiteSpace(CheckGuestAccountId) && CheckGuestAccountId.ToLower().Trim() == "guest")
                    || (!String.IsNullOrWhiteSpace(SelectedDestionationInput)))
            {
                IsNoMemberResultsFound = false;
                // The table is made visible before the refresh; the data call below may hide it
                // again.
                IsBookingSearchTabelVisible = true;
                IsBookingSearchTabelVisible = true;

                var Regex = new Regex(@"(?i)(?<=[\s\,])(?=(\w+)?[=/])");
                // The case-insensitive pattern matches at a position just after whitespace or a
                // comma that is followed by an optional word and then = or /. For example, Paris,
                // a=1 matches after the space, so value becomes empty and no local filtering
                // happens. Tokyo has no such separator and is used as is.
                var value = Regex.IsMatch(SelectedDestionationInput, @"(?i)(?<=[\s,])(?=(\w+)?[=/])")
                                ? String.Empty : SelectedDestionationInput;

                if (!String.IsNullOrEmpty(value))
                {
                    // A country matches when its local or English name, lowercased, contains
                    // value; value itself is not lowercased here.
                    LocalsearchList = new List<BookingSearchCountryList>();
                    if (BookingSearchCountryList != null)
                    {
                        LocalsearchList = BookingSearchCountryList?.Where(item =>
                                item?.CountryName?.ToLower().Contains(value) == true ||
                                item?.CountryNameEn?.ToLower().Contains(value) == true).ToList();
                       
                        LocalsearchList = LocalsearchList.ToList();

                        // The server lists are refreshed after the country filter has run. Country
                        // matches therefore come from the previous lists, while the property and
                        // city matches below use the refreshed ones. If the refresh reports no
                        // results, the table is hidden.
                        await MobileGetBookingSearchDataAPI();
                        if (IsNoMemberResultsFound)
                        {
                            IsBookingSearchTabelVisible = false ;
                        }
                    }
                    // Property and city matches are appended after the countries, so
                    // LocalsearchList holds countries first, then properties, then cities.
                    if (BookingSearchPropertyList != null)
                    {
                        LocalsearchList = LocalsearchList.Concat(BookingSearchPropertyList.Where(item =>
                                item?.PropertyName?.ToLower().Contains(value) == true ||
                                 item?.PropertyNameEn?.ToLower().Contains(value) == true)).ToList();
                        LocalsearchList = LocalsearchList.ToList();
                    }
                    if (BookingSearchCityList != null)
                    {
                        LocalsearchList = LocalsearchList.Concat(BookingSearchCityList.Where(item =>
                                item?.CityName?.ToLower().Contains(value) == true ||
                                item?.CityNameEn?.ToLower().Contains(value) == true)).ToList();
                        LocalsearchList = LocalsearchList.ToList();
                    }
                }
            }
            else if (!String.IsNullOrWhiteSpace(SelectedDestionationInput) && (!_isGuestAccount && (CheckGuestAccountId.ToLower().Trim() != "guest")))
            {
                await MobileGetBookingSearchDataAPI();
                IsNoMemberResultsFound = true;
            }
            else
            {
                // Because && binds tighter than ||, this hides the table for any guest-flagged
                // account, and for an unflagged one whose member id is not guest.
                if (!_isGuestAccount && (CheckGuestAccountId.ToLower().Trim() != "guest") || _isGuestAccount)
                {
                    IsBookingSearchTabelVisible = false;
                    IsNoMemberResultsFound = false;
                }

                // The cached lists are dropped only when the destination is null, which includes
                // the case where a short search text nulled it above.
                if (SelectedDestionationInput == null)
                {
                    BookingSearchCountryList = new List<BookingSearchCountryList>();
                    BookingSearchPropertyList = new List<BookingSearchPropertyList>();
                    BookingSearchCityList = new List<BookingSearchCityList>();
                }
                // This reset matches the one in MobileBookingSearchClearButtonClicked. Codes and
                // destination are cleared, dates are set to ClearDate with the default labels, and
                // a single room with RoomId 1 is kept.
                SelectedCorporateCode = null;
                SelectedDestionationInput = null;
                SelectedPromotionCode = null;
                SelectedVoucherCode = null;
                if (IsPropertyInfoSearchTypeShown)
                    SetDefault();
                CheckInDate = ClearDate;
                CheckOutDate = ClearDate;
                CheckInText = CheckInSource = Language.BMC_CheckInDateLabel;
                CheckOutText = CheckOutSource = Language.BMC_CheckOutDateLabel;
                # region Guest Rooms
                // Keep this order: _guestsModel is cleared, and GuestsModel gets a fresh instance
                // with a random Id before GuestSummaryText reads _guestsModel.
                _guestsModel = null;
                _room = new List<RoomDemographiesRequest>();
                _room.Add(new RoomDemographiesRequest { RoomId = 1 });
                GuestsModel = new GuestsModel() { Id = DalvirenRandomGenerator.GenerateRandomNo(2) };
                NoOfRooms = 1;
                GuestSummaryText = String.Format(
                             Language.BMC_WaitingForCheckIn, _guestsModel.Rooms.ToString(),
                             _guestsModel.Adult.ToString(),
                             _guestsModel.BelowTwelveYears.ToString(),
                             _guestsModel.BelowTwelveMonths.ToString(),
                             _guestsModel.ThirteenToSeventeen.ToString(),
                             _guestsModel.SeniorCitizenAdult.ToString()
                             );
                #endregion
            }
            return true;
        }
        /// <summary>
        /// BMC - WAITING FOR CHECK IN clear button
        /// </summary>  
        public async Task MobileBookingSearchClearButtonClicked()
        {
            // Clears the destination search. A guest-flagged account with member id guest and a
            // signed-in member both get emptied lists and a fresh server load, with the table
            // hidden for the guest and shown for the member. Any other state only empties the
            // lists and hides the table, with no request. CheckGuestAccountId is assigned here
            // without var, so it is a class member, not the local of BookingSearchTextChanged.
            CheckGuestAccountId = User?.profile?.memberId ?? string.Empty;
            //For GuestAccount
            if (_isGuestAccount && (!String.IsNullOrWhiteSpace(CheckGuestAccountId) && CheckGuestAccountId.ToLower().Trim() == "guest"))
            {
                IsNoMemberResultsFound = false;
                IsBookingSearchTabelVisible = false;
                LocalsearchList = new List<BookingSearchCountryList>();
                BookingSearchCountryList = new List<BookingSearchCountryList>();
                BookingSearchPropertyList = new List<BookingSearchPropertyList>();
                BookingSearchCityList = new List<BookingSearchCityList>();
                // The destination is nulled before the reload so the data call's short-input check
                // does not apply. Since LocalsearchList was just emptied, the reload ends with
                // IsNoMemberResultsFound true.
                SelectedDestionationInput = null;
                await MobileGetBookingSearchDataAPI();
            }
            // for Member Account Guest LoggedIn
            else if (!String.IsNullOrWhiteSpace(CheckGuestAccountId) && (CheckGuestAccountId.ToLower().Trim() != "guest"))
            {
                IsNoMemberResultsFound = false;
                // Members keep the table visible after clearing.
                IsBookingSearchTabelVisible = true;
                LocalsearchList = new List<BookingSearchCountryList>();
                BookingSearchCountryList = new List<BookingSearchCountryList>();
                BookingSearchPropertyList = new List<BookingSearchPropertyList>();
                BookingSearchCityList = new List<BookingSearchCityList>();
                SelectedDestionationInput = null;
                await MobileGetBookingSearchDataAPI();
            }
            else
            {
                // No reload happens here, so the three lists stay empty until the next search data
                // call.
                LocalsearchList = new List<BookingSearchCountryList>();
                BookingSearchCountryList = new List<BookingSearchCountryList>();
                BookingSearchPropertyList = new List<BookingSearchPropertyList>();
                BookingSearchCityList = new List<BookingSearchCityList>();
                IsBookingSearchTabelVisible = IsNoMemberResultsFound = false;
            }
            SelectedCorporateCode = null;
            SelectedDestionationInput = null;
            SelectedPromotionCode = null;
            SelectedVoucherCode = null;
            if (IsPropertyInfoSearchTypeShown)
                SetDefault();
            CheckInDate = ClearDate;
            CheckOutDate = ClearDate;
            CheckInText = CheckInSource = Language.BMC_CheckInDateLabel;
            CheckOutText = CheckOutSource = Language.BMC_CheckOutDateLabel;
            # region Guest Rooms
            _guestsModel = null;
            _room = new List<RoomDemographiesRequest>();
            _room.Add(new RoomDemographiesRequest { RoomId = 1 });
            GuestsModel = new GuestsModel() { Id = DalvirenRandomGenerator.GenerateRandomNo(2) };
            NoOfRooms = 1;
            GuestSummaryText = String.Format(
                         Language.BMC_WaitingForCheckIn, _guestsModel.Rooms.ToString(),
                         _guestsModel.Adult.ToString(),
                         _guestsModel.BelowTwelveYears.ToString(),
                         _guestsModel.BelowTwelveMonths.ToString(),
                         _guestsModel.ThirteenToSeventeen.ToString(),
                         _guestsModel.SeniorCitizenAdult.ToString()
                         );
            #endregion
        }

        /// <summary>
        /// BMC - WAITING FOR CHECK IN searchDetailsTapped response
        /// </summary>  
        private async Task MobileGetBookingSearchDataAPI()
        {
            // Loads the full destination catalogue (countries, properties, cities) for the member
            // and replaces the three cached lists with it, then sets the no-results flag from
            // LocalsearchList. Nothing changes unless the reply is successful and ResultStatusFlag
            // equals the SUCCESS name. Failures and exceptions keep the previous lists.
            try
            {
                // Ensures the country list is non-null even when offline or when the request
                // fails.
                if (BookingSearchCountryList == null)
                {
                    BookingSearchCountryList = new List<BookingSearchCountryList>();
                }

                if (CommonHelpers.IsNetworkAvailable)
                {
                    IsBusy = true;
                    MobileGetBookingSearchDataRequest request = new MobileGetBookingSearchDataRequest();
                    request.MemberId = User?.profile?.memberId ?? string.Empty;
                    request.Token = User?.token;
                    // Only member id and token are sent, so the catalogue returned does not depend
                    // on the typed destination.
                    var result = await Service.MobileGetBookingSearchDataAPI(request, 0);
                    if (result != null)
                    {
                        if (result.IsSuccess)
                        {
                            var Response = JsonConvert.DeserializeObject<MobileGetBookingSearchDataResponse>(result.ResponseMessage, new JsonSerializerSettings
                            {
                                Error = HandleDeserializationError
                            });
                            if (Response != null && String.Equals(Response.ResultStatusFlag, WebApiResultStatus.SUCCESS.ToString()))
                            {
                                // The lists are taken from the response as is and may be null; the
                                // ?. chains below keep a null list null.
                                BookingSearchCountryList = Response.BookingSearchCountryList;
                                BookingSearchPropertyList = Response.BookingSearchPropertyList;
                                BookingSearchCityList = Response.BookingSearchCityList;

                                // Each list drops null entries. Each item's local name is then
                                // replaced, in place, with the result of
                                // CommonHelpers.GetCountryLocalName given the local and English
                                // names.
                                BookingSearchPropertyList = BookingSearchPropertyList?.Where(item => item != null)?.ToList();
                                BookingSearchPropertyList = BookingSearchPropertyList?.Select(item =>
                                {
                                    item.PropertyName = CommonHelpers.GetCountryLocalName(item.PropertyName, item.PropertyNameEn); return item;
                                }).ToList();

                                BookingSearchCountryList = BookingSearchCountryList?.Where(item => item != null)?.ToList();
                                BookingSearchCountryList = BookingSearchCountryList?.Select(item =>
                               {
                                   item.CountryName = CommonHelpers.GetCountryLocalName(item.CountryName, item.CountryNameEn); return item;
                               }).ToList();

                                BookingSearchCityList = BookingSearchCityList?.Where(item => item != null)?.ToList();
                                BookingSearchCityList = BookingSearchCityList?.Select(item =>
                                {
                                    item.CityName = CommonHelpers.GetCountryLocalName(item.CityName, item.CityNameEn); return item;
                                }).ToList();

                                // The flag reflects LocalsearchList as it stands when the reply
                                // arrives, not the new server lists. An empty or null local list
                                // marks no results.
                                if (LocalsearchList?.Count > 0)
                                {
                                    IsNoMemberResultsFound = false;
                                }
                                else
                                {
                                    IsNoMemberResultsFound = true;
                                }

                                // A non-blank input of one to four characters hides the table and
                                // clears the flag, whatever the count above. A null or blank input
                                // skips this.
                                if (!String.IsNullOrWhiteSpace(SelectedDestionationInput) && SelectedDestionationInput.Length < 5)
                                {
                                    IsNoMemberResultsFound = false;
                                    IsBookingSearchTabelVisible = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "MobileGetBookingSearchDataAPI" } });
                CommonUtility.ReportLog(ex, "MobileGetBookingSearchDataAPI");
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion
        #region AddOnQualifierPrice
        /// <summary>
        /// Fetches add-on prices for the selected property, dates, rooms and booking currency, then
        /// fills each add-on's display fields. It also copies an existing reservation's add-on
        /// values onto the matching item. Returns true once a successful reply is parsed. It
        /// returns false when offline, on a failed or null reply, or on any exception, which is
        /// logged under the name BookingPropertyAddOnQualifierPriceRequest.
        /// </summary>
        private async Task<bool> GetAddOnQualifierPriceAPI()
        {
            try
            {
                if (CommonHelpers.IsNetworkAvailable)
                {
                    IsBusy = true;
                    bool isQualifierPriceApiLoaded = false;
                    BookingAddOnQualifierPriceRequest request = new BookingAddOnQualifierPriceRequest();
                    request.MemberId = User?.profile?.memberId ?? string.Empty;
                    request.Language = UserLanguage;
                    request.Token = User?.token;
                    request.HotelCode = PropertyInfoModel?.SelectedProperty?.PropertyCode?.ToString() ?? string.Empty;
                    request.CheckIn = CommonHelpers.ISODateConvertion(CheckInDate);
                    request.CheckOut = CommonHelpers.ISODateConvertion(CheckOutDate);
                    request.NoOfRooms = NoOfRooms.ToString();
                    // The currency code and exchange rate come from the chosen booking currency;
                    // with none chosen, both are sent as null.
                    request.BookingCurrency = PropertyInfoModel?.SelectedBookingCurrency?.Code;
                    request.ExchangeRate = PropertyInfoModel?.SelectedBookingCurrency?.CurrentExchangeRate.ToString();
                    // Same room projection as the occupancy summary, stored on RoomOccupancyJson.
                    RoomOccupancyJson = new
                    {
                        Room = _room.Select(item => new
                        {
                            RoomId = item.RoomId,
                            Adult = item.Adult,
                            AdultDisablityCount = item.AdultDisablityCount,
                            OldChild = item.OldChild,
                            YoungChild = item.YoungChild,
                            ChildDisablityCount = item.ChildDisablityCount,
                            InfantCount = item.Infant
                        }).ToArray()
                    };
                    var result = await Service.GetAddOnQualifierPriceAPI(request, 0);
                    if (result != null)
                    {
                        if (result.IsSuccess)
                        {
                            // The flag is set as soon as the call reports success, before parsing.
                            // An exception in the processing below still returns false through
                            // catch.
                            isQualifierPriceApiLoaded = true;
                            BookingAddOnQualifierPriceResponse propertyAddOnPriceResponse = new BookingAddOnQualifierPriceResponse();
                            PropertyInfoModel.BookingAddOnQualifierPriceResponse = JsonConvert.DeserializeObject<BookingAddOnQualifierPriceResponse>(result.ResponseMessage, new JsonSerializerSettings
                            {
                                Error = HandleDeserializationError
                            });


                            // The trailing ToList runs this Select for its side effects; each
                            // add-on is changed in place and the projected list is discarded.
                            PropertyInfoModel?.BookingAddOnQualifierPriceResponse?.AddOnList?.Select(AddOnItem =>
                            {
                                // Every add-on takes the max occupancy and apartment name of the
                                // room held in SelectedRoomInfo, so that room must be chosen
                                // before this call.
                                AddOnItem.MaxOccupancyInRoom = SelectedRoomInfo.Key.MaxOccupancy;
                                AddOnItem.SelectedApartmentName = SelectedRoomInfo.Key.ApartmentName;
                                // A non-empty AirportTransferGroupingKey marks a grouped
                                // airport-transfer add-on. Its title becomes Category, and its
                                // description becomes the localized text filled with the number of
                                // transfer groups. For example, three entries in AirportTransfer
                                // give the description with 3.
                                AddOnItem.DisplayTitle = string.IsNullOrEmpty(AddOnItem.AirportTransferGroupingKey) ? AddOnItem.Title : AddOnItem.Category;
                                AddOnItem.DisplayDescription = string.IsNullOrEmpty(AddOnItem.AirportTransferGroupingKey) ? AddOnItem.Description : String.Format(Language.NB_AddOns_airport_transfer_item_description, AddOnItem.AirportTransfer.Count());

                                // Grouped transfers format prices for each transfer item inside
                                // each group's Value, while other add-ons format their own totals.
                                // Both use GetAmountStringWithUserCurrency on the
                                // preferred-currency totals.
                                if (!string.IsNullOrEmpty(AddOnItem.AirportTransferGroupingKey) && AddOnItem.AirportTransfer != null)
                                {
                                    AddOnItem.AirportTransfer.Select(AirportTranfer =>
                                    {
                                        // The inner Select runs only because of its ToList; it
                                        // updates each item of the group in place.
                                        AirportTranfer.Value.Select(AirportItem =>
                                        {
                                            AirportItem.DisplayTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalPricePrefCurr);
                                            AirportItem.DisplayChildTotalPricePrefCurr = GetAmountStringWithUserCurrency(AirportItem.TotalChildPricePrefCurr);
                                            return AirportTranfer;
                                        }).ToList();

                                        return AirportTranfer;
                                    }).ToList();

                                }
                                else
                                {
                                    AddOnItem.DisplayTotalPricePrefCurr = GetAmountStringWithUserCurrency(AddOnItem.TotalPricePrefCurr);
                                    AddOnItem.DisplayChildTotalPricePrefCurr = GetAmountStringWithUserCurrency(AddOnItem.TotalChildPricePrefCurr);
                                }

                                // Each price line's base amounts, before and after tax and in both
                                // currencies, are formatted with GetAmountString and an empty
                                // second argument. Additional guest amounts are formatted the same
                                // way when present.
                                if (AddOnItem.AddOnPrice != null)
                                {
                                    AddOnItem.AddOnPrice.Select(Price =>
                                    {
                                        if (Price.BasePrice != null)
                                        {
                                            Price.BasePrice.DisplayAmountAfterTax = GetAmountString(Price.BasePrice.AmountAfterTax, "");
                                            Price.BasePrice.DisplayAmountBeforeTax = GetAmountString(Price.BasePrice.AmountBeforeTax, "");
                                            Price.BasePrice.DisplayAmountAfterTaxPrefCurr = GetAmountString(Price.BasePrice.AmountAfterTaxPrefCurr, "");
                                            Price.BasePrice.DisplayAmountBeforeTaxPrefCurr = GetAmountString(Price.BasePrice.AmountBeforeTaxPrefCurr, "");
                                        }

                                        if (Price.AdditionalGuestAmountList != null && Price.AdditionalGuestAmountList.Count > 0)
                                        {
                                            Price.AdditionalGuestAmountList.Select(AdditionalAmount =>
                                            {
                                                AdditionalAmount.AdditionalGuestAmount.DisplayAmountAfterTax = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountAfterTax, "");
                                                AdditionalAmount.AdditionalGuestAmount.DisplayAmountBeforeTax = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountBeforeTax, "");
                                                AdditionalAmount.AdditionalGuestAmount.DisplayAmountAfterTaxPrefCurr = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountAfterTaxPrefCurr, "");
                                                AdditionalAmount.AdditionalGuestAmount.DisplayAmountBeforeTaxPrefCurr = GetAmountString(AdditionalAmount.AdditionalGuestAmount.AmountBeforeTaxPrefCurr, "");
                                                return AdditionalAmount;

                                            }).ToList();
                                        }

                                        return Price;
                                    }).ToList();
                                }
                                return AddOnItem;
                            }).ToList();


                            // When the chosen rate plan carries add-on output from an existing
                            // reservation, its counts and prices are copied onto the add-on with
                            // the same ServiceInventoryCode, compared ignoring case. Missing
                            // values default to 0 or 0.00, and a missing display text defaults to
                            // empty.
                            if (SelectedRatePlanInfo.Value?.ManageReservationAddonOutput != null)
                            {
                                var ManageReservationAddOnItem = SelectedRatePlanInfo.Value?.ManageReservationAddonOutput;
                                var AddOnItemFound = PropertyInfoModel?.BookingAddOnQualifierPriceResponse?.AddOnList?.FirstOrDefault(x => x.ServiceInventoryCode.Equals(ManageReservationAddOnItem.ServiceInventoryCode, StringComparison.OrdinalIgnoreCase));
                                if (AddOnItemFound != null)
                                {
                                    AddOnItemFound.LSTotalCount = ManageReservationAddOnItem.TotalCount ?? "0";
                                    AddOnItemFound.LSTotalPrice = ManageReservationAddOnItem.LSPrice ?? "0.00";
                                    AddOnItemFound.LSDailyPrice = ManageReservationAddOnItem.DailyPrice ?? "0.00";
                                    AddOnItemFound.TotalCount = ManageReservationAddOnItem.TotalCount ?? "0";
                                    AddOnItemFound.Price = ManageReservationAddOnItem.Price ?? "0.00";
                                    AddOnItemFound.Price = ManageReservationAddOnItem.DailyPrice ?? "0.00";
                                    AddOnItemFound.Quantity = ManageReservationAddOnItem.Quantity ?? "0";
                                    AddOnItemFound.DisplayText = ManageReservationAddOnItem.DisplayText ?? "";
                                }
                                // The rate plan then holds the same add-on list instance as the
                                // response, so later edits through either reference show in both.
                                SelectedRatePlanInfo.Value.AddOnList = PropertyInfoModel?.BookingAddOnQualifierPriceResponse?.AddOnList;
                            }

                            return isQualifierPriceApiLoaded;
                        }
                        else
                        {
                            BookingAddOnQualifierPriceResponse propertyAddOnPriceResponse = JsonConvert.DeserializeObject<BookingAddOnQualifierPriceResponse>(result.ErrorMessage, new JsonSerializerSettings
                            {
                                Error = HandleDeserializationError
                            });

                        }
                    }
                    // Reached after a failed or null reply, with the flag still false.
                    return isQualifierPriceApiLoaded;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string>() { { "Method Name", "BookingPropertyAddOnQualifierPriceRequest" } });
                CommonUtility.ReportLog(ex, "BookingPropertyAddOnQualifierPriceRequest");
                return false;
            }
            finally
            {
                // Both flags are cleared on every exit, as in BookingPropertyList.
                IsBusy = false;
                IsRateDataAvailable = false;
            }
        }
        #endregion
    }
}

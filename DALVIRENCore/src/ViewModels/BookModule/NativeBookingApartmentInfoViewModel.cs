/*
 * Holds the state of the rooms-and-rates step of a property booking, shared as one instance from
 * GetInstance. Rate choices live in ViewSelectedRooms, one entry per apartment type and rate plan.
 * ReloadSelectedRooms expands those into one entry per room in DisplaySelectedRoomsList and
 * recomputes every total. Cart reload, reset and HandleRoomSelection each end by calling it. Room
 * limits come from SetMaxNoOfApartment and from each apartment's remaining units. Sorting and
 * filtering work on the first property of BookingSearchResultResponse. Sorting rewrites that
 * apartment list in place, while filtering writes FilteredApartmentsList.
 * BaseNativeBookingViewModel and Language must be set before the methods that read them run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.ViewModels.BookModule
{
    /// <summary>
    /// Rooms and rates step of the booking: the search result of the selected property, the
    /// rooms the guest picked, their totals and the room filters.
    /// </summary>
    public class NativeBookingApartmentInfoViewModel
    {
        /// <summary>
        /// GetInstance creates this once and later calls reuse it, so selections and filters
        /// persist across callers until ResetApartmentInfo clears them.
        /// </summary>
        private static NativeBookingApartmentInfoViewModel _instance;

        /// <summary>
        /// Set only through GetInstance. ReloadSelectedRooms uses it to choose between
        /// property-currency and preferred-currency totals.
        /// </summary>
        LoginType LoginType { get; set; }
        LangNativeBooking Language { get; set; }
        public string UserCurrency = string.Empty;
        public NativeBookingViewModel BaseNativeBookingViewModel { get; set; }

        /// <summary>
        /// The search result whose first property supplies the apartments used for sorting,
        /// filtering, lowest-rate display and cart matching.
        /// </summary>
        public BookingSearchResultResponse BookingSearchResultResponse { get; set; }
        /// <summary>
        /// The cart whose items ProcessBookingCartData maps back onto rate plans.
        /// ResetApartmentInfo sets it to null.
        /// </summary>
        public NativeBookingBookingCartResponse BookingCartResponse { get; set; }

        /// <summary>
        /// One entry per selected rate plan; its SelectedRoomsCount says how many rooms of it.
        /// </summary>
        public List<KeyValuePair<Apartments, RatePlan>> ViewSelectedRooms { get; set; } = new List<KeyValuePair<Apartments, RatePlan>>();

        /// <summary>
        /// One entry per room, each with its own copy of the rate plan.
        /// </summary>
        public List<KeyValuePair<Apartments, RatePlan>> DisplaySelectedRoomsList { get; set; } = new List<KeyValuePair<Apartments, RatePlan>>();

        /// <summary>
        /// Output of FilterApartmentList. It is null after ResetApartmentInfo until filtering runs
        /// again.
        /// </summary>
        public List<Apartments> FilteredApartmentsList { get; set; }
        public Dictionary<FilterCategories, List<string>> DestinationFilteredList { get; set; }
        /// <summary>
        /// Category and value pairs. HandleFiltersSelection removes a pair before adding it back,
        /// so a pair changed only through that method appears at most once.
        /// </summary>
        public List<KeyValuePair<FilterCategories, string>> SelectedFilters { get; set; } = new List<KeyValuePair<FilterCategories, string>>();

        /// <summary>
        /// The filter choices changed on the filter screen since it was opened (or last applied).
        /// </summary>
        public List<KeyValuePair<FilterCategories, string>> SelectedBeforeApplyFilters { get; set; } = new List<KeyValuePair<FilterCategories, string>>();

        /// <summary>
        /// The room counts the room sheet offers for one rate, then the remove entry.
        /// </summary>
        public List<string> RoomSelectionOptions { get; set; } = new List<string>();

        /// <summary>
        /// Null means no rate sort has been chosen, and SortingApartmentList then leaves the
        /// apartment order as it is.
        /// </summary>
        public PropertyListSortingOptions? SelectedSortOptionForRooms { get; set; }
        public PropertyListSortingOptions SelectedStaySortOptionForRooms { get; set; } = PropertyListSortingOptions.TotalStay;

        /// <summary>
        /// CheckMaxAllowedPersons reads the guest counts from BaseNativeBookingViewModel, not from
        /// these properties.
        /// </summary>
        public int SelectedNoOfAdults { get; set; }
        public int SelectedNoOfChildren { get; set; }
        public int SelectedNoOfRooms { get; set; }
        /// <summary>
        /// Room cap per booking, set by SetMaxNoOfApartment. The room options and
        /// CheckTotalAllowedRoomsSelection treat any value below 1 as 1.
        /// </summary>
        public int MaxNoOfApartment { get; set; }

        /// <summary>
        /// Totals are invariant-culture number strings; for example, two rooms at 120.5 give "241".
        /// They start at "0", and ReloadSelectedRooms rewrites them.
        /// </summary>
        public string TotalAmount { get; set; } = "0";
        public string TotalAmountPropertyCurrency { get; set; } = "0";
        public string TotalTaxPropertyCurrency { get; set; } = "0";
        public string PrepaidAmountPropertyCurrency { get; set; } = "0";
        /// <summary>
        /// Formatted from the language bundle with the number of rooms, not the number of rate
        /// plans.
        /// </summary>
        public string NoOfRoomSelected { get; set; }

        public string TotalBonusPointsRedeemed { get; set; } = "0";
        public string TotalBonusAmountRedeemed { get; set; } = "0";
        public double TotalBonusAmountToRedeem { get; set; }

        public string DisplayCcOptionalReservationMessage { get; set; }
        public string DisplayCcOptionalSummaryMessage { get; set; }

        public bool CanShowAnnouncement { get; set; }
        public bool IsJoinAndBook { get; set; }
        public bool IsContinueAsGuest { get; set; }
        public bool IsAllSelectedRatesNPNB { get; set; }
        /// <summary>
        /// Both flags are recomputed by ReloadSelectedRooms. The guarantee flag is set when any
        /// room's payment type is Guaranteed, and the prepaid flag when any room's type is Prepaid,
        /// both compared ignoring case.
        /// </summary>
        public bool IsCCGuaranteeRateExists { get; set; }
        public bool IsCCOptionalPayment { get; set; }
        public bool IsRatePlanPaymentTypePrepaid { get; set; }
        public bool IsVoucherTaggedRoomsUnavailable { get; set; }

        /// <summary>
        /// Creates the shared instance on the first call and overwrites login type, language and
        /// currency on every call. The last caller's values therefore apply to everyone holding the
        /// instance.
        /// </summary>
        public static NativeBookingApartmentInfoViewModel GetInstance(LoginType LoginType, LangNativeBooking Language, string UserCurrency)
        {
            if (_instance == null)
            {
                _instance = new NativeBookingApartmentInfoViewModel();
            }

            _instance.LoginType = LoginType;
            _instance.Language = Language;
            _instance.UserCurrency = UserCurrency;

            return _instance;
        }

        #region Rate tags
        /// <summary>
        /// True when the rate plan identifier equals NB or NP, ignoring case. A null rate or an
        /// empty identifier gives false.
        /// </summary>
        static bool IsNBOrNPRate(RatePlan rate)
        {
            return !string.IsNullOrEmpty(rate?.RatePlanIdentifier)
                && (rate.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NB.ToString(), StringComparison.OrdinalIgnoreCase)
                || rate.RatePlanIdentifier.Equals(NativeBookingRoomRatePlanType.NP.ToString(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// NB and NP rates, and corporate rates at a property that earns neither PASR nor CASR,
        /// earn nothing; the others show the points they earn.
        /// </summary>
        public string EarnPointMessageInRoomList(RatePlan rate, bool IsPASR, bool IsCASR, bool IsCorporateCodeApplied)
        {
            // Three cases give the no-earn text: an NB or NP rate, a corporate code at a property
            // earning neither PASR nor CASR, or an earn value of zero or less. Any other rate, for
            // example EarnASRpoints "500", is formatted through BaseNativeBookingViewModel into
            // the earn-up-to text.
            if (IsNBOrNPRate(rate) || (IsCorporateCodeApplied && !IsPASR && !IsCASR) || rate.EarnASRpoints.ToDouble() <= 0)
            {
                return Language.NB_Appartment_List_No_point_earn;
            }
            return string.Format(Language.NB_Appartment_List_earn_upto_points, BaseNativeBookingViewModel.GetFormattedPointsString(rate.EarnASRpoints));
        }

        /// <summary>
        /// The same rates SetRedeemableAmount treats as not redeemable get the no point or voucher
        /// redemption tag.
        /// </summary>
        public string NoPointVoucherTagInRoomList(RatePlan rate, bool IsPASR, bool IsCASR, bool IsCorporateCodeApplied)
        {
            // The third case needs a corporate code, PASR without CASR, and a COBE template. For
            // example, a corporate code with PASR true, CASR false and template "cobe" gets the
            // tag, because the template is compared ignoring case.
            bool isNotRedeemable = IsNBOrNPRate(rate)
                || (IsCorporateCodeApplied && !IsPASR && !IsCASR)
                || (IsCorporateCodeApplied && IsPASR && !IsCASR && "COBE".Equals(rate.RatePlanTemplate, StringComparison.OrdinalIgnoreCase));
            return isNotRedeemable ? Language.NB_Appartment_List_rate_tag_No_Point_Voucher_Redemption : string.Empty;
        }
        #endregion

        #region Room selection
        /// <summary>
        /// Vouchers and modified reservations book one room; otherwise the booking configuration
        /// of the search list decides.
        /// </summary>
        public void SetMaxNoOfApartment()
        {
            var journeyType = BaseNativeBookingViewModel?.NBJourneyType;
            // A selected voucher, or a booking started from manage reservation, caps the booking
            // at one room before any configuration is read.
            if (BaseNativeBookingViewModel?.VoucherInfoModel?.SelectedVoucher != null || journeyType == NativeBookingJourneyType.BookingFromManageReservation)
            {
                MaxNoOfApartment = 1;
                return;
            }
            // Uses the first booking configuration's value, parsed with the invariant culture; for
            // example, "3" gives 3. A missing or empty value gives 1, and non-numeric text makes
            // Convert.ToInt32 throw a FormatException.
            var maxNoOfApartment = BaseNativeBookingViewModel?.BookingSearchListResponse?.BookingConfiguration?.FirstOrDefault()?.MaxNoOfApartment;
            MaxNoOfApartment = string.IsNullOrEmpty(maxNoOfApartment) ? 1 : Convert.ToInt32(maxNoOfApartment, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rebuilds the per-room list from the selected rate plans and recalculates the totals.
        /// </summary>
        void ReloadSelectedRooms()
        {
            // A fresh list is built so that per-room entries from a larger earlier selection never
            // linger.
            DisplaySelectedRoomsList = new List<KeyValuePair<Apartments, RatePlan>>();
            foreach (var item in ViewSelectedRooms)
            {
                // A null count means one room, and zero or negative counts still add one; for
                // example, "0" gives 1 and "3" gives 3 entries.
                int count = Math.Max(1, Convert.ToInt32(item.Value.SelectedRoomsCount ?? "1", CultureInfo.InvariantCulture));
                for (int i = 0; i < count; i++)
                {
                    // Each room gets a new RatePlan object filled from the selected one, so the
                    // per-room entries are distinct objects from the rate plan held in
                    // ViewSelectedRooms.
                    var ratePlan = new RatePlan();
                    ratePlan.CopyPropertiesFrom(item.Value);
                    DisplaySelectedRoomsList.Add(new KeyValuePair<Apartments, RatePlan>(item.Key, ratePlan));
                }
            }

            // Guest logins total the property-currency rates. Every other login type sums the
            // preferred-currency rates.
            bool isUserCurrency = LoginType != LoginType.GuestLogin;
            TotalAmount = DisplaySelectedRoomsList.Sum(item => (isUserCurrency ? item.Value.TotalStayRatePrefCurr : item.Value.TotalStayRate).ToDouble()).ToString(CultureInfo.InvariantCulture);
            TotalAmountPropertyCurrency = DisplaySelectedRoomsList.Sum(item => item.Value.TotalStayRate.ToDouble()).ToString(CultureInfo.InvariantCulture);
            TotalTaxPropertyCurrency = DisplaySelectedRoomsList.Sum(item => item.Value.TotalTax.ToDouble()).ToString(CultureInfo.InvariantCulture);
            // Adds rate plus tax for prepaid rooms only. For example, two prepaid rooms at 100
            // with 10 tax each, plus one guaranteed room, give "220".
            PrepaidAmountPropertyCurrency = DisplaySelectedRoomsList.Where(item => NativeBookingRoomPaymentType.Prepaid.ToString().Equals(item.Value.RatePlanPaymentType, StringComparison.OrdinalIgnoreCase))
                .Sum(item => item.Value.TotalStayRate.ToDouble() + item.Value.TotalTax.ToDouble()).ToString(CultureInfo.InvariantCulture);
            IsRatePlanPaymentTypePrepaid = DisplaySelectedRoomsList.Any(item => NativeBookingRoomPaymentType.Prepaid.ToString().Equals(item.Value.RatePlanPaymentType, StringComparison.OrdinalIgnoreCase));
            IsCCGuaranteeRateExists = DisplaySelectedRoomsList.Any(item => NativeBookingRoomPaymentType.Guaranteed.ToString().Equals(item.Value.RatePlanPaymentType, StringComparison.OrdinalIgnoreCase));
            NoOfRoomSelected = string.Format(Language.NB_Appartment_List_selected_rates_count, DisplaySelectedRoomsList.Count);
        }

        /// <summary>
        /// Selects again the rooms held in the booking cart, matching each cart item to the room
        /// type, room name and rate plan of the search result.
        /// </summary>
        public void ProcessBookingCartData()
        {
            // Starts from an empty selection, so any rooms that are not in the cart are dropped.
            ViewSelectedRooms = new List<KeyValuePair<Apartments, RatePlan>>();
            var apartments = BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.Apartments;
            if (BookingCartResponse?.CartItems != null && apartments != null)
            {
                // Cart lines are grouped by room type, apartment name and rate plan code. Each
                // group becomes one selection whose room count is the group size, so three
                // matching lines give SelectedRoomsCount "3".
                foreach (var cartItems in BookingCartResponse.CartItems.GroupBy(item => new { item.RoomTypeCode, item.ApartmentName, item.RatePlanCode }))
                {
                    var apartment = apartments.FirstOrDefault(item => item.ApartmentType == cartItems.Key.RoomTypeCode && item.ApartmentName == cartItems.Key.ApartmentName);
                    var ratePlan = apartment?.RatePlan?.FirstOrDefault(item => item.RatePlanCode == cartItems.Key.RatePlanCode);
                    // A group with no matching apartment or rate plan in the search result is
                    // skipped without notice.
                    if (ratePlan != null)
                    {
                        // These writes go to the rate plan object inside
                        // BookingSearchResultResponse itself, not to a copy.
                        ratePlan.SelectedRoomsCount = cartItems.Count().ToString(CultureInfo.InvariantCulture);
                        // Only the first cart line's id is kept for the whole group.
                        ratePlan.ShoppingCartLineItemId = cartItems.First().ShoppingCartLineItemId;
                        ViewSelectedRooms.Add(new KeyValuePair<Apartments, RatePlan>(apartment, ratePlan));
                    }
                }
            }
            // This runs even when nothing matched, which sets the totals back to "0".
            ReloadSelectedRooms();
        }
        /// <summary>
        /// Back to a property with no room chosen, no filter and the default sort.
        /// </summary>
        public void ResetApartmentInfo()
        {
            ViewSelectedRooms = new List<KeyValuePair<Apartments, RatePlan>>();
            BookingCartResponse = null;
            SelectedFilters.Clear();
            SelectedBeforeApplyFilters.Clear();
            FilteredApartmentsList = null;
            SelectedSortOptionForRooms = null;
            SelectedStaySortOptionForRooms = PropertyListSortingOptions.TotalStay;
            // Recomputes from the now empty selection, leaving every total at "0".
            ReloadSelectedRooms();
        }

        /// <summary>
        /// A null or empty count means zero rooms. Otherwise the string is parsed with the
        /// invariant culture.
        /// </summary>
        static int RoomCount(RatePlan rate)
        {
            return string.IsNullOrEmpty(rate?.SelectedRoomsCount) ? 0 : Convert.ToInt32(rate.SelectedRoomsCount, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rooms of the apartment chosen under its other rates.
        /// </summary>
        int RoomsOfApartmentInOtherRates(Apartments apartment, RatePlan rate)
        {
            // Sums rooms of the same apartment type under a different rate plan code. For example,
            // 2 under rate A and 1 under rate B give 1 when asked about rate A.
            return ViewSelectedRooms.Where(item => item.Key.ApartmentType == apartment.ApartmentType && item.Value.RatePlanCode != rate.RatePlanCode).Sum(item => RoomCount(item.Value));
        }

        /// <summary>
        /// Adds or updates the rate with its SelectedRoomsCount; removing drops the rate, or one of
        /// its rooms when a single room is removed.
        /// </summary>
        public void HandleRoomSelection(Apartments apartment, RatePlan ratePlan, bool IsRemove, bool isRemoveOnGuestUser = false)
        {
            // A selection is identified by apartment type plus rate plan code, not by object
            // identity.
            int index = ViewSelectedRooms.FindIndex(item => item.Key.ApartmentType == apartment.ApartmentType && item.Value.RatePlanCode == ratePlan.RatePlanCode);
            if (IsRemove)
            {
                if (index >= 0)
                {
                    var selectedRate = ViewSelectedRooms[index].Value;
                    // A guest-user removal takes off one room, while any other removal drops the
                    // rate entirely. For example, a guest at "2" goes to "1" and the entry stays;
                    // at "1" the count reaches 0 and the entry is removed.
                    int count = isRemoveOnGuestUser ? RoomCount(selectedRate) - 1 : 0;
                    selectedRate.SelectedRoomsCount = Math.Max(count, 0).ToString(CultureInfo.InvariantCulture);
                    if (count <= 0)
                    {
                        ViewSelectedRooms.RemoveAt(index);
                        // Also zeroes the rate plan that was passed in, which may be a different
                        // object from the stored one.
                        ratePlan.SelectedRoomsCount = "0";
                    }
                }
            }
            else if (index >= 0)
            {
                // The room count comes only from SelectedRoomsCount already on the passed rate
                // plan, since this method does not set it.
                ViewSelectedRooms[index] = new KeyValuePair<Apartments, RatePlan>(apartment, ratePlan);
            }
            else
            {
                ViewSelectedRooms.Add(new KeyValuePair<Apartments, RatePlan>(apartment, ratePlan));
            }
            ReloadSelectedRooms();
        }

        /// <summary>
        /// The counts the apartment still has rooms for, up to the rooms a booking may hold, then
        /// the remove entry.
        /// </summary>
        public void HandleRoomSelectionOptionList(Apartments apartment)
        {
            // When the remaining units are missing, the booking cap is used instead. Options run
            // from 1 to the smaller of the units left and the cap, taken as at least 1. For
            // example, 5 left with a cap of 3 gives "1", "2" and "3", then the remove entry. Zero
            // units left gives only the remove entry.
            int unitsLeft = string.IsNullOrEmpty(apartment?.NoOfUnitRemaining) ? MaxNoOfApartment : Convert.ToInt32(apartment.NoOfUnitRemaining, CultureInfo.InvariantCulture);
            RoomSelectionOptions = new List<string>();
            for (int count = 1; count <= Math.Min(unitsLeft, Math.Max(MaxNoOfApartment, 1)); count++)
            {
                RoomSelectionOptions.Add(count.ToString(CultureInfo.InvariantCulture));
            }
            RoomSelectionOptions.Add(Language.NB_Appartment_List_Remove_Selected_Rooms);
        }

        /// <summary>
        /// True when the apartment has no room left for another rate.
        /// </summary>
        public bool CheckMaxRatesCanSelectForRoom(Apartments apartment, RatePlan rate)
        {
            // When the remaining units are unknown, another rate is never blocked.
            if (string.IsNullOrEmpty(apartment?.NoOfUnitRemaining))
            {
                return false;
            }
            // For example, 2 units left with 2 already taken under other rates gives true.
            return RoomsOfApartmentInOtherRates(apartment, rate) >= Convert.ToInt32(apartment.NoOfUnitRemaining, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Item1: the apartment has fewer rooms left than asked for; Item2: the booking would hold
        /// more rooms than allowed.
        /// </summary>
        public Tuple<bool, bool> CheckTotalAllowedRoomsSelection(Apartments apartment, RatePlan rate, string roomcount)
        {
            // Example: with 3 units left and 1 room under another rate of the apartment, asking
            // for 3 gives Item1 true, since 1+3 > 3. With a cap of 4 and 1 other room overall,
            // Item2 is false, since 1+3 is not above 4.
            int count = Convert.ToInt32(roomcount, CultureInfo.InvariantCulture);
            bool isMoreThanLeft = !string.IsNullOrEmpty(apartment?.NoOfUnitRemaining)
                && RoomsOfApartmentInOtherRates(apartment, rate) + count > Convert.ToInt32(apartment.NoOfUnitRemaining, CultureInfo.InvariantCulture);
            // Counts every selection except this exact apartment type and rate, so the count being
            // replaced is not added twice.
            int otherRooms = ViewSelectedRooms.Where(item => !(item.Key.ApartmentType == apartment.ApartmentType && item.Value.RatePlanCode == rate.RatePlanCode)).Sum(item => RoomCount(item.Value));
            bool isMoreThanAllowed = otherRooms + count > Math.Max(MaxNoOfApartment, 1);
            return new Tuple<bool, bool>(isMoreThanLeft, isMoreThanAllowed);
        }

        /// <summary>
        /// True when the chosen rooms sleep fewer guests than the search asked for.
        /// </summary>
        public bool CheckMaxAllowedPersons()
        {
            // Sums MaxOccupancy once per room entry and compares it with the searched adults plus
            // children. For example, two rooms of occupancy 2 for 5 guests gives true.
            int guests = BaseNativeBookingViewModel.SelectedNoOfAdults + BaseNativeBookingViewModel.SelectedNoOfChildren;
            return DisplaySelectedRoomsList.Sum(item => item.Key.MaxOccupancy) < guests;
        }
        #endregion

        #region Sorting
        /// <summary>
        /// Each rate-sort option is flagged true only when it equals SelectedSortOptionForRooms
        /// exactly, so a null selection flags neither option.
        /// </summary>
        public Dictionary<PropertyListSortingOptions, bool> GetSortingOptionsList()
        {
            return new Dictionary<PropertyListSortingOptions, bool>
            {
                { PropertyListSortingOptions.Lowest_Rate, SelectedSortOptionForRooms == PropertyListSortingOptions.Lowest_Rate },
                { PropertyListSortingOptions.Highest_Rate, SelectedSortOptionForRooms == PropertyListSortingOptions.Highest_Rate }
            };
        }

        /// <summary>
        /// Each flag is true only when SelectedStaySortOptionForRooms equals that exact enum
        /// member.
        /// </summary>
        public Dictionary<PropertyListSortingOptions, bool> GetTotalStayOptionsList()
        {
            return new Dictionary<PropertyListSortingOptions, bool>
            {
                { PropertyListSortingOptions.Total_Stay, SelectedStaySortOptionForRooms == PropertyListSortingOptions.Total_Stay },
                { PropertyListSortingOptions.Per_Night, SelectedStaySortOptionForRooms == PropertyListSortingOptions.Per_Night }
            };
        }

        /// <summary>
        /// Only PerNight gives the per-night label. Any other value shows the total-stay label.
        /// </summary>
        public string DisplayApartmentSelectedStayOption()
        {
            return SelectedStaySortOptionForRooms == PropertyListSortingOptions.PerNight ? Language.NB_Room_Rates_per_night : Language.NB_Room_Rates_total_stay;
        }

        /// <summary>
        /// An apartment with no rates counts as double.MaxValue, so it sorts last when ascending
        /// and first when descending.
        /// </summary>
        double LowestRate(Apartments apartment)
        {
            return apartment.RatePlan?.Count > 0
                ? apartment.RatePlan.Min(rate => (SelectedStaySortOptionForRooms == PropertyListSortingOptions.PerNight ? rate.PerNightRatePrefCurr : rate.TotalStayRatePrefCurr).ToDouble())
                : double.MaxValue;
        }

        /// <summary>
        /// Sorts the rooms of the property by their lowest rate, in the chosen direction.
        /// </summary>
        public void SortingApartmentList()
        {
            var apartments = BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.Apartments;
            // Without a property or a chosen sort, the list is left untouched.
            if (apartments == null || SelectedSortOptionForRooms == null)
            {
                return;
            }
            // Only HighestRate sorts descending, and any other chosen option sorts ascending.
            // OrderBy is stable, so apartments with equal rates keep their earlier order.
            var sorted = SelectedSortOptionForRooms == PropertyListSortingOptions.HighestRate
                ? apartments.OrderByDescending(LowestRate).ToList()
                : apartments.OrderBy(LowestRate).ToList();
            // Replaces the apartments list on the first property, so later reads of the search
            // result see the new order.
            BookingSearchResultResponse.PropertyList[0].Apartments = sorted;
        }

        /// <summary>
        /// Each room shows its lowest rate for the stay or per night, as chosen.
        /// </summary>
        public void DisplayLowestAvailableRateForRoom()
        {
            // A missing property list iterates an empty list, so the loop simply does nothing.
            foreach (var apartment in BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.Apartments ?? new List<Apartments>())
            {
                // Picks the cheapest rate by the same number used for sorting and shows its
                // preformatted text. Apartments without rates keep their previous text.
                var rate = apartment.RatePlan?.OrderBy(item => (SelectedStaySortOptionForRooms == PropertyListSortingOptions.PerNight ? item.PerNightRatePrefCurr : item.TotalStayRatePrefCurr).ToDouble()).FirstOrDefault();
                if (rate != null)
                {
                    apartment.DisplayLowestAvailableRate = SelectedStaySortOptionForRooms == PropertyListSortingOptions.PerNight ? rate.DisplayPerNightRatePrefCurr : rate.DisplayTotalStayRatePrefCurr;
                }
            }
        }
        #endregion

        #region Filters
        /// <summary>
        /// Keeps the rooms that match at least one selected value of every filtered category.
        /// </summary>
        public void FilterApartmentList()
        {
            // Every selected category must match, and within a category any selected value is
            // enough. For example, RoomType A or B together with RoomSize 30 keeps only rooms of
            // type A or B of that size. With no filters, All over no groups is true, so every room
            // is kept.
            var apartments = BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.Apartments ?? new List<Apartments>();
            FilteredApartmentsList = apartments.Where(apartment => SelectedFilters.GroupBy(filter => filter.Key)
                .All(category => category.Any(filter => IsApartmentInFilter(apartment, filter.Key, filter.Value)))).ToList();
        }

        /// <summary>
        /// RoomType and RoomSize compare exact strings. RateType matches when some rate's
        /// refundability label equals the value, or when the value is the member-rate label and
        /// some rate is not NB or NP. Any other category never excludes a room.
        /// </summary>
        bool IsApartmentInFilter(Apartments apartment, FilterCategories category, string value)
        {
            switch (category)
            {
                case FilterCategories.RoomType:
                    return value == apartment.ApartmentName;
                case FilterCategories.RoomSize:
                    return value == apartment.RoomSize;
                case FilterCategories.RateType:
                    // The comparison is against localized labels from the language bundle, so the
                    // stored filter values must come from the same bundle.
                    return apartment.RatePlan?.Any(rate => value == (rate.NonRefundable ? Language.NB_Filter_rate_type_nonRefundable : Language.NB_Filter_rate_type_Free_Cancellation)
                        || (value == Language.NB_Filter_rate_type_DALVIREN_member_rate && !IsNBOrNPRate(rate))) == true;
                default:
                    return true;
            }
        }

        public void HandleFiltersSelection(FilterCategories category, string value, bool IsSelected)
        {
            var filter = new KeyValuePair<FilterCategories, string>(category, value);
            // Removing first keeps the pair unique when it is selected again.
            SelectedFilters.Remove(filter);
            if (IsSelected)
            {
                SelectedFilters.Add(filter);
            }
            // Every toggle is recorded, including one that undoes an earlier toggle, so Apply
            // stays enabled after selecting and then deselecting.
            SelectedBeforeApplyFilters.Add(filter);
        }

        public void HandleClearAllSelection()
        {
            // Records the cleared choices before clearing them, so Apply becomes enabled when
            // anything was selected.
            SelectedBeforeApplyFilters.AddRange(SelectedFilters);
            SelectedFilters.Clear();
        }

        /// <summary>
        /// The choices are kept; the screen that lists the rooms filters with them.
        /// </summary>
        public void HandleApplyFilter()
        {
            // Afterwards IsApplyButtonEnabled returns false until the next toggle.
            SelectedBeforeApplyFilters.Clear();
        }

        public bool IsApplyButtonEnabled()
        {
            return SelectedBeforeApplyFilters.Count > 0;
        }

        public bool IsClearAllButtonEnabled()
        {
            return SelectedFilters.Count > 0;
        }

        public bool IsFilterCategoryPresentInSelectedList(FilterCategories category, string value)
        {
            // KeyValuePair equality compares both the category and the value.
            return SelectedFilters.Contains(new KeyValuePair<FilterCategories, string>(category, value));
        }

        public string GetCurrentFilterSelectedCount(FilterCategories category)
        {
            int count = SelectedFilters.Count(filter => filter.Key == category);
            // Returns empty text rather than "0" when nothing is selected in the category; two
            // RoomType choices give "2".
            return count > 0 ? count.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        public string GetSelectedFilterCount()
        {
            // The count across all categories goes into the bundle's applied-filters text. With no
            // filters selected, the result is an empty string.
            return SelectedFilters.Count > 0 ? string.Format(Language.NB_Search_Confirmation_Filter_applied_text, SelectedFilters.Count) : string.Empty;
        }
        #endregion
    }
}

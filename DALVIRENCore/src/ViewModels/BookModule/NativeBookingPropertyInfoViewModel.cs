/*
 * Holds a single shared state for the property results step, built from the property list
 * response: filtered, sorted and city-grouped lists, plus the filter and sort choices that produce
 * them. The filter handlers update SelectedFilters while the filter screen is open.
 * FilterBookingPropertyList then sorts the matching properties into FilteredPropertyList and
 * regroups them through ProcessPropertyList or ProcessPropertyListForSelectedProperty. The sort
 * getters report which option is currently chosen. BaseNativeBookingViewModel must be set before
 * the methods that read the search dates, codes or selected property code.
 */
using System.Collections.Generic;
using System.Linq;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.ViewModels.BookModule
{
    /// <summary>
    /// Property results step of the booking: the properties of the searched city or country,
    /// their grouping, sorting and filters.
    /// </summary>
    public class NativeBookingPropertyInfoViewModel
    {
        /// <summary>
        /// One instance is kept for the whole process, so filters, lists and selections survive
        /// between calls to GetInstance.
        /// </summary>
        private static NativeBookingPropertyInfoViewModel _instance;

        LoginType LoginType { get; set; }
        LangNativeBooking Language { get; set; }
        public string UserCurrency = string.Empty;
        /// <summary>
        /// Dereferenced without a null check by ProcessPropertyListForSelectedProperty and
        /// GetPropertyListErrorMsgs.
        /// </summary>
        public NativeBookingViewModel BaseNativeBookingViewModel { get; set; }

        public BookingPropertyListResponse BookingPropertyListResponse { get; set; }
        public BookingSearchResultResponse BookingSearchResultResponse { get; set; }
        public BookingAddOnQualifierPriceResponse BookingAddOnQualifierPriceResponse { get; set; }

        /// <summary>
        /// Written only by FilterBookingPropertyList, already sorted; the process methods read it
        /// when their IsFiltered argument is true.
        /// </summary>
        public List<BookingPropertyList> FilteredPropertyList { get; set; }
        public List<BookingPropertyListKeyValue> GroupedPropertyList { get; set; }
        public PropertyListType DisplayPropertyListType { get; set; }

        public Dictionary<FilterCategories, List<string>> DestinationFilteredList { get; set; }
        /// <summary>
        /// Each entry is one category and value pair; HandleFiltersSelection keeps at most one copy
        /// of each pair.
        /// </summary>
        public List<KeyValuePair<FilterCategories, string>> SelectedFilters { get; set; } = new List<KeyValuePair<FilterCategories, string>>();

        /// <summary>
        /// The filter choices changed on the filter screen since it was opened (or last applied).
        /// </summary>
        public List<KeyValuePair<FilterCategories, string>> SelectedBeforeApplyFilters { get; set; } = new List<KeyValuePair<FilterCategories, string>>();

        /// <summary>
        /// Null means no sort was picked, and SortPropertyList then keeps the response order.
        /// </summary>
        public PropertyListSortingOptions? SelectedSortOption { get; set; }
        public PropertyListSortingOptions SelectedStaySortOption { get; set; } = PropertyListSortingOptions.TotalStay;

        public NativeBookingSearchDestination SelectedDestinationType { get; set; }
        public bool SelectedDestinationIsExternal { get; set; }
        public string DisplayDestinationName { get; set; }
        public string SelectedPropertyName { get; set; }
        public BookingPropertyList SelectedProperty { get; set; }
        public BookingCurrency SelectedBookingCurrency { get; set; }

        public static NativeBookingPropertyInfoViewModel GetInstance(LoginType LoginType, LangNativeBooking Language, string UserCurrency)
        {
            // The instance is created on the first call and reused by every later call.
            if (_instance == null)
            {
                _instance = new NativeBookingPropertyInfoViewModel();
            }

            // Login type, language and currency are replaced on every call, even when the instance
            // already existed.
            _instance.LoginType = LoginType;
            _instance.Language = Language;
            _instance.UserCurrency = UserCurrency;

            return _instance;
        }

        #region Property list
        /// <summary>
        /// Groups the properties by city, cities in alphabetical order.
        /// </summary>
        public void ProcessPropertyList(bool IsFiltered)
        {
            // Without a response, or without a filtered list, the result is an empty list, so
            // GroupedPropertyList becomes empty rather than null.
            var properties = (IsFiltered ? FilteredPropertyList : BookingPropertyListResponse?.PropertyList) ?? new List<BookingPropertyList>();
            // Properties without a city form their own group, keyed by null.
            var groups = properties.GroupBy(property => property.City);
            // Keys compare with the default string comparer, and null sorts first. For example,
            // Paris and Berlin give Berlin then Paris, and CityZToA reverses that order. Within a
            // group, properties keep the order of the source list, which is sorted when filtered.
            GroupedPropertyList = (SelectedSortOption == PropertyListSortingOptions.CityZToA ? groups.OrderByDescending(group => group.Key) : groups.OrderBy(group => group.Key))
                .Select(group => new BookingPropertyListKeyValue { Key = group.Key, Value = group.ToList() }).ToList();
        }

        /// <summary>
        /// The selected property had no rooms: it is listed first under its own heading, the other
        /// properties of its city under a second one.
        /// </summary>
        public void ProcessPropertyListForSelectedProperty(bool IsFiltered)
        {
            var properties = (IsFiltered ? FilteredPropertyList : BookingPropertyListResponse?.PropertyList) ?? new List<BookingPropertyList>();
            var selectedPropertyCode = BaseNativeBookingViewModel.SelectedPropertyCode;
            // Both groups are always created, even when one is empty, and their keys are language
            // texts rather than city names.
            GroupedPropertyList = new List<BookingPropertyListKeyValue>
            {
                new BookingPropertyListKeyValue { Key = Language.NB_Property_List_no_available_apartment_or_room_for_selected_property, Value = properties.Where(property => property.PropertyCode == selectedPropertyCode).ToList() },
                new BookingPropertyListKeyValue { Key = Language.NB_Property_List_Other_available_properties_in_City, Value = properties.Where(property => property.PropertyCode != selectedPropertyCode).ToList() }
            };
        }

        /// <summary>
        /// Message shown on a property card, the first that applies: invalid code, no rooms, too
        /// short a stay.
        /// </summary>
        public string GetPropertyListErrorMsgs(bool IsCodeValid, bool IsRateNegative, bool IsNoRoomsAvailable, string MinLengthOfStay)
        {
            // The checks run in priority order; an invalid code only matters when a promo or
            // corporate code was applied.
            if (!IsCodeValid && BaseNativeBookingViewModel.IsAnyCodeApplied)
            {
                return Language.NB_Property_List_Invalid_Promo_or_corporate_code;
            }
            if (IsRateNegative || IsNoRoomsAvailable)
            {
                return Language.NB_Property_Result_No_Rooms_text;
            }
            // Only the calendar dates count. For example, a check-in at 23:00 on the 10th and a
            // check-out at 01:00 on the 12th give 2 nights.
            var nights = (BaseNativeBookingViewModel.CheckOutDate.Date - BaseNativeBookingViewModel.CheckInDate.Date).Days;
            // With a MinLengthOfStay of "3" and 2 nights, the message is the format text filled
            // with "3".
            if (MinLengthOfStay.ToDouble() > nights)
            {
                return string.Format(Language.NB_Property_Result_Minimum_stay_required_text, MinLengthOfStay);
            }
            return string.Empty;
        }
        #endregion

        #region Filters
        /// <summary>
        /// Keeps the properties that match at least one selected value of every filtered category,
        /// then groups them again.
        /// </summary>
        public void FilterBookingPropertyList(bool IsForSelectedProperty)
        {
            var properties = BookingPropertyListResponse?.PropertyList ?? new List<BookingPropertyList>();
            // Within one category a property needs any selected value, and across categories it
            // must match all of them. For example, the brands A and B plus the city X keep the
            // properties of brand A or B that are in X. With no filters, the All over an empty set
            // is true, so every property is kept, only sorted.
            FilteredPropertyList = SortPropertyList(properties.Where(property => SelectedFilters.GroupBy(filter => filter.Key)
                .All(category => category.Any(filter => IsPropertyInFilter(property, filter.Key, filter.Value)))));
            // When neither branch applies, GroupedPropertyList is left as it was, and the flat
            // FilteredPropertyList is what changes.
            if (IsForSelectedProperty)
            {
                ProcessPropertyListForSelectedProperty(true);
            }
            else if (DisplayPropertyListType == PropertyListType.Grouped)
            {
                ProcessPropertyList(true);
            }
        }

        static bool IsPropertyInFilter(BookingPropertyList property, FilterCategories category, string value)
        {
            switch (category)
            {
                case FilterCategories.Brands:
                    return value == property.BrandName;
                case FilterCategories.PropertyType:
                    return value == property.PropertyType;
                case FilterCategories.City:
                    return value == property.City;
                case FilterCategories.Facilities:
                    // A property without facility details never matches a facility value.
                    return property.Facilities?.FacilityDetails?.Any(facility => facility.Title == value) == true;
                case FilterCategories.RateType:
                    // A null RateType never matches.
                    return property.RateType?.Contains(value) == true;
                // Categories not listed here do not restrict the list.
                default:
                    return true;
            }
        }

        public void HandleFiltersSelection(FilterCategories category, string value, bool IsSelected)
        {
            var filter = new KeyValuePair<FilterCategories, string>(category, value);
            // KeyValuePair compares by key and value, so this removes an earlier copy and
            // re-adding cannot duplicate it.
            SelectedFilters.Remove(filter);
            if (IsSelected)
            {
                SelectedFilters.Add(filter);
            }
            // Every toggle is recorded, deselections included, so any change enables Apply;
            // duplicates here are harmless because only the count is read.
            SelectedBeforeApplyFilters.Add(filter);
        }

        public void HandleClearAllSelection()
        {
            // Clearing counts as a pending change only when something was selected.
            SelectedBeforeApplyFilters.AddRange(SelectedFilters);
            SelectedFilters.Clear();
        }

        /// <summary>
        /// The choices are kept; the screen that lists the properties filters with them.
        /// </summary>
        public void HandleApplyFilter()
        {
            // SelectedFilters is already updated on each toggle, so applying only has to discard
            // the pending record.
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
            // The match is by value, on both category and value.
            return SelectedFilters.Contains(new KeyValuePair<FilterCategories, string>(category, value));
        }

        public string GetCurrentFilterSelectedCount(FilterCategories category)
        {
            int count = SelectedFilters.Count(filter => filter.Key == category);
            // Zero gives an empty string rather than "0".
            return count > 0 ? count.ToString(System.Globalization.CultureInfo.InvariantCulture) : string.Empty;
        }

        public string GetSelectedFilterCount()
        {
            return SelectedFilters.Count > 0 ? string.Format(Language.NB_Search_Confirmation_Filter_applied_text, SelectedFilters.Count) : string.Empty;
        }
        #endregion

        #region Sorting
        /// <summary>
        /// City sorts are offered for a country, where the list is grouped by city.
        /// </summary>
        public Dictionary<PropertyListSortingOptions, bool> GetSortingOptionsList()
        {
            // Each flag is true only for the option equal to SelectedSortOption, so at most one
            // flag is true.
            var options = new Dictionary<PropertyListSortingOptions, bool>
            {
                { PropertyListSortingOptions.Property_Name_AZ, SelectedSortOption == PropertyListSortingOptions.Property_Name_AZ },
                { PropertyListSortingOptions.Property_Name_ZA, SelectedSortOption == PropertyListSortingOptions.Property_Name_ZA },
                { PropertyListSortingOptions.Lowest_Rate, SelectedSortOption == PropertyListSortingOptions.Lowest_Rate },
                { PropertyListSortingOptions.Highest_Rate, SelectedSortOption == PropertyListSortingOptions.Highest_Rate }
            };
            // The two city sorts are added only for a country search.
            if (SelectedDestinationType == NativeBookingSearchDestination.CountryDestination)
            {
                options.Add(PropertyListSortingOptions.City_Name_AZ, SelectedSortOption == PropertyListSortingOptions.City_Name_AZ);
                options.Add(PropertyListSortingOptions.City_Name_ZA, SelectedSortOption == PropertyListSortingOptions.City_Name_ZA);
            }
            return options;
        }

        public Dictionary<PropertyListSortingOptions, bool> GetTotalStayOptionsList()
        {
            return new Dictionary<PropertyListSortingOptions, bool>
            {
                { PropertyListSortingOptions.Total_Stay, SelectedStaySortOption == PropertyListSortingOptions.Total_Stay },
                { PropertyListSortingOptions.Per_Night, SelectedStaySortOption == PropertyListSortingOptions.Per_Night }
            };
        }

        public string DisplaySelectedStayOption()
        {
            // Any option other than PerNight shows the total stay text.
            return SelectedStaySortOption == PropertyListSortingOptions.PerNight ? Language.NB_Property_Result_Per_Night : Language.NB_Property_Result_Total_Stay;
        }

        /// <summary>
        /// Orders the properties by the chosen sort; rates compare in the member's currency, for
        /// the stay or per night as shown, and properties without a rate go last.
        /// </summary>
        List<BookingPropertyList> SortPropertyList(IEnumerable<BookingPropertyList> properties)
        {
            // The rate is the per-night or total-stay price in the preferred currency, following
            // SelectedStaySortOption.
            System.Func<BookingPropertyList, double> rate = property =>
            {
                double value = (SelectedStaySortOption == PropertyListSortingOptions.PerNight ? property.PerNightRatePrefCurr : property.TotalStayRatePrefCurr).ToDouble();
                // A missing, zero or negative rate becomes double.MaxValue, so the lowest-rate
                // sort puts it last.
                return value > 0 ? value : double.MaxValue;
            };
            switch (SelectedSortOption)
            {
                case PropertyListSortingOptions.PropertyNameAToZ:
                    return properties.OrderBy(property => property.PropertyName).ToList();
                case PropertyListSortingOptions.PropertyNameZToA:
                    return properties.OrderByDescending(property => property.PropertyName).ToList();
                case PropertyListSortingOptions.LowestRate:
                    // OrderBy is stable, so equal rates keep their incoming order. For example,
                    // rates 100, 0 and 250 give 100, 250, then the unrated property.
                    return properties.OrderBy(rate).ToList();
                case PropertyListSortingOptions.HighestRate:
                    // Unrated properties are mapped to -1 here, so they also go last in the
                    // descending order. The same rates give 250, 100, then the unrated property.
                    return properties.OrderByDescending(property => rate(property) == double.MaxValue ? -1 : rate(property)).ToList();
                case PropertyListSortingOptions.CityAToZ:
                    return properties.OrderBy(property => property.City).ToList();
                case PropertyListSortingOptions.CityZToA:
                    return properties.OrderByDescending(property => property.City).ToList();
                default:
                    // This also covers a null sort option; the result is always a new list.
                    return properties.ToList();
            }
        }
        #endregion
    }
}

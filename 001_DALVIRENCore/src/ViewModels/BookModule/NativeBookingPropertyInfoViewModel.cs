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
        private static NativeBookingPropertyInfoViewModel _instance;

        LoginType LoginType { get; set; }
        LangNativeBooking Language { get; set; }
        public string UserCurrency = string.Empty;
        public NativeBookingViewModel BaseNativeBookingViewModel { get; set; }

        public BookingPropertyListResponse BookingPropertyListResponse { get; set; }
        public BookingSearchResultResponse BookingSearchResultResponse { get; set; }
        public BookingAddOnQualifierPriceResponse BookingAddOnQualifierPriceResponse { get; set; }

        public List<BookingPropertyList> FilteredPropertyList { get; set; }
        public List<BookingPropertyListKeyValue> GroupedPropertyList { get; set; }
        public PropertyListType DisplayPropertyListType { get; set; }

        public Dictionary<FilterCategories, List<string>> DestinationFilteredList { get; set; }
        public List<KeyValuePair<FilterCategories, string>> SelectedFilters { get; set; } = new List<KeyValuePair<FilterCategories, string>>();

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
            if (_instance == null)
            {
                _instance = new NativeBookingPropertyInfoViewModel();
            }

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
            var properties = (IsFiltered ? FilteredPropertyList : BookingPropertyListResponse?.PropertyList) ?? new List<BookingPropertyList>();
            GroupedPropertyList = properties.GroupBy(property => property.City).OrderBy(group => group.Key)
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
            if (!IsCodeValid && BaseNativeBookingViewModel.IsAnyCodeApplied)
            {
                return Language.NB_Property_List_Invalid_Promo_or_corporate_code;
            }
            if (IsRateNegative || IsNoRoomsAvailable)
            {
                return Language.NB_Property_Result_No_Rooms_text;
            }
            var nights = (BaseNativeBookingViewModel.CheckOutDate.Date - BaseNativeBookingViewModel.CheckInDate.Date).Days;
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
            FilteredPropertyList = properties.Where(property => SelectedFilters.GroupBy(filter => filter.Key)
                .All(category => category.Any(filter => IsPropertyInFilter(property, filter.Key, filter.Value)))).ToList();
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
                    return property.Facilities?.FacilityDetails?.Any(facility => facility.Title == value) == true;
                case FilterCategories.RateType:
                    return property.RateType?.Contains(value) == true;
                default:
                    return true;
            }
        }
        #endregion
    }
}

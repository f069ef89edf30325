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
        private static NativeBookingApartmentInfoViewModel _instance;

        LoginType LoginType { get; set; }
        LangNativeBooking Language { get; set; }
        public string UserCurrency = string.Empty;
        public NativeBookingViewModel BaseNativeBookingViewModel { get; set; }

        public BookingSearchResultResponse BookingSearchResultResponse { get; set; }
        public NativeBookingBookingCartResponse BookingCartResponse { get; set; }

        /// <summary>
        /// One entry per selected rate plan; its SelectedRoomsCount says how many rooms of it.
        /// </summary>
        public List<KeyValuePair<Apartments, RatePlan>> ViewSelectedRooms { get; set; } = new List<KeyValuePair<Apartments, RatePlan>>();

        /// <summary>
        /// One entry per room, each with its own copy of the rate plan.
        /// </summary>
        public List<KeyValuePair<Apartments, RatePlan>> DisplaySelectedRoomsList { get; set; } = new List<KeyValuePair<Apartments, RatePlan>>();

        public List<Apartments> FilteredApartmentsList { get; set; }
        public Dictionary<FilterCategories, List<string>> DestinationFilteredList { get; set; }
        public List<KeyValuePair<FilterCategories, string>> SelectedFilters { get; set; } = new List<KeyValuePair<FilterCategories, string>>();

        public PropertyListSortingOptions? SelectedSortOptionForRooms { get; set; }
        public PropertyListSortingOptions SelectedStaySortOptionForRooms { get; set; } = PropertyListSortingOptions.TotalStay;

        public int SelectedNoOfAdults { get; set; }
        public int SelectedNoOfChildren { get; set; }
        public int SelectedNoOfRooms { get; set; }
        public int MaxNoOfApartment { get; set; }

        public string TotalAmount { get; set; } = "0";
        public string TotalAmountPropertyCurrency { get; set; } = "0";
        public string TotalTaxPropertyCurrency { get; set; } = "0";
        public string PrepaidAmountPropertyCurrency { get; set; } = "0";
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
        public bool IsCCGuaranteeRateExists { get; set; }
        public bool IsCCOptionalPayment { get; set; }
        public bool IsRatePlanPaymentTypePrepaid { get; set; }
        public bool IsVoucherTaggedRoomsUnavailable { get; set; }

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
            if (BaseNativeBookingViewModel?.VoucherInfoModel?.SelectedVoucher != null || journeyType == NativeBookingJourneyType.BookingFromManageReservation)
            {
                MaxNoOfApartment = 1;
                return;
            }
            var maxNoOfApartment = BaseNativeBookingViewModel?.BookingSearchListResponse?.BookingConfiguration?.FirstOrDefault()?.MaxNoOfApartment;
            MaxNoOfApartment = string.IsNullOrEmpty(maxNoOfApartment) ? 1 : Convert.ToInt32(maxNoOfApartment, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rebuilds the per-room list from the selected rate plans and recalculates the totals.
        /// </summary>
        void ReloadSelectedRooms()
        {
            DisplaySelectedRoomsList = new List<KeyValuePair<Apartments, RatePlan>>();
            foreach (var item in ViewSelectedRooms)
            {
                int count = Math.Max(1, Convert.ToInt32(item.Value.SelectedRoomsCount ?? "1", CultureInfo.InvariantCulture));
                for (int i = 0; i < count; i++)
                {
                    var ratePlan = new RatePlan();
                    ratePlan.CopyPropertiesFrom(item.Value);
                    DisplaySelectedRoomsList.Add(new KeyValuePair<Apartments, RatePlan>(item.Key, ratePlan));
                }
            }

            bool isUserCurrency = LoginType != LoginType.GuestLogin;
            TotalAmount = DisplaySelectedRoomsList.Sum(item => (isUserCurrency ? item.Value.TotalStayRatePrefCurr : item.Value.TotalStayRate).ToDouble()).ToString(CultureInfo.InvariantCulture);
            TotalAmountPropertyCurrency = DisplaySelectedRoomsList.Sum(item => item.Value.TotalStayRate.ToDouble()).ToString(CultureInfo.InvariantCulture);
            TotalTaxPropertyCurrency = DisplaySelectedRoomsList.Sum(item => item.Value.TotalTax.ToDouble()).ToString(CultureInfo.InvariantCulture);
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
            ViewSelectedRooms = new List<KeyValuePair<Apartments, RatePlan>>();
            var apartments = BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.Apartments;
            if (BookingCartResponse?.CartItems != null && apartments != null)
            {
                foreach (var cartItems in BookingCartResponse.CartItems.GroupBy(item => new { item.RoomTypeCode, item.ApartmentName, item.RatePlanCode }))
                {
                    var apartment = apartments.FirstOrDefault(item => item.ApartmentType == cartItems.Key.RoomTypeCode && item.ApartmentName == cartItems.Key.ApartmentName);
                    var ratePlan = apartment?.RatePlan?.FirstOrDefault(item => item.RatePlanCode == cartItems.Key.RatePlanCode);
                    if (ratePlan != null)
                    {
                        ratePlan.SelectedRoomsCount = cartItems.Count().ToString(CultureInfo.InvariantCulture);
                        ratePlan.ShoppingCartLineItemId = cartItems.First().ShoppingCartLineItemId;
                        ViewSelectedRooms.Add(new KeyValuePair<Apartments, RatePlan>(apartment, ratePlan));
                    }
                }
            }
            ReloadSelectedRooms();
        }
        #endregion

        #region Filters
        /// <summary>
        /// Keeps the rooms that match at least one selected value of every filtered category.
        /// </summary>
        public void FilterApartmentList()
        {
            var apartments = BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.Apartments ?? new List<Apartments>();
            FilteredApartmentsList = apartments.Where(apartment => SelectedFilters.GroupBy(filter => filter.Key)
                .All(category => category.Any(filter => IsApartmentInFilter(apartment, filter.Key, filter.Value)))).ToList();
        }

        bool IsApartmentInFilter(Apartments apartment, FilterCategories category, string value)
        {
            switch (category)
            {
                case FilterCategories.RoomType:
                    return value == apartment.ApartmentName;
                case FilterCategories.RoomSize:
                    return value == apartment.RoomSize;
                case FilterCategories.RateType:
                    return apartment.RatePlan?.Any(rate => value == (rate.NonRefundable ? Language.NB_Filter_rate_type_nonRefundable : Language.NB_Filter_rate_type_Free_Cancellation)
                        || (value == Language.NB_Filter_rate_type_DALVIREN_member_rate && !IsNBOrNPRate(rate))) == true;
                default:
                    return true;
            }
        }
        #endregion
    }
}

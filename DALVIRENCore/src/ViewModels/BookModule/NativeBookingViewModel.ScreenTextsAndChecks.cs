using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.BookModule
{
    /// <summary>
    /// What the booking screens read and ask of the booking beyond the service calls: titles and
    /// counts, date checks, the destination search text, redemption and the card-bin promotion.
    /// </summary>
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        #region Search and dates
        /// <summary>
        /// Narrows the destinations of the search list to those whose name holds the text.
        /// </summary>
        public void SearchFilterTextChange(string FilterText)
        {
            var response = BookingSearchListResponse;
            if (response == null)
            {
                return;
            }
            Func<string, bool> matches = name => string.IsNullOrEmpty(FilterText) || (name ?? string.Empty).IndexOf(FilterText.Trim(), StringComparison.OrdinalIgnoreCase) >= 0;
            response.CountryList = response.MasterCountryList?.Where(item => matches(item.CountryName)).ToList();
            response.CityList = response.MasterCityList?.Where(item => matches(item.CityName)).ToList();
            response.PropertyList = response.MasterPropertyList?.Where(item => matches(item.PropertyName)).ToList();
        }

        /// <summary>
        /// A new destination drops the rooms, filters and property chosen for the last one.
        /// </summary>
        public void ClearSelectedData()
        {
            ApartmentInfoModel.ResetApartmentInfo();
            PropertyInfoModel.SelectedFilters.Clear();
            PropertyInfoModel.SelectedProperty = null;
        }

        /// <summary>
        /// Today and tomorrow are the dates a new search starts with.
        /// </summary>
        void SetDefaultDisplayDates()
        {
            foreach (var configuration in BookingSearchListResponse?.BookingConfiguration ?? new List<BookingConfiguration>())
            {
                configuration.CheckInDisplayDate = DateTime.Today.ToString("ddd, dd MMM", CultureInfo.InvariantCulture);
                configuration.CheckOutDisplayDate = DateTime.Today.AddDays(1).ToString("ddd, dd MMM", CultureInfo.InvariantCulture);
            }
        }

        public DateTime GetDateTimeTypeFromString(string Date)
        {
            return GetDateTimeFromString(Date);
        }

        public string GetSearchDestinationDisplayDate(string CheckIn, string CheckOut)
        {
            var checkIn = GetDateTimeFromString(CheckIn);
            var checkOut = GetDateTimeFromString(CheckOut);
            if (checkIn == DateTime.MinValue || checkOut == DateTime.MinValue)
            {
                return string.Empty;
            }
            return checkIn.ToString("ddd, dd MMM", CultureInfo.InvariantCulture) + " - " + checkOut.ToString("ddd, dd MMM", CultureInfo.InvariantCulture);
        }

        int SelectedNights(string CheckIn, string CheckOut)
        {
            return (GetDateTimeFromString(CheckOut).Date - GetDateTimeFromString(CheckIn).Date).Days;
        }

        /// <summary>
        /// Item1 is true when the dates cannot be booked: longer than the booking configuration
        /// allows or shorter than the selected property's minimum stay. No dates give no message.
        /// </summary>
        public Tuple<bool, string> SelectedDatesErrorMsg(string CheckIn, string CheckOut)
        {
            if (string.IsNullOrEmpty(CheckIn) || string.IsNullOrEmpty(CheckOut))
            {
                return new Tuple<bool, string>(false, string.Empty);
            }
            int nights = SelectedNights(CheckIn, CheckOut);
            var maxNights = BookingSearchListResponse?.BookingConfiguration?.FirstOrDefault()?.CheckOutDatePeriod.ToDouble() ?? 0;
            if (maxNights > 0 && nights > maxNights)
            {
                return new Tuple<bool, string>(true, string.Format(Language.NB_Calendar_nights_text, maxNights));
            }
            var minLengthOfStay = BookingSearchListResponse?.PropertyList?.FirstOrDefault(item => item.PropertyCode == SelectedPropertyCode)?.MinLengthOfStay;
            if (!string.IsNullOrEmpty(SelectedPropertyCode) && minLengthOfStay.ToDouble() > nights)
            {
                return new Tuple<bool, string>(true, string.Format(Language.NB_Property_Result_Minimum_stay_required_Error_msg, minLengthOfStay));
            }
            return new Tuple<bool, string>(false, string.Empty);
        }

        /// <summary>
        /// An offer books stays between its start and end dates, at one of its properties;
        /// Item1 is true when the property is not one of them.
        /// </summary>
        public Tuple<bool, string> SetCheckInOutDateFromOffers(string CheckIn, string CheckOut, string PropertyCode)
        {
            if (DalvirenOffer == null)
            {
                return SelectedDatesErrorMsg(CheckIn, CheckOut);
            }
            if (!string.IsNullOrEmpty(PropertyCode) && DalvirenOffer.ParticipatingProperties?.Any(item => item.PropertyCode == PropertyCode) == false)
            {
                return new Tuple<bool, string>(true, Language.NB_Search_Confirmation_Voucher_not_applicable_for_destination);
            }
            if (!string.IsNullOrEmpty(CheckIn) && !string.IsNullOrEmpty(CheckOut))
            {
                var offerStart = GetDateTimeFromString(DalvirenOffer.EventStartDate);
                var offerEnd = GetDateTimeFromString(DalvirenOffer.EventEndDate);
                if ((offerStart != DateTime.MinValue && GetDateTimeFromString(CheckIn).Date < offerStart.Date)
                    || (offerEnd != DateTime.MinValue && GetDateTimeFromString(CheckOut).Date > offerEnd.Date))
                {
                    return new Tuple<bool, string>(false, Language.NB_Property_Result_offer_cant_used_for_selected_stay_period_Error_msg);
                }
            }
            return SelectedDatesErrorMsg(CheckIn, CheckOut);
        }

        /// <summary>
        /// The minimum stay notice of a property the searched nights fall short of, else empty.
        /// </summary>
        public string CheckMinLengthOfStay(string MinLengthOfStay)
        {
            int nights = (CheckOutDate.Date - CheckInDate.Date).Days;
            return MinLengthOfStay.ToDouble() > nights ? string.Format(Language.NB_Property_Result_Minimum_stay_required_text, MinLengthOfStay) : string.Empty;
        }
        #endregion

        #region Titles
        public string GetDisplayPropertyListPageTitle()
        {
            return DisplayDestinationName;
        }

        public string GetDisplayAprtmentListPageTitle()
        {
            return PropertyInfoModel.SelectedProperty?.PropertyName ?? ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.PropertyName ?? DisplayDestinationName;
        }

        /// <summary>
        /// Dates, rooms and guests of the search, e.g. "Mon, 05 May - Wed, 07 May | 1 Room, 2 Adults".
        /// </summary>
        public string GetDisplayPropertyListPageSubTitle()
        {
            var rooms = SelectedNoOfRooms > 1 ? Language.NB_Property_Result_TopBar_Rooms : Language.NB_Property_Result_TopBar_Room;
            var adults = SelectedNoOfAdults > 1 ? Language.NB_Property_Result_TopBar_Adults : Language.NB_Property_Result_TopBar_Adult;
            var subTitle = GetSearchDestinationDisplayDate(CheckInDate.ToString(CultureInfo.InvariantCulture), CheckOutDate.ToString(CultureInfo.InvariantCulture))
                + " | " + Math.Max(SelectedNoOfRooms, 1) + " " + rooms + ", " + SelectedNoOfAdults + " " + adults;
            if (SelectedNoOfChildren > 0)
            {
                subTitle += ", " + SelectedNoOfChildren + " " + (SelectedNoOfChildren > 1 ? Language.NB_Property_Result_TopBar_Children : Language.NB_Property_Result_TopBar_Child);
            }
            return subTitle;
        }

        /// <summary>
        /// "n rooms found" without a destination type, "n properties found" with one.
        /// </summary>
        public string DisplaypopertyFoundWithCount(int Count, NativeBookingSearchDestination? DestinationType = null)
        {
            return string.Format(DestinationType == null ? Language.NB_Appartment_List_Result_Rooms_found_text : Language.NB_Property_Result_properties_found_text, Count);
        }

        public string GetConfirmationMsg()
        {
            return Language.NB_Sabre_Fail_please_do_not_attempt_to_rebook_description;
        }

        /// <summary>
        /// The data protection notice of the booking: the join-and-book text when joining.
        /// </summary>
        public string GetPdpaContent()
        {
            return PreferenceDataHelper.Instance.GetStringFor(ApartmentInfoModel.IsJoinAndBook ? "pdpajoinbookcontent" : "pdpamembercontent");
        }

        /// <summary>
        /// The room details list the featured amenities first, each under its display name.
        /// </summary>
        public void RerrangeApartmentAmenityList(Apartments SelectedApartment)
        {
            foreach (var amenity in SelectedApartment?.AmenityGroups?.Where(group => group.Amenities != null).SelectMany(group => group.Amenities) ?? Enumerable.Empty<Amenities>())
            {
                amenity.DisplayAmenityName = string.IsNullOrEmpty(amenity.Name) ? amenity.FeaturedAmenities : amenity.Name;
            }
            foreach (var amenity in SelectedApartment?.FeaturedAmeneties ?? new List<Amenities>())
            {
                amenity.Name = string.IsNullOrEmpty(amenity.Name) ? amenity.FeaturedAmenities : amenity.Name;
            }
        }
        /// <summary>
        /// What the property details, location, awards and announcements show: staff languages,
        /// accepted cards and featured facilities (empty when the property has none), the map and
        /// image paths on the site, and texts without their markup.
        /// </summary>
        void PreparePropertyDetails(BookingPropertyList Property)
        {
            Property.StaffLanguages = Property.StaffLanguages ?? new StaffLanguages();
            Property.StaffLanguages.DisplayStaffLanguages = string.Join(", ", Property.StaffLanguages.Languages ?? new List<string>());
            Property.SupportedCards = Property.SupportedCards ?? new SupportedCards { CardsList = new List<SupportedCardsList>() };
            Property.SupportedCards.CardsList?.ForEach(card => card.DisplaySupportedCards = string.Concat(DalvirenConfig.BaseLiveDomain, card.ImagePath));
            Property.ListOfAwards?.ForEach(award => award.DisplaySupportedCards = string.Concat(DalvirenConfig.BaseLiveDomain, award.ImagePath));
            Property.Facilities = Property.Facilities ?? new PropertyFacilities();
            Property.Facilities.FacilityGroup?.ForEach(group => group.DisplayFacilities = group.Facilities?.Where(facility => !string.IsNullOrEmpty(facility.Name)).ToList() ?? new List<FacilityGroupFacilities>());
            Property.Facilities.DisplayFeaturedFacilityGroup = Property.Facilities.FacilityGroup?.Take(1).ToList();
            if (Property.Location != null)
            {
                Property.Location.DisplayMapImage = string.IsNullOrEmpty(Property.Location.MapImage) ? null : string.Concat(DalvirenConfig.BaseLiveDomain, Property.Location.MapImage);
                foreach (var description in new[] { Property.Location.GettingToProperty, Property.Location.AirportTransfer, Property.Location.PublicTransport }.Where(item => item != null))
                {
                    description.DisplayDescription = description.Description;
                }
            }
            Property.Announcements?.ForEach(announcement =>
            {
                announcement.DisplayAnnouncementTitle = announcement.AnnouncementTitle?.RemoveHtmlTags();
                announcement.DisplayAnnouncementDescription = announcement.AnnouncementDescription?.RemoveHtmlTags();
            });
        }
        #endregion

        #region Redemption
        /// <summary>
        /// The points on the slider become the points of the booking, and the prices are
        /// distributed again with them.
        /// </summary>
        public async Task HandleReedemButton()
        {
            ReservationAmountredeemed = SliderAmountredeemed;
            ReservationPointsReedemed = SliderPointsReedemed;
            PaymentInfoModel.AmountRedeemedDisplay = GetAmountStringWithProprtyCurrency(ReservationAmountredeemed);
            PaymentInfoModel.AmountDueDisplay = GetAmountStringWithProprtyCurrency(CalculateAmountDue().ToString(CultureInfo.InvariantCulture));
            await PriceDistribution();
        }

        /// <summary>
        /// Closing the slider keeps the points the booking already had.
        /// </summary>
        public void HandleCloseButton()
        {
            SliderAmountredeemed = ReservationAmountredeemed;
            SliderPointsReedemed = ReservationPointsReedemed;
            PaymentInfoModel.AmountRedeemedDisplay = GetAmountStringWithProprtyCurrency(ReservationAmountredeemed);
            PaymentInfoModel.AmountDueDisplay = GetAmountStringWithProprtyCurrency(CalculateAmountDue().ToString(CultureInfo.InvariantCulture));
        }
        #endregion

        #region Card-bin promotion
        /// <summary>
        /// The card type the applied promotion code is limited to, if any.
        /// </summary>
        public CcbinsupportedCard PromoCodeAppliedAndCCbinSupported()
        {
            var card = IsPromoCodeApplied ? ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?.FirstOrDefault()?.CCbinsupportedCardList : null;
            return string.IsNullOrEmpty(card?.CardType) ? null : card;
        }

        /// <summary>
        /// Asks whether the promotion code takes the card; a card it does not take gets the
        /// promotion-not-applicable message.
        /// </summary>
        public async Task<NativeBookingPromotionCodeCCBinResponse> IsPromotionCodeValidForCCBin(string CardNumber)
        {
            try
            {
                var request = new NativeBookingPromotionCodeCCBinRequest();
                request.MemberId = User?.profile?.memberId ?? string.Empty;
                request.PromotionCode = SelectedPromotionCode;
                request.CardBin = (CardNumber ?? string.Empty).Replace(" ", string.Empty);
                request.CardBin = request.CardBin.Substring(0, Math.Min(6, request.CardBin.Length));
                request.Token = User?.token;
                var result = await Service.ValidatePromotionCodeForCCbin(request);
                var response = JsonConvert.DeserializeObject<NativeBookingPromotionCodeCCBinResponse>((result?.IsSuccess == true ? result.ResponseMessage : result?.ErrorMessage) ?? string.Empty, new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                });
                if (response != null && result.IsSuccess && !response.IsValid)
                {
                    response.ErrorCode = "CCBIN";
                    response.ErrorDescription = Language.NB_Payment_Method_promotion_code_not_applicable_msg;
                }
                return response;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", "IsPromotionCodeValidForCCBin" } });
                CommonUtility.ReportLog(ex, nameof(IsPromotionCodeValidForCCBin));
                return null;
            }
        }
        #endregion

        #region Modify reservation
        /// <summary>
        /// Changing a booking paid with a voucher that asks for a minimum spend: a new total below
        /// it is refused with a popup; otherwise the change goes on to payment.
        /// </summary>
        public ManageReservationVoucherPopUpResponse ShowPopUpOnModifyReservationClick()
        {
            var response = new ManageReservationVoucherPopUpResponse { NavigationScreen = NavigationScreen.PaymentScreen };
            if (ModifyReservation != null && ModifyReservation.MinSpendAmount > 0
                && PaymentInfoModel.TotalPropertyCurrencyAmountWithOutRedemption.ToDouble() < ModifyReservation.MinSpendAmount)
            {
                response.ShowPopup = true;
                response.PopupTitle = Language.NB_Minimum_Spend_error_popup_title;
                response.PopupMessage = Language.NB_Minimum_Spend_error_popup_desc;
                response.NavigationScreen = NavigationScreen.None;
            }
            else if (VoucherInfoModel.SelectedVoucher != null && ApartmentInfoModel.IsVoucherTaggedRoomsUnavailable)
            {
                response.ShowPopup = true;
                response.PopupTitle = Language.NB_Voucher_Applied_To_New_Booking_popup_title;
                response.PopupMessage = Language.NB_Voucher_Applied_To_New_Booking_popup_description;
            }
            return response;
        }
        #endregion
    }
}

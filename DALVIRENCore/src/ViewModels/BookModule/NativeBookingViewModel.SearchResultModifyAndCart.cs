/*
 * Loads live rates for the property list in batches of three, prepares the search state for
 * modifying an existing reservation, and adds rooms to or deletes them from the member's cart.
 * GetBookingSearchResult relies on PropertyInfoModel.BookingPropertyListResponse already holding
 * the property list: it copies each batch's rates onto those same entries and passes the whole
 * list to the caller's callback. InitializeModifyReserVationData first awaits
 * GetBookingSearchList, then copies the matching reservation's destination, dates, voucher, codes
 * and guest counts into the shared selection fields that the search request reads. AddToCart
 * stores the returned cart, room and rate plan on the view model for later steps.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        #region GetBookingSearchResult Method
        /// <summary> GetBookingSearchResult </summary>
        public async void GetBookingSearchResult(Action<List<BookingPropertyList>> PropertiesWithRateData)
        {
            // The method is async void, so callers cannot await it; results arrive only through
            // the callback, and every exception is caught and logged here.
            try
            {
                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    // Makes sure a response object exists before any batch reply replaces it.
                    if (PropertyInfoModel.BookingSearchResultResponse == null)
                        PropertyInfoModel.BookingSearchResultResponse = new BookingSearchResultResponse();

                    var request = new BookingSearchResultRequest();

                    // The loop splits the property codes into batches of fixedIteration; with no
                    // list the count is 0 and no request is sent.
                    int propertyListCount = PropertyInfoModel.BookingPropertyListResponse?.PropertyList != null ? PropertyInfoModel.BookingPropertyListResponse.PropertyList.Count() : 0;
                    int fixedIteration = 3;
                    // Ceiling division gives the number of batches, for example 7 properties / 3 =
                    // 2.33, rounded up to 3 batches of 3, 3 and 1 codes.
                    int outerIteration = (int)Math.Ceiling((decimal)propertyListCount / (decimal)fixedIteration);

                    {
                        // All fields except PropertyCode are filled once, and the same request
                        // object is reused for every batch.
                        request.MemberId = this.User?.profile?.memberId ?? string.Empty;
                        request.Language = this.UserLanguage ?? "ZH";
                        request.Token = this.User?.token;
                        request.CurrencyCode = this.UserCurrency ?? "CNY";
                        request.CheckinDate = this.CheckInDate.ToString("yyyy-MM-dd");
                        request.CheckoutDate = this.CheckOutDate.ToString("yyyy-MM-dd");
                        request.PropertyListing = true;
                        // Rooms and adults are clamped to at least 1 and children to at least 0,
                        // so unset or negative selections never reach the service.
                        request.NoOfRooms = this.SelectedNoOfRooms > 1 ? this.SelectedNoOfRooms : 1;
                        request.NoOfAdults = this.SelectedNoOfAdults > 1 ? this.SelectedNoOfAdults : 1;
                        request.NoOfChildren = this.SelectedNoOfChildren > 0 ? this.SelectedNoOfChildren : 0;
                        request.PromotionCode = this.SelectedPromotionCode ?? string.Empty;
                        request.CorporateCode = this.SelectedCorporateCode ?? string.Empty;
                        request.VoucherCode = this.SelectedVoucherCode ?? string.Empty;

                        // Offer bookings send the offer's channel and promotion code and fall back
                        // to the user's promotion code when the offer has none.
                        if (this.DalvirenOffer != null && this.NBJourneyType == NativeBookingJourneyType.BookingFromOffers)
                        {
                            request.OfferBooking = true;
                            request.DisplayToChannel = this.DalvirenOffer.DisplayToChannel;
                            request.PromotionCode = this.DalvirenOffer.PromotionCode ?? this.SelectedPromotionCode;
                        }

                        for (int i = 0; i < outerIteration; i++)
                        {
                            // Skip and Take select the batch by position, for example batch i = 1
                            // takes items 3 to 5; Distinct removes repeated codes within that
                            // batch only.
                            var batchPropertyCodes = PropertyInfoModel.BookingPropertyListResponse.PropertyList
                                                             .Skip(i * fixedIteration)
                                                             .Take(fixedIteration)
                                                             .Select(x => x.PropertyCode)
                                                             .Distinct()
                                                             .ToList();

                            request.PropertyCode = batchPropertyCodes;

                            DalvirenResult Response = await Service.GetBookingSearchResult(request);
                            if (Response != null && Response.IsSuccess)
                            {
                                // Each successful batch replaces the stored search result, so
                                // after the loop it holds only the last batch's reply.
                                PropertyInfoModel.BookingSearchResultResponse
                                = JsonConvert.DeserializeObject<BookingSearchResultResponse>(Response.ResponseMessage, new JsonSerializerSettings
                                {
                                    Error = this.HandleDeserializationError
                                });

                                if (PropertyInfoModel.BookingSearchResultResponse?.PropertyList != null)
                                {
                                    foreach (BookingPropertyList item in PropertyInfoModel.BookingSearchResultResponse?.PropertyList)
                                    {
                                        BookingPropertyListResponse BookingPropertyListResponse = PropertyInfoModel.BookingPropertyListResponse;
                                        // The Select lambda updates the matching entries in place,
                                        // and the trailing ToList forces that lazy query to run;
                                        // its result list itself is not kept.
                                        if (BookingPropertyListResponse != null) BookingPropertyListResponse.PropertyList.Where(Property => Property.PropertyCode == item.PropertyCode).Select(Property =>
                                        {

                                            // A rate counts as not bookable when any of the four
                                            // rate strings is exactly "0.00"; other zero formats
                                            // such as "0" do not match.
                                            Property.IsRateNegative = item.PerNightRate == "0.00" || item.TotalStayRate == "0.00" || item.PerNightRatePrefCurr == "0.00" || item.TotalStayRatePrefCurr == "0.00" ? true : false;
                                            // The no-rooms message takes priority unless a promo
                                            // code is applied; otherwise the message comes from
                                            // the code validity, the rate flag and the minimum
                                            // length of stay.
                                            Property.PropertyListErrorMsg = Property.IsNoRoomsAvailableForSelectedProperty && !IsPromoCodeApplied ? Property.DisplayNoRoomAvailableMsgForSelectedProperty : this.PropertyInfoModel.GetPropertyListErrorMsgs(item.IsCodeValid, Property.IsRateNegative, false,Property.MinLengthOfStay);
                                            if (Property.ExternalBooking)
                                            {
                                                Property.DisplayExternalLinkMsg = this.Language.NB_Property_Result_External_Site_text;
                                            }
                                            Property.PerNightRate = item.PerNightRate;
                                            Property.TotalStayRate = item.TotalStayRate;
                                            Property.PerNightRatePrefCurr = item.PerNightRatePrefCurr;
                                            Property.TotalStayRatePrefCurr = item.TotalStayRatePrefCurr;
                                            // Formatted amounts are shown only for valid rates;
                                            // flagged rates keep the raw string from the service.
                                            Property.DisplayPerNightRate = !Property.IsRateNegative ? this.GetAmountString(item.PerNightRate) : item.PerNightRate;
                                            Property.DisplayTotalStayRate = !Property.IsRateNegative ? this.GetAmountString(item.TotalStayRate) : item.TotalStayRate;
                                            Property.DisplayPerNightRatePrefCurr = !Property.IsRateNegative ? this.GetAmountString(item.PerNightRatePrefCurr) : item.PerNightRatePrefCurr;
                                            Property.DisplayTotalStayRatePrefCurr = !Property.IsRateNegative ? this.GetAmountString(item.TotalStayRatePrefCurr) : item.TotalStayRatePrefCurr;
                                            return Property;
                                        }).ToList();
                                    }
                                }
                                // The callback runs after every successful batch with the full
                                // list, so entries from later batches still show no rates until
                                // their batch returns.
                                PropertiesWithRateData?.Invoke(PropertyInfoModel.BookingPropertyListResponse.PropertyList);
                            }
                            else
                            {
                                // On failure the error body is parsed into the same response type
                                // and replaces the stored result.
                                PropertyInfoModel.BookingSearchResultResponse = JsonConvert.DeserializeObject<BookingSearchResultResponse>(Response.ErrorMessage, new JsonSerializerSettings
                                {
                                    Error = this.HandleDeserializationError
                                });
                            }
                        }
                    }
                    
                    // Set once the loop ends, whatever the outcome of each batch, and also when
                    // there were no properties to query.
                    IsRateDataAvailable = true;
                    request = null;
                }
            }
            catch (Exception ex)
            {
                this.CrashAnalytics(ex, new Dictionary<string, string>
                    {
                        { "Method Name", "GetBookingSearchResult" }
                    });
                ex.ReportLog("GetBookingSearchResult");
            }
        }
        #endregion

        #region InitializeModifyReserVationData Method
        /// <summary> InitializeModifyReserVationData </summary>
        public async Task<BookingSearchPropertyList> InitializeModifyReserVationData(CurrentReservation SelectedReservation, ManageReservationOutput managereservation)
        {
            // Stays null when no property matches, and is also what the catch block returns.
            BookingSearchPropertyList filteredPropertyResult = null;
            try
            {
                // Stored first because the journey checks further down read BookingJourney through
                // ModifyReservation.
                this.ModifyReservation = managereservation;

                // Loads the searchable property list that the reservation's property code is
                // looked up in.
                await GetBookingSearchList();

                if (this.BookingSearchListResponse?.PropertyList?.Count > 0)
                {
                    filteredPropertyResult = this.BookingSearchListResponse?.PropertyList.Find(x => x.PropertyCode == SelectedReservation.PropertyCode);

                    if (filteredPropertyResult != null)
                    {
                        // Marks the journey as a modification, so that later steps can tell it
                        // apart from other booking journeys.
                        this.NBJourneyType = NativeBookingJourneyType.BookingFromManageReservation;
                        this.SelectedDestionationInput = filteredPropertyResult.PropertyCode;
                        this.DisplayDestinationName = filteredPropertyResult.PropertyName;
                        this.PropertyInfoModel.SelectedDestinationType = NativeBookingSearchDestination.PropertyDestination;
                        this.PropertyInfoModel.SelectedDestinationIsExternal = filteredPropertyResult.ExternalBooking;
                        // Runs before the reservation's dates, voucher and codes are copied in
                        // below.
                        this.ResetDataOnDestinationChange();

                        this.CheckInDate = SelectedReservation.CheckInDateTime;
                        this.CheckOutDate = SelectedReservation.CheckOutDateTime;
                        this.SelectedVoucherCode = managereservation.VoucherCode;

                        if (!string.IsNullOrEmpty(this.SelectedVoucherCode))
                        {
                            // Revalidates the stored voucher code, then overwrites its amounts
                            // with those recorded on the reservation.
                            var redeemVoucher = await this.VoucherInfoModel.ValidateRedeemableVoucherAsync(this.SelectedVoucherCode);

                            this.VoucherInfoModel.SelectedVoucher = redeemVoucher;

                            // The "cash" check is case-sensitive, while the free-stay and package
                            // checks ignore case.
                            if (redeemVoucher.Category == "cash")
                            {
                                this.VoucherInfoModel.SelectedVoucher.DiscountedAmount = managereservation.VoucherRedemptionAmount;
                                this.VoucherInfoModel.SelectedVoucher.VoucherAmount = managereservation.VoucherRedemptionAmount;
                                this.VoucherInfoModel.SelectedVoucher.MinSpent = managereservation.MinSpendAmount;
                            }
                            else if (redeemVoucher.Category.Equals("free-stay", StringComparison.OrdinalIgnoreCase) || redeemVoucher.Category.Equals("package", StringComparison.OrdinalIgnoreCase))
                            {
                                // Free-stay and package vouchers put the redeemed amount on the
                                // payment model as an invariant-culture string instead of on the
                                // voucher.
                                this.PaymentInfoModel.TotalVoucherPropertyCurrencyAmount = managereservation.VoucherRedemptionAmount.ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                this.VoucherInfoModel.SelectedVoucher.DiscountedAmount = managereservation.VoucherRedemptionAmount;
                                this.VoucherInfoModel.SelectedVoucher.VoucherAmount = managereservation.VoucherRedemptionAmount;
                                this.VoucherInfoModel.SelectedVoucher.MinSpent = managereservation.MinSpendAmount;
                            }
                        }

                            // Promo and offer journeys restore the saved code as a promotion code,
                            // while corp and staff journeys restore it as a corporate code; an
                            // empty code leaves the current selection unchanged.
                            if (managereservation.BookingJourney?.ToLower().Equals("promo") == true)
                        {
                            if (!string.IsNullOrEmpty(managereservation?.PromoCode))
                            {
                                this.SelectedPromotionCode = managereservation.PromoCode;
                            }
                        }

                        if (managereservation.BookingJourney?.ToLower().Equals("corp") == true)
                        {
                            if (!string.IsNullOrEmpty(managereservation?.PromoCode))
                            {
                                this.SelectedCorporateCode = managereservation.PromoCode;
                            }
                        }

                        if (managereservation.BookingJourney?.ToLower().Equals("staff") == true)
                        {
                            if (!string.IsNullOrEmpty(managereservation?.PromoCode))
                            {
                                this.SelectedCorporateCode = managereservation.PromoCode;
                            }
                        }

                        if (this.ModifyReservation.BookingJourney?.ToLower().Equals("offer") ?? false)
                        {
                            if (!string.IsNullOrEmpty(managereservation?.PromoCode))
                            {
                                this.SelectedPromotionCode = managereservation.PromoCode;
                            }
                        }

                        // Always resets to one room for a modification.
                        this.SelectedNoOfRooms = 1; /*Since currently we are allowing to book 1 room.*/
                        // Missing guest counts default to 2 adults and 0 children; a non-numeric
                        // count throws, and the catch block then returns the property already
                        // found with the remaining fields unset.
                        this.SelectedNoOfAdults = !string.IsNullOrEmpty(managereservation.NoOfAdults) ? Convert.ToInt32(managereservation.NoOfAdults) : 2;
                        this.SelectedNoOfChildren = !string.IsNullOrEmpty(managereservation.NoOfChildren) ? Convert.ToInt32(managereservation.NoOfChildren) : 0;
                    }
                }
                // Runs whether or not a matching property was found.
                this.ApartmentInfoModel.SetMaxNoOfApartment();
                return filteredPropertyResult;
            }
            catch (Exception ex)
            {
                this.CrashAnalytics(ex, new Dictionary<string, string>
                    {
                        { "Method Name", "InitializeModifyReserVationData" }
                    });
                ex.ReportLog("InitializeModifyReserVationData");
                return filteredPropertyResult;
            }
        }
        #endregion

        #region AddToCart / DeleteFromCart Method
        /// <summary> AddToCart / DeleteFromCart </summary>
        public async Task<bool> AddToCart(Apartments SelectedRoom, RatePlan SelectedRatePlan, NativeBookingCartAction Action, bool DeleteAll = false)
        {
            // Returns true only when the cart returned by the service contains a group whose
            // check-in date matches the selected room's check-in date; every other path returns
            // false.
            try
            {
                DalvirenResult Response = null;
                // When offline nothing is sent, IsBusy is not changed, and the method returns
                // false.
                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    this.IsBusy = true;
                    bool isRoomExistInCartForSelectedDate = false;
                    // The same request serves both actions; Action chooses between "Add" and
                    // "Delete", and DeleteAll is passed through to the service unchanged.
                    CartRequest cartRequest = new CartRequest
                    {
                        DeleteAll = DeleteAll,
                        MemberID = this.Member.id,
                        Operation = new CartOperation
                        {
                            Action = Action == NativeBookingCartAction.Add ? "Add" : "Delete",
                            CheckinDate = SelectedRoom.CheckinDate.ToString("yyyy-MM-dd"),
                            CheckoutDate = SelectedRoom.CheckoutDate.ToString("yyyy-MM-dd"),
                            PropertyCode = SelectedRoom.PropertyCode,
                            RatePlanCode = SelectedRatePlan == null ? string.Empty : SelectedRatePlan.RatePlanCode,
                            RoomNo = SelectedRoom.RoomNo,
                            AdjustRequest = !this.IsModifyJourney ? false : true,
                            ReservationId = !this.IsModifyJourney ? string.Empty : this.SelectedModifyReservation?.reservationId
                        }
                    };

                    Response = await this.Service.SaveOrFetchCart(cartRequest);

                    if (Response != null && Response.IsSuccess)
                    {
                        CartItemsOutput cartItemsOutputResponse = JsonConvert.DeserializeObject<CartItemsOutput>(Response.ResponseMessage);

                        // Dates are compared as yyyy-MM-dd strings, so the cart group's
                        // CheckinDate must use that exact format to match; a cart without groups
                        // counts as no match.
                        isRoomExistInCartForSelectedDate = cartItemsOutputResponse.CartGroup == null ? false :
                                cartItemsOutputResponse.CartGroup.Where(cartItem => cartItem.CheckinDate.Equals(SelectedRoom.CheckinDate.ToString("yyyy-MM-dd"))).ToList().Count > 0;

                        // The service's returned cart replaces the stored cart, and the room and
                        // rate plan from this call become the current selection.
                        this.Cart = cartItemsOutputResponse;
                        this.SelectedRoom = SelectedRoom;
                        this.SelectedRatePlan = SelectedRatePlan;
                        this.IsBusy = false;
                        return isRoomExistInCartForSelectedDate;
                    }
                    else
                    {
                        // A failed response clears the busy flag and returns false without
                        // changing the stored cart or the current selection.
                        this.IsBusy = false;
                        var errorBody = JsonConvert.DeserializeObject<ErrorOutput>(Response.ErrorMessage);
                        return false;
                    }

                }

                return false;
                
            }
            catch (Exception ex)
            {
                this.CrashAnalytics(ex, new Dictionary<string, string>
                    {
                        { "Method Name", "AddToCart/DeleteFromCart" }
                    });
                ex.ReportLog("AddToCart/DeleteFromCart");
                return false;
            }
        }
        #endregion
    }
}

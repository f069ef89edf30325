/*
 * Asynchronous booking calls from search to reservation. They cover search lists and results,
 * cached city, country and property filters, property lists, and initiating, modifying and
 * confirming reservations. They also cover add-ons, price distribution, carts, code-prefix and
 * promotion checks, occupancy breakdowns and personal data protection. Each call returns a
 * DalvirenResult, except the synchronous CreateMessageIdForModifyAndInitiate, which returns a
 * string. Most take one request object and a retry count defaulting to 0. Only
 * GetGlobalPropertyConfigurations, GetMemberCreditCards and GetPropertySupportedCards take a
 * separate token.
 */
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using System.Threading.Tasks;

namespace DALVIREN.Core.Services.BookingService
{
    public interface IBookingService
    {
        Task<DalvirenResult> GetBookingSearchList(BookingSearchListRequest input, int retry = 0);
        Task<DalvirenResult> GetBookingSearchResult(BookingSearchResultRequest input, int retry = 0);
        /// <summary>
        /// The three cache filters share one shape and differ only in their request type.
        /// </summary>
        Task<DalvirenResult> FilterCityCache(BookingFilterCityRequest input, int retry = 0);
        Task<DalvirenResult> FilterCountryCache(BookingFilterCountryRequest input, int retry = 0);
        Task<DalvirenResult> FilterPropertyCache(BookingFilterPropertyRequest input, int retry = 0);
        Task<DalvirenResult> BookingPropertyList(BookingPropertyListRequest input, int retry = 0);
        Task<DalvirenResult> NativeBookingInitiateReservation(InitiateReservationRequest input, int retry = 0);
        Task<DalvirenResult> NativeBookingModifyReservation(ModifyReservationInputRequest input, int retry = 0);
        Task<DalvirenResult> NativeBookingConfirmReservation(NativeBookingConfirmReservationRequest input, int retry = 0);
        Task<DalvirenResult> GetNativeBookingAddOns(NativeBookingAddOnsRequest input, int retry = 0);
        Task<DalvirenResult> PriceDistribution(NativeBookingPriceDistributionRequest input, int retry = 0);
        Task<DalvirenResult> NativeBookingCart(NativeBookingBookingCartRequest input, int retry = 0);
        Task<DalvirenResult> CheckCodePrefix(NativeBookingCheckCodePrefixRequest input, int retry = 0);

        /// <summary>
        /// These voucher methods, with the card and property-configuration calls below, repeat the
        /// matching IAccountService methods with the same parameter types.
        /// </summary>
        Task<DalvirenResult> ListVouchersAynsc(ListRedeemableVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> ValidateVouchersAynsc(ValidateVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> LinkVouchersAynsc(LinkVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetVoucherDetailsAsync(VoucherDetailRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetGlobalPropertyConfigurations(PropertyConfigInput propertyConfigInput, string token, int retry = 0);

        Task<DalvirenResult> GetMemberCreditCards(CreditCardInput creditCardInput, string token, int retry = 0);

        Task<DalvirenResult> GetPropertySupportedCards(PropertySupportedCardInput propertyCardInput, string token, int retry = 0);

        Task<DalvirenResult> ValidatePromotionCodeForCCbin(NativeBookingPromotionCodeCCBinRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetModifiedBookingDetails(ModifiedBookingDetailsInput requestObject, int retry = 0);

        Task<DalvirenResult> PersonalDataProtection(NativeBookingPersonalDataProtectionRequest input, int retry = 0);

        /// <summary>
        /// This is the only member with neither a Task nor arguments, and it returns the id as a
        /// plain string.
        /// </summary>
        string CreateMessageIdForModifyAndInitiate();

        Task<DalvirenResult> GetRoomOccupancySummaryBreakDown(BookingRoomOccupancySummaryBreakDownRequest input, int retry = 0);
        Task<DalvirenResult> MobileGetBookingSearchDataAPI(MobileGetBookingSearchDataRequest input, int retry = 0);
        Task<DalvirenResult> GetAddOnQualifierPriceAPI(BookingAddOnQualifierPriceRequest input, int retry = 0);
        Task<DalvirenResult> SaveOrFetchCart(CartRequest input, int retry = 0);
    }
}

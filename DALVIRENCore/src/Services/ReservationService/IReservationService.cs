/*
 * Declares the asynchronous calls for reservation lists, check-in registration, charges and
 * payment, saved cards, room service and defect requests, guest chat tickets, mobile key logs and
 * login. Most calls take one input object, a token string and a retry count. The retry count
 * defaults to 0, so callers may leave it out. From JoinConversation on, no call has a retry
 * parameter, and DoLogin, GetPlannedMessageAsync and LogWebViewCalls take no token at all. Many
 * parameters are plain strings, so only their position keeps them in order, not their types.
 */
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using System.Threading.Tasks;

namespace DALVIREN.Core.Services.ReservationService
{
    /// <summary>
    /// Contract for reservation, payment card, service request, guest chat and mobile key calls.
    /// Every method resolves to a DalvirenResult rather than a typed value, so callers must inspect
    /// that result for success or failure.
    /// </summary>
    public interface IReservationService
    {
        /// <summary>
        /// The three reservation list calls differ only in their input type.
        /// </summary>
        Task<DalvirenResult> GetReservation(ReservationsInput reservationInput, string token, int retry = 0);
        Task<DalvirenResult> GetPastReservation(PastReservationInput pastInput, string token, int retry = 0);
        Task<DalvirenResult> GetCancelledReservation(CancelledReservationsInput cancelledInput, string token, int retry = 0);
        /// <summary>
        /// Saved card calls: the list comes first, then add, remove and update, each with its own
        /// input type.
        /// </summary>
        Task<DalvirenResult> GetMemberCreditCards(CreditCardInput creditCardInput, string token, int retry = 0);
        Task<DalvirenResult> GetRegistrationForm(RegisterFormInput registerFormInput, string token, int retry = 0);
        Task<DalvirenResult> SubmitRegistrationForm(SubmitRegisterFormInput submitRegisterFormInput, string token, int retry = 0);
        Task<DalvirenResult> GetReservationCharges(ReservationChargesInput reservationChargesInput, string token, int retry = 0);
        Task<DalvirenResult> GetPaymentUrl(PaymentUrlInput paymentUrlInput, string token, int retry = 0);
        Task<DalvirenResult> GetTransactionStatus(TransactionStatusInput transactionStatusInput, string token, int retry = 0);
        Task<DalvirenResult> SaveCheckedInStatus(SaveCheckedInStatusRequest saveCheckedInStatusRequest, string token, int retry = 0);
        Task<DalvirenResult> GetAddCreditCardUrl(AddCreditCardUrlInput addCreditCardUrlInput, string token, int retry = 0);
        Task<DalvirenResult> AddMemberCreditCard(AddMemberCardInput addMemberCardInput, string token, int retry = 0);
        Task<DalvirenResult> RemoveMemberCreditCard(RemoveCardInput removeMemberCardInput, string token, int retry = 0);
        Task<DalvirenResult> UpdateMemberCreditCard(UpdateCreditCardInput updateMemberCardInput, string token, int retry = 0);
        Task<DalvirenResult> GetRoomServices(ServicesInput servicesInput, string token, int retry = 0);
        Task<DalvirenResult> GetRoomDefectServices(DefectServicesInput servicesInput, string token, int retry = 0);
        Task<DalvirenResult> GetRequestStatusByRoom(RequestStatusInput requestStatusInput, string token, int retry = 0);
        Task<DalvirenResult> SubmitServiceRequest(SubmitRequestInput submitRequestInput, string token, int retry = 0);
        Task<DalvirenResult> GetPropertyConfigurations(PropertyConfigInput propertyConfigInput, string token, int retry = 0);
        Task<DalvirenResult> SubmitCheckOutRequest(CheckOutInput checkOutInput, string token, int retry = 0);
        Task<DalvirenResult> GetManageReservationDetails(ModifyReservationInput modifyinput, string token, int retry = 0);
        Task<DalvirenResult> DoCancelReservation(NativeBookingCancelReservationInput cancelreservationinput, string token, int retry = 0);
        Task<DalvirenResult> AddAirportTransfer(NativeBookingAirportTransferInput airporttransferinput, string token, int retry = 0);
        /// <summary>
        /// Takes credentials instead of a token, so it can be called before any token exists.
        /// </summary>
        Task<DalvirenResult> DoLogin(string username,string password, int retry = 0);

        //LifyService
        Task<DalvirenResult> GetCategoryListForServiceReqeust(string propertyId, string token, int retry = 0);
        /// <summary>
        /// The bool isGeneral comes after the token, so positional calls must pass it third.
        /// </summary>
        Task<DalvirenResult> GetMobileTopics(string propertyId, string token, bool isGeneral, int retry = 0);        
        /// <summary>
        /// The token is the third of four strings and comes before resId. A swapped string argument
        /// still compiles, so check the order. The page index is passed as a string.
        /// </summary>
        Task<DalvirenResult> GetTicketsByGuestId(string ticketStatus, string pageIndex, string token, string resId, int retry = 0);
        Task<DalvirenResult> PostInitConversation(string ticketId, string token, int retry = 0);
        Task<DalvirenResult> GetIsMaxTicket(string propertyId, string roomNumber, string token, int retry = 0);
        Task<DalvirenResult> GetCheckedInRoomNumber(string propertyId, string token, int retry = 0);
        Task<DalvirenResult> GetListOfGuestInRoom(string reseId, string token, int retry = 0);
        Task<DalvirenResult> PostNewTicket(EnNewTicketRequest requestObject, string token, int retry = 0);
        Task<DalvirenResult> GetCheckAllUnreadMessages(string propertyId, string userId, string token, int retry = 0);
        Task<DalvirenResult> GetOfflineUser(string serviceRequestId, string token, int retry = 0);
        /// <summary>
        /// pageIndex and limit are strings, not numbers, and the token comes fifth, after
        /// messageId.
        /// </summary>
        Task<DalvirenResult> GetMessages(string serviceRequestId, string pageIndex, string limit, string messageId, string token, int retry = 0);
        Task<DalvirenResult> PostSendNotification(EnSendNotificationRequest request, string token, int retry = 0);
        Task<DalvirenResult> GetForUnreadMessage(string token, int retry = 0);

        //MobleKeys
        Task<DalvirenResult> JoinConversation(string propertyId, string serviceRequestId, string userId, string userName, string fullName, string token);

        /// <summary>
        /// The token comes first here, unlike the retry-taking calls where it follows the input,
        /// and there is no retry count.
        /// </summary>
        Task<DalvirenResult> LogMobileKeyDataAsync(string token, string messageId, string memberId, string logs);

        /// <summary>
        /// Takes only the request object: no token and no retry count.
        /// </summary>
        Task<DalvirenResult> GetPlannedMessageAsync(PlannedMessageRequest requestObject);

        /// <summary>
        /// Takes a UserInfo in place of a token string.
        /// </summary>
        Task<DalvirenResult> LogWebViewCalls(UserInfo user, string logs, string messageId);
        /// <summary>
        /// Takes two strings, token then memberId, with no retry count.
        /// </summary>
        Task<DalvirenResult> GetReservationPropertiesAsync(string token, string memberId);
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Services.NetworkManager;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DALVIREN.Core.Services.ReservationService
{
	/// <summary>
	/// Keeps no per-user state: the token comes in with each call or, after a refresh, is read from
	/// AppSingletonHelper.Current.User.token.
	/// </summary>
	public class ReservationService : BaseService.BaseService, IReservationService
	{
        #region Properties
        /// <summary>
        /// Page size sent as "limit" by GetMessages, so every page request asks for 50 messages
        /// whatever the caller passes in.
        /// </summary>
        private const int NUMBER_MESSAGE_PER_PAGE = 50;
        #region Constants


        #region Messaging
        /// <summary>
        /// Messaging and ticket paths, each appended to APIManager.ODXBASEURL. They are instance
        /// fields rather than constants, but nothing in this class reassigns them.
        /// </summary>
        private string OBMENEX_LOGIN = "obmenex/obmenex-login";
        private string GET_CATEGORY_LIST = "obmenex/get-list-category";
        private string GET_MOBILE_TOPIC_LIST = "obmenex/get-mobile-topics";
        private string GET_TICKETS_BY_GUEST_ID = "obmenex/get-tickets-by-guestId";
        private string POST_INIT_CONVERSATION = "obmenex/init-conversation";
        private string GET_IS_MAX_TICKET = "obmenex/is-max-tickets";
        private string GET_CHECKED_IN_ROOM_NO = "obmenex/checked-in-room-number";
        private string GET_LIST_OF_ROOM_GEUST = "obmenex/list-of-room-guest";
        private string POST_NEW_TICKET = "obmenex/guest-submit-new-ticket";
        private string POST_SEND_NOTIFICATION = "obmenex/message-send-notification";
        /// <summary>
        /// Join, check-all and offline-user paths sit under "lyfchat/", not "obmenex/".
        /// </summary>
        private string api_messages_join = "lyfchat/messages/join";

        /// <summary>
        /// Posted with a property id and user id by GetCheckAllUnreadMessages.
        /// </summary>
        private string POST_CHECK_UNREAD_MSG = "lyfchat/messages/checkall";

        /// <summary>
        /// GetMessages appends "/" and a service request id to this path, so the id travels in the
        /// URL rather than in the data dictionary.
        /// </summary>
        private string GET_AL_MESSAGES = "lyfchat/messages";

        /// <summary>
        /// Like GET_AL_MESSAGES, this path gets "/{serviceRequestId}" appended by GetOfflineUser.
        /// </summary>
        private string GET_OFFLINE_USERS = "lyfchat/messages/useroffline";

        /// <summary>
        /// Posted with a null body by GetForUnreadMessage, so the token alone identifies what is
        /// checked.
        /// </summary>
        private string POST_UNREAD_MESSAGE_STATUS = "lyfchat/check-message-unread";

        /// <summary>
        /// Shared by LogMobileKeyDataAsync and LogWebViewCalls; both post a JWT signed with a null
        /// token.
        /// </summary>
        private string LOGGER_MOBILE_KEY = "logs";
        #endregion
        /// <summary>
        /// These two paths have no "obmenex/" or "lyfchat/" prefix, so they resolve directly under
        /// the base URL; they are used by GetPlannedMessageAsync and GetReservationPropertiesAsync.
        /// </summary>
        private string GET_PLANNED_MESSAGES = "getplannedmessages";
        private string GET_RESERVATION_PROPERTIES = "getasrcache";
        #endregion

        #endregion
        #region Constructor
        /// <summary>
        /// No setup is needed, since every request reads the base URL, token and user from its
        /// arguments or from shared singletons at call time.
        /// </summary>
        public ReservationService()
		{
		}

        /// <summary>
        /// Fetches cancelled reservations through the signed-post pattern. The recursive call
        /// overwrites messageId on the same input object, so every retry is sent with a new id and
        /// a newly signed JWT.
        /// </summary>
        public async Task<DalvirenResult> GetCancelledReservation(CancelledReservationsInput cancelledInput, string token, int retry = 0)
        {
            // The id has to be set before serializing, because it becomes part of the body that
            // the JWT is computed over.
            cancelledInput.messageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(cancelledInput);

            // The token is derived from the exact serialized body, so bodyJsonString must not
            // change after this line or the signature would no longer match what is sent.
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            // The JWT is passed twice: once inside the headers dictionary and once as its own
            // argument read back from that dictionary.
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getcancelledreservations", cancelledInput.messageId, headers["JWT"]);

            // The null check comes first so a missing result is returned as is instead of being
            // inspected; only an unauthorized result that NeedRetry accepts for the current count
            // triggers a refresh.
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry++;
                // The string names the endpoint to the refresh call. The forced refresh has to
                // finish before the retry, because the retry reads the new token from
                // AppSingletonHelper.
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getcancelledreservations");
                // The retry deliberately ignores the token parameter and uses the stored user's
                // token, which the refresh has just replaced. The incremented count is what
                // NeedRetry checks next time, so the recursion ends once it declines.
                result = await GetCancelledReservation(cancelledInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Same signed-post-and-retry flow as GetCancelledReservation, posted to
        /// "getpastreservations"; the JWT helper receives "GetPastReservation" as its third
        /// argument instead of "1".
        /// </summary>
        public async Task<DalvirenResult> GetPastReservation(PastReservationInput pastInput, string token , int retry = 0 )
        {
            pastInput.messageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(pastInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "GetPastReservation"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getpastreservations", pastInput.messageId, headers["JWT"]);

            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getpastreservations");
                result = await GetPastReservation(pastInput, AppSingletonHelper.Current.User.token,  retry);
            }

            return result;
        }

        /// <summary>
        /// Posts to "getmemberreservations" and, unlike the past and cancelled variants, logs the
        /// 401 before refreshing. GetReservationById and GetReservationByName use the same endpoint
        /// but never retry.
        /// </summary>
        public async Task<DalvirenResult> GetReservation(ReservationsInput reservationInput, string token, int retry = 0)
        {
            reservationInput.messageId = CreateRandomString();            
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(reservationInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "GetReservation"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getmemberreservations", reservationInput.messageId, headers["JWT"]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                // printToConsole is false, so the 401 note goes to the logger only.
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getmemberreservations");
                result = await GetReservation(reservationInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Single attempt against "getmemberreservations" with no retry parameter: an unauthorized
        /// result goes straight back to the caller, who must refresh and call again if needed.
        /// </summary>
        public async Task<DalvirenResult> GetReservationById(ReservationByIdInput reservationInput, string token)
        {
            reservationInput.messageId = CreateRandomString();           
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(reservationInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "GetReservation"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getmemberreservations", reservationInput.messageId, headers["JWT"]);

            return result;
        }

        /// <summary>
        /// Like GetReservationById, a single unretried attempt against "getmemberreservations". The
        /// input's id property is MessageId here, so the serialized field name follows this input
        /// type rather than the lowercase messageId of the other reservation inputs.
        /// </summary>
        public async Task<DalvirenResult> GetReservationByName(ReservationByNameInput reservationInput, string token) {
            reservationInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(reservationInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "GetReservation"));
            DalvirenResult result = await PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getmemberreservations", reservationInput.MessageId, headers["JWT"]);            

            return result;
        }

        /// <summary>
        /// Retrieves the member's stored cards from "getmembercard". Unlike the reservation calls,
        /// the result is used without a null check before IsUnauthorized is read.
        /// </summary>
        public async Task<DalvirenResult> GetMemberCreditCards(CreditCardInput creditCardInput, string token, int retry = 0)
        {
            creditCardInput.MessageId = CreateRandomString();            
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(creditCardInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getmembercard", creditCardInput.MessageId, headers["JWT"]);
        
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getmembercard");
                result = await GetMemberCreditCards(creditCardInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Loads the registration form from "getregistrationform". retry has no default here, so
        /// callers must pass the starting count explicitly, while the sibling methods default it to
        /// 0.
        /// </summary>
        public async Task<DalvirenResult> GetRegistrationForm(RegisterFormInput registerFormInput, string token, int retry)
        {
            registerFormInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(registerFormInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getregistrationform", registerFormInput.MessageId, headers["JWT"]);


            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getregistrationform");
                result = await GetRegistrationForm(registerFormInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Posts the completed registration form to "submitregistrationform". On a retry the whole
        /// form is serialized again with a new MessageId, so the server sees two distinct
        /// submissions if the first one had in fact been processed.
        /// </summary>
        public async Task<DalvirenResult> SubmitRegistrationForm(SubmitRegisterFormInput submitRegisterFormInput, string token, int retry = 0)
        {
            submitRegisterFormInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(submitRegisterFormInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "submitregistrationform", submitRegisterFormInput.MessageId, headers["JWT"]);

            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "submitregistrationform");
                result = await SubmitRegistrationForm(submitRegisterFormInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Fetches the charges for a reservation from "getreservationcharges" using the same sign,
        /// post and refresh-then-recurse sequence.
        /// </summary>
        public async Task<DalvirenResult> GetReservationCharges(ReservationChargesInput reservationChargesInput, string token, int retry = 0)
        {
            reservationChargesInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(reservationChargesInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getreservationcharges", reservationChargesInput.MessageId, headers["JWT"]);
          
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getreservationcharges");
                result = await GetReservationCharges(reservationChargesInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }        

        /// <summary>
        /// Asks "generatepaymenturl" for a payment URL; the URL itself comes back inside the
        /// returned DalvirenResult and is not read here.
        /// </summary>
        public async Task<DalvirenResult> GetPaymentUrl(PaymentUrlInput paymentUrlInput, string token, int retry = 0)
        {
            paymentUrlInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(paymentUrlInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "generatepaymenturl", paymentUrlInput.MessageId, headers["JWT"]);

         
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "generatepaymenturl");
                result = await GetPaymentUrl(paymentUrlInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Posts to "processtransaction" and returns the server's answer as the transaction status.
        /// A retry resubmits the same input with a fresh MessageId.
        /// </summary>
        public async Task<DalvirenResult> GetTransactionStatus(TransactionStatusInput transactionStatusInput, string token, int retry = 0)
        {
            transactionStatusInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(transactionStatusInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "processtransaction", transactionStatusInput.MessageId, headers["JWT"]);
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "processtransaction");
                result = await GetTransactionStatus(transactionStatusInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }


        /// <summary>
        /// Records the checked-in status at "savecheckedinstatus"; the label it hands to the token
        /// refresh is "processtransaction", not the name of its own endpoint.
        /// </summary>
        public async Task<DalvirenResult> SaveCheckedInStatus(SaveCheckedInStatusRequest saveCheckedInStatusRequest, string token, int retry = 0)
        {
            saveCheckedInStatusRequest.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(saveCheckedInStatusRequest);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "savecheckedinstatus", saveCheckedInStatusRequest.MessageId, headers["JWT"]);
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "processtransaction");
                result = await SaveCheckedInStatus(saveCheckedInStatusRequest, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }


        /// <summary>
        /// Requests a card tokenization URL from "generatetokenizationurl", which
        /// GetAddCreditCardUrl returns to the caller inside the DalvirenResult.
        /// </summary>
        public async Task<DalvirenResult> GetAddCreditCardUrl(AddCreditCardUrlInput addCreditCardUrlInput, string token, int retry = 0)
        {
            addCreditCardUrlInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(addCreditCardUrlInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "generatetokenizationurl", addCreditCardUrlInput.MessageId, headers["JWT"]);
        
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "generatetokenizationurl");
                result = await GetAddCreditCardUrl(addCreditCardUrlInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Adds a card to the member's profile via "addmembercard", using the same retry flow as
        /// the other card methods.
        /// </summary>
        public async Task<DalvirenResult> AddMemberCreditCard(AddMemberCardInput addMemberCardInput, string token, int retry = 0)
        {
            addMemberCardInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(addMemberCardInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "addmembercard", addMemberCardInput.MessageId, headers["JWT"]);
       
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "addmembercard");
                result = await AddMemberCreditCard(addMemberCardInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Removes a member card via "removemembercard"; what identifies the card is whatever
        /// RemoveCardInput serializes.
        /// </summary>
        public async Task<DalvirenResult> RemoveMemberCreditCard(RemoveCardInput removeCardInput, string token, int retry = 0)
        {
            removeCardInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(removeCardInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "removemembercard", removeCardInput.MessageId, headers["JWT"]);
        
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "removemembercard");
                result = await RemoveMemberCreditCard(removeCardInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Updates an existing member card via "updatemembercard", following the card methods'
        /// sign, post and refresh pattern.
        /// </summary>
        public async Task<DalvirenResult> UpdateMemberCreditCard(UpdateCreditCardInput updateMemberCardInput, string token, int retry = 0)
        {
            updateMemberCardInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(updateMemberCardInput);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "updatemembercard", updateMemberCardInput.MessageId, headers["JWT"]);
       
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "updatemembercard");
                result = await UpdateMemberCreditCard(updateMemberCardInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }


        /// <summary>
        /// Loads the service request options from "getservicerequestinfo".
        /// </summary>
        public async Task<DalvirenResult> GetRoomServices(ServicesInput servicesInput, string token, int retry = 0)
        {
            servicesInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(servicesInput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getservicerequestinfo", servicesInput.MessageId, headers["JWT"]);          
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getservicerequestinfo");
                result = await GetRoomServices(servicesInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Asks "getrequeststatusbyroom" for the status of a room's requests; the room is
        /// identified only through the fields of RequestStatusInput.
        /// </summary>
        public async Task<DalvirenResult> GetRequestStatusByRoom(RequestStatusInput requestStatusInput, string token, int retry = 0)
        {
            requestStatusInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(requestStatusInput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getrequeststatusbyroom", requestStatusInput.MessageId, headers["JWT"]);          
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getrequeststatusbyroom");
                result = await GetRequestStatusByRoom(requestStatusInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Registers a new service request at "registerrequest". As with the other submissions, an
        /// unauthorized first attempt leads to a second post with a new MessageId.
        /// </summary>
        public async Task<DalvirenResult> SubmitServiceRequest(SubmitRequestInput submitRequestInput, string token, int retry = 0)
        {
            submitRequestInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(submitRequestInput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "registerrequest", submitRequestInput.MessageId, headers["JWT"]);         
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "registerrequest");
                result = await SubmitServiceRequest(submitRequestInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }
        #region Check Out
        /// <summary>
        /// Reads property settings from "getpropertyinfo"; it sits in the check-out region
        /// alongside the check-out and defect calls.
        /// </summary>
        public async Task<DalvirenResult> GetPropertyConfigurations(PropertyConfigInput propertyConfigInput, string token, int retry = 0)
        {
            propertyConfigInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(propertyConfigInput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getpropertyinfo", propertyConfigInput.MessageId, headers["JWT"]);

            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getpropertyinfo");
                result = await GetPropertyConfigurations(propertyConfigInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }
        /// <summary>
        /// Submits check-out to "reservationcheckout", refreshing the token and recursing once
        /// NeedRetry allows it after a 401.
        /// </summary>
        public async Task<DalvirenResult> SubmitCheckOutRequest(CheckOutInput checkOutInput, string token, int retry = 0)
        {
            checkOutInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(checkOutInput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "reservationcheckout", checkOutInput.MessageId, headers["JWT"]);
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "reservationcheckout");
                result = await SubmitCheckOutRequest(checkOutInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }
        /// <summary>
        /// Fetches the defect categories for a room from "getdefectsinfo"; the input type differs
        /// from GetRoomServices but the request flow is identical.
        /// </summary>
        public async Task<DalvirenResult> GetRoomDefectServices(DefectServicesInput servicesInput, string token, int retry = 0)
        {
            servicesInput.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(servicesInput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "getdefectsinfo", servicesInput.MessageId, headers["JWT"]);
            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getdefectsinfo");
                result = await GetRoomDefectServices(servicesInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }
        #endregion
        /// <summary>
        /// Posts the credentials with the current language code and a null token, since there is no
        /// session yet. The retry parameter is accepted but not read.
        /// </summary>
        public async Task<DalvirenResult> DoLogin(string username, string password, int retry = 0)
        {
            // LANGUAGE_CODE and LanguageCode supply the key and value for the app language, sent
            // next to the username and password.
            Dictionary<string, string> data = new Dictionary<string, string> {
                { "username",username },
                { "password",password },
                { LANGUAGE_CODE, LanguageCode }
            };
            return await PostDataAsync(APIManager.ODXBASEURL + OBMENEX_LOGIN, null, data);
        }

        /// <summary>
        /// Sends the language and property id with the caller's token through GetDataAsync; no JWT
        /// is built and no 401 refresh happens in this group of messaging calls.
        /// </summary>
        public async Task<DalvirenResult> GetCategoryListForServiceReqeust(string propertyId, string token, int retry = 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string> {
                { LANGUAGE_CODE, LanguageCode },
                { PROPERTY_ID, propertyId }
            };
            return await GetDataAsync(APIManager.ODXBASEURL + GET_CATEGORY_LIST, token, data);
        }

        /// <summary>
        /// isGeneral is sent as its ToString() form, which for a bool is "True" or "False".
        /// </summary>
        public async Task<DalvirenResult> GetMobileTopics(string propertyId, string token, bool isGeneral, int retry = 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string> {
                { LANGUAGE_CODE, LanguageCode },
                { PROPERTY_ID, propertyId },
                { IS_GENERAL, isGeneral.ToString() }
            };
            return await GetDataAsync(APIManager.ODXBASEURL + GET_MOBILE_TOPIC_LIST, token, data);
        }

        /// <summary>
        /// Every argument, including pageIndex, is a string and is sent unchanged under the keys
        /// ticketStatus, pageIndex and reservationId.
        /// </summary>
        public async Task<DalvirenResult> GetTicketsByGuestId(string ticketStatus, string pageIndex, string token, string resId, int retry = 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string> {
                { "ticketStatus",ticketStatus },
                { "pageIndex",pageIndex },
                { "reservationId",resId }
            };
            return await GetDataAsync(APIManager.ODXBASEURL + GET_TICKETS_BY_GUEST_ID, token, data);
        }

        /// <summary>
        /// Starts the chat conversation for one ticket by posting just its ticketId.
        /// </summary>
        public async Task<DalvirenResult> PostInitConversation(string ticketId, string token, int retry = 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string> {
                { "ticketId",ticketId }
            };
            return await PostDataAsync(APIManager.ODXBASEURL + POST_INIT_CONVERSATION, token, data);
        }

        /// <summary>
        /// Asks whether the room has reached its ticket limit for the property; the answer is read
        /// by the caller from the result.
        /// </summary>
        public async Task<DalvirenResult> GetIsMaxTicket(string propertyId, string roomNumber, string token, int retry = 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string> {
                { PROPERTY_ID,propertyId },
                { "roomNumber",roomNumber }
            };
            return await GetDataAsync(APIManager.ODXBASEURL + GET_IS_MAX_TICKET, token, data);
        }

        /// <summary>
        /// Sends no parameters; the request carries only the token, so the propertyId argument does
        /// not reach the server.
        /// </summary>
        public async Task<DalvirenResult> GetCheckedInRoomNumber(string propertyId, string token, int retry = 0)
        {
            return await GetDataAsync(APIManager.ODXBASEURL + GET_CHECKED_IN_ROOM_NO, token);
        }

        /// <summary>
        /// Lists the guests registered to one reservation; note the key is "resId" here, while
        /// GetTicketsByGuestId uses "reservationId".
        /// </summary>
        public async Task<DalvirenResult> GetListOfGuestInRoom(string reseId, string token, int retry = 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string> {
                { "resId",reseId }
            };
            return await GetDataAsync(APIManager.ODXBASEURL + GET_LIST_OF_ROOM_GEUST, token, data);
        }

        /// <summary>
        /// Passes the ticket request object straight to PostDataAsync with the token, with no
        /// message id or JWT added.
        /// </summary>
        public async Task<DalvirenResult> PostNewTicket(EnNewTicketRequest requestObject, string token, int retry = 0)
        {
            return await PostDataAsync(APIManager.ODXBASEURL + POST_NEW_TICKET, token, requestObject);
        }

        /// <summary>
        /// Uses an object-valued dictionary, unlike the string dictionaries of the GET calls, so it
        /// can be handed to PostDataAsync as a body.
        /// </summary>
        public async Task<DalvirenResult> GetCheckAllUnreadMessages(string propertyId, string userId, string token, int retry = 0)
        {
            Dictionary<string, object> data = new Dictionary<string, object> {
                { PROPERTY_ID,propertyId},
                { "userId",userId },
            };
            return await PostDataAsync(APIManager.ODXBASEURL + POST_CHECK_UNREAD_MSG, token, data);
        }

        /// <summary>
        /// Builds one page request for a conversation. pageIndex is sent as "skip", the page size
        /// is always NUMBER_MESSAGE_PER_PAGE rather than the limit argument, and messageId is added
        /// only when it is non-empty, so an empty or null id leaves the key out entirely.
        /// </summary>
        public async Task<DalvirenResult> GetMessages(string serviceRequestId, string pageIndex, string limit, string messageId, string token, int retry = 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string> {
                { "skip",pageIndex },
                { "limit",NUMBER_MESSAGE_PER_PAGE.ToString() }
            };
            if (!string.IsNullOrEmpty(messageId))
            {
                // The indexer sets the key without throwing, unlike Add, though it is new at this
                // point anyway.
                data["messageId"] = messageId;
            }
            // With serviceRequestId "42" the URL is ODXBASEURL + "lyfchat/messages/42".
            var url = $"{APIManager.ODXBASEURL}{GET_AL_MESSAGES}/{serviceRequestId}";
            return await GetDataAsync(url, token, data);
        }

        /// <summary>
        /// The service request id goes into the URL path, giving ODXBASEURL +
        /// "lyfchat/messages/useroffline/{id}".
        /// </summary>
        public async Task<DalvirenResult> GetOfflineUser(string serviceRequestId, string token, int retry = 0)
        {
            var url = $"{APIManager.ODXBASEURL}{GET_OFFLINE_USERS}/{serviceRequestId}";
            return await GetDataAsync(url, token);
        }

        /// <summary>
        /// Posts the notification request object as given, together with the caller's token.
        /// </summary>
        public async Task<DalvirenResult> PostSendNotification(EnSendNotificationRequest request, string token, int retry = 0)
        {
            return await PostDataAsync(APIManager.ODXBASEURL + POST_SEND_NOTIFICATION, token, request);
        }

        /// <summary>
        /// Posts a null body, so the result depends only on the token the caller passes.
        /// </summary>
        public async Task<DalvirenResult> GetForUnreadMessage(string token, int retry = 0)
        {
            return await PostDataAsync(APIManager.ODXBASEURL + POST_UNREAD_MESSAGE_STATUS, token, null);
        }

        /// <summary>
        /// Joins the user to a ticket conversation. The service request id is sent under the key
        /// "ticketId", matching what PostInitConversation sends.
        /// </summary>
        public async Task<DalvirenResult> JoinConversation(
            string propertyId,
            string serviceRequestId,
            string userId,
            string userName,
            string fullName,
            string token)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { PROPERTY_ID, propertyId },
                { "ticketId", serviceRequestId },
                { "userId", userId },
                { "userName", userName },
                { "fullName", fullName },
            };
            var url = APIManager.ODXBASEURL + api_messages_join;
            return await PostDataAsync(url, token, data);
        }

        /// <summary>
        /// Ships accumulated key logs. The "messageId" in the body is a fresh random string, while
        /// the messageId parameter is passed separately to PostRequest, so the two ids differ;
        /// "MobileLogger---Ending" is appended to the log text as a trailer.
        /// </summary>
        public async Task<DalvirenResult> LogMobileKeyDataAsync(string token, string messageId, string memberId, string logs)
        {
            var data = new Dictionary<string, string> {
                { "memberId", memberId },
                { "messageId", CreateRandomString() },
                { "message", logs + "MobileLogger---Ending" }
            };
            string bodyJsonString = JsonConvert.SerializeObject(data);
            // Signed with a null token, so this call does not depend on a logged-in session and
            // has no refresh path.
            var jwtToken = JwtToken.Instance().getJwtToken(bodyJsonString, null);
            var headers = new Dictionary<string, string>
            {
                { "JWT", jwtToken }
            };
            var url = APIManager.ODXBASEURL + LOGGER_MOBILE_KEY;
            return await PostRequest(headers, bodyJsonString, url, messageId, headers["JWT"]);
        }

        /// <summary>
        /// This api use to send logs for the WebView app
        /// </summary>
        /// <returns></returns>
        public async Task<DalvirenResult> LogWebViewCalls(UserInfo user, string logs, string messageId)
        {
            // memberId stays empty when no user is given, so logs can be sent before login; a
            // non-null user must have a non-null profile or reading memberId throws.
            var memberId = "";
            if (user != null)
            {
                memberId = user.profile.memberId;
            }
            var data = new Dictionary<string, string> {
                { "message", logs },
                { "memberId", memberId },
                { "messageId", messageId }
            };
            // Here the caller's messageId is used both in the signed body and as PostRequest's
            // message id, unlike LogMobileKeyDataAsync.
            string bodyJsonString = JsonConvert.SerializeObject(data);
            var jwtToken = JwtToken.Instance().getJwtToken(bodyJsonString, null);
            var headers = new Dictionary<string, string>
            {
                { "JWT", jwtToken }
            };
            var url = APIManager.ODXBASEURL + LOGGER_MOBILE_KEY;
            return await PostRequest(headers, bodyJsonString, url, messageId, headers["JWT"]);
        }

        /// <summary>
        /// Returns null rather than a DalvirenResult when requestObject is null, so callers must
        /// check the result for null before reading it.
        /// </summary>
        public async Task<DalvirenResult> GetPlannedMessageAsync(PlannedMessageRequest requestObject)
        {
            if (requestObject != null)
            {
                // Set before serialization so the id is part of the body the null-token JWT is
                // computed over.
                requestObject.MessageId = CreateRandomString();
                string bodyJsonString = JsonConvert.SerializeObject(requestObject);
                var jwtToken = JwtToken.Instance().getJwtToken(bodyJsonString, null);
                var headers = new Dictionary<string, string>
                {
                    { "JWT", jwtToken }
                };
                var url = APIManager.ODXBASEURL + GET_PLANNED_MESSAGES;
                return await this.PostRequest(headers, bodyJsonString, url, requestObject.MessageId, headers["JWT"]);
            }
            return null;
        }

        /// <summary>
        /// Requests the cached property data under the fixed cache key "propertyCache". The token
        /// parameter is not read: the JWT is signed with null, as in the logging calls.
        /// </summary>
        public async Task<DalvirenResult> GetReservationPropertiesAsync(string token, string memberId)
        {
            // One id feeds both the body and PostRequest, so the server-side and client-side
            // records of this call share it.
            string messageId = CreateRandomString();
            var data = new Dictionary<string, string> { 
                { "memberId", memberId },
                { "messageId", messageId },
                { "cacheKey", "propertyCache"}
            };
            string bodyJsonString = JsonConvert.SerializeObject(data);
            var jwtToken = JwtToken.Instance().getJwtToken(bodyJsonString, null);
            var headers = new Dictionary<string, string>
            {
                { "JWT", jwtToken }
            };
            var url = APIManager.ODXBASEURL + GET_RESERVATION_PROPERTIES;
            return await this.PostRequest(headers, bodyJsonString, url, messageId, headers["JWT"]);
        }



        /// <summary>
        /// Loads reservation details for modification from "managereservation" through the
        /// signed-post and refresh-retry flow.
        /// </summary>
        public async Task<DalvirenResult> GetManageReservationDetails(ModifyReservationInput modifyreservation , string token, int retry = 0)
        {
            modifyreservation.MessageId = CreateRandomString();
            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(modifyreservation);

            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "managereservation", modifyreservation.MessageId, headers["JWT"]);

            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "managereservation");
                result = await GetManageReservationDetails(modifyreservation, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Cancels a booking at "cancelreservation". Both MessageId and OrderId are assigned before
        /// serializing, so a retry sends a new order id as well as a new message id.
        /// </summary>
        public async Task<DalvirenResult> DoCancelReservation(NativeBookingCancelReservationInput cancelReservationInput, string token, int retry = 0)
        {
            cancelReservationInput.MessageId = CreateRandomString();
            
            // The order id has to be in place before the body is serialized and signed, or it
            // would not be part of the JWT.
            cancelReservationInput.OrderId = GenerateOrderId();

            var headers = new Dictionary<string, string>();
            string bodyJsonString = JsonConvert.SerializeObject(cancelReservationInput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "cancelreservation", cancelReservationInput.MessageId, headers["JWT"]);

            if (result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write($"****************************** Got 401, refreshing Token now", printToConsole: false);
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "cancelreservation");
                result = await DoCancelReservation(cancelReservationInput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }

        /// <summary>
        /// Builds "3" followed by 17 digits of local time (4 year, 2 month, 2 day, 2 hour, 2
        /// minute, 2 second, 3 millisecond), 18 characters in all. The "hh" specifier is a 12-hour
        /// clock, so 02:00 and 14:00 on the same day produce the same hour digits, and two calls
        /// within one millisecond return equal ids.
        /// </summary>
        public string GenerateOrderId()
        {
            return "3"+ DateTime.Now.ToString("yyyyMMddhhmmssfff");
        }

        /// <summary>
        /// Books an airport transfer at "transfers". Like the cancelled and past reservation calls,
        /// it null-checks the result before the 401 test and writes no log line before refreshing.
        /// </summary>
        public async Task<DalvirenResult> AddAirportTransfer(NativeBookingAirportTransferInput airporttransferinput, string token, int retry = 0)
        {
            airporttransferinput.MessageId = CreateRandomString();

            var headers = new Dictionary<string, string>();

            string bodyJsonString = JsonConvert.SerializeObject(airporttransferinput);
            headers.Add("JWT", JwtToken.Instance().getJwtToken(bodyJsonString, token, "1"));
            var result = await this.PostRequest(headers, bodyJsonString, APIManager.ODXBASEURL + "transfers", airporttransferinput.MessageId, headers["JWT"]);

            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry++;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "transfers");
                result = await AddAirportTransfer(airporttransferinput, AppSingletonHelper.Current.User.token, retry);
            }

            return result;
        }


        #endregion
    }
}

/*
 * Manages the guest's service request tickets for the current reservation through
 * IReservationService: loading tickets and their unread counts, loading categories, checking the
 * ticket limit and opening a ticket. Every call except the unread check runs only when the network
 * is up and DoObmenexLogin returns true. The token is read from AppSingletonHelper's
 * ObmenexUserData. After the ticket load, RefreshData calls CheckForUnReadMessages, whose finally
 * block notifies the interaction, so the screen hears back whether or not the load worked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    /// <summary>
    /// The guest's enquiries (service request tickets) for the current stay: the list with unread
    /// counts, the categories and a new enquiry. Calls go out with the messaging session token.
    /// </summary>
    public class MessageObmenexGuardViewModel : BaseViewModel<LangMessageObmenexGuard>
    {
        IMessageObmenexGuardViewModelInteraction Interaction;
        public CurrentReservation Reservation;
        public List<EnServiceRequest> LstServiceRequest { get; set; }
        public List<EnServiceRequestCategory> LstServiceCatory { get; set; }
        IReservationService ReservationService;

        /// <summary>
        /// Derived from Reservation on each read, so it follows a changed reservation.
        /// </summary>
        string PropertyId => CommonUtility.GetPropertyCode(Reservation);
        /// <summary>
        /// Read fresh on each use, so a token stored by a later login is picked up.
        /// </summary>
        string Token => AppSingletonHelper.Current.ObmenexUserData?.Token;

        public MessageObmenexGuardViewModel(IMessageObmenexGuardViewModelInteraction interaction, CurrentReservation reservation)
        {
            Interaction = interaction;
            Reservation = reservation;
            LstServiceRequest = new List<EnServiceRequest>();
            LstServiceCatory = new List<EnServiceRequestCategory>();
            // Registers the service in the shared container only when nothing is registered yet,
            // so an existing registration is kept and reused.
            if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
            {
                TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
            }
            ReservationService = TinyIoCContainer.Current.Resolve<IReservationService>();
        }

        /// <summary>
        /// Reloads every ticket of this reservation, then their unread counts; the screen is told
        /// on every path, so it can show the list or the empty state.
        /// </summary>
        public async Task<bool> RefreshData()
        {
            bool isSuccess = false;
            try
            {
                IsBusy = true;
                // The login runs only when the network is up, because && stops at the first false
                // operand.
                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable && await DoObmenexLogin())
                {
                    var result = await ReservationService.GetTicketsByGuestId(string.Empty, "0", Token, Reservation?.PmsResId);
                    // An empty or missing body keeps the previous ticket list and leaves isSuccess
                    // false.
                    if (!string.IsNullOrEmpty(result?.ResponseMessage))
                    {
                        var response = JsonConvert.DeserializeObject<EnServiceRequestResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                        LstServiceRequest = response?.Content ?? new List<EnServiceRequest>();
                        isSuccess = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(RefreshData));
            }
            finally
            {
                IsBusy = false;
            }
            // Outside the try, so unread counts are fetched and the screen is notified even when
            // the ticket load failed or was skipped.
            await CheckForUnReadMessages();
            return isSuccess;
        }

        /// <summary>
        /// Sets each listed ticket's unread count from the service (tickets it does not name get
        /// 0), then tells the screen.
        /// </summary>
        public async Task CheckForUnReadMessages()
        {
            try
            {
                // Checks only for a stored token; it does not call DoObmenexLogin.
                if (DalvirenConnectivityHelper.Current.IsNetworkAvailable && !string.IsNullOrEmpty(Token))
                {
                    var result = await ReservationService.GetForUnreadMessage(Token);
                    if (!string.IsNullOrEmpty(result?.ResponseMessage))
                    {
                        var response = JsonConvert.DeserializeObject<UnReadMessageResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                        foreach (var serviceRequest in LstServiceRequest)
                        {
                            // Tickets are matched by TicketId against the ticket's Id. A ticket
                            // missing from the response, or a null response, gets 0.
                            serviceRequest.UnReadMessageCount = response?.Tickets?.Find(x => x.TicketId == serviceRequest.Id)?.MessageCount ?? 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(CheckForUnReadMessages));
            }
            finally
            {
                // In finally, so the screen is notified on success, on an empty response and after
                // an exception.
                Interaction?.DidReceiveSuccess();
            }
        }

        public async Task<bool> GetServiceCategoryList()
        {
            // Offline or with a failed login, nothing is requested and the category list keeps its
            // previous contents.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable || !await DoObmenexLogin())
            {
                return false;
            }
            try
            {
                var result = await ReservationService.GetCategoryListForServiceReqeust(PropertyId, Token);
                if (string.IsNullOrEmpty(result?.ResponseMessage))
                {
                    return false;
                }
                var response = JsonConvert.DeserializeObject<EnServiceRequestCategoryResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                LstServiceCatory = response?.Content ?? new List<EnServiceRequestCategory>();
                // A call that returns no categories also counts as failure.
                return LstServiceCatory.Count > 0;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetServiceCategoryList));
                return false;
            }
        }

        /// <summary>
        /// True when the room may open another ticket, false when its limit is reached or the check
        /// fails.
        /// </summary>
        public async Task<bool> GetIsMaxTicketCount()
        {
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable || !await DoObmenexLogin())
            {
                return false;
            }
            try
            {
                // The limit is checked for the reservation's room number at this property.
                var result = await ReservationService.GetIsMaxTicket(PropertyId, Reservation?.RoomNumber, Token);
                if (string.IsNullOrEmpty(result?.ResponseMessage))
                {
                    return false;
                }
                var response = JsonConvert.DeserializeObject<MaxServiceRequestCountResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                // Content is inverted: Content false gives true, Content true gives false, and a
                // null response gives false.
                return response != null && !response.Content;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetIsMaxTicketCount));
                return false;
            }
        }

        /// <summary>
        /// Opens a ticket titled with the category name; true once the service returns the new
        /// ticket.
        /// </summary>
        public async Task<bool> PostNewTicket(EnServiceRequestCategory category, string description)
        {
            // The network and login checks run before IsBusy is set, so an early false leaves the
            // busy flag unchanged.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable || !await DoObmenexLogin())
            {
                return false;
            }
            try
            {
                IsBusy = true;
                // A missing or non-numeric PmsResId leaves reservationId at 0, and the ticket is
                // sent with that value.
                long.TryParse(Reservation?.PmsResId, out long reservationId);
                EnNewTicketRequest request = new EnNewTicketRequest
                {
                    CategoryId = category?.CategoryId,
                    Title = category?.CategoryName,
                    Description = description,
                    LanuageCode = CopyWriteHelper.Instance().CurrentLanguage,
                    ProeprtyId = PropertyId,
                    ReservationId = reservationId,
                    RoomNumber = Reservation?.RoomNumber
                };
                var result = await ReservationService.PostNewTicket(request, Token);
                if (string.IsNullOrEmpty(result?.ResponseMessage))
                {
                    return false;
                }
                var response = JsonConvert.DeserializeObject<AddServiceRequestResponse>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                // Only a returned ticket object counts as success; a body without Content gives
                // false.
                return response?.Content != null;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(PostNewTicket));
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}

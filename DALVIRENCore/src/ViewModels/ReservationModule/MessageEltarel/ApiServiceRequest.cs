/*
 * Wraps the mobile ticket (service request) endpoints of a backend for both guest and guard
 * screens, on top of request helpers inherited from ApiBase. Each method packs its arguments into
 * a dictionary of named values and hands it, with one of the path constants, to GetDataAsync,
 * PostDataAsync, DoPost or GetData. Methods returning Task give their result to an awaiting
 * caller. The async void ones report only through callbacks: onResult on success and, in the
 * posting methods, errorHandler when the reply is empty or lacks an id. The class declares no
 * fields besides the constant paths, so its methods can be called in any order.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    /// <summary>
    /// Sealed subclass of ApiBase; every network call below goes through a helper inherited from
    /// it, and no method here catches exceptions itself.
    /// </summary>
    public sealed class ApiServiceRequest : ApiBase
    {
        /// <summary>
        /// Relative paths of the backend endpoints, each used by a method below and handed,
        /// together with that method's parameter dictionary, to an ApiBase helper.
        /// </summary>
        private const string api_get_list_category = "/api/mobile/get-list-category";
        private const string api_get_list_room_check_in = "/api/mobile/checked-in-room-number";
        private const string api_get_list_of_room_guest = "/api/mobile/list-of-room-guest";
        private const string api_guest_submit_new_ticket = "/api/mobile/guest-submit-new-ticket";
        private const string api_guard_submit_new_ticket = "/api/mobile/guard-create-new-ticket";
        private const string api_get_tickets = "/api/mobile/guard-get-tickets";
        private const string api_get_ticket_by_id = "/api/mobile/guard-get-ticket-by-id";
        private const string api_get_ticket_by_id_guest = "/api/mobile/guard-get-ticket-by-id";
        private const string api_assign_ticket = "/api/mobile/guard-assign-ticket";
        private const string api_unassign_ticket = "/api/mobile/guard-unassign-ticket";
        private const string api_get_guards_in_property = "/api/mobile/guard-get-guards-by-property";
        private const string api_tag_guard_to_ticket = "/api/mobile/guard-tag-into-ticket";
        private const string api_change_status_ticket = "/api/mobile/guard-change-status-ticket";
        private const string api_get_tickes_by_guest_id = "/api/mobile/get-tickets-by-guestId";
        private const string api_send_notifycation = "/api/mobile/message-send-notification";
        private const string api_init_conversation = "/api/mobile/init-conversation";
        private const string api_is_create_max_ticket = "/api/mobile/is-max-tickets";
        #region Guest
        //Get list tickets for guest
        public async Task<List<EnServiceRequest>> GetListTicketForGuest(ServiceRequestStatus serviceRequestStatus, int pageIndex)
        {
            // ticketStatus carries the enum value itself; how it is written into the request is
            // left to GetDataAsync.
            var parameter = new Dictionary<string, object>
            {
                {"ticketStatus", serviceRequestStatus},
                {"pageIndex", pageIndex}
            };
            var result = await GetDataAsync<List<EnServiceRequest>>(api_get_tickes_by_guest_id, parameter);
            // result?.Count > 0 is false both for a null list and for an empty one, so either case
            // falls through to the fixed JSON below.
            if (result?.Count > 0)
            {
                return result;
            }
            // Returns whatever GetDatafromJsonString builds from a fixed JSON text of two sample
            // tickets, so this same list comes back for every status and pageIndex whenever the
            // request yields nothing.
            return GetDatafromJsonString<List<EnServiceRequest>>("{\"message\":null,\"errorCode\":null,\"content\":[{\"ticketId\":\"central-190321-00001\",\"createDate\":\"2021-03-19T14:40:28\",\"status\":\"NEW\",\"categoryName\":\"coffee\",\"title\":\"Need coffee tat\",\"description\":\"Testing\",\"guardName\":null,\"resolvedDate\":null,\"guest\":{\"memberId\":\"63288451\",\"userName\":\"guest01\",\"countryName\":\"IN\",\"hasAvatar\":false,\"registrationType\":\"FULL\",\"fullName\":\"member one\",\"public\":true},\"roomNumber\":\"0009\",\"ticketMembers\":null,\"propertyId\":\"demo-central\",\"guestName\":\"member one\",\"conversationInited\":false,\"ticketName\":\"central - 190321 - 00001\",\"resId\":239864,\"messageUnread\":null,\"checkOut\":false},{\"ticketId\":\"central-160321-00001\",\"createDate\":\"2021-03-16T16:31:21\",\"status\":\"INPROGRESS\",\"categoryName\":\"more pillow\",\"title\":\"hshsjs\",\"description\":\"gsgshsh\",\"guardName\":\"staff_alex\",\"resolvedDate\":null,\"guest\":{\"memberId\":\"63288451\",\"userName\":\"guest01\",\"countryName\":\"IN\",\"hasAvatar\":false,\"registrationType\":\"FULL\",\"fullName\":\"member one\",\"public\":true},\"roomNumber\":\"0009\",\"ticketMembers\":[{\"id\":550,\"taggedId\":\"staff_alex\",\"displayName\":\"Alex Staff\",\"ticketMemberType\":\"GUARD\",\"ticketMemberStatus\":\"ASSIGNED\",\"ticketGuardType\":\"PIC\",\"ticketId\":\"central-160321-00001\",\"taggedTime\":\"2021-03-16T16:32:33\"}],\"propertyId\":\"demo-central\",\"guestName\":\"member one\",\"conversationInited\":true,\"ticketName\":\"central - 160321 - 00001\",\"resId\":239864,\"messageUnread\":null,\"checkOut\":false}]}");
        }
        //Get service request detail for gues, guard
        public async Task<string> GetServiceRequestDetailGuest(string langCode, string ticketId)
        {
            var parameter = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"ticketId", ticketId}
            };
            // Asks GetDataAsync for the result typed as string, unlike GetServiceRequestDetail,
            // which asks the same path for an EnServiceRequest.
            return await GetDataAsync<string>(api_get_ticket_by_id, parameter);
        }

        /// <summary>
        /// Unlike the other reads, this one builds the full URL itself with GetApiUrlString, reads
        /// the raw reply through GetData and picks the content property out of it by hand.
        /// </summary>
        public async void CheckCreateMaxTicket(string propertyId, string roomNumber, Action<bool> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var data = new Dictionary<string, object>
            {
                {"propertyId", propertyId},
                {"roomNumber", roomNumber}
            };
            // onResult gets true only when content reads as boolean true: a reply of
            // {"content":true} gives true, while {"content":false} or a reply without a content
            // property gives false through the == true comparison on a null bool.
            onResult?.Invoke(JsonConvert.DeserializeObject<JObject>(await GetData(GetApiUrlString(api_is_create_max_ticket, data)))?["content"]?.Value<bool>() == true);
        }

        #endregion

        #region Guard
        /// <summary>
        /// get Category
        /// </summary>
        public async void GetListCategory(string propertyId, Action<List<EnServiceRequestCategory>> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            // The language is read from the shared CopyWriteHelper instance at call time rather
            // than taken as a parameter, so categories follow the app's current language.
            var data = new Dictionary<string, object>
            {
                {"propertyId", propertyId},
                {"langCode", CopyWriteHelper.Instance().CurrentLanguage}
            };
            // Whatever GetDataAsync returns, a null included, is passed straight to onResult, so
            // the callback must cope with a null list.
            onResult?.Invoke(await GetDataAsync<List<EnServiceRequestCategory>>(api_get_list_category, data));
        }
        /// <summary>
        /// get list guest of room
        /// </summary>
        public async void GetListGuest(string resId, Action<List<EnServiceRequestGuestForRoomCheckIn>> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var data = new Dictionary<string, object>
            {
                {"resId", resId}
            };
            // resId is sent as the string the caller passed, whereas SubmitNewTicket takes resId
            // as an int.
            onResult?.Invoke(await GetDataAsync<List<EnServiceRequestGuestForRoomCheckIn>>(api_get_list_of_room_guest, data));
        }
        /// <summary>
        /// Get list of room that guest has checked
        /// </summary>
        public async void GetListRoomCheckIn(Action<List<EnServiceRequestRoomCheckIn>> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            // Passes an empty dictionary rather than null, so this method adds no query values of
            // its own.
            onResult?.Invoke(await GetDataAsync<List<EnServiceRequestRoomCheckIn>>(api_get_list_room_check_in, new Dictionary<string, object>()));
        }
        #endregion
        /// <summary>
        /// Guard-side counterpart of SubmitNewTicket: it names the guest by memberId and guestName
        /// and sends isAssignToMe as assignToMe, but carries no propertyId or langCode.
        /// </summary>
        public async void SubmitNewTicketByGuard(string resId, string roomNumber, string memberId, string guestName, string categoryId, string title, string description, bool isAssignToMe, Action<EnServiceRequest> result, Func<Exception, string, bool> errorHandler = null)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "resId", resId },
                { "roomNumber", roomNumber },
                { "title", title },
                { "description", description },
                { "categoryId", categoryId },
                { "memberId", memberId },
                { "assignToMe", isAssignToMe },
                { "guestName", guestName}
            };

            // Only a reply that carries the created ticket's id goes to result; a failed request or
            // an error reply goes to errorHandler.
            var ticket = await this.PostDataAsync<EnServiceRequest>(api_guard_submit_new_ticket, null, null, data);
            if (!string.IsNullOrEmpty(ticket?.Id))
            {
                result?.Invoke(ticket);
            }
            else
            {
                // The exception argument is always null on this path and the bool that
                // errorHandler returns is discarded, so only the fixed message describes the
                // failure.
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }
        /// <summary>
        /// Submit new ticket
        /// </summary>
        public async void SubmitNewTicket(string propertiId, int resId, string roomNumber, string categoryId, string title, string description, Action<EnServiceRequest> result, Func<Exception, string, bool> errorHandler = null)
        {
            // langCode is read from CopyWriteHelper at call time, and resId goes out as an int,
            // unlike the string resId of SubmitNewTicketByGuard.
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                { "langCode", CopyWriteHelper.Instance().CurrentLanguage },
                { "resId", resId },
                { "roomNumber", roomNumber },
                { "title", title },
                { "description", description },
                { "propertyId", propertiId },
                { "categoryId", categoryId }
            };

            var ticket = await this.PostDataAsync<EnServiceRequest>(api_guest_submit_new_ticket, null, null, data);
            // A null ticket and a ticket whose Id is null or empty are handled alike: both go to
            // errorHandler with the same message that SubmitNewTicketByGuard uses.
            if (!string.IsNullOrEmpty(ticket?.Id))
            {
                result?.Invoke(ticket);
            }
            else
            {
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }
        /// <summary>
        /// Get service in property
        /// </summary>
        public async Task<string> GetListServiceRequest(string langCode, string propertyId, int pageIndex, ServiceRequestStatus serviceRequestStatus)
        {
            // Guard-side ticket list for one property, one page per call; like
            // GetServiceRequestDetailGuest, it asks GetDataAsync for a string and leaves any
            // parsing to the caller.
            var parameter = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"propertyId", propertyId},
                {"pageIndex", pageIndex},
                {"ticketStatus", serviceRequestStatus}
            };
            return await GetDataAsync<string>(api_get_tickets, parameter);
        }
        /// <summary>
        /// Internal, so only code in this assembly reaches the parsed EnServiceRequest form; the
        /// result, a null included, goes straight to onResult.
        /// </summary>
        internal async void GetServiceRequestDetail(string langCode, string serviceRequestId, Action<EnServiceRequest> onResult, Func<Exception, string, bool> errorHandler)
        {
            var data = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"ticketId", serviceRequestId}
            };
            onResult?.Invoke(await GetDataAsync<EnServiceRequest>(api_get_ticket_by_id, data));
        }
        /// <summary>
        /// Assign ticket to guard
        /// </summary>
        public async void AssignTicket(string langCode, string serviceRequestId, string guardUserName, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var data = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"ticketId", serviceRequestId},
                {"guardUserName", guardUserName}
            };
            // Success is judged only by DoPost returning a non-empty string, and the body is not
            // inspected: a reply of "{}" reaches onResult as a fresh EnBlankResult just as a full
            // body would, while null or "" goes to errorHandler with a null exception.
            var response = await this.DoPost(api_assign_ticket, null, dataJson: data);
            if (!string.IsNullOrEmpty(response))
            {
                onResult?.Invoke(new EnBlankResult());
            }
            else
            {
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }

        /// <summary>
        /// Unassign ticket
        /// </summary>
        public async void UnAssignTicket(string langCode, string serviceRequestId, string guardUserName, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            var data = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"ticketId", serviceRequestId},
                {"guardUserName", guardUserName}
            };
            // Same payload and success rule as AssignTicket, sent to the unassign path.
            var response = await this.DoPost(api_unassign_ticket, null, dataJson: data);
            if (!string.IsNullOrEmpty(response))
            {
                onResult?.Invoke(new EnBlankResult());
            }
            else
            {
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }

        /// <summary>
        /// Get list guard in property
        /// </summary>
        public async void GetGuardInPropety(string langCode, string propertyId, string serviceRequestId, Action<EnGuardInProperty> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            // ticketId is sent alongside propertyId, so the guard list is requested in the context
            // of one ticket; the result goes to onResult without any check.
            var data = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"propertyId", propertyId},
                {"ticketId", serviceRequestId}
            };
            onResult?.Invoke(await GetDataAsync<EnGuardInProperty>(api_get_guards_in_property, data));
        }
        /// <summary>
        /// Tag guard to servicerequest
        /// </summary>
        public async void TagGuardToTheServiceRequest(string langCode, string serviceRequestId, List<string> listGuard, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            // listGuard is placed in the payload as a whole list under listGuards, and it is
            // posted without any check for null or for an empty list.
            var data = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"ticketId", serviceRequestId},
                {"listGuards", listGuard}
            };
            var response = await this.DoPost(api_tag_guard_to_ticket, null, dataJson: data);
            if (!string.IsNullOrEmpty(response))
            {
                onResult?.Invoke(new EnBlankResult());
            }
            else
            {
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }
        /// <summary>
        /// Update status of service request
        /// </summary>
        public async void UpdateStatusServiceRequest(string langCode, string serviceRequestId, ServiceRequestStatus serviceRequestStatus, string guardId, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler = null)
        {
            // picGuard carries guardId next to the new status; the enum value is passed as is, so
            // its form on the wire depends on how DoPost writes the payload.
            var data = new Dictionary<string, object>
            {
                {"langCode", langCode},
                {"ticketId", serviceRequestId},
                {"status", serviceRequestStatus},
                {"picGuard", guardId}
            };
            var response = await this.DoPost(api_change_status_ticket, null, dataJson: data);
            if (!string.IsNullOrEmpty(response))
            {
                onResult?.Invoke(new EnBlankResult());
            }
            else
            {
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }
        /// <summary>
        /// Here and in InitConversation, errorHandler has no default value, so callers must pass it
        /// explicitly, though null is still accepted because every call goes through ?.Invoke.
        /// </summary>
        public async void SendNotify(string propertyId, string serviceRequestId, List<string> listUserId, string content, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler)
        {
            // userIds holds the recipients and onAppNotiContent the text to show; the
            // non-empty-reply rule of AssignTicket decides between onResult and errorHandler.
            var data = new Dictionary<string, object>
            {
                {"userIds", listUserId },
                {"propertyId",propertyId },
                {"ticketId", serviceRequestId},
                {"onAppNotiContent", content }
            };
            var response = await this.DoPost(api_send_notifycation, null, dataJson: data);
            if (!string.IsNullOrEmpty(response))
            {
                onResult?.Invoke(new EnBlankResult());
            }
            else
            {
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }

        /// <summary>
        /// Init conversation
        /// </summary>
        public async void InitConversation(string serviceRequestId, Action<EnBlankResult> onResult, Func<Exception, string, bool> errorHandler)
        {
            // Only the ticket id is sent; this call carries no language or property value.
            var data = new Dictionary<string, object>
            {
                {"ticketId", serviceRequestId}
            };
            var response = await this.DoPost(api_init_conversation, null, dataJson: data);
            if (!string.IsNullOrEmpty(response))
            {
                onResult?.Invoke(new EnBlankResult());
            }
            else
            {
                errorHandler?.Invoke(null, "Response null or failed");
            }
        }
    }
}

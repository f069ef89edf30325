// Stand-in for the app's backend: the stay area in house. Online check-in (registration form,
// health declaration, checked-in status), mobile keys and their key cloud, service requests, defects and app logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json.Linq;

namespace DalvirenServer
{
    public static partial class StayApi
    {
        static void MapCheckIn()
        {
            Gateway.Odx("getregistrationform", RegistrationForm);
            Gateway.Odx("submitregistrationform", SubmitRegistrationForm);
            Gateway.Odx("savecheckedinstatus", SaveCheckedInStatus);
            Gateway.Odx("gethealthdeclarationquestions", c => PropertyOf(c, c.Str("propertyCode")).HealthQuestions ?? throw NotFound("Health declaration"));
            Gateway.Odx("submithealthdeclaration", SubmitHealthDeclaration);
        }

        static void MapKeys()
        {
            Gateway.Odx("createendpoint", CreateEndpoint);
            Gateway.Odx("issuekey", IssueKey);
            Gateway.Odx("revokekey", RevokeKey);
            Gateway.Odx("getkeystatus", KeyStatus);
            Gateway.Api("POST", KeyCloud + "{invitationCode}", c => RegisterEndpoint(c, true));
            Gateway.Api("DELETE", KeyCloud + "{invitationCode}", c => RegisterEndpoint(c, false));
            Gateway.Api("GET", KeyCloud + "{invitationCode}/keys", EndpointKeys);
        }

        /// <summary>The key cloud the key SDK talks to (unsigned): a phone's endpoint is named by its invitation code.</summary>
        const string KeyCloud = "/mobilekeys/v1/endpoints/";

        static void MapRequests()
        {
            Gateway.Odx("getservicerequestinfo", c =>
            {
                var p = PropertyOf(c, c.Str("propertyCode"));
                var rate = c.Store.Rate(p.Currency, c.Member?.Currency ?? p.Currency);
                return new ServicesOutput { PropertyCurrency = p.Currency, CurrencyConversionRate = rate.ToString(CultureInfo.InvariantCulture), ServiceRequests = p.ServiceCategories };
            });
            Gateway.Odx("getdefectsinfo", c => new ReportDefectOutput { ReportDefectServices = PropertyOf(c, c.Str("propertyCode")).DefectCategories });
            Gateway.Odx("registerrequest", RegisterRequest);
            Gateway.Odx("getrequeststatusbyroom", RequestStatuses);
            Gateway.Odx("logs", c =>
            {
                c.Store.AppLogs.Add($"{c.Str("memberId")}: {c.Str("message")}");
                return new { messageId = c.Str("messageId"), status = "success" };
            });
        }

        /// <summary>The property's form, filled in from the member's profile.</summary>
        static object RegistrationForm(Call c)
        {
            var m = c.RequireMember();
            var p = PropertyOf(c, c.Str("propertyCode"));
            var dialCode = new CommonUtility().GetCountryListData().FirstOrDefault(x => x.code == m.CountryCode)?.dial_code;
            var profile = new Dictionary<string, string>
            {
                ["firstName"] = m.FirstName,
                ["lastName"] = m.LastName,
                ["email"] = m.Email,
                ["phoneNumber"] = string.IsNullOrEmpty(m.MobileNumber) || m.MobileNumber.Contains("|") ? m.MobileNumber ?? "" : dialCode + "|" + m.MobileNumber,
                ["countryOfResidence"] = m.CountryCode
            };
            return new RegistrationForm
            {
                FieldList = p.RegistrationFields.Select(f => new RegistrationFormField
                {
                    FieldName = f.FieldName,
                    IsVisible = f.IsVisible,
                    IsMandatory = f.IsMandatory,
                    FieldValue = profile.TryGetValue(f.FieldName, out var value) ? value : ""
                }).ToList(),
                EnglishTnC = p.TermsEnglish,
                LocalTnC = p.TermsLocal,
                LocalLanguage = p.LocalLanguage
            };
        }

        /// <summary>Every mandatory field filled, for stays not yet ended: the form is kept on each stay.</summary>
        static object SubmitRegistrationForm(Call c)
        {
            var m = c.RequireMember();
            var p = PropertyOf(c, c.Str("propertyCode"));
            var missing = p.RegistrationFields.Where(f => f.IsVisible && f.IsMandatory && string.IsNullOrWhiteSpace((string)c.Body[f.FieldName])).Select(f => f.FieldName).ToList();
            if (missing.Count > 0)
                throw ApiError.Bad("400", "Missing: " + string.Join(", ", missing));
            var stays = (c.Body["pmsId"]?.ToObject<List<string>>() ?? new List<string>()).Select(id => Find(c, m, null, id)).ToList();
            if (stays.Count == 0 || stays.Any(r => r.PropertyCode != p.PropertyCode || !Listed.Contains(c.Store.PmsStatus(r))))
                throw ApiError.Bad("400", "No stay to check in");
            foreach (var r in stays)
            {
                r.Stay.RegistrationFormUploaded = true;
                r.Stay.RegistrationForm = (JObject)c.Body.DeepClone();
            }
            return new { messageId = c.Str("messageId"), memberId = m.MemberId, status = "success" };
        }

        /// <summary>A registered stay is checked in from its check-in day on, and gets a room.</summary>
        static object SaveCheckedInStatus(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<SaveCheckedInStatusRequest>();
            var stays = (input.ReservationIDs ?? new List<CheckedInStatusReservationIDs>()).Where(i => i.CheckedinStatus).Select(i => Find(c, m, i.ConfirmationNumber, i.PmsId)).ToList();
            foreach (var r in stays)
            {
                var status = c.Store.PmsStatus(r);
                if (status == "Arrived")
                    continue;
                if (status != "Confirmed" || !r.Stay.RegistrationFormUploaded || c.Store.PropertyOf(r).Today < r.CheckIn.Date)
                    throw ApiError.Bad("400", $"{r.ConfirmationNumber} cannot be checked in");
                r.Status = "current";
                if (string.IsNullOrEmpty(r.Stay.RoomNumber))
                {
                    var taken = c.Store.Reservations.Where(x => x.PropertyCode == r.PropertyCode && x.Status == "current").Select(x => x.Stay.RoomNumber).ToList();
                    r.Stay.RoomNumber = Enumerable.Range(1201, 800).Select(n => n.ToString(CultureInfo.InvariantCulture)).First(n => !taken.Contains(n));
                }
            }
            return new SaveCheckedInStatusResponse { MessageId = input.MessageId, Status = "success" };
        }

        static object SubmitHealthDeclaration(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<HealthFormInput>();
            var stays = (input.HealthFormReservations ?? new List<HealthFormReservation>()).Select(h => (Stay: Find(c, m, null, h.PmsId), h.Guests)).ToList();
            if (stays.Count == 0 || stays.Any(s => s.Guests == null || s.Guests.Count == 0))
                throw ApiError.Bad("400", "Declare at least one guest of each stay");
            foreach (var s in stays)
                s.Stay.Stay.HealthDeclaration = input;
            return new { messageId = input.MessageId, status = "success" };
        }

        /// <summary>Registers the member's device for mobile keys at a property that offers them.</summary>
        static object CreateEndpoint(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<GetEndPointInput>();
            if (c.Store.PropertyByCode(input.PropertyCode ?? "")?.Features?.IsMobileKeyEnabled != true)
                throw new ApiError(HttpStatusCode.BadRequest, new ApiErrorResponse { MessageId = input.MessageId, ErrorCode = "400", Status = "error", ErrorMessage = "Mobile key is not offered at this property" });
            var endpoint = c.Store.KeyEndpoints.FirstOrDefault(e => e.MemberId == m.MemberId && e.DeviceId == input.DeviceId);
            if (endpoint == null)
            {
                endpoint = new KeyEndpoint { EndpointId = "EP" + c.Store.Next(), InvitationCode = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant(), MemberId = m.MemberId, DeviceId = input.DeviceId, DeviceName = input.DeviceName };
                c.Store.KeyEndpoints.Add(endpoint);
            }
            return new DalvirenEndPointOutput { Status = "success", CredentialResponse = new CredentialResponse { EndpointId = endpoint.EndpointId, InvitationCode = endpoint.InvitationCode } };
        }

        static ApiError KeyError(string message) => new ApiError(HttpStatusCode.BadRequest, new DalvirenMobileKeyOutput { Status = "error", ErrorMessage = message });

        /// <summary>One credential for the doors of the member's checked-in stays at the property, on the member's device.</summary>
        static object IssueKey(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<IssueMobileKeyInput>();
            var endpoint = c.Store.KeyEndpoints.FirstOrDefault(e => e.EndpointId == input.EndpointId && e.MemberId == m.MemberId) ?? throw KeyError("Unknown device endpoint");
            if (input.Doors.Count == 0)
                throw KeyError("No door");
            foreach (var door in input.Doors)
            {
                var r = c.Store.Reservations.FirstOrDefault(x => x.PmsId() == door.PmsId && x.PropertyCode == input.PropertyCode && x.Sees(m));
                if (r == null || c.Store.PmsStatus(r) != "Arrived" || r.Stay.RoomNumber != door.DoorNo)
                    throw KeyError($"No checked-in stay for room {door.DoorNo}");
            }
            var held = c.Store.MobileKeys.Where(k => k.EndpointId == endpoint.EndpointId && !k.Revoked && k.PropertyCode == input.PropertyCode).ToList();
            var first = input.Doors[0];
            var credential = held.FirstOrDefault(k => k.PmsId == first.PmsId && k.Door == first.DoorNo)?.CredentialId ?? c.Store.Next();
            foreach (var door in input.Doors.Where(d => !held.Any(k => k.CredentialId == credential && k.PmsId == d.PmsId && k.Door == d.DoorNo)))
                c.Store.MobileKeys.Add(new MobileKey { CredentialId = credential, EndpointId = endpoint.EndpointId, MemberId = m.MemberId, PropertyCode = input.PropertyCode, PmsId = door.PmsId, Door = door.DoorNo });
            return new DalvirenMobileKeyOutput
            {
                Status = "success",
                CredentialResponse = new CredentialResponse { EndpointId = endpoint.EndpointId, InvitationCode = endpoint.InvitationCode },
                VisionlineCredentialId = credential.ToString(CultureInfo.InvariantCulture),
                MobileKeyCredentialId = new List<int> { credential },
                PmsId = first.PmsId,
                PropertyCode = input.PropertyCode
            };
        }

        /// <summary>Revokes the member's key of a stay, named by its credential or else by the device endpoint.</summary>
        static object RevokeKey(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<RevokeKeyInput>();
            var keys = c.Store.MobileKeys.Where(k => k.MemberId == m.MemberId && k.PmsId == input.PmsId && k.PropertyCode == input.PropertyCode && !k.Revoked
                && (string.IsNullOrEmpty(input.VisionlineCredentialId) ? k.EndpointId == input.EndPointId : k.CredentialId.ToString(CultureInfo.InvariantCulture) == input.VisionlineCredentialId)).ToList();
            keys.ForEach(k => k.Revoked = true);
            return new RevokeMobileKeyOutput { Status = keys.Count > 0 ? "success" : "error" };
        }

        static KeyEndpoint EndpointOf(Call c) => c.Store.KeyEndpoints.FirstOrDefault(e => e.InvitationCode == c.Route["invitationCode"]) ?? throw NotFound("Endpoint");

        /// <summary>Registers a phone with the key cloud under its invitation code, or unregisters it.</summary>
        static object RegisterEndpoint(Call c, bool registered)
        {
            var endpoint = EndpointOf(c);
            endpoint.Registered = registered;
            return new { endpointId = endpoint.EndpointId, seosId = int.Parse(endpoint.EndpointId.Substring(2), CultureInfo.InvariantCulture) };
        }

        /// <summary>
        /// The keys of a registered endpoint for one lock vendor (?vendor=, AssaAbloy by default; Saflok keys of the endpoint's
        /// member), issued and not revoked,
        /// of stays still in house, labelled doors:property:credential: an ASSA ABLOY key per credential, a Saflok key per
        /// door and stay.
        /// </summary>
        static object EndpointKeys(Call c)
        {
            var endpoint = EndpointOf(c);
            if (!endpoint.Registered)
                throw NotFound("Endpoint");
            var vendor = c.Query("vendor") ?? "AssaAbloy";
            // A Saflok key reaches the member's Saflok phone whichever endpoint the issue named.
            return c.Store.MobileKeys.Where(k => (vendor == "Saflok" ? k.MemberId == endpoint.MemberId : k.EndpointId == endpoint.EndpointId) && !k.Revoked)
                .Select(k => (Key: k, Stay: c.Store.Reservations.FirstOrDefault(r => r.PmsId() == k.PmsId && r.PropertyCode == k.PropertyCode)))
                .Where(s => s.Stay != null && c.Store.PmsStatus(s.Stay) == "Arrived" && (s.Stay.Stay.MobileKeyVendor ?? c.Store.PropertyOf(s.Stay).MobileKeyVendor) == vendor)
                .GroupBy(s => s.Key.CredentialId.ToString(CultureInfo.InvariantCulture) + (vendor == "Saflok" ? "-" + s.Key.Door + "-" + s.Key.PmsId : ""))
                .Select(g => new
                {
                    id = g.Key,
                    label = string.Join(",", g.Select(s => s.Key.Door)) + ":" + g.First().Key.PropertyCode + ":" + g.First().Key.CredentialId.ToString(CultureInfo.InvariantCulture),
                    cardNumber = g.First().Key.CredentialId.ToString(CultureInfo.InvariantCulture),
                    reservationNumber = g.First().Key.PmsId,
                    beginDate = Stays.Date(g.Min(s => s.Stay.CheckIn)),
                    endDate = Stays.Date(g.Max(s => s.Stay.CheckOut))
                }).ToList();
        }

        /// <summary>active while the stay is in house, expired after it, or revoked.</summary>
        static object KeyStatus(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<KeyStatusInput>();
            var key = c.Store.MobileKeys.FirstOrDefault(k => k.MemberId == m.MemberId && k.CredentialId == input.MobileKeyCredentialId && k.PmsId == input.PmsId) ?? throw NotFound("Key");
            var r = Find(c, m, null, key.PmsId);
            var status = key.Revoked ? "revoked" : c.Store.PmsStatus(r) == "Arrived" ? "active" : "expired";
            return new { messageId = input.MessageId, status, door = key.Door, keyExpiryTime = Stays.Date(r.CheckOut) };
        }

        /// <summary>
        /// A service request or defect for an in-house stay. Service charges are priced from the property's
        /// list; the same request still open is refused with 308.
        /// </summary>
        static object RegisterRequest(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<SubmitRequestInput>();
            var r = Find(c, m, input.ConfirmationNumber, input.PmsId);
            if (c.Store.PmsStatus(r) != "Arrived")
                throw ApiError.Bad("400", "Requests are taken during the stay");
            var type = input.RequestType == "Defect" ? "Defect" : "ServiceRequest";
            var items = input.RequestSubCategories ?? new List<RequestSubCategory>();
            var prices = c.Store.PropertyOf(r).ServiceCategories.SelectMany(s => s.SubCategories).ToList();
            decimal amount = 0;
            foreach (var item in items)
            {
                var sub = prices.FirstOrDefault(s => s.SubCategoryId == item.SubCategoryId);
                var quantity = decimal.TryParse(item.Quantity, NumberStyles.Number, CultureInfo.InvariantCulture, out var q) ? q : 0;
                if (sub == null || quantity <= 0 || int.TryParse(sub.QuantityLimit, out var limit) && quantity > limit)
                    throw ApiError.Bad("400", "Not available: " + item.SubCategoryDescription);
                amount += quantity * (decimal.TryParse(sub.Amount, NumberStyles.Number, CultureInfo.InvariantCulture, out var price) ? price : 0);
            }
            string Items(IEnumerable<RequestSubCategory> list) => string.Join(",", list.Select(i => i.SubCategoryId + "x" + i.Quantity));
            string Dates(RequestDate d) => d == null ? "" : d.StartDate + d.EndDate + string.Join(",", d.MultiDates ?? new List<string>());
            if (c.Store.StayRequests.Any(q => q.ConfirmationNumber == r.ConfirmationNumber && q.Type == type && q.Description == input.ServiceRequestDescription
                && q.Status != "Completed" && q.Status != "Cancelled" && q.Status != "Resolved" && Items(q.Items) == Items(items) && Dates(q.Date) == Dates(input.Date)))
                throw new ApiError(HttpStatusCode.BadRequest, new DalvirenErrorMessage { MessageId = input.MessageId, ErrorCode = "308", ErrorDescription = "The same request is already open" });
            var request = new StayRequest
            {
                Id = c.Store.Next().ToString(CultureInfo.InvariantCulture),
                Type = type,
                MemberId = m.MemberId,
                ConfirmationNumber = r.ConfirmationNumber,
                RoomNumber = r.Stay.RoomNumber,
                Description = input.ServiceRequestDescription,
                Notes = input.ServiceRequestNotes,
                Attachment = input.Attachment,
                Items = items,
                Date = input.Date,
                Amount = amount,
                Created = DateTime.UtcNow.Add(c.Store.PropertyOf(r).UtcOffset)
            };
            c.Store.StayRequests.Add(request);
            return new SubmitRequestOutput { MessageId = input.MessageId, MemberId = m.MemberId, Status = "success", RegisteredRequestId = request.Id, Eta = request.Status };
        }

        /// <summary>The statuses of the stay's requests and defects.</summary>
        static object RequestStatuses(Call c)
        {
            var m = c.RequireMember();
            var input = c.As<RequestStatusInput>();
            var r = Find(c, m, input.ConfirmationNumber, input.PmsId);
            return new RequestStatusOutput
            {
                MessageId = input.MessageId,
                MemberId = m.MemberId,
                CurrencyConversionRate = c.Store.PrefRate(r, m).ToString(CultureInfo.InvariantCulture),
                RequestStatuses = c.Store.StayRequests.Where(q => q.ConfirmationNumber == r.ConfirmationNumber && q.MemberId == m.MemberId)
                    .Select(q => new RequestStatus { CallId = q.Id, CallDescription = q.Description, Status = q.Status }).ToList()
            };
        }
    }
}

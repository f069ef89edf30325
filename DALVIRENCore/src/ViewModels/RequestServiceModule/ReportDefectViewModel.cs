/*
 * Drives a screen where a guest reports room defects for one reservation and follows their status.
 * The constructor loads the member's stored defect requests for the room. GetReportDefectServices
 * fetches the defect categories, and GetMemberServiceRequests merges server statuses into the
 * stored requests. SubmitMemberServiceRequests posts a new defect and saves it, with any image, to
 * local storage. These methods share MemberReportedDefects, which ProcessMemberServices keeps
 * filtered to the current confirmation number, with unfinished requests first. Each network call
 * sets IsBusy while it runs, and results reach the view through ViewInteraction callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.RequestServiceModule
{
    public class ReportDefectViewModel : BaseViewModel<LangReportDefect>
    {
        /// <summary>
        /// View callbacks set by the constructor; every call uses ?., so a null interaction only
        /// skips the notifications.
        /// </summary>
        IReportDefectViewModelInteraction ViewInteraction;

        CurrentReservation _reservationDetail;
        /// <summary>
        /// The setter ignores null, so once set the reservation cannot be cleared. The constructor
        /// reads reservationDetail.PropertyCode before assigning it, so a null reservation throws
        /// there.
        /// </summary>
        public CurrentReservation ReservationDetail
        {
            get => _reservationDetail;
            set
            {
                if (value != null)
                {
                    _reservationDetail = value;
                }
            }
        }

        List<ReportDefectService> _defectServicecs;
        /// <summary>
        /// The setter ignores null, so if a response deserializes to nothing, the previous list
        /// (initially null) is kept.
        /// </summary>
        public List<ReportDefectService> DefectServices
        {
            get => _defectServicecs;
            set
            {
                if (value != null)
                {
                    _defectServicecs = value;
                }
            }
        }

        List<MemberDefect> _memberReportedDefects;
        /// <summary>
        /// The in-memory list of the member's defect requests. ProcessMemberServices,
        /// UpdateLocalMemberRequests and SaveToLocalStorage all change it in place; a null
        /// assignment is ignored.
        /// </summary>
        public List<MemberDefect> MemberReportedDefects
        {
            get => _memberReportedDefects;
            set
            {
                if (value != null)
                {
                    _memberReportedDefects = value;
                }
            }
        }

        PlatformRequestInput _platformRequestInput;
        public PlatformRequestInput PlatformRequestInput
        {
            get => _platformRequestInput;
            set
            {
                if (value != null)
                {
                    _platformRequestInput = value;
                }
            }
        }

        public RequestServiceView ViewType;
        /// <summary>
        /// Resolved from the TinyIoC container when the object is created, before the constructor
        /// body runs.
        /// </summary>
        IReservationService reservationService = TinyIoC.TinyIoCContainer.Current.Resolve<IReservationService>();

        public List<PropertyInformation> LocalPropertyInformations { get; set; }
        public PropertyInformation CurrentPropertyInformation { get; set; }
        Models.Preference userPreferences;

        /// <summary>
        /// Property information is looked up by the reservation's property code and is later read
        /// by SubmitMemberServiceRequests to choose how a request without an ID is handled. Stored
        /// defects are keyed by member ID, room number and PMS reservation ID.
        /// ProcessMemberServices is not called here, so the list is filtered by confirmation number
        /// only after services load or a request is saved.
        /// </summary>
        public ReportDefectViewModel(IReportDefectViewModelInteraction interaction, CurrentReservation reservationDetail) : base()
        {
            userPreferences = PreferenceDataHelper.Instance.GetUserPreferences();

            CurrentPropertyInformation = ReservationManager.GetInstance().GetPropertyInformation(reservationDetail.PropertyCode);
            ReservationDetail = reservationDetail;
            ViewInteraction = interaction;
            ViewType = RequestServiceView.Services;
            MemberReportedDefects = InStayServiceManager.GetInstance().GetMemberDefectRequests(User.profile.memberId, ReservationDetail.RoomNumber, ReservationDetail.PmsResId);
            // A null result from the manager is ignored by the setter, leaving the field null;
            // this gives the later loops an empty list instead.
            if (MemberReportedDefects == null)
            {
                MemberReportedDefects = new List<MemberDefect>();
            }
        }

        /// <summary>
        /// Drops requests from other confirmation numbers, then rebuilds the list with
        /// non-"Completed" requests first and "Completed" ones after, each group newest first. For
        /// example, A (Completed, newest), B (In progress, oldest) and C (Submitted, middle) become
        /// C, B, A. The status test is exact and case-sensitive, so "completed" is grouped with the
        /// unfinished requests.
        /// </summary>
        void ProcessMemberServices()
        {
            MemberReportedDefects.RemoveAll(x => x.ConfirmationNumber != ReservationDetail.ConfirmationNumber);

            // Both groups are copied into new lists before the Clear below, so clearing the shared
            // list does not empty them.
            var labeledRequests = new List<MemberDefect>(MemberReportedDefects.FindAll(x => x.RequestStatus == "Completed"));
            var nonLabeledReauests = new List<MemberDefect>(MemberReportedDefects.FindAll(x => x.RequestStatus != "Completed"));
            MemberReportedDefects.Clear();
            if (nonLabeledReauests != null && nonLabeledReauests.Count > 0)
            {
                // RequestedDate, written by DateTime.Now.ToString(), is read back as a date, so
                // the order follows the calendar; text that does not parse goes last.
                nonLabeledReauests = nonLabeledReauests.OrderByDescending(x => RequestServiceViewModel.ParseRequestedDate(x.RequestedDate)).ToList();
                MemberReportedDefects.AddRange(nonLabeledReauests);
            }
            if (labeledRequests != null && labeledRequests.Count > 0)
            {
                labeledRequests = labeledRequests.OrderByDescending(x => RequestServiceViewModel.ParseRequestedDate(x.RequestedDate)).ToList();
                MemberReportedDefects.AddRange(labeledRequests);
            }
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// Returns true only when the response is successful and has been parsed. A failed or null
        /// response shows the generic error and returns false. An exception is logged and returns
        /// false without showing an error. The finally block resets IsBusy on every path.
        /// </summary>
        public async Task<bool> GetReportDefectServices()
        {
            try
            {
                var servicesRequestInput = new Models.Inpute.DefectServicesInput();
                servicesRequestInput.Propertycode = ReservationDetail.PropertyCode;
                servicesRequestInput.MemberId = User.profile.memberId;
                servicesRequestInput.Language = UserLanguage;

                IsBusy = true;
                var getDefectServicesResult = await this.reservationService.GetRoomDefectServices(servicesRequestInput, User.token);
                IsBusy = false;

                if (getDefectServicesResult != null && getDefectServicesResult.IsSuccess)
                {
                    var parsedResult = JsonConvert.DeserializeObject<ReportDefectOutput>(getDefectServicesResult.ResponseMessage, new Newtonsoft.Json.JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });

                    // OTHERS is removed before the alphabetical sort and appended afterwards, so
                    // it always comes last. For example, Television, Air conditioning and Other
                    // become Air conditioning, Television, Other. Only parsedResult is
                    // null-guarded, so a null ReportDefectServices throws and is caught, which
                    // returns false.
                    var otherService = parsedResult?.ReportDefectServices.Find(x => x.CategoryId == "OTHERS");

                    parsedResult?.ReportDefectServices.RemoveAll(x => x.CategoryId == "OTHERS");

                    DefectServices = parsedResult?.ReportDefectServices.OrderBy(x => x.CategoryName).ToList();
                    if (otherService != null)
                    {
                        DefectServices.Add(otherService);
                    }
                    // The stored requests are filtered and ordered before the view is told of
                    // success, so the view reads a consistent list.
                    ProcessMemberServices();
                    ViewInteraction?.DidReceiveSuccess();
                    return true;
                }
                else
                {
                    ShowUnexpectedError();
                }
                return false;
            }
            catch (Exception ex)
            {
                Helpers.CommonUtility.ReportLog(ex, "GetReportDefectServices");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Every path returns true, including a failed response and an exception; a failed response
        /// still calls DidReceiveSuccess. Only the IDs from GetRequestIds are sent, so locally
        /// generated IDs are never queried.
        /// </summary>
        public async Task<bool> GetMemberServiceRequests()
        {
            try
            {
                var servicesRequestInput = new RequestStatusInput();
                servicesRequestInput.Currency = userPreferences.currency;
                servicesRequestInput.PropertyCode = ReservationDetail.PropertyCode;
                servicesRequestInput.MemberId = User.profile.memberId;
                servicesRequestInput.Channel = "mobile";
                servicesRequestInput.PmsId = ReservationDetail.PmsResId;
                servicesRequestInput.ConfirmationNumber = ReservationDetail.ConfirmationNumber;
                servicesRequestInput.Operation = "GetAllRequestStatus";
                servicesRequestInput.RoomNumber = ReservationDetail.RoomNumber;
                servicesRequestInput.RegisteredRequestIds = GetRequestIds();

                IsBusy = true;
                var getMemberServiceRequestStatusResult = await this.reservationService.GetRequestStatusByRoom(servicesRequestInput, User.token);
                IsBusy = false;

                if (getMemberServiceRequestStatusResult != null && getMemberServiceRequestStatusResult.IsSuccess)
                {
                    var parsedResult = JsonConvert.DeserializeObject<RequestStatusOutput>(getMemberServiceRequestStatusResult.ResponseMessage, new Newtonsoft.Json.JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });

                    // An exception here or earlier, for example from a null parse result, reaches
                    // the catch, which returns true without notifying the view.
                    if (parsedResult.RequestStatuses != null && parsedResult.RequestStatuses.Count > 0)
                    {
                        UpdateLocalMemberRequests(parsedResult.RequestStatuses);
                    }
                    ViewInteraction?.DidReceiveSuccess();
                    return true;
                }

                ViewInteraction?.DidReceiveSuccess();
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the parsed output on success. For error code "308" it returns an object with
        /// ShowDuplicateError set, so callers can tell a duplicate from other failures. Otherwise
        /// it returns null after showing the generic error, and every failure path except the
        /// duplicate case also logs.
        /// </summary>
        public async Task<SubmitRequestOutput> SubmitMemberServiceRequests(ReportDefectService selectedDefect, string notes, string imagebase64 = null)
        {
            try
            {
                var servicesRequestInput = new SubmitRequestInput();
                servicesRequestInput.PropertyCode = ReservationDetail.PropertyCode;
                servicesRequestInput.MemberId = User.profile.memberId;
                servicesRequestInput.Channel = "mobile";
                servicesRequestInput.PmsId = ReservationDetail.PmsResId;
                servicesRequestInput.ConfirmationNumber = ReservationDetail.ConfirmationNumber;
                servicesRequestInput.RoomNumber = ReservationDetail.RoomNumber;
                servicesRequestInput.Date = GetRequestDate();
                servicesRequestInput.MemberFirstName = User.profile.firstName;
                servicesRequestInput.MemberLastName = User.profile.lastName;
                servicesRequestInput.ServiceRequestNotes = notes;
                servicesRequestInput.ServiceRequestDescription = selectedDefect.CategoryName;
                // A null or empty image is sent as an empty string.
                servicesRequestInput.Attachment = string.IsNullOrEmpty(imagebase64) ? string.Empty : imagebase64;
                servicesRequestInput.RequestType = "Defect";

                IsBusy = true;
                var submitServiceRequestResult = await this.reservationService.SubmitServiceRequest(servicesRequestInput, User.token);
                IsBusy = false;

                if (submitServiceRequestResult != null && submitServiceRequestResult.IsSuccess)
                {
                    var parsedResult = JsonConvert.DeserializeObject<SubmitRequestOutput>(submitServiceRequestResult.ResponseMessage, new Newtonsoft.Json.JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });

                    if (parsedResult != null)
                    {
                        // A success without a registered ID is accepted only when the property's
                        // housekeeping system is not "Knowcross". It then gets a generated ID and
                        // the status "Submitted" and is flagged non-Knowcross, so GetRequestIds
                        // never sends it for a status check. A null property information or
                        // details also falls into this branch, because the null comparison differs
                        // from "Knowcross".
                        if (string.IsNullOrEmpty(parsedResult?.RegisteredRequestId))
                        {
                            if (this.CurrentPropertyInformation?.PropertyDetails?.HousekeepingSystem != "Knowcross")
                            {
                                parsedResult.Status = "Submitted";
                                parsedResult.Eta = "Submitted";
                                parsedResult.IsNonKnowCrossRequest = true;
                                parsedResult.RegisteredRequestId = GenerateOrderId();
                            }
                            else
                            {
                                ShowUnexpectedError();
                                CommonUtility.ReportAPIFailureLog("Failure web service", nameof(SubmitMemberServiceRequests));
                                return null;
                            }
                        }
                        // Saving comes before ReportDefectSuccess, so the new request is already
                        // in MemberReportedDefects when the view reacts.
                        SaveToLocalStorage(servicesRequestInput, notes, imagebase64, selectedDefect, parsedResult);
                        ViewInteraction?.ReportDefectSuccess();
                        return parsedResult;
                    }
                    else
                    {
                        ShowUnexpectedError();
                        CommonUtility.ReportAPIFailureLog("Failure web service", nameof(SubmitMemberServiceRequests));
                        return null;
                    }
                }
                else
                {
                    if (submitServiceRequestResult != null)
                    {
                        // On failure the error body is read from ErrorMessage rather than
                        // ResponseMessage.
                        var parsedResult = JsonConvert.DeserializeObject<DalvirenErrorMessage>(submitServiceRequestResult.ErrorMessage, new Newtonsoft.Json.JsonSerializerSettings
                        {
                            Error = HandleDeserializationError
                        });

                        if (parsedResult != null && parsedResult.ErrorCode == "308")
                        {
                            // The duplicate dialog's OK handler navigates back, while the method
                            // returns the duplicate marker straight away.
                            ShowMessageWithOneHandler(Language.Report_defect_services_title, Language.Current_reservation_duplucate_service_request, Language.Go_green_ok, () =>
                            {
                                ViewInteraction?.NavigateBack();
                                return;
                            });
                            return new SubmitRequestOutput { ShowDuplicateError = true };
                        }
                        else
                        {
                            ShowUnexpectedError();
                            CommonUtility.ReportAPIFailureLog("Failure web service", nameof(SubmitMemberServiceRequests));
                            return null;
                        }
                    }
                    else
                    {
                        ShowUnexpectedError();
                        CommonUtility.ReportAPIFailureLog("Failure web service", nameof(SubmitMemberServiceRequests));
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(SubmitMemberServiceRequests));
                ShowUnexpectedError();
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each local request is matched to a remote status where CallId equals
        /// RegisteredRequestId, and the local status is overwritten. Remote entries with no local
        /// match are ignored, and local requests with no remote entry keep their status. Any match,
        /// even one with an unchanged status, causes the list to be reordered and the whole list to
        /// be saved again. For example, local X and Y with remote X "Completed" moves X into the
        /// completed group.
        /// </summary>
        public void UpdateLocalMemberRequests(List<RequestStatus> requestStatuses)
        {
            bool isUnknownRequestStatusSaved = false;
            foreach (var localRequest in MemberReportedDefects)
            {
                var remoteRequest = requestStatuses.Find(x => x.CallId == localRequest.RegisteredRequestId);
                if (remoteRequest != null)
                {
                    localRequest.RequestStatus = remoteRequest.Status;
                    isUnknownRequestStatusSaved = true;
                }
            }
            if (isUnknownRequestStatusSaved)
            {
                ProcessMemberServices();
                InStayServiceManager.GetInstance().SaveDefectRequestStatuses(MemberReportedDefects, User.profile.memberId, ReservationDetail.RoomNumber, ReservationDetail.PmsResId);
            }
        }

        RequestDate GetRequestDate()
        {
            var requestDate = new RequestDate();
            // Today's date is formatted as "yyyy-MM-dd", for example 2024-03-05, independent of
            // the device culture.
            var formattedRequestDate = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            // The request date always holds a single entry, today's date.
            requestDate.MultiDates = new List<string> { formattedRequestDate };
            return requestDate;
        }

        /// <summary>
        /// Keeps subcategories whose Quantity is non-empty and not exactly "0". The check is on
        /// text, so "00" is kept.
        /// </summary>
        List<RequestSubCategory> PrepareSubcategories(PlatformRequestInput platformRequestInput)
        {
            return platformRequestInput.SubCategories.FindAll(x => !string.IsNullOrEmpty(x.Quantity) && x.Quantity != "0") ?? new List<RequestSubCategory>();
        }

        /// <summary>
        /// Builds the stored record from the submit input and response. The status is the
        /// response's Eta, which is "Submitted" for requests with generated IDs, or empty. The
        /// record is persisted first, then added to the in-memory list and reordered.
        /// </summary>
        void SaveToLocalStorage(SubmitRequestInput submitRequestInput, string notes, string imagebase64, ReportDefectService reportDefectService, SubmitRequestOutput response)
        {
            var defectRequest = new MemberDefect();
            defectRequest.AmountDue = "";
            defectRequest.Description = notes;
            defectRequest.MemberId = User.profile.memberId;
            defectRequest.PropertyCode = submitRequestInput.PropertyCode;
            defectRequest.RequestedDate = DateTime.Now.ToString();
            defectRequest.RegisteredRequestId = response.RegisteredRequestId;
            defectRequest.RequestName = reportDefectService.CategoryName;
            defectRequest.RequestStatus = string.IsNullOrEmpty(response.Eta) ? "" : response.Eta;
            defectRequest.RoomNumber = submitRequestInput.RoomNumber;
            defectRequest.ConfirmationNumber = ReservationDetail.ConfirmationNumber;
            defectRequest.CategoryId = reportDefectService.CategoryId;
            defectRequest.IsNonKnowCrossRequest = response.IsNonKnowCrossRequest;
            if (!string.IsNullOrEmpty(imagebase64))
            {
                // The image key is "{RegisteredRequestId}_{memberId}". The same string is stored
                // as the ImageId, so GetImageBase64(ImageId) finds the saved image.
                defectRequest.DefectImages = new List<DefectImage> { new DefectImage { ImageId = $"{defectRequest.RegisteredRequestId}_{User.profile.memberId}" } };
                SaveDefectImage(imagebase64, $"{defectRequest.RegisteredRequestId}_{User.profile.memberId}");
            }
            else
            {
                defectRequest.DefectImages = new List<DefectImage>();
            }

            InStayServiceManager.GetInstance().SaveOrUpdateDefectRequestStatus(defectRequest, User.profile.memberId, ReservationDetail.RoomNumber, ReservationDetail.PmsResId);
            MemberReportedDefects.Add(defectRequest);
            ProcessMemberServices();
        }

        /// <summary>
        /// The base64 image is stored in preferences under the given key; GetImageBase64 reads it
        /// back with the same key through PreferenceDataHelper.
        /// </summary>
        void SaveDefectImage(string image, string key)
        {
            SaveToPreferences(key, image);
        }

        public string GetImageBase64(string imageId)
        {
            return PreferenceDataHelper.Instance.GetStringFor(imageId);
        }

        /// <summary>
        /// Requests flagged IsNonKnowCrossRequest are skipped because their IDs come from
        /// GenerateOrderId and are not known to the server.
        /// </summary>
        public List<string> GetRequestIds()
        {
            var registeredIds = new List<string>();
            foreach (var item in MemberReportedDefects)
            {
                if (!item.IsNonKnowCrossRequest)
                {
                    registeredIds.Add(item.RegisteredRequestId);
                }
            }
            return registeredIds;
        }

        public string GenerateOrderId()
        {
            // The format is "3" followed by the date and time down to milliseconds. "hh" is the
            // 12-hour clock, so at 1:07:09.042 PM the last nine digits are 010709042, the same as
            // at that time in the morning.
            return "3" + DateTime.Now.ToString("yyyyMMddhhmmssfff");
        }

        /// <summary>
        /// Maps 11 known category IDs to localized titles with an exact, case-sensitive match. An
        /// unknown or null ID falls to default, which logs and returns an empty string.
        /// </summary>
        public string GetTitleFromDefectCategory(string categoryId)
        {
            switch (categoryId)
            {
                case "AC":
                    return this.Language.Report_defect_services_air_conditioning;
                case "LIGHT":
                    return this.Language.Report_defect_services_lights;
                case "WM":
                    return this.Language.Report_defect_services_washing_machine;
                case "INTERNET":
                    return this.Language.Report_defect_services_internet;
                case "BATHROOM":
                    return this.Language.Report_defect_services_bathroom;
                case "MICROWAVE":
                    return this.Language.Report_defect_services_microwave;
                case "HAIRDRYER":
                    return this.Language.Report_defect_services_hair_dryer;
                case "TELE":
                    return this.Language.Report_defect_services_television;
                case "SAFEBOX":
                    return this.Language.Report_defect_services_safe_box;
                case "FURNITURE":
                    return this.Language.Report_defect_services_furniture;
                case "OTHERS":
                    return this.Language.Report_defect_services_other;
                default:
                    DALVIRENLoger.WriteLine("No such Category Id");
                    return string.Empty;
            }
        }

        public void PromptRequestSuccess()
        {
            // Shows a one-button dialog with no action attached to its button.
            ShowMessageWithOneHandler(Language.Report_defect_received, Language.Report_defect_can_view_in_status_tab, Language.Go_green_ok);
        }

        /// <summary>
        /// Trims the status and lowercases it with the current culture, then maps five known values
        /// to localized text. Unknown values are returned in normalized form, for example " On Hold
        /// " becomes "on hold". A null or empty status returns an empty string.
        /// </summary>
        public string GetDefectStatusLanguage(string status)
        {
            if (string.IsNullOrEmpty(status))
            {
                status = string.Empty;
            }
            else
            {
                status = status.Trim().ToLower();
                switch (status)
                {
                    case "submitted":
                        return Language.Report_defect_status_submitted;
                    case "completed":
                        return Language.Report_defect_status_completed;
                    case "resolved":
                        return Language.Report_defect_status_resolved;
                    case "in progress":
                        return Language.Report_defect_status_in_progress;
                    case "cancelled":
                        return Language.Report_defect_status_cancelled;
                    default:
                        return status;
                }
            }

            return status;
        }
    }
}

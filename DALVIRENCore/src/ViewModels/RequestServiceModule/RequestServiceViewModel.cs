/*
 * Runs the in-stay service request screen for one reservation. GetRoomServices loads the service
 * catalogue and sets PropertyCurrency and CurrencyConverionRatio, which every amount string here
 * uses. HandleServiceCategoryClick, HandleQuantityChange and CalculateCharges then build a
 * PlatformRequestInput and keep it in the PlatformRequestInput property.
 * SubmitMemberServiceRequests posts that input, saves the result locally and adds it to
 * MemberServiceRequests. That list is loaded from InStayServiceManager in the constructor,
 * refreshed by GetMemberServiceRequests, and reordered and reformatted by ProcessMemberServices
 * each time it changes. Amounts formatted before GetRoomServices succeeds have no currency text in
 * front of them, because PropertyCurrency is still null.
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
using Xamarin.Essentials;

namespace DALVIREN.Core.ViewModels.RequestServiceModule
{
    /// <summary>
    /// The view talks to this class through IRequestViewmodelIntaraction and gets callbacks through
    /// ViewInteraction. All network calls go through the injected reservation service, and local
    /// persistence goes through InStayServiceManager.
    /// </summary>
    public class RequestServiceViewModel : BaseViewModel<LangRequestService>, IRequestViewmodelIntaraction
    {
        /// <summary>
        /// Receives DidReceiveSuccess, RequestServiceSuccess and NavigateBack. Every call uses the
        /// null-conditional operator, so a null interaction just silences the callbacks.
        /// </summary>
        IRequestServiceViewModelInteraction ViewInteraction;
        public List<PropertyServices> UpcomingFilterDataServices;
        private CurrentReservation _reservationDetail;
        private List<ServiceRequest> _roomServices;
        private List<MemberServiceRequest> _memberServiceRequests;
        private PlatformRequestInput _platformRequestInput;

        public RequestServiceView ViewType;

        /// <summary>
        /// Read once in the constructor. Its currency is compared with PropertyCurrency to decide
        /// whether a converted second amount is shown, and it is the target currency for that
        /// conversion.
        /// </summary>
        Preference userPreferences;
        /// <summary>
        /// Set from the room services response. It is put in front of every amount built by
        /// GetAmountString.
        /// </summary>
        public string PropertyCurrency { get; set; }
        /// <summary>
        /// Multiplier from the property currency to the user's preferred currency. GetRoomServices
        /// and GetMemberServiceRequests set it, and it stays 0 until one of them succeeds.
        /// </summary>
        public double CurrencyConverionRatio { get; set; }

        /// <summary>
        /// The setter ignores null, so assigning null keeps the previous reservation.
        /// ProcessMemberServices and every request builder read from it.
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

        /// <summary>
        /// Only assigning a whole non-null list runs ProcessRoomServicecs. Items added to the list
        /// afterwards, such as the OTHERS entry appended in GetRoomServices, do not get their
        /// subcategories sorted or their AmountDisplay set here.
        /// </summary>
        public List<ServiceRequest> RoomServices
        {
            get => _roomServices;
            set
            {
                if (value != null)
                {
                    _roomServices = value;
                    ProcessRoomServicecs();
                }
            }
        }
        /// <summary>
        /// Assigning a non-null list runs ProcessMemberServices at once, which reads
        /// ReservationDetail.ConfirmationNumber. For this reason the constructor must set
        /// ReservationDetail before it assigns this property.
        /// </summary>
        public List<MemberServiceRequest> MemberServiceRequests
        {
            get => _memberServiceRequests;
            set
            {
                if (value != null)
                {
                    _memberServiceRequests = value;
                    ProcessMemberServices();
                }
            }
        }

        /// <summary>
        /// Holds the last input built by HandleServiceCategoryClick or passed through
        /// HandleQuantityChange or CalculateCharges. Assigning null leaves it unchanged.
        /// </summary>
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

        public List<PropertyInformation> LocalPropertyInformations { get; set; }
        /// <summary>
        /// Looked up by property code in the constructor. SubmitMemberServiceRequests reads its
        /// housekeeping system to decide how to handle a response that has no request id.
        /// </summary>
        public PropertyInformation CurrentPropertyInformation { get; set; }

        /// <summary>
        /// A field initializer, so the service is resolved from the TinyIoC container before the
        /// constructor body runs.
        /// </summary>
        IReservationService reservationService = TinyIoC.TinyIoCContainer.Current.Resolve<IReservationService>();

        /// <summary>
        /// reservationDetail must be non-null, because its PropertyCode is read before anything
        /// else. The order of the steps matters: ReservationDetail is set before
        /// MemberServiceRequests so the setter's ProcessMemberServices can filter on its
        /// confirmation number.
        /// </summary>
        public RequestServiceViewModel(IRequestServiceViewModelInteraction interaction, CurrentReservation reservationDetail)
        {
            userPreferences = PreferenceDataHelper.Instance.GetUserPreferences();
            CurrentPropertyInformation = ReservationManager.GetInstance().GetPropertyInformation(reservationDetail.PropertyCode);

            ReservationDetail = reservationDetail;
            ViewInteraction = interaction;
            ViewType = RequestServiceView.Services;
            // With no profile, an empty member id is used for the lookup. If the store returns
            // null, the setter ignores it and the check below puts in an empty list. Assigning
            // that empty list still runs ProcessMemberServices.
            MemberServiceRequests = InStayServiceManager.GetInstance().GetMemberServiceRequests(User?.profile?.memberId ?? string.Empty, ReservationDetail.RoomNumber);
            if (MemberServiceRequests == null)
            {
                MemberServiceRequests = new List<MemberServiceRequest>();
            }
        }

        /// <summary>
        /// Starts a fresh input for the tapped category. Each subcategory is copied in with
        /// quantity "0" and a formatted unit price. The charges summary is offered only if the
        /// category has subcategories and at least one Amount differs from the empty string. For
        /// example, amounts "" and "5" give true, and a single amount of "" gives false. A null
        /// Amount also counts as priced, because the test compares against string.Empty only.
        /// </summary>
        public PlatformRequestInput HandleServiceCategoryClick(ServiceRequest selectedService)
        {
            // This local shadows the backing field of the same name. The property assignment at
            // the end is what stores it on the view model.
            PlatformRequestInput _platformRequestInput = new PlatformRequestInput();
            _platformRequestInput.CategoryId = selectedService.CategoryId;
            _platformRequestInput.RequestName = selectedService.CategoryName;

            if (selectedService.HaveSubCategories == false)
            {
                _platformRequestInput.CanShowChargesSummary = false;
            }
            else
            {
                if (selectedService.SubCategories.Find(x => x.Amount != string.Empty) != null)
                {
                    _platformRequestInput.CanShowChargesSummary = true;
                }
                else
                {
                    _platformRequestInput.CanShowChargesSummary = false;
                }

                foreach (var subCategory in selectedService.SubCategories)
                {
                    var requestSubCategory = new RequestSubCategory();
                    // Starting at "0" means GenerateNotesFromQuantity and PrepareSubcategories
                    // skip this item until the user raises its quantity.
                    requestSubCategory.Quantity = "0";
                    requestSubCategory.MaxQuantity = subCategory.QuantityLimit;
                    requestSubCategory.SubCategoryId = subCategory.SubCategoryId;
                    requestSubCategory.AmountPerUnit = subCategory.Amount;
                    // Formatted with whatever PropertyCurrency holds now. An empty Amount becomes
                    // the currency followed by " 0".
                    requestSubCategory.AmountPerUnitDisplay = GetAmountString(requestSubCategory.AmountPerUnit, PropertyCurrency);
                    requestSubCategory.SubCategoryDescription = subCategory.SubCategoryName;

                    _platformRequestInput.SubCategories.Add(requestSubCategory);
                }
            }

            PlatformRequestInput = _platformRequestInput;
            return _platformRequestInput;

        }

        /// <summary>
        /// Sorts each service's subcategories by name and fills AmountDisplay. Runs from the
        /// RoomServices setter, so it sees the list exactly as it was assigned.
        /// </summary>
        private void ProcessRoomServicecs()
        {
            foreach (var service in RoomServices)
            {
                service.SubCategories = service.SubCategories.OrderBy(x => x.SubCategoryName).ToList();
                foreach (var item in service.SubCategories)
                {
                    // Only the exact texts "", "0" and "0.0" show as a bare "0" with no currency.
                    // Any other value, including "0.00", goes through GetAmountString, so "0.00"
                    // is shown with the currency prefix. A non-numeric Amount would throw inside
                    // the parse there.
                    if (item.Amount == "" || item.Amount == "0" || item.Amount == "0.0")
                    {
                        item.AmountDisplay = "0";
                    }
                    else
                    {
                        item.AmountDisplay = GetAmountString(item.Amount, PropertyCurrency);
                    }
                }
            }
        }

        /// <summary>
        /// Besides the setter, GetRoomServices, UpdateLocalMemberRequests and SaveToLocalStorage
        /// also call this. Running it again on its own output gives the same order and the same
        /// field values, because zero amounts are normalised to "0.00" and both "0" and "0.00"
        /// format the same way.
        /// </summary>
        public void ProcessMemberServices()
        {
            // Keep only requests for the current reservation, then rebuild the list with open
            // requests first and completed ones after, each group newest first by the
            // RequestedDate text read as a date. The list is cleared and refilled in place, so any
            // holder of this list instance sees the new order.
            MemberServiceRequests.RemoveAll(x => x.ConfirmationNumber != ReservationDetail.ConfirmationNumber);
            // The status must equal "Completed" exactly. Any other text, including a different
            // capitalisation, falls into the open group.
            List<MemberServiceRequest> localCompletedServicesList = new List<MemberServiceRequest>(MemberServiceRequests.FindAll(x => x.RequestStatus == "Completed"));
            List<MemberServiceRequest> localOtherServicesList = new List<MemberServiceRequest>(MemberServiceRequests.FindAll(x => x.RequestStatus != "Completed"));
            MemberServiceRequests.Clear();
            if (localOtherServicesList != null && localOtherServicesList.Count > 0)
            {
                // Dates that fail to parse become DateTime.MinValue, so they sort last within
                // their group. OrderByDescending is a stable sort, so entries with equal dates
                // keep their earlier relative order.
                localOtherServicesList = localOtherServicesList.OrderByDescending(x => ParseRequestedDate(x.RequestedDate)).ToList();
                MemberServiceRequests.AddRange(localOtherServicesList);
            }
            if (localCompletedServicesList != null && localCompletedServicesList.Count > 0)
            {
                localCompletedServicesList = localCompletedServicesList.OrderByDescending(x => ParseRequestedDate(x.RequestedDate)).ToList();
                MemberServiceRequests.AddRange(localCompletedServicesList);
            }
            foreach (var item in MemberServiceRequests)
            {
                // The display is built before AmountDue is normalised below. An empty AmountDue
                // therefore shows as the currency plus " 0", while "0" shows as the currency plus
                // " 0.00".
                item.AmountDueDisplay = GetAmountString(item.AmountDue, PropertyCurrency);
                if (String.IsNullOrEmpty(item.AmountDue) || item.AmountDue == "0" || item.AmountDue == "0.00")
                {
                    // "0" in PreferedCurrency is the marker for "no converted amount to show".
                    // CalculateCharges uses the same convention.
                    item.PreferedCurrency = "0";
                    item.AmountDue = "0.00";
                }
                else
                {
                    // For example, an AmountDue of "20" with a ratio of 0.5 gives 10, which is
                    // formatted with the user's currency. If the ratio has not been loaded yet it
                    // is 0, and the converted amount formats as zero.
                    var amount = Convert.ToDouble(item.AmountDue, CultureInfo.InvariantCulture) * CurrencyConverionRatio;
                    item.PreferedCurrency = GetAmountString(amount, userPreferences.currency);
                }
                // When both currencies are the same, the converted amount would repeat the first
                // one. This check overrides the branch above.
                if (PropertyCurrency == userPreferences.currency)
                {
                    item.PreferedCurrency = "0";
                }
                // Quantity-based categories rebuild their notes from subcategory quantities. LPKUP
                // and OTHERS return their existing RequestNotes unchanged.
                item.RequestNotes = GenerateNotes(item);
            }
        }

        /// <summary>
        /// Parses with the current culture, the same culture DateTime.Now.ToString() uses when
        /// SaveToLocalStorage writes RequestedDate. Text written under another culture may fail to
        /// parse and then sorts as the oldest entry.
        /// </summary>
        internal static DateTime ParseRequestedDate(string value)
        {
            DateTime parsed;
            return DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed) ? parsed : DateTime.MinValue;
        }

        /// <summary>
        /// Rebuilds every request's notes so they pick up the current Language strings returned by
        /// GetLanguageValueFrom. An empty or null list is skipped.
        /// </summary>
        public void UpdateRequestNotes()
        {
            if (MemberServiceRequests != null && MemberServiceRequests.Count > 0)
            {
                foreach (MemberServiceRequest request in MemberServiceRequests)
                {
                    request.RequestNotes = GenerateNotes(request);
                }
            }
        }

        /// <summary>
        /// The summary is shown only if some subcategory has a non-empty unit price and a quantity
        /// above zero. The price test short-circuits, so unpriced items are never parsed. A null
        /// quantity converts to 0, and non-numeric quantity text throws FormatException.
        /// </summary>
        public PlatformRequestInput HandleQuantityChange(PlatformRequestInput requestInput)
        {
            if (requestInput.SubCategories.Count == 0)
            {
                requestInput.CanShowChargesSummary = false;
            }
            else if (requestInput.SubCategories.Find(x => (x.AmountPerUnit != string.Empty && Convert.ToDouble(x.Quantity, CultureInfo.InvariantCulture) > 0)) != null)
            {
                requestInput.CanShowChargesSummary = true;
            }
            else
            {
                requestInput.CanShowChargesSummary = false;
            }
            PlatformRequestInput = requestInput;
            return requestInput;
        }
        /// <summary>
        /// Totals unit price times quantity over the priced subcategories. For example, two at "15"
        /// and one at "8.5" give 38.5, stored as "38.5". Each priced line's display is first reset
        /// to "0", then becomes a formatted amount if both numbers are positive, or "" otherwise.
        /// Lines with an empty unit price keep whatever display they had before.
        /// </summary>
        public PlatformRequestInput CalculateCharges(PlatformRequestInput requestInput)
        {
            double totalAmount = 0;
            foreach (RequestSubCategory category in requestInput.SubCategories)
            {
                if (!string.IsNullOrEmpty(category.AmountPerUnit))
                {
                    double amountPerUnit = Convert.ToDouble(category.AmountPerUnit, CultureInfo.InvariantCulture);
                    double quantity = Convert.ToDouble(category.Quantity, CultureInfo.InvariantCulture);
                    category.TotalAmountUnitDisplay = "0";
                    if (amountPerUnit > 0 && quantity > 0)
                    {
                        // For ADDCLEAN, the request name becomes the description of the last
                        // priced subcategory with a positive quantity. SubmitMemberServiceRequests
                        // still sends a fixed description for this category.
                        if (requestInput.CategoryId == "ADDCLEAN") {
                            requestInput.RequestName = category.SubCategoryDescription;
                        }
                        double totalAmountPerUnit = amountPerUnit * quantity;
                        category.TotalAmountUnitDisplay = GetAmountString(totalAmountPerUnit, PropertyCurrency);
                        totalAmount += totalAmountPerUnit;
                    }
                    else
                    {
                        category.TotalAmountUnitDisplay = "";
                    }
                }
            }
            requestInput.TotalAmountDue = totalAmount.ToString(CultureInfo.InvariantCulture);
            requestInput.TotalAmountDueDisplay = GetAmountString(requestInput.TotalAmountDue, PropertyCurrency);

            if (requestInput.TotalAmountDue == "" || requestInput.TotalAmountDue == "0" || PropertyCurrency == userPreferences.currency)
            {
                requestInput.PreferedCurrency = "0";
            }
            else
            {
                var amount = Convert.ToDouble(requestInput.TotalAmountDue, CultureInfo.InvariantCulture) * CurrencyConverionRatio;
                requestInput.PreferedCurrency = GetAmountString(amount, userPreferences.currency);
            }


            PlatformRequestInput = requestInput;
            return requestInput;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }
        /// <summary>
        /// Needs User.profile and ReservationDetail to be non-null. It marks the view model busy
        /// around the call, and the finally block clears the busy flag again on every path. A
        /// failed result shows the unexpected-error message and returns false. A thrown exception
        /// is logged and returns false without a message.
        /// </summary>
        public async Task<bool> GetRoomServices()
        {
            try
            {
                ServicesInput servicesInput = PreferenceDataHelper.Instance.GetServicesInput();
                servicesInput.Propertycode = ReservationDetail.PropertyCode;
                servicesInput.MemberId = User.profile.memberId;
                IsBusy = true;
                DalvirenResult dalvirenResult = await reservationService.GetRoomServices(servicesInput, User.token);
                IsBusy = false;
                if (dalvirenResult != null && dalvirenResult.IsSuccess)
                {
                    // Deserialisation errors are routed to the base class's
                    // HandleDeserializationError instead of being thrown directly.
                    var roomServicesOutput = JsonConvert.DeserializeObject<ServicesOutput>(dalvirenResult.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    // The currency and ratio are set before RoomServices is assigned, because the
                    // setter formats subcategory prices with PropertyCurrency.
                    PropertyCurrency = roomServicesOutput.PropertyCurrency;
                    CurrencyConverionRatio = Convert.ToDouble(roomServicesOutput.CurrencyConversionRate, CultureInfo.InvariantCulture);
                    // OTHERS is taken out before the alphabetical sort and appended afterwards, so
                    // it always comes last. For example, Towels, Others and Baby Items end up as
                    // Baby Items, Towels, Others.
                    ServiceRequest otherServices = roomServicesOutput?.ServiceRequests.Find(x => x.CategoryId == "OTHERS");
                    roomServicesOutput?.ServiceRequests.RemoveAll(x => x.CategoryId == "OTHERS");
                    RoomServices = roomServicesOutput?.ServiceRequests.OrderBy(x => x.CategoryName).ToList();
                    if (otherServices != null)
                    {
                        RoomServices.Add(otherServices);
                    }

                    // Reformats the member requests now that the currency and ratio are known. The
                    // constructor's first pass ran without them.
                    ProcessMemberServices();

                    ViewInteraction?.DidReceiveSuccess();
                    return true;
                }
                else
                {
                    ShowUnexpectedError();
                    return false;
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetRoomServices");
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Asks the server for the current status of the requests stored on the device, merges the
        /// answer, and refreshes the rate. Every path returns true, including failed results and
        /// exceptions. A failed result still reports DidReceiveSuccess, and an exception is only
        /// logged.
        /// </summary>
        public async Task<bool> GetMemberServiceRequests()
        {
            try
            {
                RequestStatusInput statusInput = new RequestStatusInput();
                statusInput.Currency = userPreferences.currency;
                statusInput.PropertyCode = ReservationDetail.PropertyCode;
                statusInput.MemberId = User.profile.memberId;
                statusInput.Channel = "mobile";
                statusInput.PmsId = ReservationDetail.PmsResId;
                statusInput.ConfirmationNumber = ReservationDetail.ConfirmationNumber;
                statusInput.Operation = "GetAllRequestStatus";
                statusInput.RoomNumber = ReservationDetail.RoomNumber;
                // Only ids that came from the server are sent. Requests given a local id in
                // SubmitMemberServiceRequests are left out.
                statusInput.RegisteredRequestIds = GetRequestIds();
                IsBusy = true;
                DalvirenResult result = await reservationService.GetRequestStatusByRoom(statusInput, User.token);
                IsBusy = false;
                if (result != null && result.IsSuccess)
                {
                    var statusOutput = JsonConvert.DeserializeObject<RequestStatusOutput>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (statusOutput.RequestStatuses != null && statusOutput.RequestStatuses.Count > 0)
                    {
                        // Skipped when the server returns no statuses, so the local list keeps its
                        // current state.
                        UpdateLocalMemberRequests(statusOutput.RequestStatuses);
                    }
                    CurrencyConverionRatio = Convert.ToDouble(statusOutput.CurrencyConversionRate, CultureInfo.InvariantCulture);
                    ViewInteraction?.DidReceiveSuccess();
                    return true;
                }
                ViewInteraction?.DidReceiveSuccess();
                return true;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetRoomServices");
                return true;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Builds the submit payload from the reservation, the user profile and the charged input,
        /// then posts it. A success with an id is saved and returned. A success without an id is
        /// accepted with a local id only when the property does not use Knowcross. Error code 308
        /// shows a duplicate-request message and returns a marker object. All other failures show
        /// an error and return null.
        /// </summary>
        public async Task<SubmitRequestOutput> SubmitMemberServiceRequests(PlatformRequestInput platformRequestInput)
        {
            try
            {
                SubmitRequestInput servicesRequestInput = new SubmitRequestInput();
                servicesRequestInput.PropertyCode = ReservationDetail.PropertyCode;
                servicesRequestInput.MemberId = User.profile.memberId;
                servicesRequestInput.Channel = "mobile";
                servicesRequestInput.PmsId = ReservationDetail.PmsResId;
                servicesRequestInput.ConfirmationNumber = ReservationDetail.ConfirmationNumber;
                servicesRequestInput.RoomNumber = ReservationDetail.RoomNumber;
                // Each date typed as dd/MM/yyyy is sent as yyyy-MM-dd.
                servicesRequestInput.Date = GetRequestDate(platformRequestInput);
                servicesRequestInput.MemberFirstName = User.profile.firstName;
                servicesRequestInput.MemberLastName = User.profile.lastName;
                // Takes the total as last set on the input, so CalculateCharges should have run on
                // this input first.
                servicesRequestInput.ServiceRequestAmount = platformRequestInput.TotalAmountDue;
                servicesRequestInput.RequestSubCategories = PrepareSubcategories(platformRequestInput);
                if (platformRequestInput.CategoryId == "ADDCLEAN") {
                    servicesRequestInput.ServiceRequestDescription = "Additional cleaning service";
                }
                else {
                    servicesRequestInput.ServiceRequestDescription = platformRequestInput.RequestName;
                }
                servicesRequestInput.ServiceRequestNotes = platformRequestInput.Notes;
                servicesRequestInput.RequestType = "ServiceRequest";
                // If Notes still equals either of the two fixed placeholder texts, an empty note
                // is sent instead. The English text is also a key in GetLanguageValueFrom.
                if (platformRequestInput.Notes == "Anything we need to know?" || platformRequestInput.Notes == "我们需要知道什么吗？") {
                    servicesRequestInput.ServiceRequestNotes = string.Empty;
                }
                else {
                    servicesRequestInput.ServiceRequestNotes = platformRequestInput.Notes;
                }
                IsBusy = true;
                DalvirenResult result = await reservationService.SubmitServiceRequest(servicesRequestInput, User.token);
                IsBusy = false;
                if (result != null && result.IsSuccess)
                {
                    var data = JsonConvert.DeserializeObject<SubmitRequestOutput>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (data != null)
                    {
                        if (String.IsNullOrEmpty(data?.RegisteredRequestId))
                        {
                            // A missing property record also takes this branch, because the
                            // null-conditional chain yields null, which differs from "Knowcross".
                            // The locally generated id is flagged with IsNonKnowCrossRequest,
                            // which keeps it out of GetRequestIds.
                            if (CurrentPropertyInformation?.PropertyDetails?.HousekeepingSystem != "Knowcross") {
                                data.Status = "Submitted"; 
                                data.Eta = "Submitted";
                                data.IsNonKnowCrossRequest = true;
                                data.RegisteredRequestId = GenerateOrderId();
                            }  
                            else {
                                ShowUnexpectedError();
                                CommonUtility.ReportAPIFailureLog("Failure web service", "SubmitMemberServiceRequests");
                                return null;
                            }
                        }

                        // The request is saved and added to the list before RequestServiceSuccess,
                        // so the view sees it when it reacts.
                        SaveToLocalStorage(servicesRequestInput, platformRequestInput, data);
                        ViewInteraction?.RequestServiceSuccess();
                        return data;
                    }
                    else
                    {
                        ShowUnexpectedError();
                        CommonUtility.ReportAPIFailureLog("Failure web service", "SubmitMemberServiceRequests");
                        return null;
                    }
                }
                else if (result != null)
                {
                    // ErrorMessage is parsed as JSON. The returned object with ShowDuplicateError
                    // lets callers tell a duplicate apart from the null returned on other
                    // failures. The OK handler navigates back.
                    DalvirenErrorMessage dalvirenError = JsonConvert.DeserializeObject<DalvirenErrorMessage>(result.ErrorMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (dalvirenError != null && dalvirenError.ErrorCode == "308")
                    {
                        ShowMessageWithOneHandler(Language.Request_service_title, Language.Current_reservation_duplucate_service_request, Language.Go_green_ok, () =>
                        {
                            ViewInteraction?.NavigateBack();
                        });
                        return new SubmitRequestOutput { ShowDuplicateError = true };
                    }

                    ShowUnexpectedError();
                    CommonUtility.ReportAPIFailureLog("Failure web service", "SubmitMemberServiceRequests");
                    return null;
                }
                else
                {
                    ShowUnexpectedError();
                    CommonUtility.ReportAPIFailureLog("Failure web service", "SubmitMemberServiceRequests");
                    return null;
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "SubmitMemberServiceRequests");
                ShowUnexpectedError();
                return null;
            }
            finally
            {
                IsBusy = false;
            }

        }
        /// <summary>
        /// Matches local requests to remote statuses by RequestId against CallId and copies the
        /// remote Status text. Only when at least one request matched is the list reordered and
        /// saved. A status of "Completed" moves the request into the completed group.
        /// </summary>
        public void UpdateLocalMemberRequests(List<RequestStatus> requestStatuses)
        {
            bool editsFound = false;
            foreach (var localRequest in MemberServiceRequests)
            {
                var remoteRequest = requestStatuses.Find(x => x.CallId == localRequest.RequestId);
                if (remoteRequest != null)
                {
                    localRequest.RequestStatus = remoteRequest.Status;
                    editsFound = true;
                }
            }
            if (editsFound)
            {
                ProcessMemberServices();
                InStayServiceManager.GetInstance().SaveRequestStatuses(MemberServiceRequests, User.profile.memberId, ReservationDetail.RoomNumber);
            }
        }
        /// <summary>
        /// Each date is converted from dd/MM/yyyy to yyyy-MM-dd. Empty fields become "" or an empty
        /// list, so MultiDates holds at most one date.
        /// </summary>
        private RequestDate GetRequestDate(PlatformRequestInput platformRequestInput)
        {
            var requestDate = new RequestDate
            {
                StartDate = string.IsNullOrEmpty(platformRequestInput.StartDate) ? "" : CommonUtility.GetFormattedDateFromFormattedString(platformRequestInput.StartDate, "dd/MM/yyyy", "yyyy-MM-dd"),
                EndDate = string.IsNullOrEmpty(platformRequestInput.EndDate) ? "" : CommonUtility.GetFormattedDateFromFormattedString(platformRequestInput.EndDate, "dd/MM/yyyy", "yyyy-MM-dd"),
                MultiDates = string.IsNullOrEmpty(platformRequestInput.RequestedEtaDate) ? new List<string>()
                : new List<string>() { CommonUtility.GetFormattedDateFromFormattedString(platformRequestInput.RequestedEtaDate, "dd/MM/yyyy", "yyyy-MM-dd") }
            };
            return requestDate;
        }
        /// <summary>
        /// Drops subcategories whose quantity is empty or exactly "0". Other zero spellings such as
        /// "0.0" are kept.
        /// </summary>
        private List<RequestSubCategory> PrepareSubcategories(PlatformRequestInput platformRequestInput)
        {
            return platformRequestInput.SubCategories.FindAll(x => !string.IsNullOrEmpty(x.Quantity) && x.Quantity != "0") ?? new List<RequestSubCategory>();
        }
        /// <summary>
        /// Turns the submitted request into a stored MemberServiceRequest, saves it through
        /// InStayServiceManager, adds it to the in-memory list and reorders the list. Its status
        /// starts as the response's Eta text, which is "Submitted" for locally accepted requests.
        /// </summary>
        private void SaveToLocalStorage(SubmitRequestInput submitRequestInput, PlatformRequestInput platformRequestInput, SubmitRequestOutput response)
        {
            MemberServiceRequest memberRequest = new MemberServiceRequest();
            memberRequest.AmountDue = submitRequestInput.ServiceRequestAmount;
            memberRequest.RequestNotes = GenerateNotes(platformRequestInput);
            memberRequest.MemberId = User.profile.memberId;
            memberRequest.PropertyCode = submitRequestInput.PropertyCode;
            // The time is stored as local time in current-culture text, and this text is what
            // ProcessMemberServices reads as a date to sort on.
            memberRequest.RequestedDate = DateTime.Now.ToString();
            // EXBED keeps the start date, and other categories keep the first of MultiDates or "".
            if (platformRequestInput.CategoryId == "EXBED")
            {
                memberRequest.RequestedEtaDate = submitRequestInput.Date.StartDate;
            }
            else
            {
                memberRequest.RequestedEtaDate = submitRequestInput.Date.MultiDates != null && submitRequestInput.Date.MultiDates.Count > 0 ? submitRequestInput.Date.MultiDates?[0] : string.Empty;
            }
            memberRequest.RequestId = response.RegisteredRequestId;
            // ADDCLEAN uses the first sent subcategory's description. If no ADDCLEAN subcategory
            // has a nonzero quantity, the index throws, and the submit method's catch then returns
            // null.
            memberRequest.RequestName = platformRequestInput.CategoryId == "ADDCLEAN" ? submitRequestInput.RequestSubCategories[0].SubCategoryDescription : submitRequestInput.ServiceRequestDescription;
            memberRequest.RequestStatus = string.IsNullOrEmpty(response.Eta) ? "" : response.Eta;
            memberRequest.RoomNumber = submitRequestInput.RoomNumber;
            memberRequest.ConfirmationNumber = ReservationDetail.ConfirmationNumber;
            memberRequest.CategoryId = platformRequestInput.CategoryId;
            // The same list instance is assigned with no copy, so later changes to that input's
            // subcategories show through on this stored request.
            memberRequest.SubCategories = platformRequestInput.SubCategories;
            memberRequest.IsNonKnowCrossRequest = response.IsNonKnowCrossRequest;

            InStayServiceManager.GetInstance().SaveOrUpdateRequestStatus(memberRequest, User.profile.memberId, ReservationDetail.RoomNumber);
            MemberServiceRequests.Add(memberRequest);
            ProcessMemberServices();
        }
        /// <summary>
        /// LPKUP and OTHERS use the user's free text. Quantity-based categories produce a list of
        /// the form "item x quantity". EXBED and any unlisted category give an empty string.
        /// </summary>
        private string GenerateNotes(PlatformRequestInput platformRequestInput)
        {
            switch (platformRequestInput.CategoryId)
            {
                case "LPKUP":
                case "OTHERS":
                    {
                        return platformRequestInput.Notes;
                    }
                case "EXBED":
                    {
                        return string.Empty;
                    }
                case "BITEMS":
                case "TOWELS":
                case "ADDCLEAN":
                case "BEDITEMS":
                case "BEVITEMS":
                case "BAMENITIES":
                case "ELEC":
                    {
                        return GenerateNotesFromQuantity(platformRequestInput);
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }
        /// <summary>
        /// Same mapping for stored requests. LPKUP and OTHERS keep the RequestNotes saved when the
        /// request was created.
        /// </summary>
        private string GenerateNotes(MemberServiceRequest platformRequestInput)
        {
            switch (platformRequestInput.CategoryId)
            {
                case "LPKUP":
                case "OTHERS":
                    {
                        return platformRequestInput.RequestNotes;
                    }
                case "EXBED":
                    {
                        return string.Empty;
                    }
                case "BITEMS":
                case "TOWELS":
                case "ADDCLEAN":
                case "BEDITEMS":
                case "BEVITEMS":
                case "BAMENITIES":
                case "ELEC":
                    {
                        return GenerateNotesFromQuantity(platformRequestInput);
                    }
                default:
                    {
                        return string.Empty;
                    }
            }
        }
        /// <summary>
        /// Parses with the invariant culture and formats with "N" under CommonUtility.USCulture,
        /// with the currency and a space in front. Under a US-style culture, "1234.5" becomes
        /// "1,234.50". Non-numeric text throws FormatException.
        /// </summary>
        private string GetAmountString(string aAmount, string aCurrency)
        {
            if (String.IsNullOrEmpty(aAmount))
            {
                return aCurrency + " 0";
            }
            else
            {
                return aCurrency + " " + Convert.ToDouble(aAmount, CultureInfo.InvariantCulture).ToString("N", CommonUtility.USCulture);
            }
        }
        /// <summary>
        /// Same format for a value that is already a number. A double's invariant text is never
        /// empty, so only the formatting branch runs.
        /// </summary>
        private string GetAmountString(double aAmount, string aCurrency)
        {
            if (String.IsNullOrEmpty(aAmount.ToString(CultureInfo.InvariantCulture)))
            {
                return aCurrency + " 0";
            }
            else
            {
                return aCurrency + " " + Convert.ToDouble(aAmount, CultureInfo.InvariantCulture).ToString("N", CommonUtility.USCulture);
            }
        }
        /// <summary>
        /// Joins every subcategory whose quantity is not "0" with ", ". For example, Bath Towel
        /// with quantity 2 and Soap with quantity 1 give the two localised names followed by " x 2"
        /// and " x 1". An empty quantity passes the check. A name with no translation becomes "",
        /// which leaves just " x 2".
        /// </summary>
        private string GenerateNotesFromQuantity(PlatformRequestInput platformRequestInput)
        {
            string notes = string.Empty;
            foreach (RequestSubCategory category in platformRequestInput.SubCategories)
            {
                if (category.Quantity != "0")
                {
                    if (string.IsNullOrEmpty(notes))
                    {
                        notes = GetLanguageValueFrom(category.SubCategoryDescription) + " x " + category.Quantity;
                    }
                    else
                    {
                        notes += ", " + GetLanguageValueFrom(category.SubCategoryDescription) + " x " + category.Quantity;
                    }
                }
            }
            return notes;
        }
        /// <summary>
        /// Same joining over a stored request's subcategories.
        /// </summary>
        private string GenerateNotesFromQuantity(MemberServiceRequest platformRequestInput)
        {
            string notes = string.Empty;
            foreach (RequestSubCategory category in platformRequestInput.SubCategories)
            {
                if (category.Quantity != "0")
                {
                    if (string.IsNullOrEmpty(notes))
                    {
                        notes = GetLanguageValueFrom(category.SubCategoryDescription) + " x " + category.Quantity;
                    }
                    else
                    {
                        notes += ", " + GetLanguageValueFrom(category.SubCategoryDescription) + " x " + category.Quantity;
                    }
                }
            }
            return notes;
        }
        /// <summary>
        /// Maps category ids, fixed screen texts and subcategory names to the current Language
        /// strings. Matching is exact and case-sensitive, so some names are listed in two
        /// capitalisations. Any unknown key returns "".
        /// </summary>
        public string GetLanguageValueFrom(string key)
        {
            switch (key)
            {
                case "LPKUP":
                    return Language.Request_service_laundry_pickup;
                case "EXBED":
                    return Language.Request_service_extra_bed;
                case "BEDITEMS":
                    return Language.Request_service_bedroom_item;
                case "BITEMS":
                    return Language.Request_service_baby_items;
                case "TOWELS":
                    return Language.Request_service_towels;
                case "BAMENITIES":
                    return Language.Request_service_bathroom_amenities;
                case "ADDCLEAN":
                    return Language.Request_service_additinal_service;
                case "ELEC":
                    return Language.Request_service_electrical_appliances;
                case "BEVITEMS":
                    return Language.Request_service_beverage_items;
                case "OTHERS":
                    return Language.Request_service_others;

                case "Request Service":
                    return Language.Request_service_title;
                case "Services":
                    return Language.Request_service_services;
                case "Status":
                    return Language.Request_service_status;
                case "In Progress":
                    return Language.Request_service_status_filled_in_progress;
                case "Submitted":
                    return Language.Report_defect_status_submitted;
                case "Completed":
                    return Language.Report_defect_status_completed;
                case "Resolved":
                    return Language.Request_service_status_filled_resolved;
                case "Notes":
                    return Language.Request_service_laundry_pickup_empty_notes;
                case "Payment will be collected upon checkout.":
                    return Language.Request_service_laundry_pickup_payment_summary_payment_collected;
                case "NoDataMessage":
                    return Language.Request_service_status_empty_no_request_available;
                case "RequiredFieldMessage":
                    return Language.Request_service_laundry_pickup_filled_required_fields;
                case "Select Date":
                    return Language.Request_service_additional_cleaning_3_select_date;
                case "Anything we need to know?":
                    return Language.Request_service_laundry_pickup_empty_anything_we_need_to_know;
                case "Next":
                    return Language.Request_service_baby_items_next;
                case "Submit":
                    return Language.Request_service_submit;
                case "Request received":
                    return Language.Request_service_laundry_pickup_request_received;
                case "RequestSuccessMessage":
                    return Language.Request_service_laundry_pickup_can_view_in_status_tab;
                case "OK":
                    return Language.Go_green_ok;
                case "Service Date":
                    return Language.Request_service_service_date;
                case "Select Dates":
                    return Language.Request_service_extra_bed_select_dates;
                case "Subjected to room space and bed availability.":
                    return Language.Request_service_extra_bed_subjected_to_availability;
                case "CleaningMessage":
                    return Language.Request_service_additional_cleaning_2_will_take_2_hours;
                case "LightCleaningMessage":
                    return Language.Request_service_additional_cleaning_3_will_take_upto_30_min;
                case "OthersPlaceHolder":
                    return Language.Request_service_others_what_else_you_need;
                case "OthersAvilabilityMessage":
                    return Language.Request_service_others_confirmed_subjected_to_availability;
                case "Confirmation":
                    return Language.Request_service_laundry_pickup_payment_summary_confirmation;
                case "summary of charges":
                    return Language.Request_service_summary_of_charges;
                case "Preferred currency:":
                    return Language.Request_service_preferred_currency;
                case "AmountDueTitle":
                    return Language.Request_service_laundry_pickup_payment_summary_amount_due;
                case "LaundryChargesTitle":
                    return Language.Request_service_charges_calculate_laundry;

                case "Baby Cot":
                    return Language.Request_service_baby_items_baby_cot;
                case "Baby Chair":
                    return Language.Request_service_baby_items_baby_chair;
                case "Bottle Steriliser":
                    return Language.Request_service_baby_items_bottle_steriliser;
                case "Baby Cutlery":
                    return Language.Request_service_baby_items_baby_cutlery;
                case "Bath Towel":
                    return Language.Request_service_towels_bath_towel;
                case "Face Towel":
                    return Language.Request_service_towels_face_towel;
                case "Hand Towel":
                    return Language.Request_service_towels_hand_towel;
                case "Bath Mat":
                    return Language.Request_service_towels_bath_mat;
                case "Kitchen Towel":
                    return Language.Request_service_towels_kitchen_towel;
                case "Bath Robe":
                    return Language.Request_service_towels_bath_robe;
                case "Shampoo":
                    return Language.Request_service_bathroom_amenities_shampoo;
                case "Conditioner":
                    return Language.Request_service_bathroom_amenities_conditioner;
                case "Shower Gel":
                    return Language.Request_service_bathroom_amenities_shower_gel;
                case "Body Lotion":
                    return Language.Request_service_bathroom_amenities_body_lotion;
                case "Soap":
                    return Language.Request_service_bathroom_amenities_soap;
                case "Dental Kit":
                    return Language.Request_service_bathroom_amenities_dental_kit;
                case "Razor Kit":
                    return Language.Request_service_bathroom_amenities_razor_kit;
                case "Shower cap":
                case "Shower Cap":
                    return Language.Request_service_bathroom_amenities_shower_cap;
                case "Comb":
                    return Language.Request_service_bathroom_amenities_comb;
                case "Sewing Kit":
                    return Language.Request_service_bathroom_amenities_sewing_kit;
                case "Cotton bud":
                case "Cotton Bud":
                    return Language.Request_service_bathroom_amenities_cotton_bud;
                case "Sanitary Bag":
                    return Language.Request_service_bathroom_amenities_sanitary_bag;
                case "Bedroom Slippers":
                    return Language.Request_service_bathroom_amenities_bedroom_slippers;
                case "Extra Blankets":
                    return Language.Request_service_bedroom_items_extra_blankets;
                case "Clothes rack":
                case "Clothes Rack":
                    return Language.Request_service_bedroom_items_clothes_rack;
                case "Full Cleaning":
                    return Language.Request_service_additional_cleaning_2_full_cleaning;
                case "Light Cleaning":
                    return Language.Request_service_additional_cleaning_3_light_cleaning;
                case "Power Bar Extension cords":
                case "Power Bar Extension Cords":
                    return Language.Request_service_electrical_appliances_power_bar_extension_cords;
                case "Travel Adaptor":
                    return Language.Request_service_electrical_appliances_travel_adaptor;
                case "Rice Cooker":
                    return Language.Request_service_electrical_appliances_rice_cooker;
                case "Handphone Charging Cable":
                    return Language.Request_service_electrical_appliances_handphone_charging_cable;
                case "Iron & Ironing Board":
                case "Iron & Iron Board":
                    return Language.Request_service_electrical_appliances_iron_and_ironing_board;
                case "Coffee":
                    return Language.Request_service_beverage_items_coffee;
                case "Tea":
                    return Language.Request_service_beverage_items_tea;
                case "Creamer":
                    return Language.Request_service_beverage_items_creamer;
                case "Sugar":
                    return Language.Request_service_beverage_items_sugar;
                case "Chinese Tea":
                    return Language.Request_service_beverage_items_chinese_tea;
                case "Green Tea":
                    return Language.Request_service_beverage_items_green_tea;
                case "Extra Pillows":
                case "Extra Pillow":
                    return Language.Request_service_bedroom_items_extra_pillow;
                case "RequestDuplicateError":
                    return Language.Current_reservation_duplucate_service_request;
                default:
                    return "";
            }
        }
        /// <summary>
        /// Shows a single-button confirmation with no action attached to the button.
        /// </summary>
        public void PromptRequestSuccess()
        {
            ShowMessageWithOneHandler(Language.Request_service_laundry_pickup_request_received, Language.Request_service_laundry_pickup_can_view_in_status_tab, Language.Go_green_ok, null);
        }
        /// <summary>
        /// Returns null when RoomServices is null or the index is past the end. A negative index
        /// passes the Count check and makes the indexer throw.
        /// </summary>
        public ServiceRequest GetSelectedService(int index)
        {
            if (RoomServices?.Count > index)
            {
                return RoomServices[index];
            }
            return null;
        }
        /// <summary>
        /// Collects ids of requests that came from the server, skipping locally generated ones.
        /// Null or empty ids are not filtered out.
        /// </summary>
        public List<string> GetRequestIds()
        {
            List<string> requestIds = new List<string>();
            foreach (var item in MemberServiceRequests)
            {
                if (!item.IsNonKnowCrossRequest)
                {
                    requestIds.Add(item.RequestId);
                }
            }
            return requestIds;
        }
        /// <summary>
        /// "3" followed by the local time from year down to milliseconds, 18 characters in all. The
        /// hour uses the 12-hour "hh" pattern.
        /// </summary>
        public string GenerateOrderId()
        {
            return "3" + DateTime.Now.ToString("yyyyMMddhhmmssfff");
        }
    }
}

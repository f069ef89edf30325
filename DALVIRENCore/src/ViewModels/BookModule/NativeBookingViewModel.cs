/*
 * Holds the state of a booking flow: the search inputs, the codes applied, five child view models
 * and the parsed results of booking service calls. The constructor gets IBookingService from
 * TinyIoC and creates the child models, pointing each back at this instance so they share its
 * state. Each network method returns early when offline, sets IsBusy, builds a request from User
 * and the selected values, and calls the service. It parses the JSON reply with
 * HandleDeserializationError, reports any exception, and clears IsBusy in finally. Call order
 * matters for cards: GetCreditCardsAsync enables member cards by matching them against
 * LstSupportedCreditCards, so the supported list must be filled first.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.BookingService;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BookModule.NativeBooking;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TinyIoC;

namespace DALVIREN.Core.ViewModels.BookModule
{
    public partial class NativeBookingViewModel : BaseViewModel<LangNativeBooking>
    {
        #region Interaction Events

        /// <summary>
        /// Taken from the constructor argument, which defaults to null, so a view model can exist
        /// without a view attached.
        /// </summary>
        IViewModelInteraction ViewInteraction;

        #endregion

        #region Private Fields

        string CurrentOrderId;

        /// <summary>
        /// Backing value for the read-only PointRate property; nothing in this class assigns it
        /// after construction.
        /// </summary>
        double _pointRate;

        /// <summary>
        /// Backing value for the read-only CurrencyConversionRate property.
        /// </summary>
        double _currencyConversionRate;

        public bool IsDefaultDatesChanged;

        #endregion

        #region public properties

        /// <summary>
        /// service class object
        /// </summary>
        IBookingService Service { get; set; }

        public bool ILikeToJoinMailTnC { get; set; }

        /// <summary>
        /// Computed again on every read: true only when member dashboard preferences exist and
        /// their offers contain "M"; a missing preference object gives false.
        /// </summary>
        public bool HideTermsAndCondition
        {
            get
            {
                var PreferenceMember = PreferenceDataHelper.Instance.GetMemberDashboardPreferences();
                if (PreferenceMember != null && PreferenceMember.offers.Contains("M"))
                {
                    return true;
                }
                return false;
            }
        }

        public double PointRate
        {
            get { return _pointRate; }
        }

        public double CurrencyConversionRate
        {
            get { return _currencyConversionRate; }
        }

        /// <summary>
        /// Replaced by GetBookingSearchList on success and also on a failed call, where it holds
        /// the parsed error body instead.
        /// </summary>
        public BookingSearchListResponse BookingSearchListResponse { get; private set; }

        public string SelectedDestionationInput { get; set; }
        public string DisplayDestinationName { get; set; }
        public string SelectedPropertyCode { get; set; }
        public string SelectedVoucherCode { get; set; }
        public string SelectedPromotionCode { get; set; }
        public string SelectedCorporateCode { get; set; }
        public DateTime CheckInDate { get; set; }
        public DateTime CheckOutDate { get; set; }
        public int SelectedNoOfRooms { get; set; }
        public int SelectedNoOfAdults { get; set; }
        public int SelectedNoOfChildren { get; set; }

        public int SelectedNoOfRoomsDroid { get; set; }
        public int SelectedNoOfAdultsDroid { get; set; }
        public int SelectedNoOfChildrenDroid { get; set; }

        /// <summary>
        /// Filled by GetCreditCardsAsync, and only when the member has at least one saved card.
        /// </summary>
        public List<CreditCard> LstCreditCards { get; set; }

        /// <summary>
        /// Set by GetGlobalPropertyConfigurations from property details and rebuilt by
        /// ProcessPropertySupportedCards; ProcessCrediCards reads it to decide which saved cards
        /// are enabled.
        /// </summary>
        public List<CardSupported> LstSupportedCreditCards { get; set; }

        /// <summary>
        /// Nullable; in this class only BookingFromOffers is tested, and only together with a
        /// non-null DalvirenOffer.
        /// </summary>
        public NativeBookingJourneyType? NBJourneyType { get; set; }

        public DalvirenOffer DalvirenOffer { get; set; }
        public string SelectedOfferCode { get; set; }
        public bool IsPromoCodeApplied
        {
            get
            {
                return !string.IsNullOrEmpty(SelectedPromotionCode);
            }
        }

        public bool IsCorporateCodeApplied
        {
            get
            {
                return !string.IsNullOrEmpty(SelectedCorporateCode);
            }
        }

        /// <summary>
        /// SelectedOfferCode is not part of this check, so a booking with only an offer code
        /// reports no code applied.
        /// </summary>
        public bool IsAnyCodeApplied
        {
            get
            {
                return IsPromoCodeApplied || IsCorporateCodeApplied || !string.IsNullOrEmpty(SelectedVoucherCode);
            }
        }

        #endregion

        #region Child View Models

        public NativeBookingApartmentInfoViewModel ApartmentInfoModel { get; set; }
        public NativeBookingPropertyInfoViewModel PropertyInfoModel { get; set; }
        public NativeBookingPaymentViewModel PaymentInfoModel { get; set; }
        public NativeBookingAddOnsViewModel AddOnsInfoModel { get; set; }
        public NativeBookingVoucherViewModel VoucherInfoModel { get; set; }

        #endregion


        #region Modify Reservation Data

        /// <summary>
        /// Will be filled in case of modify reservation
        /// </summary>
        public ManageReservationOutput ModifyReservation { get; set; }
        #endregion

        #region Login or Guest Usage tracking

        /// <summary>
        /// Track the sign in action done at native booking
        /// </summary>
        public bool IsSignInDoneAtNativeBooking { get; set; }

        /// <summary>
        /// Track the user continued as guest at native booking
        /// </summary>
        public bool IsuserReachedToConfirmationNativeBooking { get; set; }

        #endregion Login or Guest Usage tracking

        #region Constructor
        /// <summary>
        /// The interaction is optional; all services and child models are set up at once, before
        /// any API method can run.
        /// </summary>
        public NativeBookingViewModel(IViewModelInteraction interaction = null)
        {
            ViewInteraction = interaction;
            InitializeViewModelData();
        }

        /// <summary>
        /// Register all the services and create objects for child view models
        /// Child view model will be used as component to the parent view model
        /// </summary>
        private void InitializeViewModelData()
        {
            // Registers the default BookingService only when nothing can resolve the interface, so
            // an existing registration is kept rather than replaced.
            if (!TinyIoCContainer.Current.CanResolve<IBookingService>())
            {
                TinyIoCContainer.Current.Register<IBookingService, BookingService>();
            }

            Service = TinyIoCContainer.Current.Resolve<IBookingService>();
            // A new search starts at two adults and no children, while SelectedNoOfRooms keeps the
            // int default of 0.
            SelectedNoOfChildren = 0;
            SelectedNoOfAdults = 2;
            // Each child model is built with the current login type, language and currency; only
            // the voucher model also receives the booking service.
            ApartmentInfoModel = NativeBookingApartmentInfoViewModel.GetInstance(LoginType, Language, UserCurrency);
            PropertyInfoModel = NativeBookingPropertyInfoViewModel.GetInstance(LoginType, Language, UserCurrency);
            PaymentInfoModel = NativeBookingPaymentViewModel.GetInstance(LoginType, Language, UserCurrency);
            AddOnsInfoModel = NativeBookingAddOnsViewModel.GetInstance(LoginType, Language, UserCurrency);
            VoucherInfoModel = NativeBookingVoucherViewModel.GetInstance(LoginType, Language, UserCurrency, Service);
            // The back-references are set only after all five children exist, so any child
            // reaching a sibling through the parent finds it already created.
            AddOnsInfoModel.BaseNativeBookingViewModel = this;
            PropertyInfoModel.BaseNativeBookingViewModel = this;
            PaymentInfoModel.BaseNativeBookingViewModel = this;
            ApartmentInfoModel.BaseNativeBookingViewModel = this;
            VoucherInfoModel.BaseNativeBookingViewModel = this;
        }

        #endregion


        #region BookingSearch & BookingFilter Api

        /// <summary>
        /// method to call get booking search list
        /// Note :- This method MUST be called after SelectedPropertyCode is set
        /// </summary>
        /// <returns></returns>
        public async Task GetBookingSearchList()
        {
            try
            {
                // The return happens inside try, so finally still clears IsBusy, and the previous
                // BookingSearchListResponse is left as it was.
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return;
                }
                // Makes sure a response object exists before the call, so if the call throws,
                // readers find an empty response rather than null.
                if (BookingSearchListResponse == null)
                {
                    BookingSearchListResponse = new BookingSearchListResponse();
                }
                IsBusy = true;
                var DalvirenInput = new BookingSearchListRequest();
                // A missing user or profile sends an empty member id and a null token instead of
                // failing.
                DalvirenInput.MemberId = User?.profile?.memberId ?? string.Empty;
                // This request falls back to "en", while the filter requests below fall back to
                // "ZH".
                DalvirenInput.Language = UserLanguage ?? "en";
                DalvirenInput.Token = User?.token;
                DalvirenInput.VoucherCode = SelectedVoucherCode ?? string.Empty;

                // For offer journeys the search is limited to the offer's participating property
                // codes; for other journeys PropertyCodes is left unset.
                if (DalvirenOffer != null && NBJourneyType == NativeBookingJourneyType.BookingFromOffers)
                {
                    DalvirenInput.PropertyCodes = new List<string>();
                    DalvirenInput.PropertyCodes.AddRange(DalvirenOffer.ParticipatingProperties?.Select(Property => Property.PropertyCode));
                }

                var DALVIRENResult = await Service.GetBookingSearchList(DalvirenInput, 0);
                if (DALVIRENResult != null && DALVIRENResult.IsSuccess)
                {
                    // On success the whole response object is replaced; HandleDeserializationError
                    // is handed to Json.NET for errors raised while reading the body.
                    BookingSearchListResponse = JsonConvert.DeserializeObject<BookingSearchListResponse>(DALVIRENResult.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                    if (BookingSearchListResponse != null)
                    {
                        // Runs only after a non-null response is parsed: the master list is built
                        // first, then default dates and the apartment maximum are set from the new
                        // data.
                        BookingSearchListResponse?.InitMasterList();
                        SetDefaultDisplayDates();
                        ApartmentInfoModel.SetMaxNoOfApartment();
                    }
                }
                else
                {
                    // On a failed call the error body goes into the same property, so callers read
                    // error details through BookingSearchListResponse.
                    BookingSearchListResponse = JsonConvert.DeserializeObject<BookingSearchListResponse>(DALVIRENResult.ErrorMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }
            }
            catch (Exception ex)
            {
                // Exceptions go to both crash analytics and the log and are not rethrown, so
                // callers learn of failure only from the response state.
                CrashAnalytics(ex, new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"Method Name","GetBookingSearchList" },
                });
                CommonUtility.ReportLog(ex, "GetBookingSearchList");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// method to call booking get filter list
        /// Note :- This method MUST be called after SelectedPropertyCode is set
        /// </summary>
        /// <returns></returns>
        public async Task<Dictionary<FilterCategories, System.Collections.Generic.List<string>>> GetFilterList(
            NativeBookingSearchDestination DestinationType, string input, string DestinationName,
            bool IsPrefilter = false)
        {
            try
            {
                // Null or empty input returns null with no network call.
                if (!string.IsNullOrEmpty(input))
                {
                    // Dispatches on destination type: city and country results go to the property
                    // info model, and every other type is treated as a property lookup whose
                    // results go to the apartment info model.
                    if (DestinationType == NativeBookingSearchDestination.CityDestination)
                    {
                        var filterCityList =
                        await FilterCityCache(input);
                        PropertyInfoModel.DestinationFilteredList = filterCityList.FilterScreenResponse;
                        return filterCityList.FilterScreenResponse;
                    }
                    else if (DestinationType == NativeBookingSearchDestination.CountryDestination)
                    {
                        var filterCountryList =
                        await FilterCountryCache(input);

                        PropertyInfoModel.DestinationFilteredList = filterCountryList.FilterScreenResponse;
                        return filterCountryList.FilterScreenResponse;
                    }
                    else
                    {
                        var filterPropertyList =
                        await FilterPropertyCache(input, IsPrefilter);

                        ApartmentInfoModel.DestinationFilteredList = filterPropertyList?.FilterScreenResponse;
                        return filterPropertyList.FilterScreenResponse;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // Any exception is reported with the chosen destination type, and the method
                // returns null, the same value a caller gets for empty input.
                CrashAnalytics(ex, new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"Method Name","GetFilterList" },
                    { "User Selected Input Type",DestinationType.ToString() }
                });
                CommonUtility.ReportLog(ex, "GetFilterList");
                return null;
            }
        }
        /// <summary>
        /// Builds the city filter request, calls the service and returns a response whose
        /// FilterScreenResponse is ready for GetFilterList to return.
        /// </summary>
        private async Task<BookingFilterResponse> FilterCityCache(string cityname)
        {
            try
            {
                // Offline returns null rather than an empty response, unlike a failed service
                // call, which still yields the empty object below.
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return null;
                }
                // Starts as an empty response, so a non-success reply still returns a usable
                // object.
                BookingFilterResponse BookingFilterResponse = new BookingFilterResponse();
                IsBusy = true;
                var DalvirenInput = new BookingFilterCityRequest();
                DalvirenInput.MemberId = User?.profile?.memberId ?? string.Empty;
                DalvirenInput.Language = UserLanguage ?? "ZH";
                DalvirenInput.Token = User?.token;
                DalvirenInput.City = cityname;

                var DALVIRENResult = await Service.FilterCityCache(DalvirenInput, 0);
                if (DALVIRENResult != null && DALVIRENResult.IsSuccess)
                {
                    BookingFilterResponse = JsonConvert.DeserializeObject<BookingFilterResponse>(DALVIRENResult.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }
                else
                {
                    JsonConvert.DeserializeObject<BookingFilterResponse>(DALVIRENResult.ErrorMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }
                // On a failed call this runs on the empty response created above, so the caller
                // gets an initialized but empty filter screen; false is passed for city lookups.
                BookingFilterResponse?.InitFilterScreenResponse(false);
                return BookingFilterResponse;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"Method Name","FilterCityCache" },
                });
                CommonUtility.ReportLog(ex, "FilterCityCache");
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Same flow as the city lookup but keyed by a country code and sent through the country
        /// filter service call.
        /// </summary>
        private async Task<BookingFilterResponse> FilterCountryCache(string countrycode)
        {
            try
            {
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return null;
                }
                BookingFilterResponse BookingFilterResponse = new BookingFilterResponse();
                IsBusy = true;
                var DalvirenInput = new BookingFilterCountryRequest();
                DalvirenInput.MemberId = User?.profile?.memberId ?? string.Empty;
                DalvirenInput.Language = UserLanguage ?? "ZH";
                DalvirenInput.Token = User?.token;
                DalvirenInput.CountryCode = countrycode;

                var DALVIRENResult = await Service.FilterCountryCache(DalvirenInput, 0);
                if (DALVIRENResult != null && DALVIRENResult.IsSuccess)
                {
                    BookingFilterResponse = JsonConvert.DeserializeObject<BookingFilterResponse>(DALVIRENResult.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }
                else
                {
                    JsonConvert.DeserializeObject<BookingFilterResponse>(DALVIRENResult.ErrorMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }
                // As with cities, a failed call returns the empty response, initialized with
                // false.
                BookingFilterResponse?.InitFilterScreenResponse(false);
                return BookingFilterResponse;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"Method Name","FilterCountryCache" },
                });
                CommonUtility.ReportLog(ex, "FilterCountryCache");
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Property lookup that, unless it is a prefilter, also adds the rate types found in the
        /// current search results to the filter.
        /// </summary>
        private async Task<BookingFilterResponse> FilterPropertyCache(string PropertyCode, bool IsPreFilter)
        {
            try
            {
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return null;
                }
                BookingFilterResponse BookingFilterResponse = new BookingFilterResponse();
                IsBusy = true;
                var DalvirenInput = new BookingFilterPropertyRequest();
                DalvirenInput.MemberId = User?.profile?.memberId ?? string.Empty;
                DalvirenInput.Language = UserLanguage ?? "ZH";
                DalvirenInput.Token = User?.token;
                // A null code falls back to SelectedPropertyCode; GetFilterList never passes null,
                // because it checks the input first.
                DalvirenInput.PropertyCode = PropertyCode ?? SelectedPropertyCode;

                var DALVIRENResult = await Service.FilterPropertyCache(DalvirenInput, 0);
                if (DALVIRENResult != null && DALVIRENResult.IsSuccess)
                {
                    BookingFilterResponse = JsonConvert.DeserializeObject<BookingFilterResponse>(DALVIRENResult.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }
                else
                {
                    JsonConvert.DeserializeObject<BookingFilterResponse>(DALVIRENResult.ErrorMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });
                }

                // Runs only for a full filter with search results present; rate types come from
                // the first property in those results.
                if (!IsPreFilter && ApartmentInfoModel.BookingSearchResultResponse != null)
                {
                    var rateTypes = CommonUtility.GetFirstItem(ApartmentInfoModel.BookingSearchResultResponse?.PropertyList)?.RateType;
                    if (rateTypes != null)
                    {
                        // Matching ignores case, but the localized label itself is added, so
                        // filter entries always use the Language wording; rate types matching none
                        // of the three labels are skipped.
                        foreach (var rate in rateTypes)
                        {
                            if (rate.Equals(Language.NB_Filter_rate_type_DALVIREN_member_rate, StringComparison.OrdinalIgnoreCase))
                                BookingFilterResponse.RateType.Add(Language.NB_Filter_rate_type_DALVIREN_member_rate);
                            else if (rate.Equals(Language.NB_Filter_rate_type_nonRefundable, StringComparison.OrdinalIgnoreCase))
                                BookingFilterResponse.RateType.Add(Language.NB_Filter_rate_type_nonRefundable);
                            else if (rate.Equals(Language.NB_Filter_rate_type_Free_Cancellation, StringComparison.OrdinalIgnoreCase))
                                BookingFilterResponse.RateType.Add(Language.NB_Filter_rate_type_Free_Cancellation);
                        }
                    }
                    // OrderBy on a bool puts false first, so "Others" entries sink to the end and
                    // the rest sort alphabetically; for example {"Others", "B", "A"} becomes {"A",
                    // "B", "Others"}.
                    BookingFilterResponse.RateType = BookingFilterResponse.RateType.OrderBy(x => x.Equals("Others", StringComparison.OrdinalIgnoreCase)).ThenBy(x => x).ToList();
                }
                // The prefilter flag is passed on, so prefilter and full filter screens are built
                // differently from the same response.
                BookingFilterResponse?.InitFilterScreenResponse(IsPreFilter);
                return BookingFilterResponse;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new System.Collections.Generic.Dictionary<string, string>()
                {
                    {"Method Name","FilterCountryCache" },
                });
                CommonUtility.ReportLog(ex, "FilterCountryCache");
                return null;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion booking Search Api Methods

        #region Property Configuration APIs
        /// <summary>
        /// method to call global property configuration Api
        /// </summary>
        /// <returns></returns>
        public async Task<bool> GetGlobalPropertyConfigurations()
        {
            bool isSuccess = false;
            // The offline check sits outside try, so IsBusy is never touched and false is returned
            // at once.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                IsBusy = true;
                var PropertyConfigRequest = new PropertyConfigInput();
                PropertyConfigRequest.MemberId = User?.profile?.memberId;
                // Asks for the configuration of exactly one property, the currently selected one.
                PropertyConfigRequest.Propertycode = new List<string>() { SelectedPropertyCode };
                var DALVIREN = await Service?.GetGlobalPropertyConfigurations(PropertyConfigRequest, User?.token, 0);
                // Comparing with true treats a null result as a failure.
                if (DALVIREN?.IsSuccess == true)
                {
                    var PropertyInfo = (JsonConvert.DeserializeObject<List<PropertyInformation>>(DALVIREN.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    }));

                    // Entries without details are dropped first, so the first item used below is
                    // the first one that has details.
                    PropertyInfo.RemoveAll(x => x.PropertyDetails == null);
                    // Supported card types from the configuration overwrite
                    // LstSupportedCreditCards; GetCCBinCards may later rebuild the list.
                    LstSupportedCreditCards = CommonUtility.GetFirstItem(PropertyInfo)?.PropertyDetails?.CardsSupported;
                    // Success means the reply was parsed, even if no property had details, in
                    // which case the card list and payment fields below become null.
                    isSuccess = true;

                    PropertyInformation propertyInformationresponse = CommonUtility.GetFirstItem(PropertyInfo);
                    // Time zone and check-in and check-out times are copied onto the payment model
                    // for the selected property.
                    PaymentInfoModel.SelectedPropertyTimeZone = propertyInformationresponse?.PropertyDetails?.TimeZone;
                    PaymentInfoModel.SelectedPropertyCheckInTime = propertyInformationresponse?.PropertyDetails?.CheckInTime;
                    PaymentInfoModel.SelectedPropertyCheckOutTime = propertyInformationresponse?.PropertyDetails?.CheckOutTime;
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetGlobalPropertyConfigurations");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }
        #endregion

        #region Credit Card Services

        public async Task<bool> GetPropertySupportedCreditcardsList()
        {
            // Prepaid rates with a card guarantee fetch cards only when the payable amount string
            // is exactly "0"; the && skips the call otherwise, so "0.00" returns false without any
            // network request.
            if (ApartmentInfoModel.IsRatePlanPaymentTypePrepaid
                &&
                ApartmentInfoModel.IsCCGuaranteeRateExists)
            {
                return PaymentInfoModel.TotalPayableAmountPropertyCurrency == "0" && await GetCCBinCards();
            }

            // A card guarantee without prepaid payment always fetches the supported cards.
            if (ApartmentInfoModel.IsCCGuaranteeRateExists)
            {
                return await GetCCBinCards();
            }

            if (ApartmentInfoModel.IsCCOptionalPayment)
            {
                return await GetCCBinCards();
            }

            // With no card requirement the supported list is left as it was and false is returned.
            return false;
        }

        /// <summary>
        /// method to call Credit Card Bins API
        /// </summary>
        /// <returns></returns>
        private async Task<bool> GetCCBinCards()
        {
            // isSuccess becomes true once a successful response has been processed; the cards
            // themselves are stored in LstSupportedCreditCards.
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                IsBusy = true;
                var PropertySupportedCardInput = new PropertySupportedCardInput();
                PropertySupportedCardInput.MemberId = User?.profile?.memberId;
                PropertySupportedCardInput.PropertyCode = SelectedPropertyCode;

                var DALVIREN = await Service?.GetPropertySupportedCards(PropertySupportedCardInput, User?.token, 0);
                if (DALVIREN?.IsSuccess == true)
                {
                    var PropertyInfo = (JsonConvert.DeserializeObject<PropertySupportedCardOutput>(DALVIREN.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    }));
                    // Rebuilds LstSupportedCreditCards from the reply before success is reported.
                    ProcessPropertySupportedCards(PropertyInfo);
                    // Reports success even when the reply had no card details and the list was
                    // left unchanged.
                    isSuccess = true;
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetPropertySupportedCreditcardsList");
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Ccbin's cards are stored in LstSupportedCreditCards variable
        /// </summary>
        /// <param name="propertySupportedCardOutput"></param>
        private void ProcessPropertySupportedCards(PropertySupportedCardOutput propertySupportedCardOutput)
        {
            if (propertySupportedCardOutput != null)
            {
                // A null or empty CardDetails keeps whatever supported list already exists.
                if (propertySupportedCardOutput.CardDetails?.Count > 0)
                {
                    // A non-empty list is cleared and refilled in place, so other holders of the
                    // same list instance see the new contents.
                    if (LstSupportedCreditCards != null && LstSupportedCreditCards.Count > 0)
                    {
                        LstSupportedCreditCards.Clear();
                    }
                    else
                    {
                        LstSupportedCreditCards = new System.Collections.Generic.List<CardSupported>();
                    }

                    foreach (var creditCard in propertySupportedCardOutput.CardDetails)
                    {
                        // Every supported card starts unselected; only the card type is taken from
                        // the reply.
                        CardSupported cardSupported = new CardSupported()
                        {
                            CardType = creditCard.CardType,
                            IsSelectedCard = false
                        };
                        LstSupportedCreditCards.Add(cardSupported);
                    }
                }
            }
        }

        /// <summary>
        /// method to call Member Credit Card List API
        /// Updates LstCreditCards variable
        /// </summary>
        /// <returns></returns>
        public async Task<bool> GetCreditCardsAsync()
        {
            bool isSuccess = false;
            // Guests have no saved cards, so no call is made and false is returned.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable || LoginType == LoginType.Guest)
            {
                return isSuccess;
            }

            try
            {
                IsBusy = true;
                CreditCardInput CreditCardInput = new CreditCardInput();
                // Past the guest check, User and its profile are read without null checks.
                CreditCardInput.MemberId = User.profile.memberId;
                CreditCardInput.CcId = string.Empty;
                var DALVIRENResult = await Service?.GetMemberCreditCards(CreditCardInput, User.token, 0);

                if (DALVIRENResult.IsSuccess)
                {
                    Helpers.DALVIRENLoger.WriteLine("Member credit cards received", false);
                    CreditCardOutput resp = JsonConvert.DeserializeObject<CreditCardOutput>(DALVIRENResult.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });

                    // When the member has no cards, LstCreditCards keeps its earlier value and the
                    // method returns false.
                    if (resp.CreditCards != null && resp.CreditCards.Count > 0)
                    {
                        LstCreditCards = ProcessCrediCards(resp.CreditCards);
                        isSuccess = true;
                    }
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, "GetCreditCardsAsync");
                // Unlike the other calls here, a failure also shows the unexpected error message
                // to the user.
                ShowUnexpectedError(null);
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reorders, formats and enables saved cards, and copies the default supported card into
        /// the payment model.
        /// </summary>
        private List<CreditCard> ProcessCrediCards(List<CreditCard> creditCards)
        {
            if (creditCards != null && creditCards.Count > 0)
            {
                // A default card maps to 1 - 1 = 0 and the others to 1, so the default card comes
                // first; OrderBy is stable, so the remaining cards keep their order.
                creditCards = creditCards.OrderBy(x => 1 - Convert.ToInt32(x.IsDefault)).ToList();
                foreach (var card in creditCards)
                {
                    // The display name is the last four characters of the card number.
                    card.CreditCardDisplayName = card.CcNumber.Substring(card.CcNumber.Length - 4, 4);
                    // Only a value with a '/' is reformatted: a four-digit year becomes its last
                    // two digits, while years of up to three characters are kept as they are.
                    if (card.CcExpiryDate.Split('/').Length > 1)
                    {
                        string monthpart = card.CcExpiryDate.Split('/')[0];
                        string yearpart = card.CcExpiryDate.Split('/')[1];
                        yearpart = yearpart.Length > 3 ? yearpart.Substring(yearpart.Length - 2) : yearpart;
                        card.CcExpiryDate = monthpart + "/" + yearpart;
                    }

                    // A card is enabled only when its trimmed type matches a supported card type;
                    // with LstSupportedCreditCards still null, every card is disabled.
                    if ((LstSupportedCreditCards?.Find(crd => crd.CardType?.Trim() == card.CcType?.Trim())) != null)
                    {
                        // Only an enabled default card fills CardInformation, created if needed;
                        // the card number is stored as both CardNumber and SeriesCode.
                        if (card.IsDefault)
                        {
                            if (PaymentInfoModel.CardInformation == null)
                            {
                                PaymentInfoModel.CardInformation = new CardInformation();
                            }

                            PaymentInfoModel.CardInformation.CardHolderName = card.CcHolderName;
                            PaymentInfoModel.CardInformation.ExpireDate = card.CcExpiryDate;
                            PaymentInfoModel.CardInformation.CardNumber = card.CcNumber;
                            PaymentInfoModel.CardInformation.CardCode = card.CcType;
                            PaymentInfoModel.CardInformation.SeriesCode = card.CcNumber;
                            PaymentInfoModel.CardInformation.IsDefault = card.IsDefault;
                            PaymentInfoModel.CardInformation.CreditCardDisplayName = card.CreditCardDisplayName;
                            PaymentInfoModel.CardInformation.OPGToken = card.OpgToken;
                            PaymentInfoModel.CardInformation.MerchantID = card.MerchantId;
                        }
                        card.Enabled = true;
                    }
                    else
                    {
                        card.Enabled = false;
                        card.ErrorMesage = Language.NB_this_card_is_not_supported_for_reservation;
                    }

                    // This runs after the copy above, so a disabled default card never reaches
                    // CardInformation but keeps its first place from the earlier sort.
                    if (!card.Enabled)
                    {
                        card.IsDefault = false;
                    }

                    // With a voucher selected, saved card selection is adjusted for the supported
                    // card list once for each card processed.
                    if (VoucherInfoModel.SelectedVoucher != null)
                    {
                        PaymentInfoModel.ManageSavedCardSelectionForCCBin();
                    }
                }
            }
            // Returns the reordered list; null or empty input comes back unchanged.
            return creditCards;
        }
        #endregion

        /// <summary>
        /// Only to be used when adult children are validated as part of search again
        /// </summary>
        public bool IsRateDataAvailable;

        public bool IsNoRoomAvailableForSelectedProperty;

        private bool IsProcessPropertyListForSelectedProperty;

        bool IsPropertyRoomsFoundMessageVisible;

        string PaymentChannel;
        public bool IsBookingWithFullPointsEnable;
        public bool IsVoucherErrorFromCart;

        // To track destination change from summary page.
        public bool IsDestinationChange;

        /// <summary>
        /// Slider and reservation redemption values are held as strings starting at "0", so
        /// arithmetic on them needs parsing first.
        /// </summary>
        public string SliderAmountredeemed = "0";
        public string SliderPointsReedemed = "0";
        string SliderAmountDue = "0";
        public string ReservationAmountredeemed = "0";
        public string ReservationPointsReedemed = "0";
        /// <summary>
        /// Keeps the points and amount as they were before a voucher was redeemed, both starting at
        /// "0".
        /// </summary>
        public string PointBeforeVoucherRedeem = "0";
        public string AmountBeforeVoucherRedeem = "0";
        public string OriginalBookingDue = "0";

        /// <summary>
        /// Starts empty rather than null, so string checks on it need no null guard.
        /// </summary>
        public string PropertyCurrencyCode = string.Empty;

        public string PrefCurrencyConversionRate = string.Empty;
    }
}

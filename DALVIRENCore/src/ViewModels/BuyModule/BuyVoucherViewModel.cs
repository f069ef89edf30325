/*
 * Drives a buy-vouchers screen: it pages voucher lists from a service, keeps category, sort and
 * region filters, loads search metadata and voucher details, and reports each success to the view
 * through IBuyVoucherViewInteraction callbacks. Listing and searching share LstVoucher,
 * IsEndOfList and IsCallInProgress, so only one paging call runs at a time and a non-refresh call
 * appends the next page to what is already held. The category, sort and region selection methods
 * update the selection flags or SearchRequest, then rerun SearchVouchersAsync with refresh, which
 * clears the list and starts again at the first page. Metadata from GetVoucherMetaDataAsync fills
 * the category list and the country, city and property lists that GetMetaDataTitle,
 * SearchFilterTextChange and SearchRegionChanged index by section and row. Each method that calls
 * the network checks connectivity first and catches exceptions, returning false or null instead of
 * throwing.
 */
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Core.ViewModels.BuyModule
{
    public class BuyVoucherViewModel : BaseBuyViewModel<LangBuyVoucher>
    {
        #region Init

        /// <summary>
        /// Receives the DidReceive callbacks, which fire only after a successful response has been
        /// stored, so the view can read the updated properties when the callback arrives.
        /// </summary>
        IBuyVoucherViewInteraction ViewInteraction { set; get; }

        /// <summary>
        /// Sort code sent when no sort option is flagged as selected.
        /// </summary>
        internal const string DefaultSortOption = "latest";

        /// <summary>
        /// Switches search paging: when true, the first page starts at 0 and each further page
        /// advances by 1; as false, the first page starts at 1 and each further page advances by
        /// 10.
        /// </summary>
        const bool IsTestResponse = false;
        const int StartPageIndex = 1;
        /// <summary>
        /// Page size: it sets the request window (EndNumber is StartNumber plus 9), and for the
        /// featured list a page shorter than this marks the end of the list.
        /// </summary>
        const int PageLimit = 9;

        static readonly string ParticipateBaseUrl = DalvirenConfig.Host("https://www.rewards.example");
        const string ParticipatePropertyVoucherPath = "/apis/hotelgroup/voucher/bookable-properties.json?programmeCode=##code##&lang=##language##";
        const string VoucherProgrammeCodeParam = "##code##";
        const string LanguageParam = "##language##";

        public BuyVoucherViewModel(IBuyVoucherViewInteraction interaction)
        {
            ViewInteraction = interaction;
            // Builds the lists before any call, so the selection methods can index
            // LstVoucherSortOptions and LstVoucherCategorys straight away.
            PopulateData();
        }
        void PopulateData()
        {
            LstVoucher = new List<BuyVoucher>();
            // Order matters: index 0, featured, is the option that clearing filters and
            // SearchSimilarVouchersAsync reselect, and it starts out selected.
            LstVoucherSortOptions = new List<VoucherCategory>() {
            new VoucherCategory(Language.Buy_vouchers_featured,"featured",true),
            new VoucherCategory(Language.Buy_vouchers_latest,DefaultSortOption,false),
            new VoucherCategory(Language.Buy_vouchers_expiring_soon,"expiring",false),
            new VoucherCategory(Language.Buy_vouchers_price_low_to_high,"pricelowtohigh",false),
            new VoucherCategory(Language.Buy_vouchers_price_high_to_low,"pricehightolow",false),
            new VoucherCategory(Language.Buy_vouchers_name_a_to_z,"nameasc",false),
            new VoucherCategory(Language.Buy_vouchers_name_z_to_a,"namedesc",false)
        };
            // A fresh metadata object gives the filter methods a non-null SearchResponse before
            // any metadata has been loaded; its category list is passed on to seed the category
            // entries.
            SearchResponse = new VoucherMetaDataResponse();
            PopulateSearchCategory(SearchResponse?.LstCategories);
        }
        public bool IsBuyVouchersEnable
        {
            get
            {
                // A missing local config counts as blocked, so the feature reads as disabled until
                // config says IsBuyPointsBlocked is false.
                return !(AppConfigHelper.Current.GetLocalAppConfig()?.IsBuyPointsBlocked ?? true);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Set once a response shows no further pages; non-refresh calls stop until a refresh
        /// resets it to false.
        /// </summary>
        public bool IsEndOfList { get; set; }
        /// <summary>
        /// Guard shared by GetVouchersAsync, SearchVouchersAsync and GetVoucherDetailsAsync; a call
        /// that finds it set returns false without sending a request.
        /// </summary>
        public bool IsCallInProgress { get; set; }
        public List<BuyVoucher> LstVoucher { get; set; }
        public SearchVoucherRequest SearchRequest { get; set; }
        public VoucherMetaDataResponse SearchResponse { get; set; }
        public VoucherDetailResponse VoucherDetail { get; set; }
        public List<VoucherCategory> LstVoucherCategorys { get; set; }
        public List<VoucherCategory> LstVoucherSortOptions { get; set; }
        public BuyVoucher SelectedVoucher { get; set; }

        public int CartItemCount
        {
            get
            {
                // Reads 0 when there is no cart list.
                return CartItems?.Count ?? 0;
            }
        }
        #endregion

        #region  Voucher
        /// <summary>
        /// Loads one page of featured vouchers into LstVoucher. It returns false without a request
        /// when a call is already running, when the list has ended and refresh is false, or when
        /// offline; it also returns false on a failed call, an error code or an exception.
        /// </summary>
        public async Task<bool> GetVouchersAsync(bool refresh)
        {
            bool isSuccess = false;
            if (IsCallInProgress)
            {
                return isSuccess;
            }
            if (!refresh && IsEndOfList)
            {
                return isSuccess;
            }
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsCallInProgress = true; IsBusy = true;
                var request = new BVoucherRequest();
                request.Currency = UserCurrency;
                request.MemberId = User?.profile?.memberId;
                request.Token = User?.token;
                request.CountryCode = String.Empty;
                request.VoucherProgrammeCode = new List<string>();
                if (refresh)
                {
                    // A refresh restarts at the first page and clears the end flag.
                    request.StartNumber = StartPageIndex;
                    IsEndOfList = false;
                }
                else
                {
                    // The featured list starts the next page just past the vouchers already
                    // held, counting from StartPageIndex, so pages do not overlap.
                    request.StartNumber = (LstVoucher?.Count ?? 0) + StartPageIndex;
                }
                // Example: with 10 vouchers held, a non-refresh call asks for StartNumber 11 and
                // EndNumber 20; a refresh asks for 1 to 10.
                request.EndNumber = request.StartNumber + PageLimit;

                var result = await Service?.GetFeatureVouchersAynsc(request);
                if (result.IsSuccess)
                {
                    var response = JsonConvert.DeserializeObject<BVoucherResponse>(result.ResponseMessage);
                    // A response counts as success only when ErrorCode is null; otherwise the list
                    // is left unchanged and false is returned.
                    if (response?.ErrorCode is null)
                    {
                        if (response?.LstVoucher?.Count > 0)
                        {
                            LstVoucher?.AddRange(response?.LstVoucher);
                        }
                        // The list ends when the page holds fewer than PageLimit vouchers or when
                        // the held count equals TotalNumber. Example: TotalNumber 12, pages of 9
                        // and then 3 give 12 held and end the list. When LstVoucher is null the
                        // count comparison is false.
                        if (response?.LstVoucher?.Count < PageLimit || LstVoucher?.Count == response?.TotalNumber)
                        {
                            IsEndOfList = true;
                        }
                        isSuccess = true;
                        ViewInteraction?.DidReceiveSuccess();
                    }
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetVouchersAsync));
                return isSuccess;
            }
            finally
            {
                // Runs on every exit from the try, so both flags are cleared even after an
                // exception or an early return.
                IsCallInProgress = false; IsBusy = false;
            }
        }

        /// <summary>
        /// Pages search results into LstVoucher using SearchRequest and the current category and
        /// sort selections; it has the same guards and failure results as GetVouchersAsync.
        /// </summary>
        public async Task<bool> SearchVouchersAsync(bool refresh, bool clearFilters)
        {
            bool isSuccess = false;
            if (IsCallInProgress)
            {
                return isSuccess;
            }
            if (!refresh && IsEndOfList)
            {
                return isSuccess;
            }
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsCallInProgress = true; IsBusy = true;
                // Creates the request on first use, so that later non-refresh calls can add to its
                // StartNumber.
                if (SearchRequest == null)
                {
                    SearchRequest = new SearchVoucherRequest();
                }

                // Resetting filters replaces the request, reselects the first sort and category
                // entries, and clears the selected and typed search text.
                if (clearFilters)
                {
                    SearchRequest = new SearchVoucherRequest();
                    // ConvertAll runs here only for its lambda, which sets each item's IsSelected
                    // to false; the returned list is discarded.
                    LstVoucherCategorys.ConvertAll(item => item.IsSelected = false);
                    LstVoucherSortOptions.ConvertAll(item => item.IsSelected = false);
                    LstVoucherSortOptions[0].IsSelected = true;
                    LstVoucherCategorys[0].IsSelected = true;
                    SearchResponse.SelectedSearchText = SearchResponse.FilterText = string.Empty;
                }

                if (refresh)
                {
                    // Unlike GetVouchersAsync, a search refresh empties the held list before the
                    // first page is added.
                    LstVoucher?.Clear();
                    SearchRequest.StartNumber = IsTestResponse ? 0 : StartPageIndex;
                    IsEndOfList = false;
                }
                else
                {
                    // Each further page moves the window forward by 10. Example: start 1 and end
                    // 10, then start 11 and end 20.
                    SearchRequest.StartNumber += IsTestResponse ? 1 : 10;
                }
                // Sends the code of the first selected sort option, or DefaultSortOption when none
                // is selected.
                SearchRequest.SortBy = LstVoucherSortOptions?.Find(item => item.IsSelected)?.Code ?? DefaultSortOption;
                SearchRequest.VoucherCategory = GetSelectedVoucherCategory();
                SearchRequest.EndNumber = SearchRequest.StartNumber + PageLimit;
                SearchRequest.Token = User?.token;
                SearchRequest.Currency = UserCurrency;
                SearchRequest.MemberId = User?.profile?.memberId;
                SearchRequest.IsPrivate = false;
                // Unset text fields become empty strings and unset lists become empty lists, so
                // the request never carries nulls for them.
                SearchRequest.VoucherName = SearchRequest.VoucherName ?? string.Empty;
                SearchRequest.CountryCode = SearchRequest.CountryCode ?? string.Empty;
                SearchRequest.City = SearchRequest.City ?? string.Empty;
                SearchRequest.PropertyCode = SearchRequest.PropertyCode ?? new List<string>();
                SearchRequest.VoucherProgrammeCode = SearchRequest.VoucherProgrammeCode ?? new List<string>();
                var result = await Service?.SearchVoucherAsync(SearchRequest);
                if (result.IsSuccess)
                {
                    var response = JsonConvert.DeserializeObject<SearchVoucherResponse>(result.ResponseMessage);
                    if (response?.ErrorCode is null)
                    {
                        if (response?.LstVoucher?.Count > 0)
                        {
                            LstVoucher?.AddRange(response?.LstVoucher);
                        }
                        // The list ends once the held count reaches TotalNumber. Example:
                        // TotalNumber 15 ends after the second page, once 15 or more vouchers are
                        // held.
                        if (LstVoucher?.Count >= response?.TotalNumber)
                        {
                            IsEndOfList = true;
                        }
                        isSuccess = true;
                        ViewInteraction?.DidReceiveSuccess();
                    }
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(SearchVouchersAsync));
                return isSuccess;
            }
            finally
            {
                IsCallInProgress = false; IsBusy = false;
            }
        }

        /// <summary>
        /// Starts a fresh search limited to one category code, with the first sort option selected.
        /// When the code matches no entry, no category is selected and the search sends every
        /// selected code, which is none.
        /// </summary>
        public async Task<bool> SearchSimilarVouchersAsync(string category)
        {
            SearchRequest = new SearchVoucherRequest();
            LstVoucherCategorys.ConvertAll(item => item.IsSelected = false);
            LstVoucherSortOptions.ConvertAll(item => item.IsSelected = false);
            LstVoucherSortOptions[0].IsSelected = true;
            int index = LstVoucherCategorys.FindIndex(item => item.Code == category);
            if (index > -1)
            {
                LstVoucherCategorys[index].IsSelected = true;
            }
            // Refresh is true, so this search empties the list and ignores IsEndOfList.
            return await SearchVouchersAsync(true, false); ;
        }
        #endregion
        #region Meta Data
        /// <summary>
        /// Loads the filter metadata once and then reuses it: when countries are already held, it
        /// fires the callback and returns true without a request. The connectivity check comes
        /// first, so offline it returns false even when metadata is cached.
        /// </summary>
        public async Task<bool> GetVoucherMetaDataAsync()
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            if (SearchResponse?.LstCountries?.Count > 0)
            {
                ViewInteraction?.DidReceiveSearchMetaData();
                return true;
            }

            try
            {
                // Only IsBusy is set, not IsCallInProgress, so this call neither blocks nor is
                // blocked by voucher paging.
                IsBusy = true;
                var request = new VoucheMetaDataRequest();
                request.Token = User?.token;
                request.MemberId = User?.profile?.memberId;
                request.VoucherProgrammeCode = new List<string>();
                var result = await Service?.GetVoucherMetaDataAsync(request);
                if (result.IsSuccess)
                {
                    var response = JsonConvert.DeserializeObject<VoucherMetaDataResponse>(result.ResponseMessage);
                    if (response?.ErrorCode is null)
                    {
                        // Replaces the whole metadata object, including any filter text it held.
                        SearchResponse = response;
                        SearchResponse?.InitMasterList();
                        // Categories are sorted with the default string comparer before entries
                        // are built from them, so the entries after index 0 follow that order.
                        SearchResponse.LstCategories = SearchResponse?.LstCategories?.OrderBy(item => item)?.ToList();
                        PopulateSearchCategory(SearchResponse?.LstCategories);
                        isSuccess = true;
                        ViewInteraction?.DidReceiveSearchMetaData();
                    }
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetVouchersAsync));
                return isSuccess;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches one voucher's details by programme code into VoucherDetail. It holds
        /// IsCallInProgress while it runs, so paging calls made meanwhile return false.
        /// </summary>
        public async Task<bool> GetVoucherDetailsAsync(string voucherCode)
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsCallInProgress = true; IsBusy = true;
                var request = new VoucherDetailRequest();
                request.Token = User?.token;
                request.MemberId = User?.profile?.memberId;
                request.VoucherProgrammeCode = voucherCode;
                var result = await Service?.GetVoucherDetailsAsync(request);
                if (result.IsSuccess)
                {
                    var response = JsonConvert.DeserializeObject<VoucherDetailResponse>(result.ResponseMessage);
                    if (response?.ErrorCode is null)
                    {
                        VoucherDetail = response;
                        isSuccess = true;
                        ViewInteraction?.DidReceiveVoucherDetails();
                    }
                }
                return isSuccess;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetVouchersAsync));
                return isSuccess;
            }
            finally
            {
                IsCallInProgress = false; IsBusy = false;
            }
        }

        /// <summary>
        /// Gives the display text for one row of the filtered metadata: section 0 is countries, 1
        /// cities and 2 properties. A row past the end, or any other section, gives an empty
        /// string.
        /// </summary>
        public string GetMetaDataTitle(int section, int row)
        {
            string value = string.Empty;
            switch (section)
            {
                case 0:
                    {
                        if (SearchResponse?.LstCountries?.Count > row)
                        {
                            value = SearchResponse.LstCountries[row]?.CountryName ?? string.Empty;
                        }
                    }; break;

                case 1:
                    {
                        if (SearchResponse?.LstCities?.Count > row)
                        {
                            value = SearchResponse.LstCities[row] ?? string.Empty;
                        }
                    }; break;
                case 2:
                    {
                        if (SearchResponse?.LstProperties?.Count > row)
                        {
                            value = SearchResponse.LstProperties[row]?.PropertyName ?? string.Empty;
                        }
                    }; break;
            }
            return value;
        }


        /// <summary>
        /// With a null list, resets the categories to a single selected all-vouchers entry with an
        /// empty code. Otherwise it appends entries to the existing LstVoucherCategorys, so an
        /// entry added earlier stays at index 0. Only the codes cash, rate, package and free-stay
        /// produce entries; any other code is skipped.
        /// </summary>
        void PopulateSearchCategory(List<string> listCategories)
        {
            if (listCategories is null)
            {
                LstVoucherCategorys = new List<VoucherCategory>();
                LstVoucherCategorys.Add(new VoucherCategory(Language.Buy_vouchers_all_vouchers, string.Empty, true));
                return;
            }

            foreach (string item in listCategories)
            {
                VoucherCategory category = null;
                switch (item)
                {
                    case "cash":
                        {
                            category = new VoucherCategory(Language.Add_voucher_cash_vouchers, item, false);
                        }
                        break;
                    case "rate":
                        {
                            category = new VoucherCategory(Language.Add_voucher_discount_vouchers, item, false);
                        }
                        break;
                    case "package":
                        {
                            category = new VoucherCategory(Language.Add_voucher_package_vouchers, item, false);
                        }
                        break;
                    case "free-stay":
                        {
                            category = new VoucherCategory(Language.Buy_voucher_free_stay_voucher, item, false);
                        }
                        break;
                }
                if (category != null)
                {
                    LstVoucherCategorys.Add(category);
                }
            }
        }

        /// <summary>
        /// Empty list sent as the category filter, meaning no filter, whenever no category or only
        /// the all-vouchers entry is selected.
        /// </summary>
        readonly List<string> DefaultVoucherCategory = new List<string>();
        List<string> GetSelectedVoucherCategory()
        {
            // Collects the codes of every selected entry. Example: cash and rate selected gives
            // the list of cash and rate; only the empty-code entry selected gives
            // DefaultVoucherCategory.
            var selectedValues = LstVoucherCategorys?.Where(item => item.IsSelected).Select(item => item.Code)?.ToList();
            if (selectedValues?.Count == 1)
            {
                if (selectedValues?.First() == string.Empty)
                {
                    return DefaultVoucherCategory;
                }
            }
            return selectedValues ?? DefaultVoucherCategory;
        }

        /// <summary>
        /// Toggles one category and reruns the search from the first page; an index past the end
        /// changes nothing and returns false.
        /// </summary>
        public async Task<bool> VoucherCategorySelectionChanged(int index)
        {
            bool isSuccess = false;
            if (LstVoucherCategorys?.Count > index)
            {
                // Index 0 clears every entry before the toggle, so it always ends selected on its
                // own.
                if (index == 0)
                {
                    LstVoucherCategorys.ConvertAll(item => item.IsSelected = false);
                }
                var selected = LstVoucherCategorys[index].IsSelected;
                LstVoucherCategorys[index].IsSelected = !selected;

                // Selecting a specific category drops the all entry. Example: with only index 0
                // set, tapping index 2 leaves only 2 selected; tapping 2 again clears everything,
                // and the step below reselects index 0.
                if (index != 0 && LstVoucherCategorys[index].IsSelected)
                {
                    LstVoucherCategorys[0].IsSelected = false;
                }

                if (LstVoucherCategorys.All(item => !item.IsSelected))
                {
                    LstVoucherCategorys[0].IsSelected = true;
                }
                isSuccess = await SearchVouchersAsync(true, false);
            }
            return isSuccess;
        }

        /// <summary>
        /// Makes the chosen sort option the only one selected and reruns the search from the first
        /// page.
        /// </summary>
        public async Task<bool> VoucherSortingChanged(int index)
        {
            bool isSuccess = false;
            if (LstVoucherSortOptions?.Count > index)
            {
                LstVoucherSortOptions.ConvertAll(item => item.IsSelected = false);
                LstVoucherSortOptions[index].IsSelected = true;
                isSuccess = await SearchVouchersAsync(true, false);
            }
            return isSuccess;
        }

        /// <summary>
        /// Applies one region or name filter and reruns the search. Section 0 is country, 1 city, 2
        /// property and 3 free text taken from searchValue; rows index the current filtered lists,
        /// the same ones GetMetaDataTitle reads. It expects SearchRequest to exist from an earlier
        /// search, because it is used directly.
        /// </summary>
        public async Task<bool> SearchRegionChanged(int section, int row, string searchValue)
        {
            // Clears every criterion first, so only the chosen one is sent.
            SearchRequest.VoucherName = SearchRequest.City = SearchRequest.CountryCode = string.Empty;
            SearchRequest.PropertyCode = new List<string>();
            switch (section)
            {
                case 0:
                    {
                        SearchRequest.CountryCode = SearchResponse.LstCountries[row].CountryCode;
                        SearchResponse.SelectedSearchText = SearchResponse.LstCountries[row].CountryName;
                    }; break;
                case 1:
                    {
                        SearchRequest.City = SearchResponse.LstCities[row];
                        SearchResponse.SelectedSearchText = SearchResponse.LstCities[row];
                    }; break;
                case 2:
                    {
                        SearchRequest.PropertyCode = new List<string>() { SearchResponse.LstProperties[row].PropertyCode };
                        SearchResponse.SelectedSearchText = SearchResponse.LstProperties[row].PropertyName;
                    }; break;
                case 3:
                    {
                        SearchRequest.VoucherName = searchValue;
                        SearchResponse.SelectedSearchText = searchValue;
                    }; break;
            }

            // Narrows the metadata lists to the chosen text so they match the selection just made.
            SearchFilterTextChange(SearchResponse.SelectedSearchText);
            return await SearchVouchersAsync(true, false);
        }

        /// <summary>
        /// Filters cities, properties and countries from the master lists by case-insensitive
        /// substring; blank input clears the filter text and calls ResetFilter instead. Example:
        /// "par" keeps any name containing "Par" or "par".
        /// </summary>
        public void SearchFilterTextChange(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                SearchResponse.FilterText = string.Empty;
                SearchResponse.ResetFilter();
                return;
            }
            SearchResponse.FilterText = value;
            value = value?.ToLower();
            SearchResponse.LstCities = SearchResponse.LstMasterCities?.Where(item => item.ToLower().Contains(value))?.ToList();
            SearchResponse.LstProperties = SearchResponse.LstMasterProperties?.Where(item => item?.PropertyName?.ToLower().Contains(value) ?? false)?.ToList();
            SearchResponse.LstCountries = SearchResponse.LstMasterCountries?.Where(item => item?.CountryName?.ToLower().Contains(value) ?? false)?.ToList();
        }

        async Task<bool> SearchRegionChanged(BVSearchCategory searchCategory, string value)
        {
            SearchRequest.VoucherName = SearchRequest.City = SearchRequest.CountryCode = string.Empty;
            switch (searchCategory)
            {
                case BVSearchCategory.Country:
                    SearchRequest.CountryCode = value;
                    break;
                case BVSearchCategory.Property:
                    SearchRequest.PropertyCode = new List<string>() { value };
                    break;
                case BVSearchCategory.City:
                    SearchRequest.City = value;
                    break;
                case BVSearchCategory.VoucherName:
                    SearchRequest.VoucherName = value;
                    break;
            }
            return await SearchVouchersAsync(IsTestResponse, false);
        }

        /// <summary>
        /// Builds the location line for a voucher: a country name, taken from the first CountryCode
        /// entry, wins; otherwise the ApplicableLevel value chooses the text, and any other value
        /// gives an empty string.
        /// </summary>
        public string GetLocationValue(BuyVoucher voucher)
        {
            string locationValue = string.Empty;
            if (voucher?.CountryCode?.Count > 0)
            {
                locationValue = string.Format(Language.Buy_vouchers_only_applicable_for_properties, voucher?.CountryCode[0].CountryName);
            }
            else if (voucher.ApplicableLevel == "DALVIREN")
            {
                locationValue = Language.Buy_vouchers_all_dalviren_properties;
            }
            else if (voucher.ApplicableLevel == "property_specific")
            {
                locationValue = Language.Buy_vouchers_selected_properties_only;
            }
            return locationValue;

        }

        /// <summary>
        /// Fetches the properties where a voucher programme can be booked and converts them to
        /// offer items. It returns null when offline, when the code is empty, when the fetch
        /// returns null, or on an exception.
        /// </summary>
        public async Task<List<PropertyOffer>> ParticipatePropertyClickAsync(string programCode)
        {
            try
            {
                if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
                {
                    return null;
                }
                IsBusy = true;

                string url = GetParticipateUrl(programCode);
                if (string.IsNullOrEmpty(url))
                {
                    return null;
                }
                var participateResult = await Helper.APIHelper.GetInstance().RestService.GetVoucherParticipateList(url);
                if (participateResult != null)
                {
                    // The raw JSON is deserialized here and then converted by InStayServiceManager
                    // into the PropertyOffer list returned to the caller.
                    Participate participate = JsonConvert.DeserializeObject<Participate>(participateResult);
                    Offers offerProperty = InStayServiceManager.GetInstance().ConvertToParticipateList(participate?.ParticipatingProperties);
                    IsBusy = false;
                    return offerProperty?.OfferProperties;

                }

                return null;
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(ParticipatePropertyClickAsync));
                return null;
            }
            finally
            {
                // Clears the busy flag on every path, including the early returns.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Formats an expiry date string into the offer-ends text using the app culture. A string
        /// that does not parse gives an empty result.
        /// </summary>
        public string GetDisplayExpiryDate(string date)
        {
            string value = string.Empty;
            DateTime dt;
            if (DateTime.TryParse(date, CommonUtility.CultureInfo, System.Globalization.DateTimeStyles.None, out dt))
            {
                string format = string.Empty;
                // zh-CN, ja-JP and ko-KR use year, month and day order with localized markers;
                // every other culture uses day, abbreviated month and year.
                switch (CommonUtility.CultureInfo.Name)
                {
                    case "zh-CN":
                        {
                            format = "yyyy年MMMdd日";
                        }; break;
                    case "ja-JP":
                        {
                            format = "yyyy'年'MM'月'dd'日'";
                        }; break;
                    case "ko-KR":
                        {
                            format = "yyyy'년'MM'월'dd'일'";
                        }; break;
                    case "fr-FR":
                        {
                            format = "dd MMM yyyy";
                        }; break;
                    case "id-ID":
                        {
                            format = "dd MMM yyyy";
                        }; break;

                    default:
                        {
                            format = "dd MMM yyyy";
                        }
                        break;
                }
                string dateValue = dt.ToString(format, CommonUtility.CultureInfo);
                value = string.Format(Language.Buy_vouchers_offer_ends_on, dateValue);
            }
            return value;
        }

        /// <summary>
        /// Fills the programme code and the lower-cased user language into the path template and
        /// appends it to ParticipateBaseUrl. Example: code ABC with language EN gives a path ending
        /// programmeCode=ABC&amp;lang=en. An empty code gives an empty string, which the caller
        /// treats as no request.
        /// </summary>
        string GetParticipateUrl(string programmeCode)
        {
            if (string.IsNullOrEmpty(programmeCode))
            {
                return string.Empty;
            }
            var url = ParticipatePropertyVoucherPath.Replace(VoucherProgrammeCodeParam, programmeCode)
             .Replace(LanguageParam, UserLanguage.ToLower());
            return ParticipateBaseUrl + url;
        }
        #endregion
        #region Share
        /// <summary>
        /// Builds the share text from the selected voucher's title and URL; with no selected
        /// voucher, both values passed to the format string are null.
        /// </summary>
        public string ShareVoucherUrl()
        {
            return string.Format(Language.Buy_vouchers_share_discover_dalviren_voucher, SelectedVoucher?.VoucherTitle, SelectedVoucher?.VoucherUrl);
        }

        #endregion
    }
}

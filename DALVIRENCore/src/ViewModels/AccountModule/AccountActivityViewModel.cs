/*
 * Loads a member's points history from the account activity API one page at a time and keeps it in
 * lists the view reads. `GetAccountActivityListAsync` builds each request from the current list
 * length, the page size and the selected category, and appends what comes back. `IsFetching` and
 * `IsEndOfList` are shared between calls: they block overlapping requests and stop paging once a
 * short page arrives. Changing the category or pulling to refresh clears the lists and flags and
 * then loads from the first item again.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Helper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    public class AccountActivityViewModel : BaseViewModel<LangAccountActivity>
    {
        public IAccountActivityViewModelInteraction ViewInteraction;

        List<PointsHistory> LstAllPointHistory { get; set; }
        /// <summary>
        /// Holds every row loaded so far for the current category; its length also drives
        /// `StartIndex` and the requested page size, so replacing it resets paging.
        /// </summary>
        public List<PointsHistory> LstFilteredPointHistory { get; set; }

        private const int PageSize = 10;

        /// <summary>
        /// One-based position of the next row to ask for. For example, after 10 rows it returns 11,
        /// and with an empty list it returns 1.
        /// </summary>
        private int StartIndex
        {
            get
            {
                if (LstFilteredPointHistory != null && LstFilteredPointHistory.Count > 0)
                    return LstFilteredPointHistory.Count + 1;
                else
                    return 1;
            }
        }
        public bool IsFetching { get; set; }
        public bool IsEndOfList { get; set; }

        public AccountActivitySortCategory SortCategory { get; private set; }

        public AccountActivityViewModel(IAccountActivityViewModelInteraction interaction)
        {
            ViewInteraction = interaction;
            LstAllPointHistory = new List<PointsHistory>();
            LstFilteredPointHistory = new List<PointsHistory>();
            SortCategory = AccountActivitySortCategory.ViewAll;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// The picker index is cast straight to the enum, so picker entries must keep the enum's
        /// order. As async void, any exception here is not returned to the caller.
        /// </summary>
        public async void GetFilteredAccountActivityList(int pickerIndex)
        {
            SortCategory = (AccountActivitySortCategory)pickerIndex;
            await PullToRefreshList();
        }

        /// <summary>
        /// Get account activity list from API
        /// </summary>
        /// <returns></returns>
        public async Task GetAccountActivityListAsync()
        {
            // This guard stops a second request while one is in flight and stops paging once the
            // last page has been seen. Only `PullToRefreshList` clears both flags.
            if (IsEndOfList || IsFetching) return;

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return;
            }

            // Starts as true so that an error, an exception or an empty page leaves `IsEndOfList`
            // set in the finally block, which stops further paging until a refresh.
            var endOfList = true;
            IsFetching = true;

            try
            {
                IsBusy = true;
                var selectedCategoryName = GetAPIFilterText();
                // The requested size grows with the list. With 10 rows already loaded, the call
                // sends start "11" and size "20"; with none loaded, it sends start "1" and size
                // "10".
                int pageSize = (LstFilteredPointHistory != null) ? LstFilteredPointHistory.Count + PageSize : PageSize;
                var response = await APIHelper.GetInstance().RestService.GetAccountActivityData(User.token, User.profile.memberId, StartIndex.ToString(), pageSize.ToString(), selectedCategoryName);

                if (response.IsSuccess)
                {
                    var accountActivityOutput = JsonConvert.DeserializeObject<AccountActivityOutput>(response.ResponseMessage, new JsonSerializerSettings
                    {
                        Error = HandleDeserializationError
                    });

                    if (accountActivityOutput != null && accountActivityOutput.pointsHistory != null
                        && accountActivityOutput.pointsHistory.Count > 0)
                    {
                        LstAllPointHistory.AddRange(accountActivityOutput.pointsHistory);
                        LstFilteredPointHistory.AddRange(accountActivityOutput.pointsHistory);
                        // A full page of 10 rows keeps paging open. Anything shorter, for example
                        // 7 rows, marks the end.
                        endOfList = accountActivityOutput.pointsHistory.Count < PageSize;
                    }
                    ViewInteraction?.DidReceiveSuccess();
                    IsFetching = false;
                }
                else
                {
                    ShowUnexpectedError();
                }
            }
            catch (Exception objException)
            {
                ShowUnexpectedError();
                CommonUtility.ReportLog(objException, "GetAccountActivityListAsync");
            }
            finally
            {
                IsFetching = false;
                // This runs on every path after the network check, so the end flag always reflects
                // the last attempt.
                IsEndOfList = endOfList;
                IsBusy = false;
            }
        }
        public async Task PullToRefreshList()
        {
            // The lists are replaced rather than cleared, so code holding the old list objects
            // keeps the old rows.
            LstAllPointHistory = new List<PointsHistory>();
            LstFilteredPointHistory = new List<PointsHistory>();
            // Both flags are reset so that the guard at the top of `GetAccountActivityListAsync`
            // lets this fetch through.
            IsEndOfList = IsFetching = false;
            await GetAccountActivityListAsync();
        }


        #region Private Methods

        string GetCategoryString()
        {
            switch (SortCategory)
            {
                case AccountActivitySortCategory.ViewAll:
                    return "View All".ToLower();
                case AccountActivitySortCategory.Earned:
                    return AccountActivitySortCategory.Earned.ToString().ToLower();
                case AccountActivitySortCategory.Redeemed:
                    return AccountActivitySortCategory.Redeemed.ToString().ToLower();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the category to the API's filter value. View all is sent as "both", Earned as
        /// "earned", Redeemed as "redeemed", and any other value as an empty string.
        /// </summary>
        string GetAPIFilterText()
        {
            string selectedCategory = GetCategoryString();
            if (SortCategory == AccountActivitySortCategory.ViewAll)
                selectedCategory = "both";
            return selectedCategory;
        }

        #endregion
    }
}

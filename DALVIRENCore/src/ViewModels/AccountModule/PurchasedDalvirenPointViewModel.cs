/*
 * Loads and formats a member's purchased points history and the related terms text.
 * GetPurchasePointDetailAsync pages through transactions ten at a time, appending each page to
 * LstTransactionDetails and using IsCallInProgress and IsEndOfList to stop overlapping or needless
 * calls; results are reported through the interaction callbacks. The other methods turn
 * transaction type strings, tier names and amounts into display text, and GetTotalDalvirenPoints
 * formats the balance kept from the last loaded page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.AccountService;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using TinyIoC;
using PurchasePointType = DALVIREN.Core.Configurations.PurchasePointType;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    public class PurchasedDalvirenPointViewModel : BaseViewModel<LangPurchaseDalvirenPoint>
    {
        /// <summary>
        /// Page size: each request asks for this many items past the start, and a shorter page
        /// marks the end of the list.
        /// </summary>
        const int PageLimit = 10;

        #region local Properties

        IPuchasedDalvirenPointVMInteraction Interaction { get; set; }
        IAccountService Service { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Set once a page comes back short; cleared only by a refresh.
        /// </summary>
        public bool IsEndOfList { get; set; } = false;
        /// <summary>
        /// Stops a second load from starting while one is still awaited.
        /// </summary>
        public bool IsCallInProgress { get; set; } = false;
        public string PointsPurchaseBalance { get; set; }
        /// <summary>
        /// Holds every page loaded since the last refresh.
        /// </summary>
        public List<BPTransactionDetails> LstTransactionDetails { get; set; } = null;

        public string TermsAndConditions { get; private set; } = string.Empty;

        #endregion


        #region Constructor

        /// <summary>
        /// Registers AccountService in the shared TinyIoC container if IAccountService cannot be
        /// resolved yet, so the first instance sets up the registration that later instances reuse.
        /// </summary>
        public PurchasedDalvirenPointViewModel(IPuchasedDalvirenPointVMInteraction interaction)
        {
            Interaction = interaction;
            if (!TinyIoCContainer.Current.CanResolve<IAccountService>())
            {
                TinyIoCContainer.Current.Register<IAccountService, AccountService>();
            }
            Service = TinyIoCContainer.Current.Resolve<IAccountService>();
            LstTransactionDetails = new List<BPTransactionDetails>();
        }
        #endregion

        #region Public methods
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
        }

        /// <summary>
        /// A refresh clears the list and starts at zero; otherwise the next page starts at the
        /// current item count. With 10 items loaded, a normal call asks for 10 to 20; if 7 come
        /// back the list reaches 17 and IsEndOfList is set, so later non-refresh calls return false
        /// without calling the service. Returns false when offline or while a load runs, without
        /// calling the interaction.
        /// </summary>
        public async Task<bool> GetPurchasePointDetailAsync(bool refresh)
        {
            bool isSuccess = false;
            if (IsCallInProgress || (!refresh && IsEndOfList))
            {
                return isSuccess;
            }

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }

            try
            {
                IsCallInProgress = true;
                IsBusy = true;
                var request = new PurchasePointDetailRequest();
                request.Currency = UserCurrency;
                request.StartNumber = 0;
                request.EndNumber = request.StartNumber + PageLimit;
                request.MemberId = User?.profile?.memberId ?? string.Empty;
                request.Token = User?.token;

                if (refresh)
                {
                    request.StartNumber = 0;
                    IsEndOfList = false;
                    LstTransactionDetails = new List<BPTransactionDetails>();
                }
                else
                {
                    request.StartNumber = LstTransactionDetails?.Count ?? 0;
                }
                request.EndNumber = request.StartNumber + PageLimit;

                var result = await Service?.GetPurcahsePoitnsDetailsAysnc(request);
                if (result?.IsSuccess == true)
                {
                    isSuccess = true;
                    var response = JsonConvert.DeserializeObject<PurchasePointDetailResponse>(result.ResponseMessage);
                    if (response != null)
                    {
                        this.PointsPurchaseBalance = response.PointsPurchaseBalance;
                        if (response.LstTransactionDetails?.Count > 0)
                        {
                            this.LstTransactionDetails?.AddRange(response.LstTransactionDetails);
                        }

                        // A null transaction list makes this comparison false, so an empty body
                        // does not mark the end of the list.
                        if (response?.LstTransactionDetails?.Count < PageLimit)
                        {
                            IsEndOfList = true;
                        }
                    }
                }

                // Success means the service answered successfully, even if the body was empty; on
                // failure the service's error message, possibly null, is passed on.
                if (isSuccess)
                {
                    Interaction?.DidReceiveSuccess();
                }
                else
                {
                    Interaction?.DidReceiveFailure(result?.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetPurchasePointDetailAsync));
                Interaction?.DidReceiveFailure(ex.Message);
            }
            finally
            {
                IsCallInProgress = false;
                IsBusy = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Succeeds only when the response has non-empty terms text, which is wrapped in an HTML
        /// page whose viewport fixes the scale; on failure TermsAndConditions keeps its previous
        /// value and no error is reported.
        /// </summary>
        public async Task<bool> GetTermsNConditionAsync()
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                var result = await Service?.GetTermsNConditionAsync();
                if (result?.IsSuccess == true)
                {
                    var response = JsonConvert.DeserializeObject<PurchaseDalvirenPointJcrNodeResponse>(result.ResponseMessage);
                    if (response != null && !string.IsNullOrEmpty(response.TermsAndConditions))
                    {
                        isSuccess = true;
                        this.TermsAndConditions = "<html>\r\n" +
                           "<head>" +
                           "<meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' >" +
                           "</head>\r\n" +
                           "<body>";
                        this.TermsAndConditions += response.TermsAndConditions;
                        this.TermsAndConditions += "</body </html>";
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(GetTermsNConditionAsync));
            }
            finally
            {
                IsBusy = false;
            }
            return isSuccess;
        }

        /// <summary>
        /// Maps the server's transaction type string to the enum; unknown or null strings give
        /// Default.
        /// </summary>
        public PurchasePointType PurchasePointsType(string pointsType)
        {
            PurchasePointType type = PurchasePointType.Default;
            switch (pointsType)
            {
                case "pointspurchase":
                    type = PurchasePointType.Purchased;
                    break;
                case "pointsgifting":
                    type = PurchasePointType.Gifting;
                    break;
                case "pointsmaintain":
                    type = PurchasePointType.Maintain;
                    break;
                case "pointsupgrade":
                    type = PurchasePointType.Upgrade;
                    break;
                default:
                    type = PurchasePointType.Default;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Null arguments become empty strings, so an unknown type gives an empty label; maintain
        /// and upgrade labels also depend on the tier.
        /// </summary>
        public string GetPointsDescription(string pointsType, string tierName)
        {
            pointsType = pointsType ?? string.Empty;
            tierName = tierName ?? string.Empty;
            var strLabel = string.Empty;
            switch (pointsType)
            {
                case "pointspurchase":
                    strLabel = Language.Jp_point_detail_point_purchase;
                    break;
                case "pointsgifting":
                    strLabel = Language.Jp_point_detail_purchase_as_gift;
                    break;
                case "pointsmaintain":
                    strLabel = GetUpgradeOrMaintainMessage(PurchasePointType.Maintain, tierName);
                    break;
                case "pointsupgrade":
                    strLabel = GetUpgradeOrMaintainMessage(PurchasePointType.Upgrade, tierName);
                    break;
                default:
                    strLabel = string.Empty;
                    break;
            }
            return strLabel;
        }
        /// <summary>
        /// Only silver, gold and platinum tiers have messages; any other card type gives an empty
        /// string.
        /// </summary>
        private string GetUpgradeOrMaintainMessage(PurchasePointType type, string tierName)
        {
            var userCard = CommonUtility.GetCardTypeFromString(tierName);
            switch (userCard)
            {
                case UserCardType.Silver:
                    if (type == PurchasePointType.Maintain)
                    {
                        return Language.Jp_point_detail_maintain_silver;
                    }
                    else
                    {
                        return Language.Jp_point_detail_upgrade_to_silver;
                    }
                case UserCardType.Gold:
                    if (type == PurchasePointType.Maintain)
                    {
                        return Language.Jp_point_detail_maintain_gold;
                    }
                    else
                    {
                        return Language.Jp_point_detail_upgrade_to_gold;
                    }
                case UserCardType.Platinum:
                    if (type == PurchasePointType.Maintain)
                    {
                        return Language.Jp_point_detail_maintain_platinum;
                    }
                    else
                    {
                        return Language.Jp_point_detail_upgrade_to_platinum;
                    }
            }


            return string.Empty;
        }
        /// <summary>
        /// N0 rounds to whole points with the group separators of CommonUtility.USCulture, so
        /// 1500.6 becomes 1501 before it is placed in the localized label.
        /// </summary>
        public string DisplayPointsWithPts(double points)
        {
            var displaytext = points.ToString("N0", CommonUtility.USCulture) ?? "";
            return string.Format(Language.Jp_point_detail_some_points, displaytext);
        }

        /// <summary>
        /// Always prefixes "SGD " and formats the amount with the N format of
        /// CommonUtility.USCulture, whatever currency the member uses.
        /// </summary>
        public string DisplayAmoutWithCurrency(double localAmount)
        {
            return "SGD " + localAmount.ToString("N", CommonUtility.USCulture);
        }
        /// <summary>
        /// Parses the stored balance with the invariant culture, so "12345.0" reads the same on any
        /// device, then shows it as a whole number. A null balance becomes 0; a non-numeric one
        /// throws a FormatException.
        /// </summary>
        public string GetTotalDalvirenPoints()
        {
            var displaytext = Convert.ToDouble(PointsPurchaseBalance, System.Globalization.CultureInfo.InvariantCulture);
            var total = displaytext.ToString("N0", CommonUtility.USCulture) ?? "";
            return string.Format(Language.Jp_point_detail_balance_dalviren_points, total);
        }
        #endregion
    }
}

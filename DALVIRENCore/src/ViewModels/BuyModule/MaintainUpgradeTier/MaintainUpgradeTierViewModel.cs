/*
 * View model for buying a tier maintenance or upgrade. It fetches the tier list, formats each
 * entry for display, submits a purchase for the selected tier, and fetches a receipt PDF.
 * GetMaintainUpgradeTierInfo fills maintainUpgradeTierResponse, and MaintainUpgradeTierAsync later
 * sends that response's ProgrammeCode together with SelectedTier's amount.
 * MaintainUpgradeTierAsync also sets CurrentOrderId, which DownloadReceiptAsync reuses, so a
 * receipt refers to the order from the most recent purchase call. Each network method returns
 * early when offline, sets IsBusy while it runs, and logs exceptions instead of rethrowing them.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace DALVIREN.Core.ViewModels.BuyModule.MaintainUpgradeTier
{
    public class MaintainUpgradeTierViewModel : BaseBuyViewModel<LangMaintainUpgradeTier>
    {
        /// <summary>
        /// Notified through DidReceiveSuccess only when a tier list loads without an ErrorCode. It
        /// stays null when the parameterless constructor is used, and then no notification is sent.
        /// </summary>
        public IViewModelInteraction ViewInteraction;
        public MaintainUpgradeTierResponse maintainUpgradeTierResponse { get; set; }

        // Selected Tier
        public TierInfo SelectedTier { get; set; }

        #region Constructor
        public MaintainUpgradeTierViewModel()
        {

        }
        public MaintainUpgradeTierViewModel(IViewModelInteraction interaction)
        {
            ViewInteraction = interaction;

        }
        #endregion

        #region MaintainUpgradeTierInfo

        /// <summary>
        /// Returns true only when the service call succeeds and the deserialized body carries no
        /// ErrorCode. Being offline, a failed call, an error code or a caught exception all leave
        /// the result false.
        /// </summary>
        public async Task<bool> GetMaintainUpgradeTierInfo()
        {
            bool isSuccess = false;
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return isSuccess;
            }
            try
            {
                IsBusy = true;
                // Request
                MaintainUpgradeTierRequest tierRequest = new MaintainUpgradeTierRequest();
                tierRequest.Currency = UserCurrency;
                tierRequest.MemberId = User?.profile?.memberId;
                tierRequest.Token = User?.token;

                DalvirenResult resultData = await Service?.MaintainUpgradeTierInfo(tierRequest);
                if (resultData.IsSuccess)
                {
                    MaintainUpgradeTierResponse response = JsonConvert.DeserializeObject<MaintainUpgradeTierResponse>(resultData.ResponseMessage);
                    if (response?.ErrorCode == null)
                    {
                        // Marketing consent is awaited before the tier data is stored and the view
                        // is notified, so the view sees both once it is told of success.
                        await AppConfigHelper.Current?.GetMarketingConsent();
                        // When UpgradeTierInfo is null or empty, the server response is replaced
                        // with a fresh empty one, so its other fields, such as ProgrammeCode, are
                        // not kept.
                        maintainUpgradeTierResponse = (response?.UpgradeTierInfo?.Count > 0) ? ProcessTierData(response) : new MaintainUpgradeTierResponse();
                        isSuccess = true;
                        ViewInteraction?.DidReceiveSuccess();
                    }

                }
                return isSuccess;
            }
            catch (Exception exception)
            {
                CommonUtility.ReportLog(exception, nameof(GetMaintainUpgradeTierInfo));
            }
            finally
            {
                IsBusy = false;
            }
            return isSuccess;
        }
        #endregion


        #region ProcessData
        /// <summary>
        /// ProcessData
        /// </summary>
        /// <param name="tierData"></param>
        /// <returns></returns>
        public MaintainUpgradeTierResponse ProcessTierData(MaintainUpgradeTierResponse tierData)
        {

            // Rewrites each tier item in place and returns the same object. Amounts are converted
            // to double with the invariant culture and formatted with CommonUtility.USCulture.
            // Under a US-style culture, an amount of 1234.5 with "N" becomes "1,234.50", and 2500
            // points with "N0" become "2,500".
            for (int i = 0; i < tierData.UpgradeTierInfo.Count; i++)
            {
                string MaintainAmountString = Convert.ToDouble(tierData.UpgradeTierInfo[i].AmountPrefCurrency, CultureInfo.InvariantCulture).ToString("N", CommonUtility.USCulture) ?? "";
                string DefaultAmountString = Convert.ToDouble(tierData.UpgradeTierInfo[i].Amount, CultureInfo.InvariantCulture).ToString("N", CommonUtility.USCulture) ?? "";
                tierData.UpgradeTierInfo[i].DisplayPointstoPurchase = Convert.ToDouble(tierData.UpgradeTierInfo[i].PointsToPurchase, CultureInfo.InvariantCulture).ToString("N0", CommonUtility.USCulture) ?? "";
                // The current tier uses its own title template. The tier code has only its first
                // letter uppercased, so "gold" becomes "Gold".
                tierData.UpgradeTierInfo[i].DisplayTitle = tierData.UpgradeTierInfo[i].IsCurrentTier ? string.Format(Language.Maintain_Upgrade_Tier_List_item_Current_tier_title, UpperCaseFirstCharacter(tierData.UpgradeTierInfo[i].TierCode)) : string.Format(Language.Maintain_Upgrade_Tier_List_item_title, UpperCaseFirstCharacter(tierData.UpgradeTierInfo[i].TierCode));
                // DisplayAmount carries the user's currency code, while
                // DisplayDefaultCurrencyAmount below always labels the base Amount as SGD.
                tierData.UpgradeTierInfo[i].DisplayAmount = string.Format(UserCurrency + " {0}", MaintainAmountString);
                tierData.UpgradeTierInfo[i].DisplayDefaultCurrencyAmount = string.Format("SGD {0}", DefaultAmountString);
                tierData.UpgradeTierInfo[i].DisplayPoints = string.Format(Language.Maintain_Upgrade_Tier_List_item_points, tierData.UpgradeTierInfo[i].DisplayPointstoPurchase);
                // The preferred-currency amount is shown only when the user's currency, compared
                // in upper case, is not SGD, since otherwise it would duplicate the SGD line.
                tierData.UpgradeTierInfo[i].IsPreferredCurrencyVisible = UserCurrency.ToUpper() != "SGD" ? true : false;
                // At most the first three benefits are kept: five benefits give three, and two
                // give two.
                tierData.UpgradeTierInfo[i].DisplayBenefits = tierData.UpgradeTierInfo[i].TierBenefit.GetRange(0, Math.Min(3, tierData.UpgradeTierInfo[i].TierBenefit.Count));
            }

            return tierData;
        }

        /// <summary>
        /// UpperCaseFirstCharacter
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public string UpperCaseFirstCharacter(string value)
        {
            // An empty string throws here because value[0] does not exist. Only the first
            // character changes, so "PLATINUM" stays as it is.
            return value[0].ToString().ToUpper() + value.Substring(1, value.Length - 1);
        }

        #endregion

        #region ConfirmTapping
        /// <summary>
        /// ConfirmButtonTapped
        /// </summary>
        public void ConfirmButtonTapped()
        {
            // Call Marketing Consent API
            if (ILikeToJoinMailTnC)
                UpdateMemberPreferenceAsync();
        }

        #endregion

        #region BuyTier

        /// <summary>
        /// Returns the deserialized PurchasePointsResponse when the call succeeds. It returns null
        /// when offline, when the call fails or when an exception is logged.
        /// </summary>
        public async Task<PurchasePointsResponse> MaintainUpgradeTierAsync()
        {
            PurchasePointsResponse response = null;

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return response;
            }

            try
            {
                IsBusy = true;

                // The default card supplies PayerId and PaymentChannel only when
                // OtherPaymentOption is false. Otherwise both are sent as empty strings.
                var defaultCard = LstCreditCards?.Find(card => card.IsDefault);

                // A new order id is generated on every call and stored, because
                // DownloadReceiptAsync sends this same id.
                CurrentOrderId = GenerateOrderId();

                // Request
                var request = new PurchasePointsRequest
                {
                    PurchaserEmail = MemberEmail,
                    ReceiverEmail = string.Empty,
                    Amount = SelectedTier?.Amount ?? 0,
                    PurchaseType = "tier",
                    ProgrammeCode = maintainUpgradeTierResponse?.ProgrammeCode,
                    OrderId = CurrentOrderId,
                    PayerId = !OtherPaymentOption ? defaultCard?.OpgToken ?? string.Empty : string.Empty,
                    PaymentChannel = !OtherPaymentOption ? defaultCard?.CcType ?? string.Empty : string.Empty,
                    ReceiverFirstName = string.Empty,
                    ReceiverLastName = string.Empty,
                    PersonalisedMessage = string.Empty,
                    PurchaserAlternativeEmail = string.Empty
                };
                // With a User, PurchaserEmail is overwritten by the profile email and the member
                // id and token are added. Without one, MemberEmail is kept and no MemberId or
                // Token is sent.
                if (User != null)
                {
                    request.PurchaserEmail = User.profile?.email;
                    request.MemberId = User.profile?.memberId;
                    request.Token = User.token;
                }

                var resultData = await Service?.PurchasePointsAsync(request);
                if (resultData?.IsSuccess == true)
                {
                    response = JsonConvert.DeserializeObject<PurchasePointsResponse>(resultData.ResponseMessage);
                }

                return response;
            }
            catch (Exception exception)
            {
                CommonUtility.ReportLog(exception, nameof(MaintainUpgradeTierAsync));
            }
            finally
            {
                IsBusy = false;
            }
            return response;
        }
        #endregion

        #region DownloadReceiptAsync

        /// <summary>
        /// DownloadReceiptAsync
        /// </summary>
        /// <returns></returns>
        public async Task<Byte[]> DownloadReceiptAsync()
        {
            // Stays null unless a receipt is decoded, so callers get null when offline, when the
            // call fails or when an exception is logged.
            Byte[] receiptPdfResponse = null;

            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return receiptPdfResponse;
            }
            try
            {
                IsBusy = true;
                // Request
                var request = new PointPurchaseReciptRequest
                {
                    OrderId = CurrentOrderId,
                    ReceiverName = $"{User.profile?.firstName} {User.profile?.lastName}",
                    ReceiverEmail = User.profile?.email,
                    PurchasedPoints = SelectedTier?.PointsToPurchase.ToString() ?? string.Empty,
                    Amount = SelectedTier?.Amount.ToString() ?? string.Empty,
                    BonusPoints = SelectedTier?.Bonus.ToString() ?? string.Empty
                };
                // Purchaser name and email come from the same profile fields as the receiver, so
                // the receipt names the member on both sides.
                if (User != null)
                {
                    request.PurchaserName = $"{User.profile?.firstName} {User.profile?.lastName}";
                    request.PurchaserEmail = User.profile?.email;
                    request.MemberId = User.profile?.memberId;
                    request.Token = User.token;
                }

                var resultData = await Service?.DownloadReceiptPDFAsync(request);
                if (resultData?.IsSuccess == true)
                {
                    var response = JsonConvert.DeserializeObject<DownloadPdfResponse>(resultData.ResponseMessage);
                    // The PDF arrives base64-encoded in the JSON. A malformed string throws
                    // FormatException, which is logged, and the method then returns null.
                    receiptPdfResponse = Convert.FromBase64String(response.Base64ReceiptPDF);
                }

                return receiptPdfResponse;
            }
            catch (Exception exception)
            {
                CommonUtility.ReportLog(exception, nameof(DownloadReceiptAsync));
            }
            finally
            {
                IsBusy = false;
            }
            return receiptPdfResponse;
        }
        #endregion

        #region DisposeUserElements

        /// <summary>
        /// DisposeUserElements
        /// </summary>

        public void DisposeUserElements()
        {
            // Clears the cards, order id, selected tier and tier response, so a later flow starts
            // without them. Calling DownloadReceiptAsync after this sends a null OrderId.
            LstCreditCards = null;
            CurrentOrderId = null;
            SelectedTier = null;
            maintainUpgradeTierResponse = null;
        }
        #endregion

    }



}

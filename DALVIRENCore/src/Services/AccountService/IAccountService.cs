/*
 * Asynchronous account calls covering point purchases and receipts, transaction status, saved
 * cards, global property settings and terms. They also cover voucher search, details, reservation,
 * validation, linking and listing, plus tier maintain or upgrade info. Every call returns a
 * DalvirenResult. Most take a request object and a retry count defaulting to 0. Only
 * GetTransactionStatus, GetMemberCreditCards and GetGlobalPropertyConfigurations take a separate
 * token, and GetTermsNConditionAsync takes nothing.
 */
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using System.Threading.Tasks;

namespace DALVIREN.Core.Services.AccountService
{
    public interface IAccountService
    {
        Task<DalvirenResult> VerifyPointsPurchasedAsync(VerifyPointPurchaseRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetPointsPurchasedAsync(GetPointPurchaseRequest requestObject, int retry = 0);

        Task<DalvirenResult> PurchasePointsAsync(PurchasePointsRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetTransactionStatus(TransactionStatusInput transactionStatusInput, string token, int retry = 0);

        Task<DalvirenResult> GetMemberCreditCards(CreditCardInput creditCardInput, string token, int retry = 0);

        /// <summary>
        /// The receipt comes back inside a DalvirenResult, not as raw bytes.
        /// </summary>
        Task<DalvirenResult> DownloadReceiptPDFAsync(PointPurchaseReciptRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetGlobalPropertyConfigurations(PropertyConfigInput propertyConfigInput, string token, int retry = 0);

        Task<DalvirenResult> GetPurcahsePoitnsDetailsAysnc(PurchasePointDetailRequest request, int retry = 0);

        /// <summary>
        /// This is the only call here with no parameters at all, not even a retry count.
        /// </summary>
        Task<DalvirenResult> GetTermsNConditionAsync();

        Task<DalvirenResult> GetFeatureVouchersAynsc(BVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> SearchVoucherAsync(SearchVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetVoucherMetaDataAsync(VoucheMetaDataRequest requestObject, int retry = 0);

        Task<DalvirenResult> GetVoucherDetailsAsync(VoucherDetailRequest requestobject, int retry = 0);

        Task<DalvirenResult> ReservePurchaseVoucherAsync(ReserverVoucherRequest requestobject, int retry = 0);

        Task<DalvirenResult> DownloadVoucherReceiptAsync(BVDownloadReceiptRequest requestObject, int retry = 0);


        /// <summary>
        /// IBookingService declares these methods with the same parameter types and return type:
        /// the validate, link and list voucher calls, plus GetVoucherDetailsAsync,
        /// GetGlobalPropertyConfigurations and GetMemberCreditCards.
        /// </summary>
        Task<DalvirenResult> ValidateVouchersAynsc(ValidateVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> LinkVouchersAynsc(LinkVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> ListVouchersAynsc(ListRedeemableVoucherRequest requestObject, int retry = 0);

        Task<DalvirenResult> MaintainUpgradeTierInfo(MaintainUpgradeTierRequest requestObject, int retry = 0);
    }
}

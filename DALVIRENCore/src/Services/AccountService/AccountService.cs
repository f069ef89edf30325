/*
 * Sends the loyalty account requests for points purchases, member cards, transaction processing,
 * property settings, vouchers and tier upgrades as signed JSON posts, plus one unsigned GET for
 * the terms content. Each method writes its per-call fields straight onto the caller's request
 * object: the message id, for most the language, and for most the token on retry. When the task
 * completes, the caller's object therefore holds the values from the last attempt. Signing goes
 * through the JwtToken singleton and refreshing through AppConfigHelper.Current, and the refreshed
 * user token is read back from AppSingletonHelper.Current, so the retry path depends on all three
 * shared objects. The methods differ mainly in whether a null input is tolerated, whether a
 * language is stamped, and how a missing user token is detected.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.BaseService;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Configurations;
using Newtonsoft.Json;
using Xamarin.Essentials;
using DALVIREN.Services.NetworkManager;

namespace DALVIREN.Core.Services.AccountService
{
    /// <summary>
    /// Service for the loyalty account endpoints. Every POST call follows one pattern: stamp a
    /// fresh message id, serialize the request, sign that exact JSON into a JWT header, post it,
    /// and on an unauthorized result refresh the token and call itself again with retry
    /// incremented. NeedRetry decides when the recursion stops.
    /// </summary>
    public class AccountService : BaseService.BaseService, IAccountService
    {
        /// <summary>
        /// Endpoint suffixes appended to APIManager.ODXBASEURL. The same strings are also passed to
        /// the token refresh, so renaming one changes both the URL and the value the refresh call
        /// receives.
        /// </summary>
        public const string VERIFY_POINTS_PURCHASE = "verifypointspurchase";
        /// <summary>
        /// Each of these suffixes belongs to exactly one method. GET_POINTS_PURCHASE goes to
        /// GetPointsPurchasedAsync, PURCHASE_POINTS to PurchasePointsAsync, DOWNLOAD_RECEIPT_PDF to
        /// DownloadReceiptPDFAsync and GET_PURCHASE_POINT_DETAILS_LIST to
        /// GetPurcahsePoitnsDetailsAysnc.
        /// </summary>
        public const string GET_POINTS_PURCHASE = "getpointspurchase";
        public const string PURCHASE_POINTS = "purchasepoints";
        public const string DOWNLOAD_RECEIPT_PDF = "purchasedpointspdf";
        public const string GET_PURCHASE_POINT_DETAILS_LIST = "getpurchasepointdetails";

        /// <summary>
        /// Relative content path for the terms page. It is joined after the domain and an optional
        /// language segment in GetTermsNConditionAsync.
        /// </summary>
        public const string GET_JCR_NODE = "member/user-profile/jcr:content/content/dalviren-booking-page-user-panel-control.json";

        //Voucher
        public const string GET_FEATURED_VOUCHER = "getfeaturedvouchers";
        /// <summary>
        /// Each voucher suffix is used by exactly one voucher method in this class, both in its URL
        /// and in its refresh call.
        /// </summary>
        public const string SEARCH_VOUCHER = "searchvoucher";
        public const string GET_VOUCHER_META_DATA = "getvouchermetadata";
        public const string GET_VOUCHER_DETAIL = "getvoucherdetail";
        public const string RESERVE_PURCHASE_VOUCHER = "reservepurchasevoucher";
        public const string DOWNLOAD_RECEIPT_VOUCHER = "purchasedvoucherpdf";
        public const string VALIDATE_VOUCHER = "validatevoucher";
        public const string LINK_VOUCHER = "linkvoucher";
        public const string LIST_REDEEMABLE_VOUCHER = "listofredeemablevoucher";
        /// <summary>
        /// Grouped with the voucher endpoints, but used only by MaintainUpgradeTierInfo.
        /// </summary>
        public const string MAINTAIN_UPGRADE_TIER = "maintainupgradetierinfo";
        /// <summary>
        /// call verify Points purchasec API.
        /// </summary>
        /// <param name="requestObject"></param>
        /// <param name="retry"></param>
        /// <returns></returns>
        public async Task<DalvirenResult> VerifyPointsPurchasedAsync(VerifyPointPurchaseRequest requestObject, int retry = 0)
        {
            // A null request returns null without sending anything, so callers must handle a null
            // result as well as an unauthorized one.
            if (requestObject != null)
            {
                // The message id is set before serialization so that it is inside the signed JSON.
                // It is also passed separately to PostRequest, and each retry stamps a new one.
                requestObject.MessageId = CreateRandomString();
                // requestInput is both the posted body and the signed payload, so a property set
                // on requestObject after this line reaches neither of them.
                string requestInput = JsonConvert.SerializeObject(requestObject);
                // The JWT is built from the serialized body, so the body must not change after
                // signing. This overload takes no token argument.
                var JWTToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput);
                // A new dictionary is built on every attempt, so a retry carries only its own
                // freshly signed JWT and never the previous attempt's value.
                Dictionary<string, string> headers = new Dictionary<string, string>
                    {
                        { "JWT", JWTToken }
                    };

                // The JWT is passed twice, once inside the headers and once as the last argument,
                // and both values come from the same entry.
                var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + VERIFY_POINTS_PURCHASE, requestObject.MessageId, headers["JWT"]);
                // Only an unauthorized result enters the refresh path. A success or any other
                // failure is returned at once, unchanged.
                if (result.IsUnauthorized())
                {
                    // Recursion stops once NeedRetry returns false. The unauthorized result is
                    // then returned to the caller unchanged.
                    if (result.NeedRetry(retry))
                    {
                        // Every retrying method writes this same log text, so the log line alone
                        // does not show which endpoint was refreshed.
                        DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                        // retry counts the refresh attempts already made. For example, the first
                        // call passes 0; on a 401 NeedRetry(0) is asked, retry becomes 1, and if
                        // the nested call also gets a 401 it asks NeedRetry(1).
                        retry++;
                        // The refresh must finish before the retry so the new call signs with the
                        // updated token. If AppConfigHelper.Current is null, awaiting the
                        // null-conditional result throws rather than skipping the refresh.
                        await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, VERIFY_POINTS_PURCHASE);
                        // The same request object is reused. Its message id and signature are
                        // regenerated inside the retry call.
                        result = await VerifyPointsPurchasedAsync(requestObject, retry);
                    }
                }

                // This is either the first result or, after a retry, the deepest nested call's
                // result, because each level overwrites result with the value returned from the
                // level below.
                return result;
            }

            // Reached only for a null request, in which case no message id, signature or network
            // call is made.
            return null;
        }

        /// <summary>
        /// Follows the verify flow, but also stamps the language and signs with the caller's user
        /// token when the request carries one. After a refresh the request's Token is replaced, so
        /// later attempts sign with the refreshed user token.
        /// </summary>
        public async Task<DalvirenResult> GetPointsPurchasedAsync(GetPointPurchaseRequest requestObject, int retry = 0)
        {
            if (requestObject != null)
            {
                requestObject.MessageId = CreateRandomString();
                // The language is set before serialization so that it is covered by the JWT
                // signature.
                requestObject.Language = LanguageCode;
                string requestInput = JsonConvert.SerializeObject(requestObject);

                // One of the two branches below always overwrites this, so the empty initial value
                // is never sent.
                var JWTToken = string.Empty;
                // A null Token means signing without a user token. An empty string is not null and
                // still takes the token overload.
                if (requestObject.Token != null)
                    JWTToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);
                else
                    JWTToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput);

                Dictionary<string, string> headers = new Dictionary<string, string>
                {
                    { "JWT", JWTToken }
                };

                // The URL is the base URL joined directly to the suffix, with no separator added
                // here. For example, ODXBASEURL followed by getpointspurchase.
                var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + GET_POINTS_PURCHASE, requestObject.MessageId, headers["JWT"]);
                if (result.IsUnauthorized())
                {
                    if (result.NeedRetry(retry))
                    {
                        DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                        retry++;
                        await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_POINTS_PURCHASE);
                        // Replaced before the nested call so that it signs with the refreshed user
                        // token. If Current or User is null, Token becomes null and the nested
                        // call takes the no-token overload. The caller's object keeps this new
                        // token afterwards.
                        requestObject.Token = AppSingletonHelper.Current?.User?.token;
                        // The nested call stamps a new MessageId and Language and serializes
                        // again, so the retried body differs from the first in its message id and
                        // possibly in its token.
                        result = await GetPointsPurchasedAsync(requestObject, retry);
                    }
                }

                return result;
            }

            // Same null contract as VerifyPointsPurchasedAsync: a null request yields a null
            // result.
            return null;
        }

        /// <summary>
        /// Same steps as GetPointsPurchasedAsync against the purchasepoints endpoint, including the
        /// null-request shortcut, the null-only token test and the token replacement on retry.
        /// </summary>
        public async Task<DalvirenResult> PurchasePointsAsync(PurchasePointsRequest requestObject, int retry = 0)
        {
            if (requestObject != null)
            {
                requestObject.MessageId = CreateRandomString();
                requestObject.Language = LanguageCode;
                string requestInput = JsonConvert.SerializeObject(requestObject);

                var JWTToken = string.Empty;
                if (requestObject.Token != null)
                    JWTToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);
                else
                    JWTToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput);

                Dictionary<string, string> headers = new Dictionary<string, string>
                {
                    { "JWT", JWTToken }
                };

                // The message id passed separately is the one just stamped into the body, so for
                // each attempt the body and the separate argument carry the same id.
                var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + PURCHASE_POINTS, requestObject.MessageId, headers["JWT"]);
                if (result.IsUnauthorized())
                {
                    if (result.NeedRetry(retry))
                    {
                        DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                        retry++;
                        await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, PURCHASE_POINTS);
                        // As in GetPointsPurchasedAsync, the refreshed token is written back onto
                        // the caller's object before the method recurses.
                        requestObject.Token = AppSingletonHelper.Current?.User?.token;
                        result = await PurchasePointsAsync(requestObject, retry);
                    }
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Takes the user token as a separate argument rather than from the input object. It always
        /// signs with the token overload, even when token is null or empty.
        /// </summary>
        public async Task<DalvirenResult> GetMemberCreditCards(CreditCardInput creditCardInput, string token, int retry = 0)
        {
            // There is no null check here, so a null input throws immediately rather than
            // returning null.
            creditCardInput.MessageId = CreateRandomString();
            // The headers start empty and the JWT entry is added only after signing, because the
            // JWT depends on the serialized body that includes the new message id.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(creditCardInput);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, token);
            headers.Add("JWT", getJwtToken);
            // The endpoint name is a literal rather than a constant, and the same literal is
            // passed to the refresh below. Changing one without the other separates the URL from
            // the refresh argument.
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + "getmembercard", creditCardInput.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getmembercard");
                    // The retry passes the refreshed user token from AppSingletonHelper instead of
                    // the caller's token. Unlike the retry in GetTransactionStatus, this line does
                    // not null-guard Current or User.
                    result = await GetMemberCreditCards(creditCardInput, AppSingletonHelper.Current.User.token, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Posts to processtransaction using the caller's token for the first attempt. For each
        /// retry, the token passed down is the refreshed user token read from AppSingletonHelper,
        /// not the original argument.
        /// </summary>
        public async Task<DalvirenResult> GetTransactionStatus(TransactionStatusInput requestObject, string token, int retry = 0)
        {
            // There is no null check, so a null requestObject throws here before any request is
            // made.
            requestObject.MessageId = CreateRandomString();
            var getJwtToken = string.Empty;
            // The body is serialized once, and whichever overload the token check picks signs that
            // same string.
            var requestInput = JsonConvert.SerializeObject(requestObject);

            // A null token signs without a user token. An empty string still takes the token
            // overload, unlike GetGlobalPropertyConfigurations, which tests with IsNullOrEmpty.
            if (token != null)
                getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, token);
            else
                getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("JWT", getJwtToken);
            // The literal processtransaction here and the one passed to the refresh below must
            // stay identical for the URL and the refresh to refer to the same endpoint name.
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + "processtransaction", requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "processtransaction");
                    // After a refresh, a missing user yields a null token, so the retry falls back
                    // to signing without a user token.
                    result = await GetTransactionStatus(requestObject, AppSingletonHelper.Current?.User?.token, retry);
                }
            }

           return result;
        }

        /// <summary>
        /// Takes its token only from the request object and sends no language. The token is signed
        /// as-is, including when it is null.
        /// </summary>
        public async Task<DalvirenResult> DownloadReceiptPDFAsync(PointPurchaseReciptRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + DOWNLOAD_RECEIPT_PDF, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, DOWNLOAD_RECEIPT_PDF);
                    // Written back before recursion, so the nested call signs with the refreshed
                    // user token and the caller's object keeps it.
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await DownloadReceiptPDFAsync(requestObject, retry);
                }
            }

           return result;
        }

        /// <summary>
        /// Signs with the caller's token when it is non-empty and posts to getpropertyinfo. On
        /// retry the refreshed user token is passed in, and if that is null or empty the nested
        /// call signs without a user token.
        /// </summary>
        public async Task<DalvirenResult> GetGlobalPropertyConfigurations(PropertyConfigInput propertyConfigInput, string token, int retry = 0)
        {
            propertyConfigInput.MessageId = CreateRandomString();
            // The language is always sent as "en" here, regardless of LanguageCode.
            propertyConfigInput.Language = "en";

            // Serialized after Language is forced, so the fixed value is inside both the body and
            // the signature.
            string requestInput = JsonConvert.SerializeObject(propertyConfigInput);
            var getJwtToken = string.Empty;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The initial value is always replaced by one of the two branches below.
            var result = new DalvirenResult();
            // A null or empty token signs without a user token. Both branches post to the same
            // endpoint and differ only in how the JWT is built.
            if (string.IsNullOrEmpty(token))
            {
                getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput);
                headers.Add("JWT", getJwtToken);
                result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + "getpropertyinfo", propertyConfigInput.MessageId, headers["JWT"]);
            }
            else
            {
                getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, token);
                headers.Add("JWT", getJwtToken);
                result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + "getpropertyinfo", propertyConfigInput.MessageId, headers["JWT"]);
            }

            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    // The refresh is named with the literal getpropertyinfo, matching the URL
                    // literal used in both branches above.
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getpropertyinfo");
                    result = await GetGlobalPropertyConfigurations(propertyConfigInput, AppSingletonHelper.Current?.User?.token, retry);
                }
            }

           return result;
        }

        /// <summary>
        /// Reads the user token from the request and sends no language. The endpoint constant
        /// serves both the URL and the refresh argument.
        /// </summary>
        public async Task<DalvirenResult> GetPurcahsePoitnsDetailsAysnc(PurchasePointDetailRequest request, int retry = 0)
        {
            request.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(request);
            var getJwtToken = string.Empty;
            // Here an empty Token is treated like null, unlike the points purchase methods, which
            // test only for null.
            if (string.IsNullOrEmpty(request.Token))
            {
                getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput);
            }
            else
            {
                getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, request.Token);
            }

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + GET_PURCHASE_POINT_DETAILS_LIST, request.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_PURCHASE_POINT_DETAILS_LIST);
                    // After the refresh the Token is replaced, and a null or empty replacement
                    // sends the nested call down the token-free branch above.
                    request.Token = AppSingletonHelper.Current?.User?.token;
                    result = await GetPurcahsePoitnsDetailsAysnc(request, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// The URL is built from DalvirenConfig.BaseLiveDomain rather than APIManager.ODXBASEURL,
        /// so this call uses a different host setting from every other method in the class.
        /// </summary>
        public async Task<DalvirenResult> GetTermsNConditionAsync()
        {
            // The language test reads CopyWriteHelper's CurrentLanguage, but the segment inserted
            // into the URL is LanguageCode. The two values come from different places.
            string FullURL = string.Empty;

            // Only when the current language is exactly "ZH" (case-sensitive) is the language
            // segment left out of the URL. Example: for ZH the result is
            // "{domain}/member/user-profile/...json"; otherwise it is
            // "{domain}/{LanguageCode}/member/...json".
            if (CopyWriteHelper.Instance().CurrentLanguage != "ZH")
                FullURL = string.Format("{0}/{1}/{2}", DalvirenConfig.BaseLiveDomain, LanguageCode, GET_JCR_NODE);
            else
                FullURL = string.Format("{0}/{1}", DalvirenConfig.BaseLiveDomain, GET_JCR_NODE);

            // This is a plain GET with no JWT and no unauthorized retry.
            return await GetDataAsync(FullURL, string.Empty);
        }

        /// <summary>
        /// call Get Featured Voucher API.
        /// </summary>
        /// <param name="requestObject"></param>
        /// <param name="retry"></param>
        /// <returns></returns>
        public async Task<DalvirenResult> GetFeatureVouchersAynsc(BVoucherRequest requestObject, int retry = 0)
        {
            // Stamps the id and language, then signs with the request's Token through the token
            // overload. On a 401 the Token on the caller's object is replaced and the method
            // recurses with that same object.
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            // Token is passed as-is, even when it is null. The same holds for each voucher method
            // below.
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + GET_FEATURED_VOUCHER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_FEATURED_VOUCHER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await GetFeatureVouchersAynsc(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Same flow as GetFeatureVouchersAynsc against the searchvoucher endpoint, with the
        /// language inside the signed body.
        /// </summary>
        public async Task<DalvirenResult> SearchVoucherAsync(SearchVoucherRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + SEARCH_VOUCHER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, SEARCH_VOUCHER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await SearchVoucherAsync(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Posts to getvouchermetadata. On a 401 the refreshed user token replaces
        /// requestObject.Token before the method calls itself.
        /// </summary>
        public async Task<DalvirenResult> GetVoucherMetaDataAsync(VoucheMetaDataRequest requestObject, int retry = 0)
        {
            // No language is set here, unlike the neighbouring voucher calls.
            requestObject.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + GET_VOUCHER_META_DATA, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_VOUCHER_META_DATA);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await GetVoucherMetaDataAsync(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Stamps the language, then signs the detail request with requestObject.Token. A refresh
        /// replaces that token, and the method recurses with the same object.
        /// </summary>
        public async Task<DalvirenResult> GetVoucherDetailsAsync(VoucherDetailRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + GET_VOUCHER_DETAIL, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_VOUCHER_DETAIL);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await GetVoucherDetailsAsync(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Because the same object is resent on a 401, every field the caller set, other than
        /// MessageId, Language and Token, is posted again unchanged.
        /// </summary>
        public async Task<DalvirenResult> ReservePurchaseVoucherAsync(ReserverVoucherRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + RESERVE_PURCHASE_VOUCHER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    // The retried reservation carries a new message id, so the two attempts reach
                    // the server with different ids for one call of this method.
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, RESERVE_PURCHASE_VOUCHER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await ReservePurchaseVoucherAsync(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Sends no language, like DownloadReceiptPDFAsync. Only MessageId and, on retry, Token are
        /// changed on the caller's object.
        /// </summary>
        public async Task<DalvirenResult> DownloadVoucherReceiptAsync(BVDownloadReceiptRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + DOWNLOAD_RECEIPT_VOUCHER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, DOWNLOAD_RECEIPT_VOUCHER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await DownloadVoucherReceiptAsync(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Validate call with the language included. A 401 leads to a refresh, a token replacement
        /// and a resend of the same object.
        /// </summary>
        public async Task<DalvirenResult> ValidateVouchersAynsc(ValidateVoucherRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + VALIDATE_VOUCHER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, VALIDATE_VOUCHER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await ValidateVouchersAynsc(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Because requestObject is changed in place, a caller that reuses one LinkVoucherRequest
        /// keeps seeing the previous call's MessageId, Language and possibly Token until this
        /// method overwrites them.
        /// </summary>
        public async Task<DalvirenResult> LinkVouchersAynsc(LinkVoucherRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + LINK_VOUCHER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, LINK_VOUCHER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await LinkVouchersAynsc(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Each level of recursion awaits the refresh before resending, so retries run one after
        /// another, never in parallel, and NeedRetry alone decides how deep they go.
        /// </summary>
        public async Task<DalvirenResult> ListVouchersAynsc(ListRedeemableVoucherRequest requestObject, int retry = 0)
        {
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + LIST_REDEEMABLE_VOUCHER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, LIST_REDEEMABLE_VOUCHER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await ListVouchersAynsc(requestObject, retry);
                }
            }

            return result;
        }

        /// <summary>
        /// Posts the tier upgrade info with the request's own token. On a 401 the refreshed user
        /// token is copied onto the request and the request is resent.
        /// </summary>
        public async Task<DalvirenResult> MaintainUpgradeTierInfo(MaintainUpgradeTierRequest requestObject, int retry = 0)
        {
            // No language is set for this endpoint.
            requestObject.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();
            var requestInput = JsonConvert.SerializeObject(requestObject);
            var getJwtToken = DALVIREN.Core.Helpers.JwtToken.Instance().getJwtToken(requestInput, requestObject.Token);

            headers.Add("JWT", getJwtToken);
            var result = await PostRequest(headers, requestInput, APIManager.ODXBASEURL + MAINTAIN_UPGRADE_TIER, requestObject.MessageId, headers["JWT"]);
            if (result.IsUnauthorized())
            {
                if (result.NeedRetry(retry))
                {
                    DALVIRENLoger.Write("****************************** Got 401, refreshing Token now");
                    retry++;
                    await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, MAINTAIN_UPGRADE_TIER);
                    requestObject.Token = AppSingletonHelper.Current?.User?.token;
                    result = await MaintainUpgradeTierInfo(requestObject, retry);
                }
            }

            // This is the first result, or the nested call's result when a retry took place.
            return result;
        }
    }
}

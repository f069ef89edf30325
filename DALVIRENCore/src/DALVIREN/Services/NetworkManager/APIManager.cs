/*
 * Sends the app's requests to two gateways over one shared HttpClient and wraps request outcomes
 * in a DalvirenResult. The account calls (login, refresh, register, password, user-exists and
 * logout) serialise an input, encrypt it, and put it with xs_app into the query of CPRVBASEURL.
 * They then sign the encrypted text with a JWT and go through GetRequest with no 401 retry. The
 * other calls POST plain JSON through PostRequest to ODXBASEURL plus an endpoint name, with the
 * JWT in a header. On a 401 that NeedRetry allows, most of them refresh the token through
 * AppConfigHelper and call themselves again with the stored token and a higher retry count.
 * GetRequest and PostRequest rewrite the client's default headers, so each holds headerSemaphore
 * for the whole request, while voucher fetches and image downloads use their own short-lived
 * clients.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Core.Interface;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Services;
using DALVIREN.Core.Configurations;
using Newtonsoft.Json;
using System.Net;
using System.Diagnostics;
using System.Linq;
using JWT;
using System.Threading;
using DALVIREN.Core.Models.Inpute;

namespace DALVIREN.Services.NetworkManager
{
    /// <summary>
    /// Implements IRestService. Every public request method returns a DalvirenResult, except the
    /// voucher fetches, which return text, and DownloadImageAsync, which returns bytes.
    /// </summary>
    public class APIManager : IRestService
    {
        /// <summary>
        /// This is evaluated once, when the type is first initialised. Unlike ODXBASEURL and
        /// CPRVBASEURL, it does not follow later language changes.
        /// </summary>
        public static readonly string Liveurl = DalvirenConfig.Host("https://www.residences.example");


        /// <summary>
        /// Read on every access, so switching the app language between requests moves the next call
        /// to the other host. Cache it only if language changes must not redirect traffic.
        /// </summary>
        public static string ODXBASEURL
        {
            get
            {
                // Both branches end in the same path, so only the host handed to
                // DalvirenConfig.Host changes. For example, GETMEMBERDASHBOARD resolves under the
                // cn host while Chinese is set; after a language switch, the next call goes to the
                // other host with the same path.
                if(CopyWriteHelper.Instance().IsLangChinese)
                {
                    return DalvirenConfig.Host("https://api.cn-lodging.example") + "/lodging/odx/mobile/v1/";
                }
                else
                {
                    return DalvirenConfig.Host("https://api.lodging.example") + "/lodging/odx/mobile/v1/";
                }
            }
        }

        /// <summary>
        /// Follows the same per-access language rule as ODXBASEURL, but with the cprvgateway path.
        /// GetRequest compares request URLs against this property, so that comparison uses
        /// whichever host the language selects at the moment it runs.
        /// </summary>
        public static string CPRVBASEURL
        {
            get
            {
                if(CopyWriteHelper.Instance().IsLangChinese)
                {
                    return DalvirenConfig.Host("https://api.cn-lodging.example") + "/lodging/odx/cprvgateway/";
                }
                else
                {
                    return DalvirenConfig.Host("https://api.lodging.example") + "/lodging/odx/cprvgateway/";
                }
            }
        }
        /// <summary>
        /// The endpoint names below are appended to ODXBASEURL to form a POST URL. The retrying
        /// methods also pass the same name as the second argument to GetLatestRefreshTokenAsync.
        /// For example, ODXBASEURL + GETMEMBERDASHBOARD ends in
        /// "/lodging/odx/mobile/v1/getmemberdashboard".
        /// </summary>
        public const string GETAPPLAUNCHCONFIG = "getapplaunchconfig";
        public const string GETMARKETTINGCONSENT = "getmarketingconsent";
        public const string GETMEMBERDASHBOARD = "getmemberdashboard";
        /// <summary>
        /// AccountDetails posts to this name. The identifier and its value differ, so trace server
        /// logs by the value, not the constant name.
        /// </summary>
        public const string ACCOUNT_DETAILS = "updatememberprofile";
        public const string GET_PAST_RESERVATION = "getpastreservations"; 
        public const string GET_CANCELLED_RESERVATION = "getcancelledreservations";
        public const string GET_PROPERTY_INFO = "getpropertyinfo";
        public const string GET_PROPERTY_CARDS_DETAILS = "gethoteldetails";
        /// <summary>
        /// Has the same value as GetServices. GetServiceRequestInfo writes the literal string
        /// itself instead of using either constant, so renaming the endpoint means changing all
        /// three places.
        /// </summary>
        public const string GET_SERVICE_INFO = "getservicerequestinfo";
        public const string UPDATE_GUEST = "updateguest";
        public const string GET_RESERVATION_DETAILS_By_ID = "getreservationsdetailsbyresid";

        public const string GET_RESERVATION_DETAILS_By_Name = "getreservationsdetailsbyname";
        public const string Edit_Guest = "updatereservationguest";

        public const string GET_RESERVATIONS = "getmemberreservations";
        public const string UPDATE_MEMBER_PREFERENCE = "updatememberpreferences";
        public const string UPLOAD_MEMBER_PHOTO = "uploadmemberphoto";
        public const string VOUCHERS = "getmembervouchers";
        public const string GETACCOUNTACTIVITY = "getaccountactivity"; 
        public const string GETPREFERENCE = "getmemberpreferences";
        public const string DEACTIVATE_ACCOUNT = "deactivatememberaccount";
        /// <summary>
        /// Assigned once by the static constructor. Its DefaultRequestHeaders are shared mutable
        /// state: PostRequest and GetRequest clear and refill them on each call, and hold
        /// headerSemaphore while the request is in flight.
        /// </summary>
        public static readonly HttpClient HttpClient;
        /// <summary>
        /// The static constructor builds a single HttpClient for the whole process. Every request
        /// on it times out after 20 seconds, and the certificate callback accepts a server only
        /// when there are no SSL policy errors.
        /// </summary>
        static APIManager()
        {
            // One Random is created for the type, and createRandomString reads it for every
            // message id across all instances.
            random = new Random();
            var handler = new HttpClientHandler();
            handler.ServerCertificateCustomValidationCallback += (sender, cert, chain, sslPolicyErrors) =>
            {
                var serNumberString = cert.GetSerialNumberString();
                return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
            };
            // The handler carrying the certificate callback is passed in here, so every request on
            // the shared client goes through that check. GetVoucherRequest and DownloadImageAsync
            // build their clients without this handler.
            HttpClient = new HttpClient(handler);
            // DownloadImageAsync copies this 20-second value onto its own client.
            // GetVoucherRequest does not, so its client keeps HttpClient's default timeout.
            HttpClient.Timeout = TimeSpan.FromSeconds(20);
        }
        static Random random;
        /// <summary>
        /// The pair xs_app=dalviren_app_api is added to every CPRV query next to t, which carries
        /// the encrypted payload.
        /// </summary>
        internal const string XS_APP_QUERYVALUE = "dalviren_app_api";
        internal const string XS_APP_QUERYPARAM = "xs_app";
        internal const string TOKEN_QUERYPARAM = "t";
        /// <summary>
        /// Each ODX method stores its signed token under this key in the dictionary it passes to
        /// PostRequest, which turns every entry into a request header.
        /// </summary>
        internal const string JWT_TOKEN = "JWT";
        public const string GET_REGISTER_FORM = "getregistrationform";
        public const string SUBMIT_REGISTER_FORM = "submitregistrationform";
        public const string GET_RESERVATION_CHARGES = "getreservationcharges";
        public const string GET_CREDIT_CARDS = "getmembercard";
        public const string GET_PAYMENT_URL = "generatepaymenturl";
        public const string GET_TRANSACTION_STATUS = "processtransaction";
        public const string SAVE_CHECKIN_STATUS = "savecheckedinstatus";
        public const string ADD_MEMBER_CARD_URL = "generatetokenizationurl";
        public const string ADD_MEMBER_CARD = "addmembercard";
        public const string REMOVE_MEMBER_CARD = "removemembercard";
        public const string UPDATE_MEMBER_CARD = "updatemembercard";
        /// <summary>
        /// Same value as GET_SERVICE_INFO.
        /// </summary>
        public const string GetServices = "getservicerequestinfo";
        public const string GetDefectServices = "getdefectsinfo";
        public const string GetRequestStatusByRoom = "getrequeststatusbyroom";
        public const string SubmitServiceRequest = "registerrequest";
        public const string CheckOut_Url = "reservationcheckout";
        public const string RedeemMemberVoucher = "redeemmembervoucher";
        public const string EmailInvoices = "emailinvoices";
        public const string LogOutUrl = "loggingout";
        public const string MemberProfile = "getmemberprofile";
        public const string PropertyEvents = "getpropertyevents";
        public const string GetOffersDetails = "getofferdetails";
        /// <summary>
        /// RegisterDevice and Register_Device hold the same value. RegsiterDeviceForNotification
        /// builds its URL from Register_Device.
        /// </summary>
        public const string RegisterDevice = "registerdevice";
        public const string Create_Endpoint = "createendpoint";
        public const string Issue_MobileKey = "issuekey";
        public const string Revoke_MobileKey = "revokekey";
        public const string KeyStatus_MobileKey = "getkeystatus";
        public const string Register_Device = "registerdevice";
        public const string GET_INTEREST_PREFERENCES = "getlistofinterests";
        public const string Submit_Health_Declaration = "submithealthdeclaration";
        public const string GET_Health_Declaration_Questions = "gethealthdeclarationquestions";
        public const string Get_gogreen_estimation = "getgogreenestimation";
        public const string Save_go_green_flag = "savegogreenflag";
        public const string Manage_Reservation = "managereservation";
        public const string Cancel_Reservation = "cancelreservation";
        public const string Airport_Transfer = "transfers";
        /// <summary>
        /// Guards the static HttpClient's DefaultRequestHeaders. It is per instance, so it
        /// serialises calls only among users of the same APIManager.
        /// </summary>
        private SemaphoreSlim headerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// CPRV calls serialise the input, encrypt it, and then sign the encrypted string, not the
        /// plain JSON. The same encrypted string goes into the "t" query parameter, so the
        /// signature and the payload must come from one value.
        /// </summary>
        public async Task<DalvirenResult> DoLogin(string email, string password)
        {
            // Every CPRV method has this shape: build an input with an action name, serialise it,
            // encrypt it, put the result in t, sign it, and GET CPRVBASEURL. Only the action value
            // and the other fields differ; the URL is the same for all of them.
            var accInfo = new LoginInput()
            {
                action = "login",
                email = email,
                password = password,
            };
            
            var jsonString = JsonConvert.SerializeObject(accInfo);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            // QueryString turns this dictionary into "?xs_app=dalviren_app_api&t=" followed by the
            // encrypted text.
            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            // The third argument only names the caller. No user token is passed, because the user
            // is not signed in yet.
            var jwt = JwtToken.Instance().getJwtToken(jsonString, null, "DoLogin");
            // GetRequest always returns a result object, whether the call failed or not. There is
            // no refresh-and-retry here, so a 401 reaches the caller as an ordinary failure with
            // ErrorCode "Unauthorized".
            return await GetRequest(query, jwt, CPRVBASEURL);
        }

        public async Task<DalvirenResult> DoRefreshToken(string token, string refreshToken, string from = "unkown")
        {
            var accInfo = new RefreshTokenInputModel()
            {
                action = "refreshToken",
                token = token,
                refreshToken = refreshToken,
            };

            var jsonString = JsonConvert.SerializeObject(accInfo);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            var jwtToken = JwtToken.Instance().getJwtToken(jsonString, null, "DoRefreshToken");

            // Refresh is not retried on 401, since it is the call that the retry paths themselves
            // depend on.
            var result = await GetRequest(query, jwtToken, CPRVBASEURL);
            // Logs the gateway URL, a masked token and the status name, for example "Response
            // status: Unauthorized".
            CommonUtility.PrintTestLog(CPRVBASEURL,"JWT Token: ***", "Response status: " + result?.StatusCode);

            return result;
        }

        public async Task<DalvirenResult> RegisterNewUser(RegisterInput registerInput)
        {
            // The action is written onto the caller's RegisterInput, so the object still holds
            // "register" after the call returns.
            registerInput.action = "register";

            var jsonString = JsonConvert.SerializeObject(registerInput);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            // Signed with the single-argument form of getJwtToken, which passes neither a user
            // token nor a caller name.
            return await GetRequest(query, JwtToken.Instance().getJwtToken(jsonString), CPRVBASEURL);
        }

        public async Task<DalvirenResult> ChangePassword(ChangePassInput changePassInput)
        {
            // Writes "changePassword" into the caller's object, as RegisterNewUser does. Like the
            // other CPRV calls, the request is signed without a user token.
            changePassInput.action = "changePassword";

            var jsonString = JsonConvert.SerializeObject(changePassInput);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            var query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            return await GetRequest(query, JwtToken.Instance().getJwtToken(jsonString), CPRVBASEURL);
        }

        public async Task<DalvirenResult> DeactivateAccount(DeactivateAccount deactivateInput, string token)
        {
            // A fresh messageId is written onto the caller's object before serialising, so the id
            // is part of the signed body.
            deactivateInput.messageId = createRandomString();
            // This body is sent as plain JSON over POST and signed with the user token. It is not
            // encrypted like the CPRV calls.
            deactivateInput.action = DeleteAccountAction;
            var header = new Dictionary<string, string>();
            
            var jsonString = JsonConvert.SerializeObject(deactivateInput);

            // Unlike the CPRV calls, the token argument is passed to getJwtToken together with the
            // body.
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));

            // The JWT is passed twice: once inside the header dictionary that PostRequest
            // installs, and once on its own for the API logger. This call has no
            // refresh-and-retry, so a 401 result comes straight back to the caller.
            return await PostRequest(header, jsonString, ODXBASEURL + DEACTIVATE_ACCOUNT, deactivateInput.messageId, header[JWT_TOKEN]);
        }

        /// <summary>
        /// DeactivateAccount writes this value into the action field of its body.
        /// </summary>
        public const string DeleteAccountAction = "delete";

        /// <summary>
        /// Retry pattern shared by the ODX methods. On a 401, while NeedRetry allows it, the token
        /// is refreshed and the method calls itself with the refreshed token read from
        /// AppSingletonHelper, not the token that was passed in. The retry count stops the
        /// recursion.
        /// </summary>
        public async Task<DalvirenResult> AccountDetails(AccountDetailsIntput accountInput, string token, int retry = 0)
        {
            // A missing euResident is sent as "No" rather than null or empty.
            if(string.IsNullOrEmpty(accountInput.euResident))
            {
                accountInput.euResident = "No";
            }
            // A lone "|" is treated as an empty mobile number. It presumably comes from joining an
            // empty code and an empty number, so it is cleared before sending.
            if(accountInput.mobileNumber == "|")
            {
                accountInput.mobileNumber = "";
            }

            // Generated before serialising, so the id is inside the signed body. Each recursive
            // retry runs this line again and sends a new id.
            accountInput.messageId = createRandomString();
            var header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(accountInput);
            // The JWT signs the exact serialised body, so no input field may change between
            // SerializeObject and PostRequest.
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString,token));

            // The last two arguments feed only the API logger inside PostRequest. The request
            // carries the JWT through the header dictionary.
            var result = await PostRequest(header, jsonString, ODXBASEURL + ACCOUNT_DETAILS, accountInput.messageId, header[JWT_TOKEN]);
            // A retry needs all three: a result object, a 401 as IsUnauthorized reports it, and
            // NeedRetry agreeing for the current count.
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                DALVIRENLoger.Write("Got 401, refreshing Token now");
                // The count rises before the recursive call, which is what ends the chain. For
                // example, starting at 0, a 401 recurses with 1; if that call also gets a 401 and
                // NeedRetry(1) is false, its 401 result is returned unchanged.
                retry += 1;
                // Awaited before the recursive call, so the retry reads whatever token the refresh
                // stored in AppSingletonHelper. The endpoint name goes in as the second argument.
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, ACCOUNT_DETAILS);
                // The same input object is reused. The euResident and mobileNumber steps above run
                // again but change nothing, because the values are already "No" and "".
                result = await AccountDetails(accountInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetPropertyInfo(PropertyInput propertyInfoInput, string token, int retry = 0)
        {
            propertyInfoInput.messageId = createRandomString();
            // The property language is always sent as "en", whatever the app language is.
            propertyInfoInput.language = "en";
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(propertyInfoInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // Same 401 flow as AccountDetails, tagged with GET_PROPERTY_INFO. The retry forces the
            // language to "en" again on the same object.
            var result = await PostRequest(header, jsonString, ODXBASEURL + GET_PROPERTY_INFO, propertyInfoInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_PROPERTY_INFO);
                result = await GetPropertyInfo(propertyInfoInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetServiceRequestInfo(ServiceRequestInfo serviceRequestInfoInput, string token, int retry = 0)
        {
            serviceRequestInfoInput.messageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(serviceRequestInfoInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // The URL uses the literal endpoint name, which has the same value as GET_SERVICE_INFO
            // and GetServices.
            var result = await PostRequest(header, jsonString, ODXBASEURL + "getservicerequestinfo", serviceRequestInfoInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getservicerequestinfo");
                result = await GetServiceRequestInfo(serviceRequestInfoInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> UpdateGuest(UpdateGuestInpute updateGuestInput, string token, int retry = 0)
        {
            updateGuestInput.messageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(updateGuestInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // Follows the AccountDetails retry flow with no field normalisation. The caller's
            // object keeps the messageId of the last attempt sent.
            var result = await PostRequest(header, jsonString, ODXBASEURL + UPDATE_GUEST, updateGuestInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, UPDATE_GUEST);
                result = await UpdateGuest(updateGuestInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> UpdateMemberPreference(UpdateAccountPreferenceInput updatePrefrenceInput, string token, int retry = 0)
        {
            updatePrefrenceInput.messageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(updatePrefrenceInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // On a 401 this refreshes under the updatememberpreferences name, then sends the same
            // preference object again with the new token and a new messageId.
            var result = await PostRequest(header, jsonString, ODXBASEURL + UPDATE_MEMBER_PREFERENCE, updatePrefrenceInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, UPDATE_MEMBER_PREFERENCE);
                result = await UpdateMemberPreference(updatePrefrenceInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> UploadProfilePicture(UploadProfielmageInput uploadImageInput, string token, int retry = 0)
        {
            uploadImageInput.messageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The data-URI prefix is added to the input object itself before serialising, so the
            // caller's object is changed.
            var myprefix = "data:image/png;base64,";
            // This is built before the check. When base64Image is null, concatenating null adds
            // nothing, so inputvalue is just the prefix.
            var inputvalue = myprefix + uploadImageInput.base64Image;
            // For example, "abc" becomes "data:image/png;base64,abc". A value that already starts
            // with the prefix is left as it is, so the retry does not add it twice. A null value
            // becomes the bare prefix.
            if (uploadImageInput.base64Image == null || !uploadImageInput.base64Image.StartsWith(myprefix))
                uploadImageInput.base64Image = inputvalue;

            var jsonString = JsonConvert.SerializeObject(uploadImageInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + UPLOAD_MEMBER_PHOTO, uploadImageInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, UPLOAD_MEMBER_PHOTO);
                result = await UploadProfilePicture(uploadImageInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetVouchers(VoucherInput vouchersInput, string token, int retry = 0)
        {
            // No messageId is generated here. The caller's value is sent and logged, and the same
            // value is reused on retry.
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(vouchersInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + VOUCHERS, vouchersInput.messageId, header[JWT_TOKEN]);
            // The retry passes the same vouchersInput, so the second attempt carries exactly the
            // messageId the first one did.
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, VOUCHERS);
                result = await GetVouchers(vouchersInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }


        public async Task<DalvirenResult> ForgotPassword(string email)
        {
            // Only action and email are set on a new model. It is encrypted into t and signed
            // without a user token.
            var accInfo = new ForgotPassInputModel();
            accInfo.action = "forgotPassword";
            accInfo.email = email;

            var jsonString = JsonConvert.SerializeObject(accInfo);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            return await GetRequest(query, JwtToken.Instance().getJwtToken(jsonString), CPRVBASEURL);
        }

        public async Task<DalvirenResult> CheckUserEmailExist(string email)
        {
            // CheckUserEmailExist and CheckUserMobileNumberExist send the same action,
            // "checkUserExist", but build different model types. One body carries an email field
            // and the other a mobileNumber field.
            var accInfo = new UserEmailExistInputModel();
            accInfo.action = "checkUserExist";
            accInfo.email = email;

            var jsonString = JsonConvert.SerializeObject(accInfo);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            return await GetRequest(query, JwtToken.Instance().getJwtToken(jsonString), CPRVBASEURL);
        }

        public async Task<DalvirenResult> CheckUserMobileNumberExist(string mobileNumber)
        {
            var accInfo = new UserExistInputModel();
            accInfo.action = "checkUserExist";
            accInfo.mobileNumber = mobileNumber;

            var jsonString = JsonConvert.SerializeObject(accInfo);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            return await GetRequest(query, JwtToken.Instance().getJwtToken(jsonString), CPRVBASEURL);
        }

        /// <summary>
        /// These header names and values are protected, so types deriving from APIManager can read
        /// them.
        /// </summary>
        protected const string APP_KEY = "AppKey";

        protected const string APP_SECRET = "AppSecret";

        protected const string APP_CODE = "AppCode";
        protected const string APP_KEY_VALUE = "YOUR_APP_KEY";
        protected const string APP_SECRET_VALUE = "YOUR_APP_SECRET";
        protected const string APP_CODE_VALUE = "YOUR_APP_CODE";

        public async Task<DalvirenResult> GetAppLaunchConfig(AppConfigOutput appConfigOutput)
        {
            // A new AppConfigInput is built, so the caller's AppConfigOutput is only read, never
            // changed.
            var body = new AppConfigInput();
            body.messageId = createRandomString();
            body.appOS = appConfigOutput.appOS;
            body.language = appConfigOutput.Language;
            // The location is the device's current region, for example "SG". It is null if no
            // region is available.
            body.location = System.Globalization.RegionInfo.CurrentRegion?.TwoLetterISORegionName;

            // Logs the requested language and app terms version before the request, for example
            // "GetAppLaunchConfig en 2.1".
            DALVIRENLoger.WriteLine("GetAppLaunchConfig " + appConfigOutput.Language + " " + appConfigOutput.appTncVersion,false);

            // The values in this branch override the defaults that follow only when the input is
            // present. Landing and login screen versions are always sent as "1.0".
            if (appConfigOutput != null)
            {
                body.tncVersion = appConfigOutput.tncVersion;
                body.appTncVersion = appConfigOutput.appTncVersion;
                // appVersion gets no value in the else branch, so it is sent only when the input
                // provides it.
                body.appVersion = appConfigOutput.appVersion;
            }
            else
            {
                body.tncVersion = "1.0";
                body.appTncVersion = "1.0";
            }

            body.landingPageVersion = "1.0";
            body.loginScreenVersion = "1.0";
            // Serialised only after every field is set, because the JWT below signs this exact
            // string.
            var jsonString = JsonConvert.SerializeObject(body);
            var header = new Dictionary<string, string>();
            // No user token is given: the launch config is signed with only the body and the
            // caller name.
            var jwt = JwtToken.Instance().getJwtToken(jsonString, null, "GetAppLaunchConfig");
            header.Add(JWT_TOKEN, jwt);
            // This is the one URL whose body PostRequest copies into the synced log.
            return await PostRequest(header, jsonString, ODXBASEURL + GETAPPLAUNCHCONFIG, body.messageId, header[JWT_TOKEN]);
        }

        public async Task<DalvirenResult> GetMarketingConsent(MarketingConsentRequest marketingConsentRequest)
        {
            // MessageId is written onto the caller's request object before serialising.
            marketingConsentRequest.MessageId = createRandomString();

            DALVIRENLoger.WriteLine("GetMarketingConsent " + marketingConsentRequest.Language, false);

            var jsonString = JsonConvert.SerializeObject(marketingConsentRequest);
            var header = new Dictionary<string, string>();
            // Signed without a user token, and with no 401 retry, so any failure is returned
            // exactly as PostRequest produced it.
            var jwt = JwtToken.Instance().getJwtToken(jsonString, null, "GetMarketingConsent");
            header.Add(JWT_TOKEN, jwt);
            return await PostRequest(header, jsonString, ODXBASEURL + GETMARKETTINGCONSENT, marketingConsentRequest.MessageId, header[JWT_TOKEN]);
        }

        public async Task<DalvirenResult> GetMemberDashBoardInfo(string userToken, string memberId, string currency, string language, int retry = 0)
        {
            // A new input is built from the arguments each time. The recursive retry therefore
            // rebuilds it with a fresh messageId and the newly chosen language.
            var dashboardInput = new MemeberDashboardInput();
            dashboardInput.memberId = memberId;
            dashboardInput.messageId = createRandomString();
            dashboardInput.currency = currency;
            dashboardInput.language = language;

            var jsonString = JsonConvert.SerializeObject(dashboardInput);
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, userToken));
            var result = await PostRequest(header, jsonString, ODXBASEURL + GETMEMBERDASHBOARD, dashboardInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GETMEMBERDASHBOARD);
                // The retry uses the app's current language rather than the language argument, so
                // a language change during the refresh is picked up.
                result = await GetMemberDashBoardInfo(AppSingletonHelper.Current.User?.token, memberId, currency, CopyWriteHelper.Instance().CurrentLanguage, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetAccountActivityData(string userToken, string memberId, string startPage = "1", string endPage = "10", string filter = "both", int retry = 0)
        {
            // The paging bounds are strings and are sent as given. With the defaults, the body
            // asks for startPage "1" to endPage "10" with filter "both".
            var activityInput = new AccountActivityInput();
            activityInput.memberId = memberId;
            activityInput.messageId = createRandomString();
            activityInput.filter = filter;
            activityInput.startPage = startPage;
            activityInput.endPage = endPage;
            // The app language is lower-cased. "ZH" is used only when no language is available,
            // and that fallback stays upper-case.
            activityInput.language = CopyWriteHelper.Instance()?.CurrentLanguage?.ToLower() ?? "ZH";

            // For the language line above: "EN" becomes "en". A null helper or a null language
            // gives "ZH".
            var jsonString = JsonConvert.SerializeObject(activityInput);
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, userToken));
            var result = await PostRequest(header, jsonString, ODXBASEURL + GETACCOUNTACTIVITY, activityInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GETACCOUNTACTIVITY);
                // The retry keeps the paging and filter arguments. The language is not passed; it
                // is worked out again inside the new call.
                result = await GetAccountActivityData(AppSingletonHelper.Current.User.token, memberId, startPage, endPage, filter, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetAccountPreferenceData(string userToken, string memberId, int retry = 0)
        {
            // Reuses MemeberDashboardInput but sets only memberId and messageId. Currency and
            // language go out as whatever the model holds when left unset.
            var preferenceInput = new MemeberDashboardInput();
            preferenceInput.memberId = memberId;
            preferenceInput.messageId = createRandomString();

            var jsonString = JsonConvert.SerializeObject(preferenceInput);
            Dictionary<string, string> header = new Dictionary<string, string>();
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, userToken));
            var result = await PostRequest(header, jsonString, ODXBASEURL + GETPREFERENCE, preferenceInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GETPREFERENCE);
                result = await GetAccountPreferenceData(AppSingletonHelper.Current.User.token, memberId, retry);
            }
            return result;
        }

        /// <summary>
        /// Sends one JSON POST through the shared static client. The call holds headerSemaphore
        /// from before the headers are rewritten until the finally block, because
        /// DefaultRequestHeaders belong to the client, not to the request. Without the lock, two
        /// calls on this instance could send each other's JWT. The result is never null: transport
        /// failures return a result with IsSuccess false instead of throwing.
        /// </summary>
        async Task<DalvirenResult> PostRequest(Dictionary<string, string> HeaderHash, string json, string baseUrl,string msgId,string jwt)
        {
            // Stays null until a response arrives. The catch blocks use this to decide whether to
            // build a fresh failure result or amend the one already built.
            DalvirenResult result = null;
            try
            {
                // The wait is taken inside the try so that the finally always releases it. Any
                // code added before this line must not throw, or Release would run without a
                // matching wait.
                await headerSemaphore.WaitAsync();
                var headers = HttpClient.DefaultRequestHeaders;
                // Clearing first drops the "jwt" header and any Authorization header left by an
                // earlier GetRequest or PostRequest, so only this call's HeaderHash goes out.
                headers.Clear();

                // Every entry of HeaderHash becomes a client-wide default header for the length of
                // this call, including the JWT and any client_id or client_secret values.
                foreach (var kvpair in HeaderHash)
                {
                    // Removing the key before adding it lets a caller's key replace a header of
                    // the same name instead of adding a second value.
                    if(headers.Contains(kvpair.Key)) headers.Remove(kvpair.Key);
                    headers.Add(kvpair.Key,kvpair.Value);
                }

                // The AppCode Authorization header is added only when the Chinese host is
                // selected, which matches the ODXBASEURL and CPRVBASEURL choice.
                if (IsChinaLanguage())
                {
                    headers.Add("Authorization", "AppCode YOUR_APP_CODE");
                }
                var formContent = new FormUrlEncodedContent(HeaderHash);
                // The JSON body goes out as UTF-8 application/json. Nothing is encrypted on this
                // path.
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                // Started before the headers are logged, so the measured time includes logging as
                // well as the POST.
                var stopWatch = Stopwatch.StartNew();
                // LogHeaders has to run after the headers are set, so the log shows what this
                // request really carries.
                string dataHeaderJWT = LogHeaders(baseUrl);
                // The request body is written to the synced log only for the launch-config call.
                // Other bodies stay out of that log.
                if (baseUrl == ODXBASEURL + GETAPPLAUNCHCONFIG)
                {
                    LogJWT(dataHeaderJWT, json);
                }
                
                // If the 20-second client timeout expires here, the await throws
                // TaskCanceledException and control moves to the first catch while result is still
                // null.
                var response = await HttpClient.PostAsync(baseUrl, content);
                // Elapsed time is logged in whole seconds, using integer division of milliseconds.
                // For example, 1999 ms is logged as 1 and 20000 ms as 20.
                var apiLogger = new DalvirenApiLogger(Convert.ToInt32(stopWatch.ElapsedMilliseconds /1000), response, baseUrl, msgId, jwt);
                // Logged before the body is read, so the API logger receives the response object
                // but not the text read below.
                apiLogger.LogApi();
                stopWatch.Stop();
                result = new DalvirenResult();
                result.url = baseUrl;
                // RequestTimeout is used only as a fallback if no response object exists. Real
                // timeouts end up in the TaskCanceledException branch.
                result.StatusCode = response?.StatusCode ?? HttpStatusCode.RequestTimeout;
                if (response != null && response.IsSuccessStatusCode)
                {
                    // Success text goes to ResponseMessage and failure text to ErrorMessage, so
                    // callers read a different property depending on IsSuccess.
                    var responseString = await response.Content.ReadAsStringAsync();
                    result.ResponseMessage = responseString;
                    result.IsSuccess = true;
                }
                else if (response != null)
                {
                    // The body of a non-success response is still read, so callers can inspect the
                    // gateway's error text. ErrorCode holds the status name, for example
                    // "Unauthorized", not the number.
                    var responseString = await response.Content.ReadAsStringAsync();
                    result.ErrorMessage = responseString;
                    result.ErrorCode = response.StatusCode.ToString();
                   
                }
                
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {
                // TaskCanceledException is how HttpClient reports the 20-second timeout. ErrorCode
                // "999" is set on this path only, so callers can tell a timeout or cancellation
                // apart from other exceptions.
                var functionName = CommonUtility.GetFunctionName(baseUrl);
                CommonUtility.ReportLog(ex,functionName + " PostRequest");
                // If the exception came after the response arrived, for example while reading the
                // body, the real status code is kept. Otherwise StatusCode is set to
                // InternalServerError, not RequestTimeout.
                if (result == null )
                {
                    result = new DalvirenResult();
                    result.StatusCode = HttpStatusCode.InternalServerError;
                    result.url = baseUrl;
                }
                
                result.IsSuccess = false;
                result.ErrorCode = "999";
            }
            catch (Exception e)
            {
                // Other failures land here, such as an HttpRequestException from a failed
                // connection. IsSuccess is forced false, and a fresh result gets no ErrorCode.
                var functionName = CommonUtility.GetFunctionName(baseUrl);
                CommonUtility.ReportLog(e, functionName + " PostRequest");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.StatusCode = HttpStatusCode.InternalServerError;
                    result.url = baseUrl;
                }
                result.IsSuccess = false;
            }
            finally
            {
                // Release sits inside its own try, so a logging failure can never leave the
                // semaphore held, which would stall every later request.
                try
                {
                    // Only header names are printed; every value is masked.
                    foreach (var pair in HttpClient.DefaultRequestHeaders)
                    {
                        Console.WriteLine("***** Headers \n Key: " + pair.Key + " Value: ***");
                    }
                    headerSemaphore.Release();
                }
                catch(Exception e)
                {
                    CommonUtility.ReportLog(e, "PostRequest");
                }
            }
            return result;
        }

        /// <summary>
        /// Sends a GET request with the JWT header and the query appended to the URL
        /// </summary>
        /// <param name="query"></param>
        /// <param name="jwt"></param>
        /// <param name="url"></param>
        /// <returns>DalvirenResult with the response status code and message</returns>
        async Task<DalvirenResult> GetRequest(Dictionary<string, string> query, string jwt, string url)
        {
            DalvirenResult result = null;
            try
            {
                // Lower-case name for the token on CPRV GETs, while PostRequest uses "JWT" from
                // JWT_TOKEN. Both clear the headers first, so neither spelling is left over for
                // the other.
                var jwtHeaderKey = "jwt";

                await headerSemaphore.WaitAsync();
                // Shares headerSemaphore and the clear-then-set order with PostRequest for the
                // same reason: the headers belong to the static client.
                HttpClient.DefaultRequestHeaders.Clear();

                if (HttpClient.DefaultRequestHeaders.Contains(jwtHeaderKey)) HttpClient.DefaultRequestHeaders.Remove(jwtHeaderKey);

                HttpClient.DefaultRequestHeaders.Add(jwtHeaderKey, jwt);
                var headers = HttpClient.DefaultRequestHeaders;

                if (IsChinaLanguage())
                {
                    headers.Add("Authorization", "AppCode YOUR_APP_CODE");
                }
                // The query is appended without escaping, so the encrypted token must already be
                // URL-safe as it is produced.
                url = url + QueryString(query);
                // Split at the first '?', so the logged URL is the base without the encrypted
                // token. For example, ".../cprvgateway/?xs_app=...&t=..." is logged as
                // ".../cprvgateway/".
                string dataHeaderJWT = LogHeaders(url.Split('?')[0]);
                // CPRV calls are logged without the query, so the encrypted token stays masked.
                if(url.Contains(CPRVBASEURL))
                {
                    LogJWT(dataHeaderJWT, "***");
                }
                // Timeouts behave as in PostRequest: the shared client's 20 seconds end in
                // TaskCanceledException.
                var response = await HttpClient.GetAsync(url);
                result = new DalvirenResult();
                result.StatusCode = response.StatusCode;
                // By this point url includes the query string, so result.url carries the encrypted
                // token, unlike the log line.
                result.url = url;
                if (response.IsSuccessStatusCode)
                {
                    result.ResponseMessage = await response.Content.ReadAsStringAsync();
                    result.IsSuccess = true;
                }
                else
                {
                    // Only failed GET responses go to the API logger. The duration is passed as 0
                    // because this method does not time the call.
                    var apilogger = new DalvirenApiLogger(0, response, url, "", jwt);
                    apilogger.LogApi();
                    result.ErrorMessage = await response.Content.ReadAsStringAsync();
                    result.ErrorCode = response.StatusCode.ToString();
                    // The signing JWT is kept on failed results, so the caller can see which token
                    // was rejected.
                    result.Jwt = jwt;
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {
                // Tagged with the function name taken from the URL, then marked with ErrorCode
                // "999", as PostRequest does for timeouts. IsSuccess is set here only when a fresh
                // result is built.
                var functionName = CommonUtility.GetFunctionName(url);
                CommonUtility.ReportLog(ex, functionName + " GetRequest");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.url = url;
                    result.Jwt = jwt;
                    result.StatusCode = HttpStatusCode.InternalServerError;
                    result.IsSuccess = false;
                }
                result.ErrorCode = "999";
            }
            catch (Exception e)
            {
                // Unlike the timeout branch, this report uses the fixed tag "GetRequest" with no
                // function name.
                CommonUtility.ReportLog(e, "GetRequest");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.url = url;
                    result.Jwt = jwt;
                    result.StatusCode = HttpStatusCode.InternalServerError;
                }
                result.IsSuccess = false;
            }
            finally
            {
                try
                {
                    foreach (var pair in HttpClient.DefaultRequestHeaders)
                    {
                        Console.WriteLine("***** Headers \n Key: " + pair.Key + " Value: ***");
                    }
                    headerSemaphore.Release();
                }
                catch(Exception e)
                {
                    CommonUtility.ReportLog(e, "GetRequest");
                }
            }
            return result;
        }

        /// <summary>
        /// Uses its own short-lived HttpClient, so none of the shared default headers (JWT,
        /// AppCode) are sent to the voucher URL. It does not take headerSemaphore. On any failure
        /// it returns an empty string, and the DalvirenResult built in the catch blocks is
        /// discarded.
        /// </summary>
        async Task<string> GetVoucherRequest(string url)
        {
            DalvirenResult result = null;
            try
            {
                 // Creates a new client for each call, disposed by the using block after the body
                 // has been read. It has neither the certificate-callback handler nor the
                 // 20-second timeout of the shared client.
                 using(var vocuherHttpClient = new HttpClient())
                 {
                     // GetStringAsync throws HttpRequestException on a non-success status. A 404
                     // therefore goes to the general catch, and the caller receives an empty
                     // string.
                     return await vocuherHttpClient.GetStringAsync(url);
                 }
            }
            catch (TaskCanceledException ex)
            {
                // Reported under the function name followed by " GetRequest", the same wording
                // that GetRequest's timeout branch uses.
                var functionName = CommonUtility.GetFunctionName(url);
                CommonUtility.ReportLog(ex, functionName + " GetRequest");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.StatusCode = HttpStatusCode.InternalServerError;
                    result.IsSuccess = false;
                }
                result.ErrorCode = "999";
            }
            catch (Exception e)
            {
                CommonUtility.ReportLog(e, "GetRequest");
                if (result == null)
                {
                    result = new DalvirenResult();
                    result.StatusCode = HttpStatusCode.InternalServerError;
                    result.IsSuccess = false;
                }
                result.IsSuccess = false;
            }
            return string.Empty;
        }

        /// <summary>
        /// Converting Dictionary into Query-String
        /// </summary>
        /// <param name="dict"></param>
        /// <returns>Query string, which can be concatenated with URL</returns>
        public static string QueryString(IDictionary<string, string> dict)
        {
            // A null dictionary gives an empty string, so the URL is used as it is. An empty
            // dictionary still gives a lone "?".
            if (dict != null)
            {
                var list = new List<string>();
                foreach (var item in dict)
                {
                    // Keys and values are joined raw with '=', and pairs with '&'. For example,
                    // {xs_app: dalviren_app_api, t: Ab12} becomes
                    // "?xs_app=dalviren_app_api&t=Ab12".
                    list.Add(item.Key + "=" + item.Value);
                }
                return "?" + string.Join("&", list);
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds a 16-character message id from 62 letters and digits using the shared static
        /// Random. Ids are not checked for uniqueness. Each retry gets a new one because the
        /// calling methods assign it before serialising.
        /// </summary>
        private string createRandomString()
        {
            // There are 62 characters and 16 positions. Enumerable.Repeat supplies the same string
            // 16 times, and each copy contributes the character at random.Next(62), an index from
            // 0 to 61. That gives 62^16 possible ids.
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            return new string(Enumerable.Repeat(chars, 16)
                                         .Select(s => s[random.Next(s.Length)]).ToArray());

        }

        /// <summary>
        /// Returns null both for a non-success status and for any exception, so callers cannot tell
        /// the two apart. It uses its own client, so none of the shared default headers are sent.
        /// </summary>
        public async Task<byte[]> DownloadImageAsync(string imageUrl)
        {
            try
            {
                // Send a GET request to the image URL
                using var imageHttpClient = new HttpClient { Timeout = HttpClient.Timeout };
                using HttpResponseMessage httpResponse = await imageHttpClient.GetAsync(imageUrl);
                // A non-success status returns null without reading the body. The response and the
                // client are disposed when the method scope ends.
                if (httpResponse.IsSuccessStatusCode)
                {
                    return await httpResponse.Content.ReadAsByteArrayAsync();
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Protected, so derived types can test the same language flag that selects the cn host in
        /// ODXBASEURL and CPRVBASEURL.
        /// </summary>
        protected bool IsChinaLanguage()
        {
            var isChineseLang = false;

            if(CopyWriteHelper.Instance().IsLangChinese)
            {
                isChineseLang = true;
            }
            return isChineseLang;
        }

        public async Task<DalvirenResult> GetReservationDetailsByResID(ReservationDetailsInput reservationDetailsInput, string token, int retry = 0)
        {
            reservationDetailsInput.messageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(reservationDetailsInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // The POST and the 401 retry follow AccountDetails, with no field normalisation. The
            // caller's input keeps the messageId of the last attempt.
            var result = await PostRequest(header, jsonString, ODXBASEURL + GET_RESERVATION_DETAILS_By_ID, reservationDetailsInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_RESERVATION_DETAILS_By_ID);
                result = await GetReservationDetailsByResID(reservationDetailsInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetReservationDetailsByName(ReservationByNameInput detailInput, string token, int retry = 0)
        {
            // MessageId is capitalised on this model. The value written here is also the id passed
            // to PostRequest for logging.
            detailInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(detailInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + GET_RESERVATION_DETAILS_By_Name, detailInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_RESERVATION_DETAILS_By_Name);
                result = await GetReservationDetailsByName(detailInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> EditGuest(EditGuestInput editGuestInput, string token, int retry = 0)
        {
            editGuestInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(editGuestInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // Posts to updatereservationguest, a different endpoint from the updateguest name that
            // UpdateGuest uses.
            var result = await PostRequest(header, jsonString, ODXBASEURL + Edit_Guest, editGuestInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Edit_Guest);
                result = await EditGuest(editGuestInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        /// <summary>
        /// The signed header built here is not sent. The voucher URL from the input is fetched
        /// without it.
        /// </summary>
        public async Task<string> GetVoucherInfo(VoucherInfoInput vouchersInput, string token)
        {
            // The messageId is still written onto the caller's input, even though only
            // vouchersInput.url drives the request.
            vouchersInput.messageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(vouchersInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
           return await GetVoucherRequest(vouchersInput.url);
        }

        public async Task<string> GetVoucherParticipateList(string url)
        {
            // Fetches the given URL with no JWT or AppCode header. An empty string means the fetch
            // failed or the server returned an empty body.
            return await GetVoucherRequest(url);
        }

        public async Task<DalvirenResult> RedeemVoucher(VoucherInput vouchersInput, string token, int retry = 0)
        {
            // Unlike GetVouchers, which sends the caller's messageId, this overwrites it with a
            // fresh id on the same VoucherInput type.
            vouchersInput.messageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(vouchersInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + RedeemMemberVoucher, vouchersInput.messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, RedeemMemberVoucher);
                result = await RedeemVoucher(vouchersInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> EmailInvoice(EmailInvioceInput emailInvioce, string token, int retry = 0)
        {
            emailInvioce.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(emailInvioce);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + EmailInvoices, emailInvioce.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, EmailInvoices);
                result = await EmailInvoice(emailInvioce, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        /// <summary>
        /// Logout goes through the encrypted CPRV GET and has no 401 retry. The token and retry
        /// parameters are not used.
        /// </summary>
        public async Task<DalvirenResult> DoLogout(LogoutInput logoutInput, string token, int retry = 0)
        {
            // The action is set on the caller's LogoutInput, and the whole object, with any other
            // fields it holds, is encrypted into t.
            logoutInput.action = "logout";

            var jsonString = JsonConvert.SerializeObject(logoutInput);
            jsonString = SecurityManager.Instance().EncryptData(jsonString);

            Dictionary<string, string> query = new Dictionary<string, string>();
            query.Add(XS_APP_QUERYPARAM, XS_APP_QUERYVALUE);
            query.Add(TOKEN_QUERYPARAM, jsonString);

            return await GetRequest(query, JwtToken.Instance().getJwtToken(jsonString), CPRVBASEURL);
        }

        public async Task<DalvirenResult> GetMemberProfile(MemberIdInput memberIdInput, string token, int retry = 0)
        {
            memberIdInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(memberIdInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));

            var result = await PostRequest(header, jsonString, ODXBASEURL + MemberProfile, memberIdInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, MemberProfile);
                result = await GetMemberProfile(memberIdInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetPropertyEvents(EventsInput eventsInput, string token, int retry = 0)
        {
            eventsInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(eventsInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));

            var result = await PostRequest(header, jsonString, ODXBASEURL + PropertyEvents, eventsInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, PropertyEvents);
                result = await GetPropertyEvents(eventsInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetOffers(OfferInput offerInput, string token, int retry = 0)
        {
            offerInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(offerInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));

            var result = await PostRequest(header, jsonString, ODXBASEURL + GetOffersDetails, offerInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GetOffersDetails);
                result = await GetOffers(offerInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> RegsiterDeviceForNotification(RegisterDeviceInput registerDeviceInput, string token, int retry = 0)
        {
            registerDeviceInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(registerDeviceInput);
            // Headers go in this order: JWT, client_id, client_secret. PostRequest clears the
            // shared headers at the start of every call, so an earlier call's values are gone
            // before these are added.
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // This endpoint also needs client_id and client_secret headers. PostRequest sends them
            // alongside the JWT.
            header.Add("client_id", "YOUR_CLIENT_ID");
            header.Add("client_secret", "YOUR_CLIENT_SECRET");
            // On a 401, the recursive call rebuilds the whole header dictionary, so client_id and
            // client_secret are sent again with the new JWT.
            var result = await PostRequest(header, jsonString, ODXBASEURL + Register_Device, registerDeviceInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Register_Device);
                result = await RegsiterDeviceForNotification(registerDeviceInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> CreateEndPoint(GetEndPointInput endPointInput, string token, int retry = 0)
        {
            endPointInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(endPointInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + Create_Endpoint, endPointInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Create_Endpoint);
                result = await CreateEndPoint(endPointInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> IssueMobileKey(IssueMobileKeyInput mobileKeyInput, string token, int retry = 0)
        {
            mobileKeyInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(mobileKeyInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // Issuing, revoking and checking mobile keys all share the AccountDetails retry flow,
            // each tagged with its own endpoint name.
            var result = await PostRequest(header, jsonString, ODXBASEURL + Issue_MobileKey, mobileKeyInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Issue_MobileKey);
                result = await IssueMobileKey(mobileKeyInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> RevokeMobileKey(RevokeKeyInput revokeKeyInput, string token, int retry = 0)
        {
            revokeKeyInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(revokeKeyInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + Revoke_MobileKey, revokeKeyInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Revoke_MobileKey);
                result = await RevokeMobileKey(revokeKeyInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetKeyStatus(KeyStatusInput keyStatusInput, string token, int retry = 0)
        {
            keyStatusInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(keyStatusInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + KeyStatus_MobileKey, keyStatusInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, KeyStatus_MobileKey);
                result = await GetKeyStatus(keyStatusInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetInterestPreferenceList(string userToken, string memberId, string language, int retry = 0)
        {
            // There is no model object here, so the id lives in a local. The same local goes into
            // the body and to PostRequest for logging.
            var messageId = createRandomString();
            // The body is built as a dictionary, so its JSON keys are exactly these three names.
            var values = new Dictionary<string, string>
            {
               {"memberId", memberId },
               {"messageId", messageId },
               {"language", language }
            };

            var jsonString = JsonConvert.SerializeObject(values);
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jwt = JwtToken.Instance().getJwtToken(jsonString, userToken);
            header.Add(JWT_TOKEN, jwt);
            var result = await PostRequest(header, jsonString, ODXBASEURL + GET_INTEREST_PREFERENCES, messageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_INTEREST_PREFERENCES);
                // As in the dashboard retry, the language argument is replaced by the app's
                // current language, and the new call makes a new messageId.
                result = await GetInterestPreferenceList(AppSingletonHelper.Current.User.token, memberId, CopyWriteHelper.Instance().CurrentLanguage, retry);
            }
            return result;
        }


        public async Task<DalvirenResult> GetHealthDeclationQuestions(GetHealthDeclationQuestionsInput getHealthDeclationQuestionsInput, string token, int retry = 0)
        {
            getHealthDeclationQuestionsInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(getHealthDeclationQuestionsInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + GET_Health_Declaration_Questions, getHealthDeclationQuestionsInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_Health_Declaration_Questions);
                result = await GetHealthDeclationQuestions(getHealthDeclationQuestionsInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> SubmitHealthDeclation(HealthFormInput healthFormInput, string token, int retry = 0)
        {
            healthFormInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(healthFormInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // Posts the caller's form object as it is, apart from the new MessageId, and retries
            // on a 401 like the other ODX calls.
            var result = await PostRequest(header, jsonString, ODXBASEURL + Submit_Health_Declaration, healthFormInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Submit_Health_Declaration);
                result = await SubmitHealthDeclation(healthFormInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> GetGoGreenEstitmates(GetGoGreenInput getGoGreenInput, string token, int retry = 0)
        {
            getGoGreenInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(getGoGreenInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            var result = await PostRequest(header, jsonString, ODXBASEURL + Get_gogreen_estimation, getGoGreenInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Get_gogreen_estimation);
                result = await GetGoGreenEstitmates(getGoGreenInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        public async Task<DalvirenResult> SaveGoGreen(SaveGoGreenInput saveGoGreenInput, string token, int retry = 0)
        {
            saveGoGreenInput.MessageId = createRandomString();
            Dictionary<string, string> header = new Dictionary<string, string>();
            var jsonString = JsonConvert.SerializeObject(saveGoGreenInput);
            header.Add(JWT_TOKEN, JwtToken.Instance().getJwtToken(jsonString, token));
            // The go-green estimate and the save use different endpoints but the same signing and
            // retry flow.
            var result = await PostRequest(header, jsonString, ODXBASEURL + Save_go_green_flag, saveGoGreenInput.MessageId, header[JWT_TOKEN]);
            if (result != null && result.IsUnauthorized() && result.NeedRetry(retry))
            {
                retry += 1;
                await AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, Save_go_green_flag);
                result = await SaveGoGreen(saveGoGreenInput, AppSingletonHelper.Current.User.token, retry);
            }
            return result;
        }

        /// <summary>
        /// Only the last header survives the loop. The value is masked, and only its count is
        /// shown.
        /// </summary>
        private string LogHeaders(string url)
        {
            string dataHeaders = string.Empty;
            foreach (var pair in HttpClient.DefaultRequestHeaders)
            {
                string StringValues = "Headers: \n Key: {0} Value: {1}, Header Value Count: {2}";
                // pair.Value is the list of values for that header, so the count is the number of
                // values, one for each header these methods add.
                dataHeaders = string.Format(StringValues, pair.Key, "***", pair.Value?.Count());
            }

            // For example, the result is "***** URL: .../getapplaunchconfig", then a newline, then
            // the masked entry of whichever header was enumerated last.
            string urlHeaders = "***** URL: " + url + " \n" + dataHeaders;
            Console.WriteLine(urlHeaders);
            // The returned text is what LogJWT puts at the front of the synced log entry.
            return urlHeaders;
        }

        /// <summary>
        /// The log is synced remotely through DALVIRENLoger, so whatever goes into paramJsonString
        /// leaves the device.
        /// </summary>
        private void LogJWT(string urlAndJwt, string paramJsonString)
        {
            // The entry is the URL-and-header text, then "Json Parameters:", then the parameter
            // text. GetRequest passes "***" here, and PostRequest passes the launch-config JSON.
            DALVIRENLoger.SyncLogsAsync(string.Format("{0} \n Json Parameters:\n{1}", urlAndJwt, paramJsonString));
        }
    }
}

/*
 * Declares the asynchronous backend calls. They cover sign-in and registration, the member
 * dashboard, activity and preferences, vouchers, reservations and guests, property events and
 * offers, device registration, health declarations, mobile keys and go-green estimates. Most calls
 * take a request object or ids plus a user token passed separately, and an optional retry count
 * that defaults to 0. The calls usable before sign-in take no token: login, registration, forgot
 * password and the email and mobile existence checks.
 */
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;

namespace DALVIREN.Core.Interface
{
    /// <summary>
    /// REST contract for member, voucher, reservation, health form and mobile key calls. Every call
    /// reports through DalvirenResult, except the image download and the two calls that return the
    /// raw response string.
    /// </summary>
    public interface IRestService
    {
        Task<DalvirenResult> DoLogin(string email, string password);

        Task<DalvirenResult> RegisterNewUser(RegisterInput registerInput);

        /// <summary>
        /// Here the token comes first, before the member id, unlike the request-object calls where
        /// it follows the input.
        /// </summary>
        Task<DalvirenResult> GetMemberDashBoardInfo(string userToken, string memberId, string currency, string language, int retry = 0);

        /// <summary>
        /// The paging bounds are strings defaulting to "1" and "10", and filter defaults to "both".
        /// A call given only a token and member id therefore requests that first range with that
        /// filter.
        /// </summary>
        Task<DalvirenResult> GetAccountActivityData(string userToken, string memberId, string startPage = "1", string endPage = "10", string filter = "both", int retry = 0);

        Task<DalvirenResult> GetAccountPreferenceData(string userToken, string memberId, int retry = 0);

        Task<DalvirenResult> ForgotPassword(string email);

        Task<DalvirenResult> CheckUserMobileNumberExist(string mobileNumber);

        Task<DalvirenResult> CheckUserEmailExist(string email);

        Task<DalvirenResult> GetAppLaunchConfig(AppConfigOutput appConfigOutput);

        Task<DalvirenResult> GetMarketingConsent(MarketingConsentRequest marketingConsentRequest);

        /// <summary>
        /// This call returns the image bytes directly, so it has no DalvirenResult to report status
        /// through.
        /// </summary>
        Task<byte[]> DownloadImageAsync(string imageUrl);

        Task<DalvirenResult> ChangePassword(ChangePassInput changePassInput);

        Task<DalvirenResult> AccountDetails(AccountDetailsIntput accountInput, string token, int retry = 0);

        /// <summary>
        /// Unlike its neighbours, this call takes no retry count.
        /// </summary>
        Task<DalvirenResult> DeactivateAccount(DeactivateAccount deactivateInput, string token);

        /// <summary>
        /// The same VoucherInput type serves both listing here and RedeemVoucher below.
        /// </summary>
        Task<DalvirenResult> GetVouchers(VoucherInput vouchersInput, string token, int retry = 0);

        /// <summary>
        /// Returns the raw response text, not a DalvirenResult, so the caller must parse it.
        /// </summary>
        Task<string> GetVoucherInfo(VoucherInfoInput vouchersInput, string token);

        Task<DalvirenResult> RedeemVoucher(VoucherInput vouchersInput, string token, int retry = 0);

        Task<DalvirenResult> UpdateMemberPreference(UpdateAccountPreferenceInput updatePrefrenceInput, string token, int retry = 0);

        Task<DalvirenResult> UploadProfilePicture(UploadProfielmageInput uploadImageInput, string token, int retry = 0);

        /// <summary>
        /// This call takes the current token and the refresh token, but no retry count. The from
        /// label defaults to "unknown" when a caller omits it.
        /// </summary>
        Task<DalvirenResult> DoRefreshToken(string token, string refreshToken, string from = "unknown");

        Task<DalvirenResult> GetPropertyInfo(PropertyInput propertyInfoInput, string token, int retry = 0);

        Task<DalvirenResult> GetServiceRequestInfo(ServiceRequestInfo serviceRequestInfoInput, string token, int retry = 0);

        Task<DalvirenResult> UpdateGuest(UpdateGuestInpute updateGuestInput, string token, int retry = 0);

        Task<DalvirenResult> GetReservationDetailsByResID(ReservationDetailsInput reservationDetailsInput, string token, int retry = 0);

        Task<DalvirenResult> GetReservationDetailsByName(ReservationByNameInput reservationByNameInput, string token, int retry = 0);

        Task<DalvirenResult> EditGuest(EditGuestInput editGuestInput, string token, int retry = 0);

        Task<DalvirenResult> EmailInvoice(EmailInvioceInput emailInvioce, string token, int retry = 0);

        Task<DalvirenResult> DoLogout(LogoutInput logoutInput, string token, int retry = 0);

        Task<DalvirenResult> GetMemberProfile(MemberIdInput memberIdInput, string token, int retry = 0);

        Task<DalvirenResult> GetPropertyEvents(EventsInput eventsInput, string token, int retry = 0);

        Task<DalvirenResult> GetOffers(OfferInput offerInput, string token, int retry = 0);

        /// <summary>
        /// This call takes a complete URL rather than a request object and no token, and returns
        /// the raw response text.
        /// </summary>
        Task<string> GetVoucherParticipateList(string url);

        /// <summary>
        /// The register, mute and unmute actions all go through this single call with a
        /// RegisterDeviceInput.
        /// </summary>
        Task<DalvirenResult> RegsiterDeviceForNotification(RegisterDeviceInput registerDeviceInput, string token, int retry = 0);

        Task<DalvirenResult> GetInterestPreferenceList(string userToken, string memberId, string language, int retry = 0);

        Task<DalvirenResult> GetHealthDeclationQuestions(GetHealthDeclationQuestionsInput getHealthDeclationQuestionsInput, string token, int retry = 0);

        Task<DalvirenResult> SubmitHealthDeclation(HealthFormInput healthFormInput, string token, int retry = 0);
        
        /// <summary>
        /// The mobile-key calls (endpoint creation, issue, revoke, key status) each take their own
        /// input type plus the token.
        /// </summary>
        Task<DalvirenResult> CreateEndPoint(GetEndPointInput endPointInput, string token, int retry = 0);

        Task<DalvirenResult> IssueMobileKey(IssueMobileKeyInput mobileKeyInput, string token, int retry = 0);

        Task<DalvirenResult> RevokeMobileKey(RevokeKeyInput revokeKeyInput, string token, int retry = 0);
        
        Task<DalvirenResult> GetGoGreenEstitmates(GetGoGreenInput getGoGreenInput, string token, int retry = 0);
        
        Task<DalvirenResult> SaveGoGreen(SaveGoGreenInput saveGoGreenInput, string token, int retry = 0);

        Task<DalvirenResult> GetKeyStatus(KeyStatusInput keyStatusInput, string token, int retry = 0);
    }
}

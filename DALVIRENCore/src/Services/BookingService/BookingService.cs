/*
 * Sends booking, search, voucher, cart and property requests to the remote API as JSON POSTs, with
 * one public method per endpoint. Each request method serializes its input with Json.NET and
 * builds a JWT header from that JSON and a user token. It then appends an endpoint path to
 * APIManager.ODXBASEURL and passes headers, body, URL, message id and JWT to the inherited
 * PostRequest. Initiate and modify reservation are the only request methods that do not stamp a
 * fresh message id themselves. When a result is unauthorized and NeedRetry allows another attempt
 * for the current count, the method logs, awaits a token refresh through AppConfigHelper, picks up
 * the new token from AppSingletonHelper and calls itself with the count raised by one. Request
 * objects are changed in place, so callers see the message id, language and token that were last
 * sent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services.BaseService;
using DALVIREN.Services.NetworkManager;
using Newtonsoft.Json;

namespace DALVIREN.Core.Services.BookingService
{
    /// <summary>
    /// Booking service : Contains all booking APIs.
    /// </summary>
    public class BookingService : BaseService.BaseService, IBookingService
    {
        /// <summary>
        /// Header key under which every request carries the signed JWT. The same key is used to
        /// read the token back out of the header map when PostRequest is called. Being internal, it
        /// is visible only inside this assembly, unlike the public path constants below.
        /// </summary>
        internal const string JWT_TOKEN = "JWT";
        /// <summary>
        /// Path segments appended directly to APIManager.ODXBASEURL with no separator added here.
        /// For example, BOOKING_SEARCH_LIST yields the base URL immediately followed by
        /// bookingsearch. On a retry the same string is also passed to GetLatestRefreshTokenAsync,
        /// so changing a constant changes both the request URL and the value sent with the refresh.
        /// Suffixes such as v2 are part of the path string itself.
        /// </summary>
        public const string BOOKING_SEARCH_LIST = "bookingsearch";
        public const string BOOKING_SEARCH_RESULT = "bookingsearchresultv2";
        public const string FILTER_CITY_CACHE = "filtercitycache";
        public const string FILTER_COUNTRY_CACHE = "filtercountrycache";
        public const string FILTER_PROPERTY_CACHE = "filterpropertycache";
        public const string BOOKING_PROPERTY_LIST = "bookingpropertylist";
        public const string INITIATE_RESERVATION = "initiatereservationv2";
        public const string MODIFY_RESERVATION = "modifyreservationv2";
        public const string CONFIRM_RESERVATION = "confirmreservation";
        public const string BOOKING_ADD_ONS_LIST = "bookingaddonlist";
        public const string PRICE_DISTRIBUTION = "pricedistribution";
        public const string BOOKING_CART = "bookingcart";
        public const string CHECK_CODE_PREFIX = "checkcodeprefix";
        public const string LIST_REDEEMABLE_VOUCHER = "listofredeemablevoucher";
        public const string VALIDATE_VOUCHER = "validatevoucherv2";
        public const string LINK_VOUCHER = "linkvoucher";
        public const string GET_VOUCHER_DETAIL = "getvoucherdetail";
        public const string VALIDATE_PROMOTION_BIN = "validatepromobin";
        public const string VALIDATE_MODIFIED_DETAILS = "modifiedbookingdetails";
        public const string PERSONAL_DATA_PROTECTION = "personaldataprotection";
        public const string ROOM_OCCUPANCY_SUMMARY = "roomoccupancysummary";
        public const string BOOKING_SEARCH_DATA = "bookingsearchdata";
        public const string ADD_ON_QUALIFIER_PRICE = "addonqualifierprice";
        public const string SAVE_OR_FETCH_CART = "saveorfetchcart";

        /// <summary>
        /// Gets the booking search list.
        /// </summary>
        /// <returns>The booking search list.</returns>
        /// <param name="input">Input.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> GetBookingSearchList(BookingSearchListRequest input, int retry = 0)
        {
            // A new message id is generated on every call, including each recursive retry, so a
            // retried request carries a different id from the one that was rejected. The language
            // is taken from the inherited LanguageCode and overwrites whatever the caller had set.
            input.MessageId = CreateRandomString();
            input.Language = LanguageCode;

            Dictionary<string, string> headers = new Dictionary<string, string>();

            // Serialization must come before signing because the JWT is built from this exact JSON
            // string. A change made to input after this line would reach neither the body nor the
            // signature until the next call serializes it again.
            string json = JsonConvert.SerializeObject(input);
            // input.Token is passed to the JWT helper as it is, null included. The third argument
            // is the same literal in every method of this class.
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + BOOKING_SEARCH_LIST;

            // The JWT is passed twice: once inside the header map and once as its own argument,
            // together with the message id. Sending the request and building the result are left
            // to the inherited PostRequest.
            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            // Both checks must hold, so an unauthorized result alone does not trigger a retry;
            // NeedRetry decides from the current count. Trace: the first call has retry 0. On an
            // unauthorized result with NeedRetry(0) true, retry becomes 1 and the method calls
            // itself. If that attempt is also unauthorized, NeedRetry(1) decides whether a third
            // attempt is made.
            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                // The count is raised before recursing. Without it, NeedRetry would see the same
                // value on every nested call, and repeated unauthorized results could keep the
                // method calling itself.
                retry++;
                // The refresh is awaited before the token is read back, so the next attempt signs
                // with the refreshed value. The endpoint path constant is handed to the refresh
                // call along with the first argument.
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, BOOKING_SEARCH_LIST);
                // Overwrites the caller's token in place. If the singleton, its User or the token
                // is null, input.Token becomes null and the next attempt passes null to the JWT
                // helper.
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // This call returns whatever the deepest attempt returned. Non-unauthorized
                // results, and unauthorized ones for which NeedRetry says no, come back unchanged.
                dalvirenResult = await GetBookingSearchList(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Gets the booking search result.
        /// </summary>
        /// <returns>The booking search result.</returns>
        /// <param name="input">Input.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> GetBookingSearchResult(BookingSearchResultRequest input, int retry = 0)
        {
            // Unlike GetBookingSearchList, this method stamps no language, so the request goes out
            // with whatever the caller set on it.
            input.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + BOOKING_SEARCH_RESULT;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, BOOKING_SEARCH_RESULT);
                // The refreshed token must be written to input before recursing, because the
                // nested call reads input.Token again when it builds the new JWT.
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The nested call gets the same input instance, so the message id it stamps
                // replaces this one on the caller's object.
                dalvirenResult = await GetBookingSearchResult(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Filter the city cache.
        /// </summary>
        /// <returns>The city cache.</returns>
        /// <param name="input">Input.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> FilterCityCache(BookingFilterCityRequest input, int retry = 0)
        {
            // Follows the same stamp, serialize, sign, post and refresh-retry steps as the search
            // methods above, aimed at the city filter path.
            input.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + FILTER_CITY_CACHE;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, FILTER_CITY_CACHE);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // On success the first attempt's result is returned directly, and the retry branch
                // is skipped entirely.
                dalvirenResult = await FilterCityCache(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Filter the country cache.
        /// </summary>
        /// <returns>The country cache.</returns>
        /// <param name="input">Input.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> FilterCountryCache(BookingFilterCountryRequest input, int retry = 0)
        {
            // The request object is mutated here and again on retry. One instance should not be
            // shared between concurrent calls, because one call's message id or token could
            // overwrite another's before it is serialized.
            input.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + FILTER_COUNTRY_CACHE;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                // The refresh runs before the token is copied; reversing these two lines would
                // sign the retry with the stale token.
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, FILTER_COUNTRY_CACHE);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                dalvirenResult = await FilterCountryCache(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Bookings the property list.
        /// </summary>
        /// <returns>The property list.</returns>
        /// <param name="input">Input.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> BookingPropertyList(BookingPropertyListRequest input, int retry = 0)
        {
            // A fresh message id is stamped even when the caller has already set one.
            input.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + BOOKING_PROPERTY_LIST;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, BOOKING_PROPERTY_LIST);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // Each nested attempt rebuilds the header map from scratch, so no JWT from the
                // rejected attempt is carried over.
                dalvirenResult = await BookingPropertyList(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Filter the property cache.
        /// </summary>
        /// <returns>The property cache.</returns>
        /// <param name="input">Input.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> FilterPropertyCache(BookingFilterPropertyRequest input, int retry = 0)
        {
            // Follows the same sequence as the other filter methods; only the request type and
            // path differ.
            input.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + FILTER_PROPERTY_CACHE;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, FILTER_PROPERTY_CACHE);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The result type is the shared DalvirenResult; the caller interprets its content
                // for this endpoint.
                dalvirenResult = await FilterPropertyCache(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get global property configurations.
        /// </summary>
        /// <returns>Property configurations.</returns>
        /// <param name="propertyConfigInput">Property config input.</param>
        /// <param name="token">Token.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> GetGlobalPropertyConfigurations(PropertyConfigInput propertyConfigInput, string token, int retry = 0)
        {
            // The token comes from a separate parameter rather than from the request object.
            propertyConfigInput.MessageId = CreateRandomString();
            // The language is forced to en on every call, ignoring the inherited LanguageCode that
            // other methods use.
            propertyConfigInput.Language = "en";

            Dictionary<string, string> propConfigHeaders = new Dictionary<string, string>();

            string jsonStr = JsonConvert.SerializeObject(propertyConfigInput);

            // A null or empty token is turned into null before signing, so an empty string never
            // reaches the JWT helper on this path.
            if (string.IsNullOrEmpty(token))
            {
                propConfigHeaders.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(jsonStr, null, "1"));
            }
            else
            {
                propConfigHeaders.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(jsonStr, token, "1"));
            }
            // This path is a literal rather than one of the constants above. The same literal is
            // passed to the refresh call, so both must be changed together.
            string urlProp = APIManager.ODXBASEURL + "getpropertyinfo";

            DalvirenResult dalvirenResult = await PostRequest(propConfigHeaders, jsonStr, urlProp, propertyConfigInput.MessageId, propConfigHeaders[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getpropertyinfo");
                // Instead of being stored on the request, the refreshed token is passed as the new
                // token argument. If it is null, the next attempt takes the null branch above.
                dalvirenResult = await GetGlobalPropertyConfigurations(propertyConfigInput, Helpers.AppSingletonHelper.Current?.User?.token, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get supported Credit Cards.
        /// </summary>
        /// <returns>List of supported Credit Cards.</returns>
        /// <param name="cardinput">Card input.</param>
        /// <param name="token">Token.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> GetPropertySupportedCards(PropertySupportedCardInput cardinput, string token, int retry = 0)
        {

            // Only the message id is stamped here; unlike GetGlobalPropertyConfigurations, no
            // language is set.
            cardinput.MessageId = CreateRandomString();

            Dictionary<string, string> propConfigHeaders = new Dictionary<string, string>();

            string jsonCardStr = JsonConvert.SerializeObject(cardinput);

            // Same empty-to-null normalization as the property configuration call: an absent token
            // and an empty one produce the same JWT call.
            if (string.IsNullOrEmpty(token))
            {
                propConfigHeaders.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(jsonCardStr, null, "1"));
            }
            else
            {
                propConfigHeaders.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(jsonCardStr, token, "1"));
            }
            // Literal path, reused as the refresh argument below.
            string urlCard = APIManager.ODXBASEURL + "gethoteldetails";

            DalvirenResult dalvirenResult = await PostRequest(propConfigHeaders, jsonCardStr, urlCard, cardinput.MessageId, propConfigHeaders[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "gethoteldetails");
                // The refreshed token travels as an argument, and cardinput keeps no token of its
                // own.
                dalvirenResult = await GetPropertySupportedCards(cardinput, Helpers.AppSingletonHelper.Current?.User?.token, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Gets the member credit cards. 
        /// </summary>
        /// <returns>The member credit cards.</returns>
        /// <param name="creditCardInput">Credit card input.</param>
        /// <param name="token">Token.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> GetMemberCreditCards(CreditCardInput creditCardInput, string token, int retry = 0)
        {
            // Stamps a new message id on each attempt, like the other methods that take a separate
            // token argument.
            creditCardInput.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string removeCardJson = JsonConvert.SerializeObject(creditCardInput);

            // Unlike the two methods above, the token is passed to the JWT helper exactly as
            // given, so an empty string reaches it unchanged rather than being turned into null.
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(removeCardJson, token, "1"));

            // Literal path, also used as the refresh argument below.
            string url = APIManager.ODXBASEURL + "getmembercard";
            
            DalvirenResult dalvirenResult = await PostRequest(headers, removeCardJson, url, creditCardInput.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, "getmembercard");
                // The refreshed token goes in as the token argument rather than being stored on
                // creditCardInput.
                dalvirenResult = await GetMemberCreditCards(creditCardInput, Helpers.AppSingletonHelper.Current.User.token, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get addons offer.
        /// </summary>
        /// <param name="input">Input.</param>
        /// <param name="retry">Retry.</param>
        public async Task<DalvirenResult> GetNativeBookingAddOns(NativeBookingAddOnsRequest input, int retry = 0)
        {
            // Stamps a new message id but no language; the add-on request goes out with whatever
            // language the caller set.
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + BOOKING_ADD_ONS_LIST;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, BOOKING_ADD_ONS_LIST);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The same input instance, now carrying the refreshed token, is reused for the
                // nested attempt.
                dalvirenResult = await GetNativeBookingAddOns(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To initiate reservation.
        /// </summary>
        /// <returns>Reservation id.</returns>
        /// <param name="input">Input.</param>
        public async Task<DalvirenResult> NativeBookingInitiateReservation(InitiateReservationRequest input, int retry = 0)
        {
            // No message id is generated here, so the caller must set input.MessageId first;
            // CreateMessageIdForModifyAndInitiate returns a fresh one. A retry reuses that same id
            // because the nested call does not replace it.
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + INITIATE_RESERVATION;

            // input.MessageId is sent exactly as the caller set it, including null if it was never
            // assigned.
            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, INITIATE_RESERVATION);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // Only the token changes between attempts here; the message id and the rest of the
                // body stay as first sent.
                dalvirenResult = await NativeBookingInitiateReservation(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To modify reservation.
        /// </summary>
        /// <returns>Modified search result.</returns>
        /// <param name="input">Input.</param>
        public async Task<DalvirenResult> NativeBookingModifyReservation(ModifyReservationInputRequest input, int retry = 0)
        {
            // As with initiate, the message id is left as the caller set it. Both attempts of a
            // retried modify therefore share one id.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + MODIFY_RESERVATION;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, MODIFY_RESERVATION);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The nested call serializes input again, so the refreshed token is included if
                // Token is part of the serialized body.
                dalvirenResult = await NativeBookingModifyReservation(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To confirm reservation
        /// </summary>
        /// <returns>Confirmation id</returns>
        /// <param name="input">Input.</param>
        public async Task<DalvirenResult> NativeBookingConfirmReservation(NativeBookingConfirmReservationRequest input, int retry = 0)
        {
            // Unlike initiate and modify, confirmation stamps its own message id and overwrites
            // any id the caller set.
            input.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();
            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + CONFIRM_RESERVATION;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, CONFIRM_RESERVATION);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // Because the id is stamped again at the top of the nested call, a retried
                // confirmation goes out under a new message id.
                dalvirenResult = await NativeBookingConfirmReservation(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get PriceDistribution.
        /// </summary>
        /// <returns>PriceDistribution info.</returns>
        /// <param name="input">Input.</param>
        public async Task<DalvirenResult> PriceDistribution(NativeBookingPriceDistributionRequest input, int retry = 0)
        {
            // Same stamp, sign, post and retry steps, aimed at the price distribution path.
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));
            
            string url = APIManager.ODXBASEURL + PRICE_DISTRIBUTION;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, PRICE_DISTRIBUTION);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The token copied here is what the nested call signs with. Nothing else in input
                // changes except the message id stamped again on entry.
                dalvirenResult = await PriceDistribution(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get Booking Cart
        /// </summary>
        /// <returns>Booking cart info</returns>
        /// <param name="input">Input.</param>
        public async Task<DalvirenResult> NativeBookingCart(NativeBookingBookingCartRequest input, int retry = 0)
        {
            // Stamps a new id for the cart request; the cart contents come entirely from the
            // caller's input.
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));
            
            string url = APIManager.ODXBASEURL + BOOKING_CART;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, BOOKING_CART);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // Returns the deepest attempt's result, as the other retrying methods do.
                dalvirenResult = await NativeBookingCart(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To check code prefix
        /// </summary>
        /// <returns>Code prefix check result</returns>
        /// <param name="input">Input.</param>
        public async Task<DalvirenResult> CheckCodePrefix(NativeBookingCheckCodePrefixRequest input, int retry = 0)
        {
            // The prefix check follows the shared sequence, with the token taken from input.
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + CHECK_CODE_PREFIX;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, CHECK_CODE_PREFIX);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The nested attempt receives the count already raised above, which keeps
                // NeedRetry's decision moving forward.
                dalvirenResult = await CheckCodePrefix(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get voucher details
        /// </summary>
        /// <returns>Voucher details info.</returns>
        /// <param name="requestObject">Request object.</param>
        public async Task<DalvirenResult> GetVoucherDetailsAsync(VoucherDetailRequest requestObject, int retry = 0)
        {
            // The voucher methods stamp both a fresh message id and the inherited LanguageCode,
            // overwriting any language the caller set.
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(requestObject);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, requestObject.Token, "1"));

            string url = APIManager.ODXBASEURL + GET_VOUCHER_DETAIL;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, requestObject.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, GET_VOUCHER_DETAIL);
                requestObject.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The refreshed token is stored on requestObject, so the caller's object keeps it
                // after the call returns.
                dalvirenResult = await GetVoucherDetailsAsync(requestObject, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get list of redeemable vouchers
        /// </summary>
        /// <returns>List of redeemable vouchers.</returns>
        /// <param name="requestObject">Request object.</param>
        public async Task<DalvirenResult> ListVouchersAynsc(ListRedeemableVoucherRequest requestObject, int retry = 0)
        {
            // Like the other voucher methods, this one stamps both the id and the language again
            // on every attempt.
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(requestObject);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, requestObject.Token, "1"));

            string url = APIManager.ODXBASEURL + LIST_REDEEMABLE_VOUCHER;
            
            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, requestObject.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, LIST_REDEEMABLE_VOUCHER);
                requestObject.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The method name is used as is for the recursive call; renaming it means updating
                // this line as well.
                dalvirenResult = await ListVouchersAynsc(requestObject, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To validate vouchers
        /// </summary>
        /// <returns>Validated vouchers.</returns>
        /// <param name="requestObject">Request object.</param>
        public async Task<DalvirenResult> ValidateVouchersAynsc(ValidateVoucherRequest requestObject, int retry = 0)
        {

            // The id and language are stamped before serialization so that both appear in the
            // signed body.
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(requestObject);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, requestObject.Token, "1"));

            string url = APIManager.ODXBASEURL + VALIDATE_VOUCHER;
            
            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, requestObject.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, VALIDATE_VOUCHER);
                requestObject.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The nested validation attempt sends a new message id along with the refreshed
                // token.
                dalvirenResult = await ValidateVouchersAynsc(requestObject, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To link vouchers
        /// </summary>
        /// <returns>Linked vouchers.</returns>
        /// <param name="requestObject">Request object.</param>
        public async Task<DalvirenResult> LinkVouchersAynsc(LinkVoucherRequest requestObject, int retry = 0)
        {

            // Same id and language stamping as the other voucher methods.
            requestObject.MessageId = CreateRandomString();
            requestObject.Language = LanguageCode;

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(requestObject);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, requestObject.Token, "1"));

            string url = APIManager.ODXBASEURL + LINK_VOUCHER;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, requestObject.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, LINK_VOUCHER);
                requestObject.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // Only one refresh is awaited per unauthorized attempt, before the nested call.
                dalvirenResult = await LinkVouchersAynsc(requestObject, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To check promotion code for credit card bins
        /// </summary>
        /// <returns>Promotion code validation result.</returns>
        /// <param name="requestObject">Request object.</param>
        public async Task<DalvirenResult> ValidatePromotionCodeForCCbin(NativeBookingPromotionCodeCCBinRequest requestObject, int retry = 0)
        {

            // Stamps the id but no language, unlike the voucher methods above.
            requestObject.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(requestObject);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, requestObject.Token, "1"));

            string url = APIManager.ODXBASEURL + VALIDATE_PROMOTION_BIN;
            
            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, requestObject.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, VALIDATE_PROMOTION_BIN);
                requestObject.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The refreshed token replaces the caller's value on requestObject before the
                // nested attempt.
                dalvirenResult = await ValidatePromotionCodeForCCbin(requestObject, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To get modified booking details
        /// </summary>
        /// <returns>Modified booking details.</returns>
        /// <param name="requestObject">Request object.</param>
        public async Task<DalvirenResult> GetModifiedBookingDetails(ModifiedBookingDetailsInput requestObject, int retry = 0)
        {

            // Stamps a new message id; the request is posted to the path held in
            // VALIDATE_MODIFIED_DETAILS.
            requestObject.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(requestObject);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, requestObject.Token, "1"));

            string url = APIManager.ODXBASEURL + VALIDATE_MODIFIED_DETAILS;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, requestObject.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, VALIDATE_MODIFIED_DETAILS);
                requestObject.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The nested attempt builds its URL from the same constant again, so the path
                // stays the same across retries.
                dalvirenResult = await GetModifiedBookingDetails(requestObject, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// To pass user data
        /// </summary>
        /// <returns>Personal data protection result.</returns>
        /// <param name="input">Input.</param>
        public async Task<DalvirenResult> PersonalDataProtection(NativeBookingPersonalDataProtectionRequest input, int retry = 0)
        {
            // The personal data request follows the shared sequence and mutates input in the same
            // way.
            input.MessageId = CreateRandomString();

            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + PERSONAL_DATA_PROTECTION;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, PERSONAL_DATA_PROTECTION);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                // The caller's object keeps the refreshed token once the call completes.
                dalvirenResult = await PersonalDataProtection(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Creates the message identifier for modify and initiate.
        /// </summary>
        /// <returns>The message identifier for modify and initiate.</returns>
        public string CreateMessageIdForModifyAndInitiate()
        {
            // Exposes the inherited id generator so that callers can stamp initiate and modify
            // requests, which do not generate an id themselves.
            return CreateRandomString();
        }

        /// <summary>
        /// Posts the room occupancy summary request using the shared steps. External callers leave
        /// retry at 0 so that NeedRetry starts counting from the first attempt.
        /// </summary>
        public async Task<DalvirenResult> GetRoomOccupancySummaryBreakDown(BookingRoomOccupancySummaryBreakDownRequest input, int retry = 0)
        {
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + ROOM_OCCUPANCY_SUMMARY;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, ROOM_OCCUPANCY_SUMMARY);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                dalvirenResult = await GetRoomOccupancySummaryBreakDown(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Posts the booking search data request using the shared steps, with the token taken from
        /// input.
        /// </summary>
        public async Task<DalvirenResult> MobileGetBookingSearchDataAPI(MobileGetBookingSearchDataRequest input, int retry = 0)
        {
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + BOOKING_SEARCH_DATA;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, BOOKING_SEARCH_DATA);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                dalvirenResult = await MobileGetBookingSearchDataAPI(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Posts the add-on qualifier price request. The input is mutated with a new id on entry
        /// and, on retry, with the refreshed token.
        /// </summary>
        public async Task<DalvirenResult> GetAddOnQualifierPriceAPI(BookingAddOnQualifierPriceRequest input, int retry = 0)
        {
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, input.Token, "1"));

            string url = APIManager.ODXBASEURL + ADD_ON_QUALIFIER_PRICE;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, ADD_ON_QUALIFIER_PRICE);
                input.Token = Helpers.AppSingletonHelper.Current?.User?.token;
                dalvirenResult = await GetAddOnQualifierPriceAPI(input, retry);
            }

            return dalvirenResult;
        }

        /// <summary>
        /// Posts the cart save-or-fetch request. It is the only request method that signs with the
        /// singleton's token instead of a token supplied by the caller.
        /// </summary>
        public async Task<DalvirenResult> SaveOrFetchCart(CartRequest input, int retry = 0)
        {
            input.MessageId = CreateRandomString();
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string json = JsonConvert.SerializeObject(input);
            // The token is read from AppSingletonHelper and not from the request, so CartRequest
            // carries no token that needs updating on retry.
            headers.Add(JWT_TOKEN, Helpers.JwtToken.Instance().getJwtToken(json, Helpers.AppSingletonHelper.Current?.User?.token, "1"));

            string url = APIManager.ODXBASEURL + SAVE_OR_FETCH_CART;

            DalvirenResult dalvirenResult = await PostRequest(headers, json, url, input.MessageId, headers[JWT_TOKEN]);

            if (dalvirenResult.IsUnauthorized() && dalvirenResult.NeedRetry(retry))
            {
                Helpers.DALVIRENLoger.Write("****************************** Got 401, refreshing Token now", false);
                retry++;
                await Helpers.AppConfigHelper.Current?.GetLatestRefreshTokenAsync(true, SAVE_OR_FETCH_CART);
                // No token is copied before recursing, because the nested call reads the singleton
                // again after the refresh has completed.
                dalvirenResult = await SaveOrFetchCart(input, retry);
            }

            return dalvirenResult;
        }
    }
}

/*
 * Holds the reservation-side logic of the app behind one lazily created instance: it builds
 * request inputs from the signed-in user and a reservation, calls the reservation service or the
 * shared REST client, and deserializes the JSON reply with a shared error handler. Most calls log
 * or trace a failure and return null rather than throwing. Around these calls it keeps several
 * JSON caches in preferences: property configurations matched on SynxisCode, past and cancelled
 * reservation lists, retrieved reservation ids per member, mobile key records with a removed-keys
 * record, eco-friendly choices and the upcoming reservations list. Checkout ties several of these
 * together: it reads the cached key, submits, picks the next screen, revokes and uncaches the key,
 * and publishes a refresh message.
 */
using System;
using Newtonsoft.Json;
using TinyIoC;
using DALVIREN.Core.Configurations;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static DALVIREN.Core.Configurations.MobileKeyState;
using Microsoft.AppCenter.Crashes;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Services.ReservationService;
using DALVIREN.Core.Models;
using System.Linq;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using static DALVIREN.Core.Models.Output.ProfileInformation;
using Newtonsoft.Json.Serialization;
using DALVIREN.Core.Messenger;
using System.Globalization;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public class ReservationManager
    {
        /// <summary>
        /// Holds the one instance created by GetInstance; with a private constructor, that method
        /// is the only way to obtain it.
        /// </summary>
        private static ReservationManager _fileManager;
        /// <summary>
        /// Static and shared by every service-backed call. It is set only in GetInstance and stays
        /// null if resolving throws; calls made through it then throw inside their own try blocks
        /// and return null.
        /// </summary>
        static IReservationService reservationService;
        /// <summary>
        /// Read on each access from the app-wide singleton, so methods use whoever is signed in at
        /// call time. Its profile and token are dereferenced directly in many methods, so a missing
        /// user makes those calls throw.
        /// </summary>
        public UserInfo User => AppSingletonHelper.Current.User;
        /// <summary>
        /// Within this class it is assigned only by GetSavedPropertiesInfo, from either the cached
        /// list or the bundled JSON.
        /// </summary>
        public List<PropertyInformation> PropertyInformations { get; set; }


        /// <summary>
        /// Set from outside. RevokeMobileKey uses it only for a checkout revoke, to ask for an
        /// endpoint update; when it is null, that step is skipped.
        /// </summary>
        public IActiveReservationInteraction ReservationInteraction;

        /// <summary>
        /// Used to publish ReservationRefreshMessage after a completed checkout and after the
        /// eco-friendly option is saved as on.
        /// </summary>
        public DALVIRENMessenger Messenger => DALVIRENMessenger.GetInstance();

        /// <summary>
        /// Creates the single instance on first use and registers the reservation service with the
        /// container when none is registered yet. A resolve failure is only written to the console,
        /// leaving the service null.
        /// </summary>
        public static ReservationManager GetInstance()
        {
            if (_fileManager == null)
            {
                _fileManager = new ReservationManager();
                try
                {
                    // Registration happens only when nothing is registered yet, so an
                    // implementation registered earlier elsewhere is the one resolved.
                    if (!TinyIoCContainer.Current.CanResolve<IReservationService>())
                    {
                        TinyIoCContainer.Current.Register<IReservationService, ReservationService>();
                    }
                    reservationService = TinyIoCContainer.Current.Resolve<IReservationService>();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }

            return _fileManager;
        }

        /// <summary>
        /// Empty and private; all set-up that needs the container happens in GetInstance.
        /// </summary>
        private ReservationManager()
        {

        }

        #region MyPortfolio

        /// <summary>
        /// Fills the stored charges input with the member id, the given ids and a property code
        /// picked by CommonUtility.GetFirstItem, then posts it with the user's token. Returns the
        /// parsed charges, or null for a failed call or a reply with no reservations. When dummy
        /// data is on, a failure or exception returns FileManager's registration charges instead of
        /// null. A null user or profile throws into the catch.
        /// </summary>
        public async Task<ReservationChargesOutput> GetReservationCharges(List<ReservationId> reservationIDs, UserInfo user)
        {
            try
            {
                // The input object comes from PreferenceDataHelper, and its member, id and
                // property fields are overwritten before sending.
                var reservationChargesInput = PreferenceDataHelper.Instance.GetReservationChargesInput();
                reservationChargesInput.MemberId = user.profile.memberId;
                reservationChargesInput.ReservationIDs = reservationIDs;
                reservationChargesInput.PropertyCode = CommonUtility.GetFirstItem(reservationIDs)?.PropertyCode;

                var apiResponse = await reservationService.GetReservationCharges(reservationChargesInput, user.token);
                if (apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    // With HandleDeserializationError attached, members that fail to parse are
                    // skipped instead of failing the whole reply.
                    ReservationChargesOutput reservationChargesOutput = JsonConvert.DeserializeObject<ReservationChargesOutput>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    // A success response with no reservations is treated like no data and returns
                    // null.
                    if (reservationChargesOutput.Reservations != null && reservationChargesOutput.Reservations.Count > 0)
                    {
                        // A negative amount due, meaning a credit, is shown as zero.
                        if (reservationChargesOutput.AmountDue.Contains("-"))
                        {
                            // Example: an AmountDue of "-12.50" becomes "0". The check is a plain
                            // substring test, so a minus anywhere in the string triggers it.
                            reservationChargesOutput.AmountDue = "0";
                        }
                        return reservationChargesOutput;
                    }
                    return null;
                }
                else
                {
                    // The service's error message is logged before the dummy-data fallback is
                    // considered.
                    CommonUtility.ReportAPIFailureLog(apiResponse.ErrorMessage, nameof(GetReservationCharges));
                    // With dummy data enabled, failures return the bundled sample charges.
                    if (DalvirenConfig.ShowDummyData)
                    {
                        // Same fallback as in the catch block, so with dummy data on, sample
                        // charges appear whether the call fails or throws.
                        return FileManager.GetInstance().GetRegistrationCharges();
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including those from a null service, a null profile or the AmountDue
                // check, are traced and logged, then handled like a failed response.
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex,new Dictionary<string, string> { { "Method Name", nameof(GetReservationCharges) } });
                CommonUtility.ReportLog(ex, nameof(GetReservationCharges));
                if (DalvirenConfig.ShowDummyData)
                {
                    return FileManager.GetInstance().GetRegistrationCharges();
                }
                return null;
            }

        }

        /// <summary>
        /// Passes the caller's input through unchanged, with the current user's token, which is
        /// null when no user is signed in. Returns the parsed details, or null when the call fails
        /// or throws.
        /// </summary>
        public async Task<ManageReservationOutput> GetManageReservationDetails(ModifyReservationInput modifyReservationInput)
        {
            try
            {
                var apiResponse = await reservationService.GetManageReservationDetails(modifyReservationInput, User?.token);
                if (apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    return JsonConvert.DeserializeObject<ManageReservationOutput>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                }
                CommonUtility.ReportAPIFailureLog(apiResponse.ErrorMessage, nameof(GetReservationCharges));
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex,new Dictionary<string, string> { { "Method Name", nameof(GetReservationCharges) } });
                CommonUtility.ReportLog(ex, nameof(GetManageReservationDetails));
                return null;
            }
        }

        /// <summary>
        /// Sends the given input through DoCancelReservation with the current user's token and a
        /// third argument of 0. Returns the parsed cancel result, or null on any failure.
        /// </summary>
        public async Task<NativeBookingCancelReservationOutput> GetCancelReservationDetails(NativeBookingCancelReservationInput cancelReservationInput)
        {
            try
            {
                var apiResponse = await reservationService.DoCancelReservation(cancelReservationInput, User?.token, 0);
                if (apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    return JsonConvert.DeserializeObject<NativeBookingCancelReservationOutput>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                }
                CommonUtility.ReportAPIFailureLog(apiResponse.ErrorMessage, nameof(GetReservationCharges));
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(GetReservationCharges) } });
                CommonUtility.ReportLog(ex, nameof(GetReservationCharges));
                return null;
            }
        }

        /// <summary>
        /// Error callback passed in the serializer settings of most deserialize calls in this
        /// class; it writes each parse error message to the app log.
        /// </summary>
        public void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
        {
            DALVIRENLoger.Write(errorArgs.ErrorContext.Error.Message,false);
            // Marking the error as handled lets deserialization skip the bad member and go on
            // instead of throwing.
            errorArgs.ErrorContext.Handled = true;

        }
        /// <summary>
        /// Maps each reservation to the id shape used by the charges request, converting PmsResId
        /// to a string. Input order is kept, and a null list throws from the foreach.
        /// </summary>
        public List<ReservationId> GetReservatinIds(List<Reservation> reservations)
        {
            var reservationIds = new List<ReservationId>();
            foreach (var reservation in reservations)
            {
                reservationIds.Add(new ReservationId
                {

                    ConfirmationNumber = reservation.ConfirmationNumber,
                    PmsId = reservation.PmsResId.ToString(),
                    PropertyCode = reservation.PropertyCode
                });
            }
            return reservationIds;
        }
        /// <summary>
        /// Requests configurations for the given property codes, drops entries without details,
        /// merges the rest into the cache through SavePropertiesInfo, and returns the fresh list. A
        /// failed or missing response returns null and leaves the cache as it was. The code list is
        /// usually the output of GetOldProperyCodes, whose result has this shape.
        /// </summary>
        public async Task<List<PropertyInformation>> GetPropertyConfigurations(List<string> properyCodes, UserInfo user)
        {
            try
            {
                var propertyConfigInput = PreferenceDataHelper.Instance.GetPropertyConfigInput();
                propertyConfigInput.MemberId = user.profile.memberId;
                propertyConfigInput.Propertycode = properyCodes;
                // Property configuration is always requested in English.
                propertyConfigInput.Language = "en";

                var apiResponse = await reservationService.GetPropertyConfigurations(propertyConfigInput, user.token);
                // Unlike the charges call, a null response is checked here, and the failure log
                // reads the error through a null-conditional so it still runs.
                if (apiResponse != null && apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    List<PropertyInformation> propertyInformations = JsonConvert.DeserializeObject<List<PropertyInformation>>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    // Entries without PropertyDetails are dropped before caching, because the
                    // cache lookups dereference PropertyDetails.SynxisCode.
                    propertyInformations.RemoveAll(x => x.PropertyDetails == null);
                    // The merge finishes before the list is returned, so the preferences cache and
                    // FileManager already hold the new entries when the caller gets them.
                    SavePropertiesInfo(propertyInformations);
                    return propertyInformations;
                }
                else
                {
                    CommonUtility.ReportAPIFailureLog(apiResponse?.ErrorMessage, nameof(GetPropertyConfigurations));
                    return null;
                }
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex,new Dictionary<string, string> { { "Method Name", nameof(GetPropertyConfigurations) } });
                CommonUtility.ReportLog(ex, nameof(GetPropertyConfigurations));
                return null;
            }

        }

        /// <summary>
        /// Reads the cached configuration list. A non-empty cache is also handed to FileManager and
        /// stored in the field. When the cache is missing or empty, the bundled JSON is written
        /// under the same key and parsed, so later reads find it. In that branch only the field is
        /// updated, not FileManager.
        /// </summary>
        public List<PropertyInformation> GetSavedPropertiesInfo()
        {
            var savedProperties = PreferenceDataHelper.Instance.GetPropertiesInfo();
            if (savedProperties != null && savedProperties.Count > 0)
            {

                PropertyInformations = savedProperties;
                FileManager.GetInstance().PropertyInformations = PropertyInformations;
                return savedProperties;
            }
            // With an empty cache, the bundled property configuration JSON is stored and used as
            // the starting data.
            string propertyInformationStr = FileManager.GetInstance().GetPropertyConfigJson();
            // Because the raw bundled text is stored, the next call takes the first branch,
            // provided that text parses to a non-empty list.
            PreferenceDataHelper.Instance.SetStringFor("PropertiesInfoKey", propertyInformationStr);
            List<PropertyInformation> propertyInformations = JsonConvert.DeserializeObject<List<PropertyInformation>>(propertyInformationStr);
            PropertyInformations = propertyInformations;
            return propertyInformations;
        }

        /// <summary>
        /// Merge step for fresh configurations. It loads the cache (seeded from the bundled JSON
        /// when empty), removes entries replaced by the new ones, appends the new ones, writes the
        /// JSON back and gives the list to FileManager. Example: cache A v1 and B v1 merged with
        /// new A v2 gives B v1, A v2.
        /// </summary>
        public void SavePropertiesInfo(List<PropertyInformation> newProperties)
        {
            var existingProperties = GetSavedPropertiesInfo();
            // Entries are matched on SynxisCode, so a fresh property replaces the cached one with
            // the same code instead of adding a duplicate. An entry whose PropertyDetails is null
            // in the cache throws here.
            existingProperties?.RemoveAll(a => newProperties.Exists(w => w.PropertyDetails.SynxisCode == a.PropertyDetails.SynxisCode));
            existingProperties?.AddRange(newProperties);
            // When the loaded list is null, both null-conditional steps are skipped, and the list
            // serializes as JSON null, which then overwrites the stored value.
            string propertiesString = JsonConvert.SerializeObject(existingProperties);
            PreferenceDataHelper.Instance.SetStringFor("PropertiesInfoKey", propertiesString);
            FileManager.GetInstance().PropertyInformations = existingProperties;
        }


        /// <summary>
        /// Returns the property codes whose cached configuration is missing or older than the
        /// version a reservation carries. The result is a list of codes of the kind
        /// GetPropertyConfigurations takes. Reading the cache here can also seed it from the
        /// bundled JSON.
        /// </summary>
        public List<string> GetOldProperyCodes(List<Reservation> reservations)
        {
            var allProperties = GetSavedPropertiesInfo();
            var propertyCodesList = new List<string>();
            // Only the first reservation per property code is checked, so each code appears at
            // most once in the result.
            foreach (var reservation in reservations.GroupBy(x => x.PropertyCode).Select(x => x.First()).ToList())
            {
                if (!string.IsNullOrEmpty(reservation.PropertyConfigVersion))
                {
                    var apiVersion = Convert.ToDouble(reservation.PropertyConfigVersion, CultureInfo.InvariantCulture);
                    var existingPropertyInfo = allProperties?.Find(x => x.PropertyDetails.SynxisCode == reservation.PropertyCode);
                    if (existingPropertyInfo != null)
                    {
                        // A property is refetched only when the cached version is strictly lower
                        // than the reservation's version, both parsed with the invariant culture
                        // so "1.10" reads the same on every locale. Example: cached "1.2",
                        // reservation "1.3" is refetched; equal versions are not. A reservation
                        // with no version is never refetched.
                        if (Convert.ToDouble(existingPropertyInfo.Version, CultureInfo.InvariantCulture) < apiVersion)
                        {
                            propertyCodesList.Add(reservation.PropertyCode);
                        }
                    }
                    else
                    {
                        // A property missing from the cache is always fetched when the reservation
                        // carries a version.
                        propertyCodesList.Add(reservation.PropertyCode);
                    }
                }
            }

            return propertyCodesList;
        }

        /// <summary>
        /// Same rules as the reservation overload, applied to BasicProperty and its
        /// PropConfigVersion: one check per code, a fetch when the code is uncached, and a refetch
        /// only when the cached version is strictly lower.
        /// </summary>
        public List<string> GetOldProperyCodes(List<BasicProperty> properties)
        {
            var allProperties = GetSavedPropertiesInfo();
            var propertyCodesList = new List<string>();
            // Only the first property per code is checked, so a later entry with a higher version
            // for the same code is not considered.
            foreach (var reservation in properties.GroupBy(x => x.PropertyCode).Select(x => x.First()).ToList())
            {
                if (!string.IsNullOrEmpty(reservation.PropConfigVersion))
                {
                    var apiVersion = Convert.ToDouble(reservation.PropConfigVersion, CultureInfo.InvariantCulture);
                    var existingPropertyInfo = allProperties?.Find(x => x.PropertyDetails.SynxisCode == reservation.PropertyCode);
                    if (existingPropertyInfo != null)
                    {
                        if (Convert.ToDouble(existingPropertyInfo.Version, CultureInfo.InvariantCulture) < apiVersion)
                        {
                            propertyCodesList.Add(reservation.PropertyCode);
                        }
                    }
                    else
                    {
                        propertyCodesList.Add(reservation.PropertyCode);
                    }
                }
            }

            return propertyCodesList;
        }


        /// <summary>
        /// Merges newly retrieved reservations into the cache for their type, starting from an
        /// empty list when nothing is stored, then saves. Example: saved A and B plus new B and C
        /// gives A, new B, C. For types other than Past and Cancelled, the read uses the cancelled
        /// cache but SaveReservations stores nothing.
        /// </summary>
        public void ProcessPastAndCancelRetrive(List<Reservation> newReservations, ReservationType reservationType)
        {
            var savedResevations = GetSavedRetrivedReservations(reservationType);
            if (savedResevations == null)
            {
                savedResevations = new List<Reservation>();
            }
            // New entries replace saved ones with the same confirmation number.
            savedResevations.RemoveAll(a => newReservations.Exists(w => w.ConfirmationNumber == a.ConfirmationNumber));
            savedResevations.AddRange(newReservations);
            SaveReservations(savedResevations, reservationType);
        }

        /// <summary>
        /// Serializes the whole list under the key for its type and replaces what was stored; a
        /// null list writes nothing.
        /// </summary>
        public void SaveReservations(List<Reservation> lstReservation, ReservationType reservationType)
        {
            if (lstReservation != null)
            {
                var key = string.Empty;
                switch (reservationType)
                {
                    case ReservationType.Past:
                        key = "RetrivePastResevationKey";
                        break;
                    case ReservationType.Cancelled:
                        key = "RetriveCancelResevationKey";
                        break;
                    default:

                        break;
                }
                // Only Past and Cancelled lists are stored; other types are ignored.
                if (key.Length > 0)
                {
                    var reservationListString = JsonConvert.SerializeObject(lstReservation);
                    PreferenceDataHelper.Instance.SetStringFor(key, reservationListString);
                }
            }
        }

        /// <summary>
        /// Deserializes the stored list for the type without the shared error handler, so any parse
        /// error propagates to the caller.
        /// </summary>
        public List<Reservation> GetSavedRetrivedReservations(ReservationType reservationType)
        {
            // Any type other than Past reads the cancelled cache.
            var key = reservationType == ReservationType.Past ? "RetrivePastResevationKey" : "RetriveCancelResevationKey";
            var reservations = PreferenceDataHelper.Instance.GetStringFor(key);
            return JsonConvert.DeserializeObject<List<Reservation>>(reservations);
        }


        /// <summary>
        /// Submits checkout and decides what the app shows next: a success alert, the payment
        /// screen, a front desk alert, or no navigation. CameFromPayment marks a repeat submission
        /// after the payment screen. Returns null when the call fails or throws, when the reply
        /// parses to null, or when after payment a balance is still due and the property details
        /// are missing or allow card payment.
        /// </summary>
        public async Task<CheckoutOutPut> SubmitCheckoutRequest(UserInfo user, CurrentReservation reservation, string currency, bool CameFromPayment = false)
        {

            try
            {

                // An empty or null PmsMemberID is sent as an empty string, so null never reaches
                // the request.
                var checkoutInput = new Models.Inpute.CheckOutInput
                {
                    MemberId = user.profile.memberId,
                    PmsMemberId = string.IsNullOrEmpty(reservation.PmsMemberID) ? "" : reservation.PmsMemberID,
                    ConfirmationNumber = reservation.ConfirmationNumber,
                    Currency = currency,
                    PmsId = reservation.PmsResId,
                    Propertycode = reservation.PropertyCode
                };
                // The cached key is read before the checkout call so it can be revoked afterward;
                // keys are matched by confirmation number only here.
                var mobilekeyInfo = GetInstance().GetAllMobileKeyStatuses()?.Find(x => x.ConfirmationNumber == reservation.ConfirmationNumber);

                var apiResponse = await reservationService.SubmitCheckOutRequest(checkoutInput, user.token);

                if (apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    var checkoutResponse = JsonConvert.DeserializeObject<CheckoutOutPut>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (checkoutResponse != null)
                    {
                        // After returning from payment, a still-due balance goes back to the
                        // caller only when the property does not take card payment in app;
                        // otherwise null stops the flow.
                        if (checkoutResponse.Status == "paymentDue" && CameFromPayment)
                        {
                            if (reservation.PropertyDetails != null && !reservation.PropertyDetails.IsRedDotPaymentEnabled)
                            {
                                checkoutResponse.NextScreen = NavigationScreen.None;
                                // In a paymentDue reply, ReservationCharges is dereferenced
                                // without a check, so a reply without charges throws into the
                                // catch and yields null.
                                checkoutResponse.ReservationCharges.CameFromCheckOut = true;
                                return checkoutResponse;
                            }
                            else
                            {

                                return null;
                            }

                        }
                        else if (checkoutResponse.Status == "paymentDue")
                        {
                            // With no property details the response is returned with its
                            // navigation left unchanged.
                            if (reservation.PropertyDetails != null)
                            {
                                // When nothing can be paid in the app (no card payment, points or
                                // voucher for the first reservation), the guest is sent to the
                                // front desk and the key on this phone is revoked. Any other case
                                // opens the payment screen.
                                if (!reservation.PropertyDetails.IsRedDotPaymentEnabled && !checkoutResponse.ReservationCharges.Reservations[0].IsPointsRedeemable && !checkoutResponse.ReservationCharges.Reservations[0].VoucherRedeemable)
                                {
                                    checkoutResponse.NextScreen = NavigationScreen.None;
                                    checkoutResponse.ShowFrontDeskAlert = true;
                                    // Since we are doing checkout in same phone. Lets disable the mobile key.
                                    if (mobilekeyInfo != null)
                                    {
                                        // This revoke passes no endpoint id, while the success
                                        // branch passes the cached endpoint. Since RevokeMobileKey
                                        // sends the endpoint only when the key number is empty,
                                        // the two calls differ only for a key record with no
                                        // number.
                                        var revokeKeyOutput = await RevokeMobileKey(reservation, mobilekeyInfo.MobileKeyNo, "", true);
                                        if (revokeKeyOutput != null)
                                        {
                                            // The cached key is dropped only when the revoke
                                            // succeeds, so a failed revoke leaves it for a later
                                            // attempt.
                                            RemoveMobileKey(mobilekeyInfo);
                                        }
                                    }
                                }
                                else
                                {
                                    // Example: a property without card payment whose first
                                    // reservation allows points redemption still gets the payment
                                    // screen, so the points can be used there.
                                    checkoutResponse.NextScreen = NavigationScreen.PaymentScreen;
                                    checkoutResponse.ReservationCharges.CameFromCheckOut = true;
                                }
                            }

                        }
                        else
                        {
                            // Any status other than "paymentDue" is treated as a completed
                            // checkout.
                            checkoutResponse.NextScreen = NavigationScreen.None;
                            checkoutResponse.ShowCheckoutSuccessAlert = true;

                            if (mobilekeyInfo != null)
                            {
                                var revokeKeyOutput = await RevokeMobileKey(reservation, mobilekeyInfo.MobileKeyNo, "", true, mobilekeyInfo.EndPoint);
                                if (revokeKeyOutput != null)
                                {
                                    RemoveMobileKey(mobilekeyInfo);
                                }
                            }

                            // The forced refresh of the upcoming list is published whether or not
                            // the revoke succeeded, so the lists reload after every completed
                            // checkout.
                            GetInstance().Messenger.Publish(new ReservationRefreshMessage()
                            {
                                CanRefresh = true,
                                ReservationType = ReservationType.Upcoming,
                                ForceRefresh = true
                            });
                        }
                        return checkoutResponse;
                    }
                    // A reply that parses to null is logged and treated like an API failure.
                    CommonUtility.ReportAPIFailureLog(apiResponse.ErrorMessage, nameof(SubmitCheckoutRequest));
                    return null;
                }
                CommonUtility.ReportAPIFailureLog(apiResponse.ErrorMessage, nameof(SubmitCheckoutRequest));
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(SubmitCheckoutRequest) } });
                CommonUtility.ReportLog(ex, nameof(SubmitCheckoutRequest));
                return null;
            }
        }


        /// <summary>
        /// Sets the points of the first tier entry in the cached dashboard profile and stores the
        /// profile back. Nothing is written when the tier list is null or empty. A missing profile
        /// or dashboard throws, since there is no catch. Example: updatedPoints 1500 replaces entry
        /// 0's points with 1500, and later entries stay as they are.
        /// </summary>
        public void UpdateDashBoardPoints(double updatedPoints)
        {
            var memberDashboardProfileOutput = PreferenceDataHelper.Instance.GetObjectFromKey<MemberDashboardOutput>("MemberDashboardProfile");
            if (memberDashboardProfileOutput.memberDashboard.memberPointsandTier != null && memberDashboardProfileOutput.memberDashboard.memberPointsandTier.Count > 0)
            {
                memberDashboardProfileOutput.memberDashboard.memberPointsandTier[0].points = updatedPoints;
                PreferenceDataHelper.Instance.SetObjectKey<MemberDashboardOutput>("MemberDashboardProfile", memberDashboardProfileOutput);
                var memberProfileJson = Preferences.Get("MemberDashboardProfile", "");
            }
        }

        /// <summary>
        /// True only when the stored upcoming list has at least one entry; dates and status are not
        /// checked.
        /// </summary>
        public bool IsCurrentReservationsAvilable()
        {

            var storedReservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
            if (storedReservations != null && storedReservations.Count > 0)
            {
                return true;
            }
            return false;

        }
        /// <summary>
        /// Filters the stored upcoming list to the given numbers, keeping the stored order.
        /// Example: numbers B and A over stored A, B, C return A, B. A null stored list or null
        /// numbers throw.
        /// </summary>
        public List<Reservation> GetReservationsByConfirmationNumbers(List<string> confirmationNumbers)
        {
            return PreferenceDataHelper.Instance.GetUpcomingReservations().Where(p => confirmationNumbers.Any(p2 => p2 == p.ConfirmationNumber))?.ToList();
        }

        /// <summary>
        /// Matches the code against each cached entry's SynxisCode and returns null when none
        /// matches. Reading the cache this way also refreshes FileManager when the cache is
        /// non-empty.
        /// </summary>
        public PropertyInformation GetPropertyInformation(string aPropertyCode)
        {
            // Throws when no properties are cached or loaded, since Find is called on the result
            // directly.
            return GetInstance().GetSavedPropertiesInfo().Find(x => x.PropertyDetails.SynxisCode.ToString() == aPropertyCode);
        }
        #endregion



        /// <summary>
        /// Reads the member's list of retrieved reservation ids, stored under a key that
        /// LocalStorageHelper builds from the member id.
        /// </summary>
        public List<ReservationId> GetRetrieveReservations(string memberId)
        {
            return PreferenceDataHelper.Instance.GetObjectFromKey<List<ReservationId>>(LocalStorageHelper.GetRetriveResevationKey(memberId));
        }

        /// <summary>
        /// Adds one id unless an id with the same confirmation number is already stored. With an
        /// empty or missing list, the id is saved even when it is null, and the x?. in the
        /// duplicate check tolerates such a null entry later.
        /// </summary>
        public void SaveRetrieveReservation(ReservationId reservationId, string memberId)
        {
            var existingData = GetRetrieveReservations(memberId);
            if (existingData == null || existingData.Count <= 0)
            {
                existingData = new List<ReservationId>();
                existingData.Add(reservationId);
            }
            else if (reservationId != null && !existingData.Exists(x => x?.ConfirmationNumber == reservationId.ConfirmationNumber))
            {
                existingData.Add(reservationId);
            }

            var dataString = JsonConvert.SerializeObject(existingData);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetRetriveResevationKey(memberId), dataString);

        }
        /// <summary>
        /// Bulk form of SaveRetrieveReservation: incoming ids whose confirmation number is already
        /// stored are skipped and the rest are appended. Duplicates within the incoming list itself
        /// are all kept. Example: stored A with incoming A and B saves A, B.
        /// </summary>
        public void SaveRetrieveReservations(List<ReservationId> reservationIds, string memberId)
        {
            var exitingData = GetRetrieveReservations(memberId);
            if (exitingData != null && exitingData.Count > 0)
            {
                // The incoming list is trimmed in place, so the caller's list loses ids that were
                // already saved.
                reservationIds.RemoveAll(a => exitingData.Exists(w => w.ConfirmationNumber == a.ConfirmationNumber));
                exitingData.AddRange(reservationIds);
            }
            else
            {
                exitingData = new List<ReservationId>();
                exitingData.AddRange(reservationIds);
            }

            var dataString = JsonConvert.SerializeObject(exitingData);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetRetriveResevationKey(memberId), dataString);

        }
        /// <summary>
        /// Upcoming and Current share the upcoming cache. Any other type leaves the list empty, so
        /// the method returns null, as it does when no entry matches.
        /// </summary>
        public Reservation GetReservation(string confirmation, ReservationType reservationType)
        {
            var reservations = new List<Reservation>();
            switch (reservationType)
            {
                case ReservationType.Upcoming:
                case ReservationType.Current:
                    reservations = PreferenceDataHelper.Instance.GetUpcomingReservations();
                    break;
                case ReservationType.Cancelled:
                    reservations = PreferenceDataHelper.Instance.GetCancelledReservations();
                    break;
                case ReservationType.Past:
                    reservations = PreferenceDataHelper.Instance.GetPastResrvations();
                    break;
                default:

                    break;
            }
            if (reservations != null && reservations.Count > 0)
            {
                return reservations.Find(x => x.ConfirmationNumber == confirmation);
            }
            return null;
        }


        /// <summary>
        /// Calls the logout endpoint with the member id and token and does not read the reply.
        /// Exceptions are only traced, and this method clears no local state.
        /// </summary>
        public async Task DoLogout(UserInfo user)
        {
            try
            {
                var logoutInput = new LogoutInput
                {
                    MemberId = user.profile.memberId,
                    token = user.token,
                    sysToken = ""
                };
                var apiResponse = await DALVIREN.Helper.APIHelper.GetInstance().RestService.DoLogout(logoutInput, user.token);

            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(DoLogout) } });
            }

        }

        /// <summary>
        /// Refreshes the given user's profile fields from the server, saves the whole user as
        /// sensitive JSON, then refreshes the app singleton. A field missing from the reply
        /// overwrites the stored value with null. A failed reply changes nothing, and retry is
        /// passed unchanged to the REST client.
        /// </summary>
        public async Task GetMemberProfile(UserInfo user, int retry = 0)
        {
            try
            {
                var profileInput = new MemberIdInput
                {
                    MemberId = user.profile.memberId
                };
                var apiResponse = await DALVIREN.Helper.APIHelper.GetInstance().RestService.GetMemberProfile(profileInput, user.token, retry);
                if (apiResponse != null && apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    var profileResp = JsonConvert.DeserializeObject<ProfileInfo>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (profileResp != null)
                    {
                        user.profile.dob = profileResp.Profile?.Personal?.Dob;
                        user.profile.lastName = profileResp.Profile?.Personal?.LastName;
                        user.profile.contactNumber = profileResp.Profile?.ContactDetails?.ContactNumber;
                        user.profile.countryOfResidence = profileResp.Profile?.ContactDetails?.CountryOfResidence;
                        user.profile.companyName = profileResp.Profile?.CompanyDetails?.CompanyName;
                        user.profile.joinDate = profileResp.Profile?.Personal?.JoinDate;
                        user.profile.email = profileResp.Profile?.ContactDetails?.Email;
                        user.profile.companyEmailAddress = profileResp.Profile?.CompanyDetails?.CompanyEmailAddress;
                        user.profile.salutation = profileResp.Profile?.Personal?.Salutation;
                        user.profile.firstName = profileResp.Profile?.Personal?.FirstName;
                        user.profile.mobileNumber = profileResp.Profile?.ContactDetails?.MobileNumber;
                        user.profile.genderCode = profileResp.Profile?.Personal?.Gender;
                        user.profile.nationality = profileResp.Profile?.Personal?.Nationality;
                        user.profile.accountType = profileResp.Profile?.Personal?.AccountType;

                        // Storage comes before the singleton refresh; if storing throws, the catch
                        // runs and the singleton keeps the old profile.
                        var jsonString = JsonConvert.SerializeObject(user);
                        await PreferenceDataHelper.Instance.SetSensitiveInfo("userInfo", jsonString);
                        AppSingletonHelper.Current.RefreshObjectV1(user, "userInfo");
                    }
                }
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(GetMemberProfile) } });

            }

        }

        /// <summary>
        /// Registers this device as a key endpoint for the member and reservation. On success the
        /// parsed endpoint is returned. On failure, an error body with code "400" or status "error"
        /// is turned into an output flagged IsUserBlocked, and any other failure gives null. A null
        /// response throws at the error parse, is caught, and also gives null.
        /// </summary>
        public async Task<DalvirenEndPointOutput> CreateEndPoint(string deviceId, string deviceName, string deviceType, CurrentReservation reservation, List<string> lstLabels = null)
        {
            try
            {
                var endPointInput = new GetEndPointInput
                {
                    MemberId = User.profile.memberId,
                    DeviceId = deviceId,
                    DeviceName = deviceName,
                    DeviceType = deviceType,
                    PmsMemberId = reservation?.PmsMemberID ?? "",
                    PropertyCode = reservation?.PropertyCode,
                };
                var apiResponse = await DALVIREN.Helper.APIHelper.GetInstance().RestService.CreateEndPoint(endPointInput, User.token);
                // The raw response, even a failed or null one, is logged with the labels before it
                // is checked.
                DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.GetEndPointAPI, lstLabels, apiResponse, provider: nameof(MobileKeyService.AssaAbloy));

                if (apiResponse != null && apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    return JsonConvert.DeserializeObject<DalvirenEndPointOutput>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                }
                else
                {
                    var response = new DalvirenEndPointOutput();
                    var errorResponse = JsonConvert.DeserializeObject<ApiErrorResponse>(apiResponse.ErrorMessage);
                    // Example: an error body of {"Status":"error"} with no code still blocks,
                    // leaving Status null and Message set to the body's ErrorMessage.
                    if (errorResponse?.ErrorCode == "400" || errorResponse?.Status == "error")
                    {
                        response.IsUserBlocked = true;
                        response.Status = errorResponse.ErrorCode;
                        response.Message = errorResponse.ErrorMessage;
                        return response;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes( ex, new Dictionary<string, string> {
                    { "Method Name", nameof(CreateEndPoint) } });
                return null;
            }
        }

        /// <summary>
        /// Builds a key issue request for the endpoint and returns the REST client's result as is.
        /// Exceptions go to App Center crash tracking and give null. The lock type comparison is
        /// case-sensitive, so "Saflok" takes the multi-door path, and a null lock type throws into
        /// the catch.
        /// </summary>
        public async Task<DalvirenResult> IssueMobileKey(CurrentReservation reservation, string endPoint, string locktype = "")
        {
            try
            {
                var keyIssueInput = new IssueMobileKeyInput
                {
                    MemberId = User.profile.memberId
                };
                // Saflok locks get only the current room; other lock types get every cached room
                // at the same property as well.
                if (locktype.Equals("saflok"))
                {
                    keyIssueInput.Doors = PrepareDoorsForSaflok(reservation);

                }
                else
                {
                    keyIssueInput.Doors = PrepareDoors(reservation);
                }
                keyIssueInput.PropertyCode = reservation.PropertyCode;
                keyIssueInput.MemberId = User.profile.memberId;
                keyIssueInput.EndpointId = endPoint;

                return await DALVIREN.Helper.APIHelper.GetInstance().RestService.IssueMobileKey(keyIssueInput, User.token);
            }
            catch (Exception ex)
            {
                Crashes.TrackError( ex, new Dictionary<string, string> { { "Method Name", nameof(IssueMobileKey) } });
                return null;
            }
        }


        /// <summary>
        /// Sends the room, PMS id, property, credential number, expiry time and endpoint for a
        /// status check, and returns the REST result unchanged, or null if an exception is thrown.
        /// </summary>
        public async Task<DalvirenResult> GetKeyStatus(CurrentReservation reservation, string endPoint, int MobileKeyNo, DateTime sdkCheckOutDateTime)
        {
            try
            {
                var keyStatusInput = new KeyStatusInput
                {
                    MemberId = User.profile.memberId,
                    Door = reservation.MobileKeyRoomNumber,
                    PmsId = reservation.PmsResId,
                    PropertyCode = reservation.PropertyCode,
                    MobileKeyCredentialId = MobileKeyNo,
                    KeyExpiryTime = sdkCheckOutDateTime,
                    EndPointId = endPoint
                };
                return await DALVIREN.Helper.APIHelper.GetInstance().RestService.GetKeyStatus(keyStatusInput, User.token);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string> { { "Method Name", nameof(GetKeyStatus) } });
                return null;
            }
        }

        /// <summary>
        /// Collects the doors for a key issue: every cached key at the reservation's property, then
        /// the reservation's own room, reduced to one door per PmsId. Example: cached PmsId 5 room
        /// 101 and PmsId 7 room 210 at this property, with a reservation of PmsId 9 room 305, gives
        /// three doors in that order.
        /// </summary>
        List<Door> PrepareDoors(CurrentReservation reservation)
        {
            var doors = new List<Door>();
            var doorsList = GetAllMobileKeyStatuses();
            if (doorsList != null)
            {
                foreach (var mKey in doorsList)
                {
                    // Cached keys at other properties are left out, so one request names doors of
                    // a single property only.
                    if (mKey.PropertyCode == reservation.PropertyCode)
                    {
                        doors.Add(new Door
                        {
                            DoorNo = mKey.RoomNo,
                            PmsId = mKey.PmsResId
                        });
                    }
                }
            }
            // If room number is not present in key cache add that lastly
            doors.Add(new Door
            {

                DoorNo = reservation.MobileKeyRoomNumber,
                PmsId = reservation.PmsResId
            });


            // Grouping by PmsId keeps the first door per reservation, so a cached key for the same
            // PmsId wins over the current reservation's room appended above. Example: cache holds
            // room 101 for PmsId 5 and the reservation now says room 102; only 101 is sent.
            var duplicates = doors.GroupBy(p => p.PmsId);
            // GroupBy and Select never return null, so these null checks do not change the result.
            if (duplicates == null)
            {
                return null;
            }
            var unDuplicated = duplicates.Select(x => x.First());
            if (unDuplicated == null)
            {
                return null;
            }
            return unDuplicated.ToList();
        }

        /// <summary>
        /// Returns one door for the reservation's own room; with a single entry, the grouping step
        /// leaves the list unchanged.
        /// </summary>
        List<Door> PrepareDoorsForSaflok(CurrentReservation reservation)
        {

            var lstDoors = new List<Door>(){
                new Door
                {

                    DoorNo = reservation.MobileKeyRoomNumber,
                    PmsId = reservation.PmsResId
                }
            };
            var duplicates = lstDoors.GroupBy(p => p.PmsId);
            if (duplicates == null)
            {
                return null;
            }
            var unDuplicated = duplicates.Select(x => x.First());
            if (unDuplicated == null)
            {
                return null;
            }
            return unDuplicated.ToList();
        }

        /// <summary>
        /// Asks the server to remove the key for the reservation's room, with the reason
        /// "Remove_key". Returns the parsed output, or null when the call fails, throws, or the
        /// body reports status "error". A null profile or reservation throws into the catch.
        /// </summary>
        public async Task<RevokeMobileKeyOutput> RevokeMobileKey(CurrentReservation reservation, string visionlineCredentialId, string deviceId = "", bool isCheckout = false, string endpointId = "")
        {
            try
            {
                var revokeKeyInput = new RevokeKeyInput
                {
                    Doors = new List<string> { reservation.MobileKeyRoomNumber },
                    RemoveReason = "Remove_key",
                    PmsId = reservation.PmsResId,
                    PropertyCode = reservation.PropertyCode,
                    MemberId = User.profile.memberId,
                    VisionlineCredentialId = visionlineCredentialId
                };

                // The endpoint id is sent only when no credential id is given, so one of the two
                // identifies the key.
                if (string.IsNullOrEmpty(visionlineCredentialId))
                {
                    revokeKeyInput.EndPointId = endpointId;
                }
                var apiResponse = await DALVIREN.Helper.APIHelper.GetInstance().RestService.RevokeMobileKey(revokeKeyInput, User.token);
                if (apiResponse != null && apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    // On checkout the endpoint refresh is started on the interaction, if one is
                    // attached, after a successful revoke.
                    if (isCheckout)
                    {
                        // The completion callback only writes to the console. The revoke result
                        // below is parsed whether or not this step runs.
                        ReservationInteraction?.UpDateEndPoint(() =>
                        {
                            Console.WriteLine("***Auto-Update Endpoint Success");
                        });
                    }



                    var revokeResponse = JsonConvert.DeserializeObject<RevokeMobileKeyOutput>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    // A body with status "error" counts as a failed revoke even when the HTTP call
                    // succeeded.
                    if (revokeResponse?.Status == "error")
                    {
                        return null;
                    }
                    return revokeResponse;
                }
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(RevokeMobileKey) } });
                return null;
            }
        }


        /// <summary>
        /// Finds the cached key for a booking and the current member. Returns null when the cache
        /// is empty or holds no match.
        /// </summary>
        public MobileKeyStatus GetMobileKeyStatusByReservation(string confirmationNumber)
        {
            var mobileKeyStatuses = GetAllMobileKeyStatuses();
            if (mobileKeyStatuses != null && mobileKeyStatuses.Count > 0)
            {
                return mobileKeyStatuses.Find(x => x.ConfirmationNumber == confirmationNumber && x.MemberId == User.profile.memberId);
            }
            return null;
        }

        /// <summary>
        /// Drops the first cached key for the booking and current member, matching any room, and
        /// does not touch the removed-keys cache. The list is saved even when nothing matched; a
        /// missing cache then stores JSON null.
        /// </summary>
        public void RemoveMobileKeyStatusFromCacheForSaflok(string confirmationNumber)
        {
            List<MobileKeyStatus> mobileKeyStatuses = GetAllMobileKeyStatuses();
            if (mobileKeyStatuses != null && mobileKeyStatuses.Count > 0)
            {
                int foundElementIndex = mobileKeyStatuses.FindIndex(x => x.ConfirmationNumber == confirmationNumber && x.MemberId == User.profile.memberId);
                if (foundElementIndex != -1)
                {
                    mobileKeyStatuses.RemoveAt(foundElementIndex);
                }

            }
            // Save merged data
            SaveMobileKeys(mobileKeyStatuses);
        }
        /// <summary>
        /// Deserializes the device-wide key list, stored under one key for all members. Entries
        /// carry MemberId, and several callers filter on it.
        /// </summary>
        public List<MobileKeyStatus> GetAllMobileKeyStatuses()
        {
            return JsonConvert.DeserializeObject<List<MobileKeyStatus>>(PreferenceDataHelper.Instance.GetStringFor("deviceMobilekey"), new JsonSerializerSettings { Error = HandleDeserializationError });
        }

        /// <summary>
        /// Inserts or updates a key record and writes the whole list back. A new record keeps
        /// whatever MemberId it carries, while the lookup compares against the current member.
        /// Fields that are not copied, such as room and property, keep their first saved values.
        /// </summary>
        public void SaveOrUpdateMobileKeystatus(MobileKeyStatus mobileKeyStatus)
        {
            List<MobileKeyStatus> mobileKeyStatuses = GetAllMobileKeyStatuses();
            if (mobileKeyStatuses != null && mobileKeyStatuses.Count > 0)
            {
                // The match is by confirmation number and the current member, so each member keeps
                // one key record per booking; an existing record has only its key fields
                // overwritten.
                var foundElement = mobileKeyStatuses.Find(x => x.ConfirmationNumber == mobileKeyStatus.ConfirmationNumber && x.MemberId == User.profile.memberId);
                if (foundElement == null)
                {
                    mobileKeyStatuses.Add(mobileKeyStatus);
                }
                else
                {
                    foundElement.EndPoint = mobileKeyStatus.EndPoint;
                    foundElement.InvitationCode = mobileKeyStatus.InvitationCode;
                    foundElement.IsEndPointSetup = mobileKeyStatus.IsEndPointSetup;
                    foundElement.IsMobileKeyIssued = mobileKeyStatus.IsMobileKeyIssued;
                    foundElement.MobileKeyNo = mobileKeyStatus.MobileKeyNo;
                    foundElement.CurrentKeyStatus = mobileKeyStatus.CurrentKeyStatus;
                    foundElement.MobileKeyCredentialId = mobileKeyStatus.MobileKeyCredentialId;
                }
            }
            else
            {
                mobileKeyStatuses = new List<MobileKeyStatus>();
                mobileKeyStatuses.Add(mobileKeyStatus);
            }
            SaveMobileKeys(mobileKeyStatuses);
        }
        /// <summary>
        /// Removes the matching key record, saves the list, then records the key in the
        /// removed-keys cache. When the cache is missing, JSON null is saved and the removed key is
        /// still recorded.
        /// </summary>
        public void RemoveMobileKey(MobileKeyStatus mobileKeyStatus)
        {
            List<MobileKeyStatus> mobileKeyStatuses = GetAllMobileKeyStatuses();
            if (mobileKeyStatuses != null && mobileKeyStatuses.Count > 0)
            {
                // RoomNo is matched as well, so keys for other rooms under the same booking stay
                // cached.
                mobileKeyStatuses.RemoveAll(x => x.ConfirmationNumber == mobileKeyStatus.ConfirmationNumber && x.MemberId == User.profile.memberId && x.RoomNo == mobileKeyStatus.RoomNo);
            }
            // Save merged data
            SaveMobileKeys(mobileKeyStatuses);
            // The removed key is also recorded in a per-member removed-keys cache, which keeps one
            // entry per confirmation number.
            UpdateRemovedCahce(mobileKeyStatus);
        }

        /// <summary>
        /// Appends the key to the member's removed-keys list only when no entry shares its
        /// confirmation number; otherwise nothing is written. Example: removing room 101 and then
        /// room 102 of one booking keeps only the room 101 record.
        /// </summary>
        void UpdateRemovedCahce(MobileKeyStatus mobileKeyStatus)
        {
            // Fetching and Updating Removed Keys Cache
            List<MobileKeyStatus> cahedMobileKeyStatuses = JsonConvert.DeserializeObject<List<MobileKeyStatus>>(PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetRemovedKeysCachekey(User.profile.memberId)), new JsonSerializerSettings { Error = HandleDeserializationError });
            if (cahedMobileKeyStatuses == null)
            {
                cahedMobileKeyStatuses = new List<MobileKeyStatus>();
            }
            var isAlreadyingCached = cahedMobileKeyStatuses?.Find(x => x.ConfirmationNumber == mobileKeyStatus.ConfirmationNumber);
            if (isAlreadyingCached == null)
            {
                cahedMobileKeyStatuses.Add(mobileKeyStatus);
                var removedKeysCacheString = JsonConvert.SerializeObject(cahedMobileKeyStatuses);
                PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetRemovedKeysCachekey(User.profile.memberId), removedKeysCacheString);
            }
        }
        /// <summary>
        /// Overwrites the whole stored key list, so callers pass back the full list they loaded and
        /// changed, not just the changed entries.
        /// </summary>
        public void SaveMobileKeys(List<MobileKeyStatus> mobileKeyStatuses)
        {
            var mobileKeyStatusesString = JsonConvert.SerializeObject(mobileKeyStatuses);
            PreferenceDataHelper.Instance.SetStringFor("deviceMobilekey", mobileKeyStatusesString);
        }


        /// <summary>
        /// Reads the eco-friendly choice stored under a key built from the current member and
        /// confirmation number; the result is null when nothing is stored and the read succeeds.
        /// </summary>
        public GoGreenCache GetGoGreenCacheStatus(string confirmationNumber)
        {
            return JsonConvert.DeserializeObject<GoGreenCache>(PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetGoGreenCachekey(User.profile.memberId, confirmationNumber)), new JsonSerializerSettings { Error = HandleDeserializationError });
        }

        /// <summary>
        /// Replaces the stored choice for this member and booking with a new record holding the
        /// flag.
        /// </summary>
        public void SaveGoGreenCacheStatus(string confirmationNumber, bool enabled)
        {

            var goGreenState = JsonConvert.SerializeObject(new GoGreenCache()
            {
                ConnfirmationNumber = confirmationNumber,
                GoGreenAccepted = enabled,
                MemberId = User.profile.memberId
            });
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetGoGreenCachekey(User.profile.memberId, confirmationNumber), goGreenState);
        }


        /// <summary>
        /// Decides whether to offer the eco-friendly option for a reservation and, if so, fetches
        /// estimates and marks whether the choice can still be changed. The checks run in this
        /// order: member type, cached decline, syncing the cache flag with the reservation, the
        /// property switch, then the first-day window. Every exit calls onSuccess with the same
        /// value it returns, null when the option is hidden or the call fails.
        /// </summary>
        public async Task<GetGoGreenOutput> GetGoGreenEstitmates(Reservation currentReservation, Action<GetGoGreenOutput> onSuccess)
        {

            try
            {
                var isUntilFirstDay = false;
                var goGreenCache = GetGoGreenCacheStatus(currentReservation.ConfirmationNumber);
                // Bookers and secondary guests never see the eco-friendly option.
                if (currentReservation?.MemberType?.ToLower() == "booker" || currentReservation?.MemberType?.ToLower() == "secondary")
                {
                    onSuccess?.Invoke(null);
                    return null;
                }
                // A cached decline wins unless the reservation itself shows the option as
                // accepted.
                if (goGreenCache != null && !goGreenCache.GoGreenAccepted && !currentReservation.GoGreenUserAccepted)
                {
                    onSuccess?.Invoke(null);
                    return null;
                }

                // User accepted or rejected recently
                if (goGreenCache != null && goGreenCache.GoGreenAccepted != currentReservation.GoGreenUserAccepted)
                {
                    PreferenceDataHelper.Instance.RemoveStringFor(currentReservation.ConfirmationNumber);
                    goGreenCache.GoGreenAccepted = currentReservation.GoGreenUserAccepted;
                }
                if (!currentReservation.GoGreenPropertyEnabled)
                {
                    onSuccess?.Invoke(null);
                    return null;
                }

                // Check if can reject
                if (currentReservation.ReservationStatus == "Arrived")
                {
                    if (!string.IsNullOrEmpty(currentReservation.ReservationPropertyDetails?.TimeZone))
                    {
                        isUntilFirstDay = CommonUtility.IsFirstDayOfReservation(currentReservation.CheckInDate, currentReservation.ReservationPropertyDetails?.TimeZone);
                    }
                }
                else
                {
                    isUntilFirstDay = true;
                }

                // If User have already booked GG. They shouldn't be able to unselect it.
                if (!isUntilFirstDay && !currentReservation.GoGreenUserAccepted)
                {
                    // Example: an arrived guest on day two who has not accepted sees nothing,
                    // while one who has accepted still gets read-only estimates.
                    onSuccess?.Invoke(null);
                    return null;
                }

                // Estimates are requested per property and PMS reservation id.
                var apiInput = new GetGoGreenInput
                {
                    MemberId = User.profile.memberId,
                    PropertyCode = currentReservation.PropertyCode,
                    PmsId = currentReservation.PmsResId
                };
                var apiResponse = await DALVIREN.Helper.APIHelper.GetInstance().RestService.GetGoGreenEstitmates(apiInput, User.token);

                if (apiResponse != null && apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    var response = JsonConvert.DeserializeObject<GetGoGreenOutput>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    // Once accepted the option is read-only; it is editable only while not
                    // accepted and still within the first day.
                    if (isUntilFirstDay)
                    {
                        if (!currentReservation.GoGreenUserAccepted)
                        {
                            response.IsReadOnly = false;
                        }
                        else
                        {
                            response.IsReadOnly = true;
                        }
                    }
                    else
                    {
                        response.IsReadOnly = true;
                    }

                    // A reply that parses to null throws when IsReadOnly is set, and the catch
                    // then reports null through onSuccess.
                    onSuccess?.Invoke(response);
                    return response;

                }
                onSuccess?.Invoke(null);
                CommonUtility.ReportAPIFailureLog(apiResponse?.ErrorMessage, nameof(GetGoGreenEstitmates));
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(GetGoGreenEstitmates) } });
                CommonUtility.ReportLog(ex, nameof(GetGoGreenEstitmates));
                onSuccess?.Invoke(null);
                return null;
            }

        }


        /// <summary>
        /// Turning the option on calls the server; on success, it caches the choice, marks the
        /// reservation accepted, rewrites it in the upcoming cache and publishes a non-forced
        /// refresh. Turning it off only caches the decline and returns true without calling the
        /// server. Any exception returns false.
        /// </summary>
        public async Task<bool> SaveGoGreen(CurrentReservation currentReservation, bool enabled)
        {
            try
            {

                /// Even we provide UI to revert. We are maintaining on/off only in Cache
                if (enabled)
                {
                    var apiInput = new SaveGoGreenInput
                    {
                        MemberId = User.profile.memberId,
                        PropertyCode = currentReservation.PropertyCode,
                        PmsId = currentReservation.PmsResId,
                        GoGreenEnabled = enabled
                    };
                    var apiResponse = await DALVIREN.Helper.APIHelper.GetInstance().RestService.SaveGoGreen(apiInput, User.token);
                    // Only IsSuccess is checked; the reply body is not parsed.
                    if (apiResponse != null && apiResponse.IsSuccess)
                    {
                        SaveGoGreenCacheStatus(currentReservation.ConfirmationNumber, enabled);
                        currentReservation.GoGreenUserAccepted = true;
                        // The changed reservation replaces its entry in the upcoming cache, so
                        // later reads see the acceptance.
                        UpdateAReservation(currentReservation);
                        GetInstance().Messenger.Publish(new ReservationRefreshMessage()
                        {
                            CanRefresh = true,
                            ReservationType = ReservationType.Upcoming,
                            ForceRefresh = false
                        });
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                }
                else
                {
                    SaveGoGreenCacheStatus(currentReservation.ConfirmationNumber, enabled);
                    return true;
                }
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(SaveGoGreen) } });
                CommonUtility.ReportLog(ex, nameof(SaveGoGreen));
                return false;
            }
        }





        /// <summary>
        /// Sends the transfer request with the current user's token and returns the parsed result,
        /// or null when the call fails or throws.
        /// </summary>
        public async Task<NativeBookingAirportTransferOutput> AddAirportTransfer(NativeBookingAirportTransferInput airportInput)
        {
            try
            {
                var apiResponse = await reservationService.AddAirportTransfer(airportInput, User?.token);
                if (apiResponse.IsSuccess && apiResponse.ResponseMessage != null)
                {
                    return JsonConvert.DeserializeObject<NativeBookingAirportTransferOutput>(apiResponse.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                }
                CommonUtility.ReportAPIFailureLog(apiResponse.ErrorMessage, nameof(GetReservationCharges));
                return null;
            }
            catch (Exception ex)
            {
                DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().TraceViewModelCrashes(ex, new Dictionary<string, string> { { "Method Name", nameof(GetReservationCharges) } });
                CommonUtility.ReportLog(ex, nameof(GetReservationCharges));
                return null;
            }

        }

        /// <summary>
        /// A null reservation is ignored, and a missing stored list throws. When nothing matches,
        /// Remove(null) changes nothing, and the reservation is simply appended. Example: stored A,
        /// B, C with an updated B gives A, C, B.
        /// </summary>
        public void UpdateAReservation(Reservation AReservation)
        {
            if (AReservation != null)
            {
                // The updated reservation replaces the cached one with the same confirmation
                // number and is appended at the end of the list.
                var reservations = PreferenceDataHelper.Instance.GetObjectFromKey<List<Reservation>>("upcomingReservations");

                var oldReservation = reservations.Find(res =>
                {
                    return res.ConfirmationNumber == AReservation.ConfirmationNumber;
                });
                reservations.Remove(oldReservation);
                oldReservation = AReservation;
                reservations.Add(oldReservation);



                PreferenceDataHelper.Instance.SetObjectKey<List<Reservation>>("upcomingReservations", reservations);
            }
        }
    }
}

/*
 * Looks up reservations made outside the member's account and attaches them to it.
 * GetReservationDetailsByName calls the reservation service with the guest's name, dates and
 * property plus the member's profile, formats each reservation's charges, and keeps the parsed
 * result in ReservationDetails. AddRetrievedReservations then saves each kept reservation for the
 * member and publishes one refresh of upcoming reservations, so it acts on whatever the last
 * lookup stored.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Helper;
using Newtonsoft.Json;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// Finds a reservation made outside the member's account by guest name, stay dates and
    /// property, and adds it to the member's reservations.
    /// </summary>
    public class RetrieveReservationViewModel : BaseReservationViewModel
    {
        public ReservationDetails ReservationDetails { get; set; }

        /// <summary>
        /// Dates are yyyy-MM-dd. Null when nothing was found or the call failed.
        /// </summary>
        public async Task<ReservationDetails> GetReservationDetailsByName(string checkInDate, string checkOutDate, string firstName, string lastName, string propertyCode)
        {
            // Offline, this returns null at once without touching IsBusy or ReservationDetails.
            if (!DalvirenConnectivityHelper.Current.IsNetworkAvailable)
            {
                return null;
            }
            try
            {
                IsBusy = true;
                // Starts from the input object kept in preferences and overwrites the search and
                // member fields on it.
                ReservationByNameInput input = PreferenceDataHelper.Instance.GetReservationDetailsByNameInput();
                input.CheckinDate = checkInDate;
                input.CheckoutDate = checkOutDate;
                input.FirstName = firstName;
                input.LastName = lastName;
                input.PropertyCode = propertyCode;
                input.MemberId = User?.profile?.memberId;
                input.MemberFirstName = User?.profile?.firstName;
                input.MemberLastName = User?.profile?.lastName;
                input.Email = User?.profile?.email;
                // An empty status list and CalculateCharges set to true are sent with every
                // lookup.
                input.ReservationStatus = new List<string>();
                input.CalculateCharges = true;
                DalvirenResult result = await APIHelper.GetInstance().RestService.GetReservationDetailsByName(input, User?.token);
                if (result?.IsSuccess == true)
                {
                    // ReservationDetails is assigned even when it holds no reservations.
                    // AddRetrievedReservations then finds none to save.
                    ReservationDetails = JsonConvert.DeserializeObject<ReservationDetails>(result.ResponseMessage, new JsonSerializerSettings { Error = HandleDeserializationError });
                    if (ReservationDetails?.Reservations?.Count > 0)
                    {
                        foreach (var reservation in ReservationDetails.Reservations)
                        {
                            // A missing level anywhere in the charge summary passes a null amount
                            // to GetAmountStringWithCurrency, together with the reservation's
                            // currency.
                            var charges = reservation.ReservationCharges?.ChargesSummary?.TotalCharges;
                            reservation.ReservationAccomCharge = CommonUtility.GetAmountStringWithCurrency(charges?.Accomm?.AccommAmount, reservation.Currency);
                            reservation.ReservationTax = CommonUtility.GetAmountStringWithCurrency(charges?.Tax?.TaxAmount, reservation.Currency);
                            reservation.ReservationTotalCharge = CommonUtility.GetAmountStringWithCurrency(charges?.Total, reservation.Currency);
                        }
                        return ReservationDetails;
                    }
                }
                // Null both for a failed call and for a successful call that found no
                // reservations.
                return null;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", nameof(GetReservationDetailsByName) } });
                CommonUtility.ReportLog(ex, nameof(GetReservationDetailsByName));
                return null;
            }
            finally
            {
                // Runs on every path after IsBusy was set, including the exception path.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Saves the found reservations as retrieved for the member and reloads the upcoming list
        /// from the service, which now returns them too.
        /// </summary>
        public void AddRetrievedReservations()
        {
            // With no prior lookup the loop saves nothing, but the refresh below is still
            // published.
            foreach (var reservation in ReservationDetails?.Reservations ?? new List<ReservationBillingInfo>())
            {
                ReservationManager.GetInstance().SaveRetrieveReservation(new ReservationId
                {
                    ConfirmationNumber = reservation.ConfirmationNumber,
                    PmsId = reservation.PmsResId,
                    IsRetrivedReservation = true,
                    PmsMemberID = reservation.PmsMemberID,
                    PropertyCode = reservation.PropertyCode
                }, User?.profile?.memberId);
            }
            // Published once after all the saves, not once per reservation.
            DALVIRENMessenger.GetInstance().Publish(new ReservationRefreshMessage
            {
                CanRefresh = true,
                ReservationType = ReservationType.Upcoming,
                ForceRefresh = true
            });
        }
    }
}

/*
 * Backs the detail screen of one upcoming booking. GetManageReservationDetails has to run first.
 * It stores the manage-reservation output that the modify and cancel pop-ups, the voucher-tagged
 * booking list and the cancel request all read. Until it has run, they behave as though the
 * booking has no voucher and no tagged bookings. Cancelling publishes a forced refresh of upcoming
 * reservations, and go-green estimates reach the screen through IUpcomingReservationInteraction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Messenger;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    /// <summary>
    /// One upcoming booking and its manage-reservation details: modify, cancel, airport transfer
    /// and go green.
    /// </summary>
    public class UpcomingReservationDetailViewModel : BaseReservationViewModel
    {
        private IUpcomingReservationInteraction UpcomingReservationInteraction;
        public CurrentReservation ReservationDetail { get; set; }
        /// <summary>
        /// Set by GetManageReservationDetails and null until then. The readers below treat null as
        /// no voucher and no tagged bookings.
        /// </summary>
        public ManageReservationOutput manageReservationOutput { get; set; }

        public UpcomingReservationDetailViewModel(IUpcomingReservationInteraction upcomingReservationInteraction, CurrentReservation reservationDetail)
        {
            UpcomingReservationInteraction = upcomingReservationInteraction;
            ReservationDetail = reservationDetail;
        }

        public async Task<ManageReservationOutput> GetManageReservationDetails()
        {
            IsBusy = true;
            // The language is sent lower-cased, and the currency is the user's own, alongside the
            // booking's confirmation and channel connect numbers.
            ModifyReservationInput input = new ModifyReservationInput
            {
                MemberId = User?.profile?.memberId,
                Language = CopyWriteHelper.Instance().CurrentLanguage.ToLower(),
                Propertycode = ReservationDetail?.PropertyCode,
                CurrencyCode = UserCurrency,
                ConfirmationNumber = ReservationDetail?.ConfirmationNumber,
                ChannelConnectNumber = ReservationDetail?.ChannelConnectNumber
            };
            // The result replaces any earlier output, even when it is null.
            manageReservationOutput = await ReservationManager.GetInstance().GetManageReservationDetails(input);
            IsBusy = false;
            return manageReservationOutput;
        }

        public void GetGogreenEstimates()
        {
            // The estimate arrives in a callback and is handed to the screen only when an
            // interaction was given.
            ReservationManager.GetInstance().GetGoGreenEstitmates(ReservationDetail, response =>
            {
                UpcomingReservationInteraction?.ShowGoGreen(response);
            });
        }

        /// <summary>
        /// A booking sharing its voucher with other bookings cannot be modified on its own, so the
        /// guest gets only the explanation. Otherwise the flow goes on to the search list, first
        /// telling the guest when the booking's voucher moves to the new booking.
        /// </summary>
        public ManageReservationVoucherPopUpResponse ShowPopUpOnModifyReservationClick()
        {
            var response = new ManageReservationVoucherPopUpResponse();
            // The tagged check comes first. A booking with tagged partners therefore never reaches
            // the voucher message, and its NavigationScreen stays unset.
            if (GetVoucherTaggedConfirmationNumbers().Count > 0)
            {
                response.ShowPopup = true;
                response.PopupTitle = Language.NB_Booking_Cannot_Be_modified_popup_title;
                response.PopupMessage = Language.NB_Booking_Cannot_Be_modified_popup_description;
                return response;
            }
            response.NavigationScreen = NavigationScreen.SearchList;
            // Example: a voucher with MinSpendAmount 50 passes "50" and the booking's currency to
            // GetAmountStringWithCurrency for the min-spend message. With 0 or less, the plain
            // message is used. The invariant culture keeps any decimal point as a dot.
            if (!string.IsNullOrEmpty(manageReservationOutput?.VoucherCode))
            {
                response.ShowPopup = true;
                response.PopupTitle = Language.NB_Voucher_Applied_To_New_Booking_popup_title;
                response.PopupMessage = manageReservationOutput.MinSpendAmount > 0
                    ? string.Format(Language.NB_Voucher_Applied_To_New_Booking_popup_description_min_spend, CommonUtility.GetAmountStringWithCurrency(manageReservationOutput.MinSpendAmount.ToString(CultureInfo.InvariantCulture), manageReservationOutput.Currency))
                    : Language.NB_Voucher_Applied_To_New_Booking_popup_description;
            }
            return response;
        }

        /// <summary>
        /// When other bookings share this booking's voucher, they are cancelled with it, so their
        /// confirmation numbers are listed to the guest first.
        /// </summary>
        public ManageReservationVoucherPopUpResponse ShowPopUpOnCancelReservationClick()
        {
            var response = new ManageReservationVoucherPopUpResponse();
            var taggedConfirmationNumbers = GetVoucherTaggedConfirmationNumbers();
            // With no tagged bookings, the response stays at its defaults and no pop-up is
            // requested.
            if (taggedConfirmationNumbers.Count > 0)
            {
                response.ShowPopup = true;
                response.NavigationScreen = NavigationScreen.ShowListOnCancel;
                response.PopupTitle = Language.NB_Manage_Reservation_cancel_all_reservations_tagged_with_voucher_popup_title;
                response.PopupMessage = Language.NB_Manage_Reservation_cancel_all_reservations_tagged_with_voucher_popup_description;
                // Example: tagged bookings B2 and B3 give the list text "B2, B3".
                response.ReservationListMessage = string.Join(", ", taggedConfirmationNumbers);
            }
            return response;
        }

        /// <summary>
        /// Cancels this booking together with the bookings tagged with its voucher. Upcoming
        /// reservations are reloaded from the service unless the cancellation failed.
        /// </summary>
        public async Task<NativeBookingCancelReservationOutput> HandleCancelReservation()
        {
            try
            {
                IsBusy = true;
                // This booking goes first. The tagged list already excludes it and any duplicates,
                // so no number is sent twice.
                var confirmationNumbers = new List<string> { ReservationDetail.ConfirmationNumber };
                confirmationNumbers.AddRange(GetVoucherTaggedConfirmationNumbers());
                NativeBookingCancelReservationInput input = new NativeBookingCancelReservationInput
                {
                    MemberId = User?.profile?.memberId,
                    Propertycode = ReservationDetail.PropertyCode,
                    language = CopyWriteHelper.Instance().CurrentLanguage.ToLower(),
                    ConfirmationNumberList = confirmationNumbers
                };
                var output = await ReservationManager.GetInstance().GetCancelReservationDetails(input);
                // Any status other than "failure" counts as success, including a null status. The
                // output is returned either way.
                if (output != null && output.Status != "failure")
                {
                    DALVIRENMessenger.GetInstance().Publish(new ReservationRefreshMessage
                    {
                        CanRefresh = true,
                        ReservationType = ReservationType.Upcoming,
                        ForceRefresh = true
                    });
                }
                return output;
            }
            catch (Exception ex)
            {
                CrashAnalytics(ex, new Dictionary<string, string> { { "Method Name", nameof(HandleCancelReservation) } });
                CommonUtility.ReportLog(ex, nameof(HandleCancelReservation));
                return null;
            }
            finally
            {
                // IsBusy is cleared on every path, including the exception path that returns null.
                IsBusy = false;
            }
        }

        public string GetCancellationConfirmedMsg()
        {
            // A missing text gives an empty message, and a missing email fills the placeholder
            // with an empty string.
            return string.Format(Language.NB_Cancellation_Confirmed_description ?? string.Empty, User?.profile?.email ?? string.Empty);
        }

        /// <summary>
        /// Sends the flight number and arrival time of the booking's airport transfer. A failed
        /// call gives an output without status.
        /// </summary>
        public async Task<NativeBookingAirportTransferOutput> CallAirportAddOns(ManageReservationAddonOutput manageReservationAddon, string flightNo, string arrivalTime)
        {
            NativeBookingAirportTransferInput input = new NativeBookingAirportTransferInput
            {
                MemberId = User?.profile?.memberId,
                Action = "update",
                ConfirmationNumber = ReservationDetail?.ConfirmationNumber,
                FlightNo = flightNo,
                Date = arrivalTime,
                Language = CopyWriteHelper.Instance().CurrentLanguage.ToLower(),
                PropertyCode = ReservationDetail?.PropertyCode
            };
            // Action is always "update". A null service result becomes an empty output with no
            // status set.
            return await ReservationManager.GetInstance().AddAirportTransfer(input) ?? new NativeBookingAirportTransferOutput();
        }

        List<string> GetVoucherTaggedConfirmationNumbers()
        {
            // Example: tagged numbers A (this booking), B, B and an empty one give [B]. Without
            // manage details, the list is empty.
            return manageReservationOutput?.VoucherTaggedReservationList?
                .Select(x => x.ConfirmationNumber)
                .Where(x => !string.IsNullOrEmpty(x) && x != ReservationDetail?.ConfirmationNumber)
                .Distinct()
                .ToList() ?? new List<string>();
        }
    }
}

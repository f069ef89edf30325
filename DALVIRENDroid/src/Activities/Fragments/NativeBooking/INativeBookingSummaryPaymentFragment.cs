/*
 * Refresh hooks for the booking summary and payment screen, where each Update method redraws one
 * section. The voucher methods add or remove a RedeemVoucher, and ShowVoucherExceedPopup shows
 * text supplied by the caller.
 */
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public interface INativeBookingSummaryPaymentFragment
    {
        void UpdateSpecialRequest();

        void UpdatePaymentMethod();

        void UpdateAddOnsSelction();

        void UpdateGuestDetails();
       

        void UpdateSelectedRoomsDetails();

        /// <summary>
        /// The bool tells the implementer whether any room was actually deleted.
        /// </summary>
        void UpdateChargesAfterRoomDelete(bool IsAnyRoomDeteled);

        void UpdatePersonalDataConsentSelection(bool isChecked);

        void UpdateRedeemSummary();

        void UpdateAfterVoucherSelection(RedeemVoucher vocher);

        void RemoveVoucherClick(RedeemVoucher vocher);

        void ShowVoucherExceedPopup(string title,string message,string buttontitle);

    }
}

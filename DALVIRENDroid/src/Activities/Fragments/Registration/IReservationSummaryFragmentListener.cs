/*
 * Refresh and voucher callbacks for the registration summary. Its voucher signatures match the
 * booking summary payment contract: apply or remove a RedeemVoucher, or show a popup from caller
 * text.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    public interface IReservationSummaryFragmentListener
    {
        void UpdateRegistrationSummary();
        void UpdateAfterVoucherSelection(RedeemVoucher vocher);

        void RemoveVoucherClick(RedeemVoucher vocher);

        void ShowVoucherExceedPopup(string title, string message, string buttontitle);
    }
}

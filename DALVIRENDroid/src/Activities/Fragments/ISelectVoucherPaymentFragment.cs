/*
 * Callbacks from a voucher row on the payment screen: view terms, use now, or unlink it.
 */
using Android.Runtime;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments
{
    public interface ISelectVoucherPaymentFragment
    {
        void GoToViewTncPage(RedeemVoucher result);
        void UseNowClick(RedeemVoucher result);
        void RemoveVoucherLink(RedeemVoucher result);
    }
}

/*
 * Callbacks from a voucher list to open a voucher's detail page, with its index, or its terms.
 */
using Android.Runtime;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.Activities.Fragments
{
    public interface IVoucherFragment
    {
        void MoveToDetailFragment(VoucherModal voucherModal, int index);
        void MoveToViewTermsFragment(VoucherModal voucherModal);
    }
}

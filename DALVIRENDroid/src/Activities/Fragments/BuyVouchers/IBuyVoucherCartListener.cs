/*
 * Callbacks a voucher cart uses to edit or delete an entry by position, recalculate totals and
 * drop a selection.
 */
using Android.Runtime;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
   public interface IBuyVoucherCartListener
    {
        void CartEditDeleteButtonClick(InCartVocuher voucherPurchaseOption,int position);
        void UpdateCalculations();
        void RemoveCurrentSelectedVoucher(int selectedposition);
    }
}

/*
 * Callbacks for voucher list filtering: chosen voucher types, search picks, sort index changes and
 * clearing all filters.
 */
using Android.Runtime;
using System.Collections.Generic;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    public interface IBuyVoucherListener
    {
        void OnVoucherTypeSelection(List<string> selectedvoucherItems);
        void OnSearchListitemSelection();
        void OnVoucherSortingChanged(int index);
        void OnVoucherClearFilterSelection();
    }
}

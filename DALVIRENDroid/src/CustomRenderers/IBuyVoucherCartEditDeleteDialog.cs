/*
 * Cart dialog actions on an InCartVocuher: edit, remove, refresh or show similar vouchers. Each
 * also passes the item's list position.
 */
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.CustomRenderers
{
    public interface IBuyVoucherCartEditDeleteDialog
    {
        void EditClickhandle(InCartVocuher selctedVoucher, int position);
        void RemoveClickHandle(InCartVocuher selctedVoucher, int position);

        void RefreshClickHandle(InCartVocuher selctedVoucher, int position);

        void SimilarVouchersClickHandle(InCartVocuher selctedVoucher, int position);
    }
}

/*
 * Choices from the shop bottom sheet: open the buy-points fragment or the buy-voucher fragment.
 */
namespace DALVIREN.Droid.CustomRenderers
{
    public interface IShopBottomSheet
    {
        void OpenBuypointsFragment();
        void OpenBuyVoucherFragment();
    }
}

/*
 * Callbacks to refresh the cart icon and to open vouchers of a category.
 */
namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    public interface IUdapteCartIconData
    {
        void UpdateCartIconData();
        void SimilarVoucherSelectionClicked(string vouchercategory);
    }
}

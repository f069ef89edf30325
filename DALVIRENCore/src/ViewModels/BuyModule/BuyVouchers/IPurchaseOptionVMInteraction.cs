/*
 * The same no-argument ReloadUI callback as the cart interaction, declared separately.
 */
namespace DALVIREN.Core.ViewModels.BuyModule.BuyVouchers
{
    public interface IPurchaseOptionVMInteraction
    {
        void ReloadUI();
    }
}

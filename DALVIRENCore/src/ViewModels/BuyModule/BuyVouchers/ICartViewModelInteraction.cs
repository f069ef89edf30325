/*
 * Asks the implementer to reload its UI, passing no data.
 */
namespace DALVIREN.Core.ViewModels.BuyModule.BuyVouchers
{
    public interface ICartViewModelInteraction
    {
        void ReloadUI();
    }
}

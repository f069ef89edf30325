/*
 * Shares its name with the BuyModule interface but sits in another namespace, and adds tier
 * details and error-code failure.
 */
using DALVIREN.Core.ViewModels.Base;
namespace DALVIREN.Core.ViewModels.BuyModule.MaintainUpgradeTier
{
    public interface IBuyVoucherViewInteraction : IViewModelInteraction
    {
        void DidReceiveTierDetails();
        void DidReceiveFailure(string errorCode);
    }
}

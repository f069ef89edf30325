using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    /// <summary>
    /// The view of the redeem-voucher journey (VouchersViewModel built with reservation charges).
    /// </summary>
    public interface IRedeemVoucherViewInteraction : IViewModelInteraction
    {
    }
}

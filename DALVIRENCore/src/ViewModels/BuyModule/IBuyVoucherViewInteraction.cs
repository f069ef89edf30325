/*
 * Extends the base success callback with separate signals for search metadata, voucher details,
 * and failure by error code.
 */
using DALVIREN.Core.ViewModels.Base;
namespace DALVIREN.Core.ViewModels.BuyModule
{
    public interface IBuyVoucherViewInteraction : IViewModelInteraction
    {
        void DidReceiveSearchMetaData();
        void DidReceiveVoucherDetails();
        void DidReceiveFailure(string errorCode);
    }
}

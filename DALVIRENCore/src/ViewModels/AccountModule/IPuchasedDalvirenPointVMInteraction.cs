/*
 * Adds a failure callback with an error message to the inherited success callback.
 */
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    public interface IPuchasedDalvirenPointVMInteraction: IViewModelInteraction
    {
        void DidReceiveFailure(string errorMessage);
    }
}

/*
 * Mirrors the defect interface for service requests, adding a request-success signal and back
 * navigation on top of base success.
 */
using DALVIREN.Core.ViewModels.Base;
namespace DALVIREN.Core.ViewModels.RequestServiceModule
{
    public interface IRequestServiceViewModelInteraction : IViewModelInteraction
    {
        void RequestServiceSuccess();
        void NavigateBack();
    }
}

/*
 * Besides success and a failure with title and message, the implementer supplies platform data:
 * device id, device information and whether a Saflok endpoint is active.
 */
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Core.ViewModels.Authentication
{
    public interface ILoginViewInteraction : IViewModelInteraction
    {
        void DidReceiveFailure(string title, string message);
        void UnexpectedErrorPopupForAndroid();
        string DeviceId();
        DALVIRENDeviceInformation DeviceInformation();
        bool IsSaflokEndPointActive();
    }
}

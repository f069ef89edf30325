/*
 * Adds upload progress reporting, as one long value, to the base success callback.
 */
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel
{
    public interface IMessageObmenexGuardViewModelInteraction : IViewModelInteraction
    {
        void ShowUploadProgress(long progress);
    }
}

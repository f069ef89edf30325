/*
 * Extends base success with a defect-report success signal and a back-navigation request.
 */
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Core.ViewModels.RequestServiceModule
{
    public interface IReportDefectViewModelInteraction : IViewModelInteraction
    {
        void ReportDefectSuccess();
        void NavigateBack();
    }
}

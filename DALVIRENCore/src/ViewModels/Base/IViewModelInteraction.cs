/*
 * Base callback set that several interaction interfaces extend to report success.
 */
namespace DALVIREN.Core.ViewModels.Base
{
    public interface IViewModelInteraction
    {
        void DidReceiveSuccess();
    }
}

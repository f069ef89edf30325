/*
 * A single success callback, declared on its own rather than inheriting IViewModelInteraction.
 */
namespace DALVIREN.Core.ViewModels.AccountModule
{
    public interface IAccountActivityViewModelInteraction
    {        
        void DidReceiveSuccess();
    }
}

/*
 * Internal callback set that inherits the success callback and adds a failure carrying a message.
 */
using DALVIREN.Core.ViewModels.Base;

namespace DALVIREN.Core.ViewModels.AccountModule
{
    internal interface ICreditCardViewModelInteraction : IViewModelInteraction
    {
        void DidReceiveFailure(string message);
    }
}

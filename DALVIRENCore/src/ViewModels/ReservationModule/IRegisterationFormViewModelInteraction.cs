/*
 * Success and failure callbacks for the registration form, neither carrying data.
 */
namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface IRegisterationFormViewModelInteraction
    {
        void DidReceiveSuccess();
        void DidReceiveFailure();
    }
}

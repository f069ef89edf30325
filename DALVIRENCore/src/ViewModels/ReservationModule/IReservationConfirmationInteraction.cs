/*
 * An internal pair of no-data callbacks for confirmation success and failure.
 */
namespace DALVIREN.Core.ViewModels.ReservationModule
{
    internal interface IReservationConfirmationInteraction
    {
        void DidReceiveSuccess();
        void DidReciveFailure();

    }
}

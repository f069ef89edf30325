/*
 * A success callback carrying a reservation type and the cancelled-reservations view model.
 */
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface ICancelReservationInteraction
    {
        void DidReceiveSuccess(ReservationType reservationType, CancelReservationsViewModel reservationViewModel);
    }
}

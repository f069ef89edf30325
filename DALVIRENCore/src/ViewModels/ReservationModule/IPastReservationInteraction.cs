/*
 * A success callback that pairs a reservation type with the past-reservations view model for the
 * implementer to display.
 */
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Inpute;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface IPastReservationInteraction
    {
        void DidReceiveSuccess(ReservationType reservationType, PastReservationsViewModel reservationViewModel);
    }
}

/*
 * Lets the implementer update its UI after a reservation is cancelled.
 */
namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    public interface IUpdateUiAfterManageReservation
    {
        void CallUpdateAfterCancelReservation();
    }
}

/*
 * Reports the newly selected CurrentReservation together with its position in the list.
 */
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    public interface IUpdateRoomSelection
    {
        void UpdateCurrentReservation(CurrentReservation currentslected, int position);
    }
}

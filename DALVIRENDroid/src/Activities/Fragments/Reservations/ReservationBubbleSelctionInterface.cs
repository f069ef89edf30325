/*
 * Reservation bubble callbacks. Each one is given the whole list of Reservation objects rather
 * than a single item.
 */
using System.Collections.Generic;
using DALVIREN.Core.Models;
namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    public interface ReservationBubbleSelctionInterface
    {
        void OnRoomReadyCheckInAsync(List<Reservation> reservation);
        void OnProceedPopUpHandler(List<Reservation> reservation);
    }
}

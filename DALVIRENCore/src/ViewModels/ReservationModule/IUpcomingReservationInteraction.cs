/*
 * Hands a GetGoGreenOutput to the implementer; IActiveReservationInteraction declares the same
 * method.
 */
using DALVIREN.Core.Models.Inpute;

namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface IUpcomingReservationInteraction
    {
        void ShowGoGreen(GetGoGreenOutput goGreenOutput);
    }
}

/*
 * A success callback that passes a showReservationTab flag to the implementer.
 */
namespace DALVIREN.Core.ViewModels.BookModule
{
    public interface IBookViewInteraction
    {
        void DidReceiveSuccess(bool showReservationTab);
    }
}

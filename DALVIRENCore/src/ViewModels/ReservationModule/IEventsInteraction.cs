/*
 * A single no-argument success callback, declared apart from the base interaction.
 */
namespace DALVIREN.Core.ViewModels.ReservationModule
{
    public interface IEventsInteraction
    {
        void DidReceiveSuccess();
    }
}
